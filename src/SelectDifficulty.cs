using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only the toggle at index stays on. index must be in range for toggles.
/// </summary>
public class SelectDifficulty : MonoBehaviour {

    public int index;
    public Toggle[] toggles;


    //select the toggle w/ the corresponding index
    //turn it on, and the others off
    public void OnSelect() {

        for (int i = 0; i < toggles.Length; i++) {
            if (i != index) {
                toggles[i].isOn = false;
            }
        }

        toggles[index].isOn = true;
    }


}
