using UnityEngine;

/// <summary>
/// The first instance persists across scene loads. Later instances from reloading the scene destroy
/// themselves.
/// </summary>
public class SaveMainUI : MonoBehaviour {
	
    static bool this_object_created = false;

    void Start() {

        //delete this object when we revisit the scene
        //that the bootstrap object lives in
        if (this_object_created) {
            Destroy(this.gameObject);
        }
        else {
            this_object_created = true;
            //make this object persist
            DontDestroyOnLoad(this.gameObject);
        }

    }
}
