// Stand-in for NGUI's UICamera: the event camera; the last touch and hit are kept in statics set by whoever touches
// (the Player), which sends the touch's messages to the touched object with Notify.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static Vector2 lastTouchPosition;
    public static Vector3 lastWorldPosition;
    public static RaycastHit lastHit;

    public bool useMouse = true;
    public bool useTouch = true;

    // Sends a touch's message (OnPress, OnClick, OnDrag, ...) to the components of an active object.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
