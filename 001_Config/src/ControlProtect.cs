/*
 * Drives a shield ball: its DrawCircle uses the Protect shape and the ball follows server movement
 * every frame.
 */
using UnityEngine;

public class ControlProtect : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Protect;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected void Update()
    {
        NetMoveing();
    }
}
