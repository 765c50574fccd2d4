/*
 * Share pop-up button: Return calls BackFunc, and every other value, including Non, is passed
 * as-is to the shared panel's ShareFunc to choose the target.
 */
using UnityEngine;

public class ShareUIButton : BaseGameButton
{
    public enum ButtonType
    {
        Non = 0,
        WeiXinHaoYou = 1,//微信好友
        WeiXinPengYouQuan = 2,//微信朋友圈
        Facebook = 3,
        Twitter = 4,
        Qzone=5,//qq空间
        SinaWeibo=6,//新浪微博
        /// <summary>
        /// Return is 10 and is the only value not sent to ShareFunc.
        /// </summary>
        Return = 10
    }

    public static ShareUIPopPanel SelfPanel;
    public ShareUIButton.ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (this.Button)
        {
            case ShareUIButton.ButtonType.Return:
                SelfPanel.BackFunc();
                break;
            default:
                SelfPanel.ShareFunc(Button);
                break;
        }

    }
}
