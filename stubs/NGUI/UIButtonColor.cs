// Stand-in for NGUI's UIButtonColor: tints the target's widget while hovered or pressed.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color hover = Color.white;
    public Color pressed = Color.gray;

    Color mDefault = Color.white;

    UIWidget Target()
    {
        return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
    }

    void Start()
    {
        UIWidget widget = Target();
        if (widget != null) mDefault = widget.color;
    }

    void OnPress(bool isPressed)
    {
        UIWidget widget = Target();
        // Sets the colour at once, where NGUI's UIButtonColor tweens it to the new colour over its
        // duration.
        if (widget != null) widget.color = isPressed ? pressed : mDefault;
    }

    void OnHover(bool isOver)
    {
        UIWidget widget = Target();
        if (widget != null) widget.color = isOver ? hover : mDefault;
    }
}
