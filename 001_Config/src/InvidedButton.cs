/*
 * Routes clicks after the click sound to the shared InvidedPanel: Close, Invide and Start call
 * ToClose, ToInvide and ToStart.
 */
using UnityEngine;

public class InvidedButton : BaseGameButton
{
    public enum ButtonType
    {
        /// <summary>
        /// Enum values are implicit (0, 1, 2), so reordering changes what serialized buttons
        /// select.
        /// </summary>
        Close,
        Start,
        Invide,
    }
    public ButtonType Button;
    public static InvidedPanel SelfPanel;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;
            case ButtonType.Invide:
                SelfPanel.ToInvide();
                break;
            case ButtonType.Start:
                SelfPanel.ToStart();
                break;
        }
    }


}
