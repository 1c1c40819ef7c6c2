/*
 * Player state kept across level loads. The first Wizard to run Start persists, and any later one
 * destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;


public class Wizard : MonoBehaviour {
    
    private static bool this_object_created = false;

    public int skill;
    public int wealth;
    public int morale = 50;

    public string location = string.Empty;

	// Use this for initialization
	void Start () {
        if (this_object_created) {
            Destroy(this.gameObject);
        } else {
            this_object_created = true;
            DontDestroyOnLoad(this.gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
