/*
 * Settings pop-up button: music, sound and the High, Middle and Low choices call the shared
 * SettingPopPanel, while Close goes to UICenter instead of the panel.
 */
using UnityEngine;

public class SettingButton : BaseGameButton
{
    public enum ButtonType
    {
        Non = 0,
        MusicToggle = 1,
        SoundToggle = 2,
        High = 3,
        Middle = 4,
        Low = 5,
        Close = 6,
    }

    public static SettingPopPanel SelfPanel;
    public ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.MusicToggle:
                SelfPanel.MusicToggle();
                break;
            case ButtonType.SoundToggle:
                SelfPanel.SoundToggle();
                break;
            case ButtonType.High:
                SelfPanel.High();
                break;
            case ButtonType.Middle:
                SelfPanel.Middle();
                break;
            case ButtonType.Low:
                SelfPanel.Low();
                break;
            case ButtonType.Close:
                // Passes UIPopPanelType.None to OpenPopPanel rather than calling SelfPanel, so
                // this case does not touch the static panel.
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                break;
        }

    }
}
