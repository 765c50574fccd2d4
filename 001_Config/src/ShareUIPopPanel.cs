/*
 * Shows a share popup whose buttons each send a share request through ShareTool and then close the
 * popup. Awake makes this panel the ShareUIButton.SelfPanel, attaches a ShareUIButton with a fixed
 * button type to each platform node, the return node and the mask, and then initialises the share
 * SDK. ShareFunc passes the static EndType along with the chosen platform.
 */
using UnityEngine;

public class ShareUIPopPanel : BaseUIPopPanel
{
    /// <summary>
    /// Static and read only when a share button is pressed, so its value must be set before then.
    /// </summary>
    public static int EndType = 0;
    public override void Awake()
    {
        base.Awake();

        curPanel = UIPopPanelType.ShareUIPanel;
        ShareUIButton.SelfPanel = this;

        AddScript();

        ShareTool.Instance.InitShareSDK();
    }

    public void AddScript()
    {
        // Each node path must exist under this panel's hierarchy, since the type is set on
        // whatever Get returns.
        Add<ShareUIButton>(Get("Root/Back/WeiXin")).Button = ShareUIButton.ButtonType.WeiXinHaoYou;
        Add<ShareUIButton>(Get("Root/Back/WeiXinQuan")).Button = ShareUIButton.ButtonType.WeiXinPengYouQuan;
        Add<ShareUIButton>(Get("Root/Back/QZone")).Button = ShareUIButton.ButtonType.Qzone;
        Add<ShareUIButton>(Get("Root/Back/SinaWeibo")).Button = ShareUIButton.ButtonType.SinaWeibo;
        Add<ShareUIButton>(Get("Root/Back/FaceBook")).Button = ShareUIButton.ButtonType.Facebook;
        Add<ShareUIButton>(Get("Root/Back/Twitter")).Button = ShareUIButton.ButtonType.Twitter;

        Add<ShareUIButton>(Get("Root/Return")).Button = ShareUIButton.ButtonType.Return;

        // The mask also gets the Return type, so tapping outside the box behaves like the back
        // button.
        Add<ShareUIButton>(Get("Mask")).Button = ShareUIButton.ButtonType.Return;
        
    }

    public void ShareFunc(ShareUIButton.ButtonType buttonType)
    {
        ShareTool.Instance.ShowShareView(buttonType,EndType);

        // The popup closes after every share request.
        BackFunc();
    }

    public void BackFunc()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

}
