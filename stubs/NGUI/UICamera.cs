// Stand-in for NGUI's UICamera: the event camera; the last touch and hit are kept in statics set by whoever clicks.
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
}
