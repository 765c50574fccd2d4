/*
 * Sends clicks to the shared ChangeHeadProp panel: the two change buttons pass their own enum
 * value to the matching handler, and CloseHeadPanel calls OnCloseHeadPanel.
 */
using UnityEngine;

public class ChangeHeadButton : BaseGameButton
{
    public enum ButtonType
    {
        /// <summary>
        /// None has no case, so such a button only plays the click sound.
        /// </summary>
        None = 0,
        ChangeIcon = 1,
        ChangeHonorCircle = 2,
        CloseHeadPanel = 3,//关闭面板   换勋章圈页面返回按钮   
    }
    public static ChangeHeadProp SelfPanel;
    public ButtonType Button = ButtonType.ChangeIcon;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.ChangeIcon:
                SelfPanel.OnChangeIcon(ButtonType.ChangeIcon);
                break;

            case ButtonType.ChangeHonorCircle:
                SelfPanel.OnChangeHonorCircle(ButtonType.ChangeHonorCircle);
                break;

            case ButtonType.CloseHeadPanel:
                SelfPanel.OnCloseHeadPanel();
                break;

        }
    }

}
