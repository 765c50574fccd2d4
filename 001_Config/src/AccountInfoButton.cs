// The buttons of the account info page.
public class AccountInfoButton : BaseGameButton
{
    /// <summary>
    /// Selects which SelfPanel method a click runs. Non, and any value without a case, does
    /// nothing.
    /// </summary>
    public enum ButtonType
    {
        Non = 0,
        Finish,
        Sex_Man,
        Sex_Woman,
        Draw_Area,
        Change_Phone,
    }

    /// <summary>
    /// Every button of this type shares this page. It must be set before any click, and the last
    /// assignment wins.
    /// </summary>
    public static AccountInfoPage SelfPanel;
    public ButtonType Button;

    /// <summary>
    /// The base click runs first, then the chosen page method.
    /// </summary>
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Finish:
                SelfPanel.Finish();
                break;
            case ButtonType.Sex_Man:
                SelfPanel.SelectMan();
                break;
            case ButtonType.Sex_Woman:
                SelfPanel.SelectWoman();
                break;
            case ButtonType.Draw_Area:
                SelfPanel.DrawArea();
                break;
            case ButtonType.Change_Phone:
                SelfPanel.ChangeBindPhone();
                break;
        }
    }
}
