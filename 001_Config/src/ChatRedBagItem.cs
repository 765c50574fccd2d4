/*
 * Renders one red-bag message row in the chat list. SetInfo fills in the sender's avatar, display
 * name, VIP mark and bag text from the shared user cache. GetHeight and ShowHideName keep the row
 * height and layout in step with whether the name label is visible. Clicking the avatar opens the
 * sender's mini profile, and clicking the row opens ChatRedBagPanel. Widgets come from fixed
 * UIReference slots, so the prefab's slot order must match the indices read in OnAwake.
 */
using UnityEngine;

public class ChatRedBagItem : ChatBaseUIItem
{
    private GameObject IsFocus;
    private UISprite IconBack;
    private UITexture Icon;
    private UILabel Content;
    private UILabel Name;
    private PlayerNameItem NameItem;
    private Transform Root;
    private UIReference r;

    private chatspace.ChatUser User;

    public override void OnAwake()
    {
        base.OnAwake();
        // The r null check makes the lookup and listener setup run only once, even if OnAwake is
        // called again on a reused row.
        if (r == null)
        {
            gameObject.AddMissingComponent<MyUIButtonListener>().onClick = OnClickItem;
            r = GetComponent<UIReference>();
            Content = r.ObjectList[0].GetComponent<UILabel>();
            IsFocus = r.ObjectList[1];
            IconBack = r.ObjectList[2].GetComponent<UISprite>();
            IconBack.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = OnClickIcon;
            Icon = r.ObjectList[3].GetComponent<UITexture>();
            Name = r.ObjectList[4].GetComponent<UILabel>();
            Root = r.ObjectList[5].transform;
            NameItem = r.ObjectList[6].AddMissingComponent<PlayerNameItem>();
        }
    }

    public override void SetInfo(chatspace.ChatItem Info)
    {
        if (Info == null)
            return;
        base.SetInfo(Info);
        User = Singleton<chatspace.ChatUserData>.Instance.GetUser(Info.UserId);
        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (tex) => { Icon.mainTexture = tex; });
        Name.text = chatspace.ChatUtils.GetChatName(User);
        NameItem.SetVip(User.VIPCard, User.VIPLevel);
        Content.text = chatspace.ChatUtils.GetRedBagText(Info.Text);
    }

    public override int GetHeight()
    {
        // 130 units for the body plus 17 for the name line, so a visible name gives 147 and a
        // hidden one gives 130.
        return 130 + (Name.gameObject.activeSelf ? 17 : 0);
    }

    public override void ShowHideName(bool isshow, bool isself)
    {
        base.ShowHideName(isshow, isself);
        Name.gameObject.SetActive(isshow);
        // Own messages keep their layout. For other senders, hiding the name lifts Root by 17
        // units, the same 17 that GetHeight drops.
        if (isself)
            return;
        if (!isshow)
        {
            Root.transform.localPosition = new Vector3(34, 17, 0);
        }
        else
        {
            Root.transform.localPosition = new Vector3(34, 0, 0);
        }
    }

    public void OnClickIcon(GameObject go)
    {
        if (User == null)
            return;
        // A user Id of 0 opens no profile.
        if (User.Id == 0)
            return;
        PlayerMiniInfoUIPanel.Show(User.Id);
    }

    public void OnClickItem(GameObject go)
    {
        if (Info == null)
            return;

        // Bags more than 24 hours old by server time go straight to the ChatItem overload of Show,
        // which is the expired view. Newer ones first ask the server for the bag's state and show
        // its reply.
        if ((UINetData.SeverTime - QQMath.ConvertTime(Info.Time)).TotalHours >= 24)
        {
            ChatRedBagPanel.Show(Info);
        }
        else
        {
            Singleton<chatspace.ChatModule>.Instance.ToReqChatRedSee(Singleton<chatspace.ChatData>.Instance.CurChatContact.ContactID, Info.ChatID, (info) =>
            {
                ChatRedBagPanel.Show(info);
            });
        }
    }
}
