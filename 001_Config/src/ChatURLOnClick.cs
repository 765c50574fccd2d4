/*
 * Handles NGUI clicks on a chat label's links. It reads the URL under the last touch position and
 * lets ChatUtils.AnalyticalUrlMsg classify and rewrite it. External links then open in the system
 * browser, web links in an in-game web view, and notice links through ChatUtils. Internal links
 * are handled by id.
 */
using UnityEngine;
using chatspace;

public class ChatURLOnClick : MonoBehaviour
{
    void OnClick()
    {
        UILabel label = GetComponent<UILabel>();

        if (label != null)
        {
            string text = label.text;
            // The "as string" cast yields null for a non-string link payload, which the emptiness
            // check below then skips.
            string url = label.GetUrlAtPosition(UICamera.lastWorldPosition) as string;

            if (!string.IsNullOrEmpty(url))
            {
                int urlType = ChatUtils.AnalyticalUrlMsg(ref url);

                switch (urlType)
                {
                    case chatspace.ChatUtils.OtherUrlType:
                        break;
                    case chatspace.ChatUtils.OutUrlType:
                        Application.OpenURL(url);
                        break;
                    case chatspace.ChatUtils.InUrlType:
                        // Internal ids "1" and "2" both open the notice menu. Any other id does
                        // nothing.
                        switch (url)
                        {
                            case "1":
                                UICenter.instance.OpenPopPanel(UIPopPanelType.PopMenuNotice);
                                break;
                            case "2":
                                UICenter.instance.OpenPopPanel(UIPopPanelType.PopMenuNotice);
                                break;
                        }
                        break;
                    case chatspace.ChatUtils.WebUrlType:
                        NetworkUpdater.instance.OpenWebView(url);
                        break;
                    case chatspace.ChatUtils.NoticeType:
                        ChatUtils.ParseNoticeAwardUrl(url);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
