/*
 * Forwards clicks to the shared ChangeNamePopPanel: Finish, Visitor and FindPassword call their
 * handlers, and Close is gated by the panel's static ForceOpen flag.
 */
using UnityEngine;

public class ChangeNumButton : BaseGameButton
{
    public enum ButtonType
    {
        Non = 0,
        Close = 1,
        Finish = 2,
        Visitor = 3,
        FindPassword = 4,
    }

    public ButtonType Button;
    public static ChangeNamePopPanel SelfPanel;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Close:
				// While ForceOpen is true the panel cannot be dismissed from here; the click only
				// plays its sound.
				if(ChangeNamePopPanel.ForceOpen == false)
                {
					SelfPanel.ClosePanel();
				}
                break;
            case ButtonType.Finish:
                SelfPanel.Finish();
                break;
            case ButtonType.Visitor:
                SelfPanel.Visitor();
                break;
            case ButtonType.FindPassword:
                SelfPanel.FindPassword();
                break;
        }

    }
}
