/*
 * Get attaches one listener to a widget and returns it, and callers assign delegates on that
 * object. NGUI's UICamera sends the click, press and drag messages to this component. Each handler
 * passes the widget's own GameObject to its delegate, and does nothing when no delegate is set.
 */
using UnityEngine;

// Receives NGUI's UICamera events on a widget and calls what the code hooked.
public class MyUIButtonListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;

    /// <summary>
    /// Calling Get again on the same object returns the existing listener, so assigning a delegate
    /// then replaces the earlier one.
    /// </summary>
    public static MyUIButtonListener Get(GameObject go)
    {
        return NGUITools.AddMissingComponent<MyUIButtonListener>(go);
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    void OnDragEnd()
    {
        if (onDragEnd != null)
        {
            onDragEnd(gameObject);
        }
    }

    /// <summary>
    /// The dragged object is not passed on; the delegate receives this widget instead.
    /// </summary>
    void OnDragOver(GameObject dragged)
    {
        if (onDragOver != null)
        {
            onDragOver(gameObject);
        }
    }

    void OnDragOut(GameObject dragged)
    {
        if (onDragOut != null)
        {
            onDragOut(gameObject);
        }
    }
}
