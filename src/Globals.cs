/*
 * Holds game-wide keyed values in four dictionaries, created in Awake so they exist before Start
 * code in the same scene reads them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Globals : MonoBehaviour {

    public Dictionary<string, string> strings;
    public Dictionary<string, int> ints;
    public Dictionary<string, bool> bools;
    public Dictionary<string, bool> scenes_used;

    void Awake() {

        //initalize game dictionaries
        strings = new Dictionary<string, string>();
        ints = new Dictionary<string, int>();
        bools = new Dictionary<string, bool>();
        scenes_used = new Dictionary<string, bool>();

        // Stays false until a turn start loads a conversation scene.
        bools["start_of_turn"] = false;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
