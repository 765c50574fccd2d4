/*
 * Routes every rank-screen button through one RankPanel shared by all instances: each Button value
 * calls the same-named panel method after the click sound, except that ZD_JiFen and ZD_FenSi call
 * GetZD_JiFen and GetZD_FenSi. Non has no case and only plays the sound.
 */
using UnityEngine;

public class RankButton : BaseGameButton
{
    public enum ButtonType
    {
        /// <summary>
        /// Explicit numbers matter because Unity saves the chosen enum value as an integer on each
        /// button.
        /// </summary>
        Non = 0,
        Eat = 1,
        Fans = 2,
        Level = 3,
        Day = 4,
        Week = 5,
        Month = 6,
        Return = 7,
        Current = 8,
        History = 9,
        Hua = 10,
        Love = 11,
        ZD_JiFen = 12,
        ZD_FenSi = 13,
    }

    /// <summary>
    /// RankUserButton declares its own separate static of the same type, so each field must be
    /// assigned before its buttons are clicked.
    /// </summary>
    public static RankPanel SelfPanel;
    public ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Eat:
                SelfPanel.Eat();
                break;
            case ButtonType.Fans:
                SelfPanel.Fans();
                break;
            case ButtonType.Level:
                SelfPanel.Level();
                break;
            case ButtonType.Day:
                SelfPanel.Day();
                break;
            case ButtonType.Week:
                SelfPanel.Week();
                break;
            case ButtonType.Month:
                SelfPanel.Month();
                break;
            case ButtonType.Return:
                SelfPanel.Return();
                break;
            case ButtonType.Current:
                SelfPanel.Current();
                break;
            case ButtonType.History:
                SelfPanel.History();
                break;
            case ButtonType.Hua:
                SelfPanel.Hua();
                break;
            case ButtonType.Love:
                SelfPanel.Love();
                break;
            case ButtonType.ZD_JiFen:
                SelfPanel.GetZD_JiFen();
                break;
            case ButtonType.ZD_FenSi:
                SelfPanel.GetZD_FenSi();
                break;
        }
    }
}
