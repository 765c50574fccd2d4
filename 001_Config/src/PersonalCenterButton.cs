// The buttons of the personal center screen.
public class PersonalCenterButton : BaseGameButton
{
    /// <summary>
    /// Each value except Non sends OnClick to the PersonalCenterPanel method of the same name. Non
    /// runs only the base click.
    /// </summary>
    public enum ButtonType
    {
        Non = 0,
        Return,
        Setting,
        PersonInfo,
        RaceRecord,
        AccoutInfo,
        Honor,
        GiftRecord,
    }

    /// <summary>
    /// This field is static, so every button of this type calls one shared panel. It must point at
    /// that panel before any click, or OnClick has nothing to call.
    /// </summary>
    public static PersonalCenterPanel SelfPanel;
    public ButtonType Button;

    public override void OnClick()
    {
        // The base click runs first for every button type, before the panel is called.
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Return:
                SelfPanel.Return();
                break;
            case ButtonType.Setting:
                SelfPanel.Setting();
                break;
            case ButtonType.PersonInfo:
                SelfPanel.PersonInfo();
                break;
            case ButtonType.RaceRecord:
                SelfPanel.RaceRecord();
                break;
            case ButtonType.AccoutInfo:
                SelfPanel.AccoutInfo();
                break;
            case ButtonType.Honor:
                SelfPanel.Honor();
                break;
            case ButtonType.GiftRecord:
                SelfPanel.GiftRecord();
                break;
        }
    }
}
