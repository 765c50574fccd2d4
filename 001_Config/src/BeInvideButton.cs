/*
 * Routes a click, after the base sound, to the shared BeInvidePanel by the Button value; Start
 * only shows a localized success pop message for entry "725".
 */
using UnityEngine;

public class BeInvideButton : BaseGameButton
{
    public enum ButtonType
    {
        Close,
        Start,
        Invide,
    }
    public ButtonType Button;
    /// <summary>
    /// Static, so every instance shares one panel; it must be assigned before a Close or Invide
    /// click.
    /// </summary>
    public static BeInvidePanel SelfPanel;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;
            case ButtonType.Start:
                PopMessageUIItem.Show(LanguageManager.GetLanguage("725"), PopMessageUIItem.PopType.Success);
                break;
            case ButtonType.Invide:
                SelfPanel.ToInvide();
                break;
        }
    }


}
