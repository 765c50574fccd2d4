// A still food ball: the food polygon, no movement and no decorations.
public class ControlFood : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Food;
    }
}
