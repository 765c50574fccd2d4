/*
 * Game-settings button for GameSettingSystemPanel: audio, quality and the BtnShengYi, BtnTeam,
 * BtnFeeding and DanMu entries each call one panel method after the click sound, and Close goes
 * through UICenter.
 */
using UnityEngine;

public class SettingButton817 : BaseGameButton
{
    /// <summary>
    /// Values 0 to 6 keep the same names and numbers as SettingButton.ButtonType, though the two
    /// enums are distinct types.
    /// </summary>
    public enum ButtonType
    {
        Non = 0,
        MusicToggle = 1,
        SoundToggle = 2,
        High = 3,
        Middle = 4,
        Low = 5,
        Close = 6,
        OrdinarySetting = 7,
        OperationSetting = 8,
        BtnShengYi = 9,
        BtnTeam = 10,
        BtnFeeding = 11,
        DanMu = 12,
    }

    /// <summary>
    /// Shared by every instance, so all these buttons act on one panel, which must be assigned
    /// before the first click.
    /// </summary>
    public static GameSettingSystemPanel SelfPanel;
    public SettingButton817.ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (this.Button)
        {
            case SettingButton817.ButtonType.MusicToggle:
                SelfPanel.MusicToggle();
                break;
            case SettingButton817.ButtonType.SoundToggle:
                SelfPanel.SoundToggle();
                break;
            case SettingButton817.ButtonType.High:
                SelfPanel.High();
                break;
            case SettingButton817.ButtonType.Middle:
                SelfPanel.Middle();
                break;
            case SettingButton817.ButtonType.Low:
                SelfPanel.Low();
                break;
            case SettingButton817.ButtonType.Close:
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                break;
            // OrdinarySetting and OperationSetting have no call here, so those clicks only play
            // the base sound.
            case SettingButton817.ButtonType.OrdinarySetting:

                break;
            case SettingButton817.ButtonType.OperationSetting:

                break;
            case ButtonType.BtnShengYi:
                SelfPanel.BtnShengYiToggle();
                break;
            case ButtonType.BtnTeam:
                SelfPanel.BtnTeamToggle();
                break;
            case ButtonType.BtnFeeding:
                SelfPanel.BtnFeedingToggle();
                break;
            case ButtonType.DanMu:
                SelfPanel.BtnDanMu();
                break;
        }

    }
}
