/*
 * Displays one pushed notification from a RetPushMsgCmd and removes itself when closed. Awake
 * wires the widgets from a UIReference by index: entry 0 is the close button, entries 1 to 4 are
 * the title, content, flower sprite and count, and entry 5 is the background, whose tap calls
 * OnClickEvent. SetInfo lays out the widgets for MsgType 1 or 2. For MsgType 2, tapping the
 * background closes the item and queues navigation to the page matching NComm.CType. Close
 * destroys the object and queues the static OnClose with a 0.1 delay.
 */
using System;
using UnityEngine;
using usercmd;

public class PushItem : MonoBehaviour
{
    /// <summary>
    /// Static, so one set of handlers is shared by all push items and is raised whenever any of
    /// them closes.
    /// </summary>
    public static Action OnClose;
    public RetPushMsgCmd currMsg;
    UILabel Title;
    UILabel Context;
    UISprite Hua;
    UILabel Count;
    UISprite bgSp;
    BoxCollider bgBC;
    /// <summary>
    /// Without a UIReference every widget stays null, and a later SetInfo would throw.
    /// </summary>
    public void Awake()
    {
        var reference = GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go1) => { Close(); };
            Title = reference.ObjectList[1].GetComponent<UILabel>();
            Context = reference.ObjectList[2].GetComponent<UILabel>();
            Hua = reference.ObjectList[3].GetComponent<UISprite>();
            Count = reference.ObjectList[4].GetComponent<UILabel>();
            bgSp = reference.ObjectList[5].GetComponent<UISprite>();
            bgBC = reference.ObjectList[5].GetComponent<BoxCollider>();
            bgSp.gameObject.AddComponent<MyUIButtonListener>().onClick = OnClickEvent;
        }
    }

    public void SetInfo(RetPushMsgCmd push)
    {
        currMsg = push;

        // The optional widgets are hidden first so each message type turns on only what it needs.
        // Count is not hidden here.
        Title.gameObject.SetActive(false);
        Context.gameObject.SetActive(false);
        Hua.gameObject.SetActive(false);
        switch (push.MsgType)
        {
            //关注推送
            case 1:
                Title.gameObject.SetActive(true);
                Context.gameObject.SetActive(true);
                Title.text = string.Format("[u]{0}[-]", push.NComm.Name);
                // CType 0 picks one localized text; any other value picks the second.
                Context.text = push.NComm.CType == 0 ? LanguageManager.GetLanguage("1972") : LanguageManager.GetLanguage("1973");
                // The flower sprite shows only for a non-zero count, but the count text is set
                // either way, for example "+0".
                Hua.gameObject.SetActive(push.NComm.Flowers != 0);
                Count.text = "+" + push.NComm.Flowers;
                break;
            //送钻石推送||送鲜花推送||留言推送
            case 2:
                Title.gameObject.SetActive(true);
                // Type 2 shortens the background to 50 and sets the collider to height 50 centred
                // at -25, so the tap area follows the shorter background.
                bgSp.height = 50;
                bgBC.center = new Vector3(bgBC.center.x, -25, bgBC.center.z);
                bgBC.size = new Vector3(bgBC.size.x, 50, bgBC.size.z);
                // CTypes 1 to 5 each choose a localized format filled with the flower count; any
                // other CType leaves the title text as it was.
                if (push.NComm.CType == 1){
                    Title.text = LanguageManager.GetLanguage(4017, push.NComm.Flowers);
                } else if (push.NComm.CType == 2){
                    Title.text = LanguageManager.GetLanguage(4018, push.NComm.Flowers);
                } else if (push.NComm.CType == 3){
                    Title.text = LanguageManager.GetLanguage(4019, push.NComm.Flowers);
                } else if (push.NComm.CType == 4)
                {
                    Title.text = LanguageManager.GetLanguage(4020, push.NComm.Flowers);
                }else if (push.NComm.CType == 5)
                {
                    Title.text = LanguageManager.GetLanguage(8063, push.NComm.Flowers);
                }
                break;

        }
    }

    /// <summary>
    /// Only MsgType 2 reacts. The item closes first, and the navigation is queued with a 0.3 delay,
    /// checking currMsg again inside the callback. CTypes 1, 3, 4 and 5 open the local player's
    /// home page with different page types, and 5 also shows the leave-message popup. CType 2
    /// requests relation data for the fans view.
    /// </summary>
    void OnClickEvent(GameObject go)
    {
        if (currMsg != null && currMsg.MsgType == 2)
        {
            Close();
            Loom.QueueOnMainThread(() =>
            {
                if (currMsg == null || currMsg.NComm == null)
                    return;
                if (currMsg.NComm.CType == 1)
                {
                    PersonalHomePage.m_playerID = LocalDataManager.ID;
                    PersonalHomePage.openShowPage = PersonalHomePage.HomePageType.HostLoveList;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                }
                else if (currMsg.NComm.CType == 2)
                {
                    RelationPanel.openShowType = RelationButton.ButtonType.Fans;
                    NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelation, true);
                }
                else if (currMsg.NComm.CType == 3)
                {
                    PersonalHomePage.m_playerID = LocalDataManager.ID;
                    PersonalHomePage.openShowPage = PersonalHomePage.HomePageType.LeaveWordPage;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                }
                else if (currMsg.NComm.CType == 4)
                {
                    PersonalHomePage.m_playerID = LocalDataManager.ID;
                    PersonalHomePage.openShowPage = PersonalHomePage.HomePageType.PhotoHomePage;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                }
                else if (currMsg.NComm.CType == 5)
                {
                    PersonalHomePage.m_playerID = LocalDataManager.ID;
                    PersonalHomePage.openShowPage = PersonalHomePage.HomePageType.LeaveWordPage;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                    LeaveMessagePopPanel.Show();
                }
            }, 0.3f);
        }
    }

    /// <summary>
    /// Destroy is requested before OnClose is queued, so handlers run after this item has been
    /// removed.
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
        Loom.QueueOnMainThread(() =>
        {
            if (OnClose != null)
                OnClose();
        }, .1f);
    }
}
