/*
 * Spectator button after the click sound: JoinGame and ExitWatch call PlayerManager's
 * JoinFriendGame and LeaveRoom, and NotMic calls the shared ViewerInGameUIPanel's NotTalk.
 */
using UnityEngine;

public class ViewerInGameButton : BaseGameButton
{
    public enum ButtonType
    {
        None=0,
        JoinGame = 1,//加入游戏
        ExitWatch = 2,//退出观战
        NotMic=3,
    }

    /// <summary>
    /// Only NotMic uses this static, so the other two work without it being set.
    /// </summary>
    public static ViewerInGameUIPanel SelfPanel;
    public ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.JoinGame:
                PlayerManager.instance.JoinFriendGame();
                break;
            case ButtonType.ExitWatch:
                PlayerManager.instance.LeaveRoom();
                break;
            case ButtonType.NotMic:
                SelfPanel.NotTalk();
                break;
        }
    }
}
