/*
 * In-game control button: taps of Devide, Spit or Move go to PlayerManager, the others to the
 * shared panel, and a held Spit button feeds every frame through Update.
 */
using UnityEngine;

public class PlayerInGameButton : BaseGameButton
{

    public enum ButtonType
    {
        None=0,
        Devide,
        Spit,
        Move,
        Hide,//隐藏
        Mic,//开麦
        NotMic,//关麦
    }





    private bool isPress = false;

    public static PlayerInGameUIPanel SelfPanel;
    public ButtonType Button = ButtonType.None;

    /// <summary>
    /// Clears the held state on re-enable, so a release missed while disabled cannot keep Update
    /// feeding.
    /// </summary>
    public void OnEnable()
    {
        isPress = false;
    }
    /// <summary>
    /// Does not call base.OnClick, so these buttons play no click sound.
    /// </summary>
    public override void OnClick()
    {
        switch (Button)
        {
            case ButtonType.Devide:
            case ButtonType.Spit:
            case ButtonType.Move:
                PlayerManager.instance.SelfPlayerEvent(Button);
                break;
            case ButtonType.Hide:
                SelfPanel.Hide();
                break;
            case ButtonType.Mic:
                SelfPanel.Mic();
                break;
            case ButtonType.NotMic:
                SelfPanel.NotTalk();
                break;
        }
    }

    public void OnPress(bool ispress)
    {
        isPress = ispress;
        if (Button == ButtonType.Spit )
        {
            // Runs on both press and release, pushing lastSendSpiting 0.05 s ahead: a press at
            // Time.time 10.0 stores 10.05.
            PlayerManager.instance.lastSendSpiting = Time.time + 0.05f;
        }

    }

    public void Update()
    {
        if (isPress == false) return;

        // Calls PlayerSpiting once per frame while held, only while the feeding-button option is
        // on.
        if (Button == ButtonType.Spit && LocalDataManager.BtnIsFeeding) //按钮喂食
        {
            PlayerManager.instance.PlayerSpiting();
        }
    }
}
