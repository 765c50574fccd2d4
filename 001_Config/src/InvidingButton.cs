/*
 * Sends Close and Send clicks to ToClose and ToInvide on the shared InvidingPanel; Check has no
 * call, so it only plays the click sound.
 */
using UnityEngine;

public class InvidingButton : BaseGameButton
{
    public enum ButtonType
    {
        Close,
        Check,
        Send,
    }

    public ButtonType Button;
    public static InvidingPanel SelfPanel;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;
            case ButtonType.Check:
                break;
            case ButtonType.Send:
                SelfPanel.ToInvide();
                break;
        }
    }
}
