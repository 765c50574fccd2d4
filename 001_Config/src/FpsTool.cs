/*
 * Shows the frame rate from Loom.Fps in a GUI text field.
 */
using UnityEngine;

public class FpsTool : MonoBehaviour {

    void OnGUI()
    {
        GUILayout.TextField(string.Format("FPS:{0}", Loom.Fps));
    }
}
