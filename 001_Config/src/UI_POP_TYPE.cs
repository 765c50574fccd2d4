// Short names of pop-up types.
public static class UI_POP_TYPE
{
    public const UIPopPanelType NONE = UIPopPanelType.None;
}
