using UnityEngine;
using UnityEngine.UI;

//all we do here is hide/show a marker cursor
public class MoveToggle : MonoBehaviour {

    //the image we show/hide to mark the move button spent/unspent
    public Image marked_image;

    /// <summary>
    /// true shows the marker, used for spent, broken and empty moves.
    /// </summary>
    public void Mark(bool on) {
        marked_image.enabled = on;
    }
	
}
