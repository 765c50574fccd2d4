/*
 * Shows one sticker message in a chat list: SetInfo looks up the sender in ChatUserData, loads
 * their icon, sets the name and VIP badge, and turns the message text into a sprite name. OnAwake
 * must run first, because it binds the widgets from the UIReference slots. While the waiting
 * marker is shown, Update counts time and after 10 seconds replaces it with the warning marker.
 */
using UnityEngine;
using chatspace;
public class ChatExpressionItem : ChatBaseUIItem
{

    UILabel Name;
    GameObject IsFocus;
    UISprite IconBack;
    UITexture Icon;

    UISprite Expression;
    GameObject IsWaiting;
    GameObject IsWarning;

    PlayerNameItem NameItem;

    UIReference r;

    ChatUser User;

    float watingTime;

    public ChatExpressionItem() { }

    public override void OnAwake()
    {
        base.OnAwake();
        // Binding runs once; later OnAwake calls keep the existing widgets and click listener.
        if (r == null)
        {
            r = this.GetComponent<UIReference>();
            // ObjectList needs at least eight entries in this fixed slot order.
            Name = r.ObjectList[0].GetComponent<UILabel>();
            IsFocus = r.ObjectList[1];
            IconBack = r.ObjectList[2].GetComponent<UISprite>();
             NGUITools.AddMissingComponent<MyUIButtonListener>(IconBack.gameObject).onClick = OnClickIcon;
            Icon = r.ObjectList[3].GetComponent<UITexture>();
            Expression = r.ObjectList[4].GetComponent<UISprite>();
            IsWaiting = r.ObjectList[5];
            IsWarning = r.ObjectList[6];
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(r.ObjectList[7]);
        }
    }

    void Update()
    {
        if (IsWaiting.activeSelf)
        {
            watingTime += Time.deltaTime;
            if (watingTime > 10f)
            {
                watingTime = 0;
                ShowHideWarning(true);
                ShowHideWating(false);
            }
        }
    }

    public override void SetInfo(ChatItem Info)
    {
        base.SetInfo(Info);
        if (Info == null)
        {
            return;
        }
        User = Singleton<ChatUserData>.Instance.GetUser(Info.UserId);
        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, delegate(Texture2D tex) {
            Icon.mainTexture = tex;
        });
        Name.text = ChatUtils.GetChatName(User);
        NameItem.SetVip(User.VIPCard,User.VIPLevel);
        string content = Info.Text;
        ChatUtils.AnalyticalMsgKey(ref content);
        int voiceKrys = 0;
        ChatUtils.ReadAudioString(ref content, ref voiceKrys);
        // The focus marker shows only when CheckRelation returns 4.
        IsFocus.SetActive(UINetData.Instance.CheckRelation(Info.UserId) == 4);
        // voiceKrys is set by ReadAudioString. For 0 or 1 the method returns early and leaves the
        // markers as they are. For 2 the remaining text becomes the sprite name, so "5" gives
        // "bq_5".
        switch (voiceKrys)
        {
            case 0:
            case 1:
                return;
            case 2:
                Expression.spriteName = "bq_" + content;
                break;
        }
        ShowHideWating(false);
        ShowHideWarning(false);
    }

    public override int GetHeight()
    {
        // For an 80-high sprite, the height is 106 with the name shown and 90 without.
        return Expression.height + (Name.gameObject.activeSelf ? 26 : 10);
    }

    public override void ShowHideName(bool isshow, bool isself)
    {
        base.ShowHideName(isshow, isself);
        Name.gameObject.SetActive(isshow);
        // For other senders, showing the name moves the sprite down 26 units, which matches the
        // extra height in GetHeight.
        if (isself)
        {
            return;
        }
        if (!isshow)
        {
            Expression.transform.localPosition = new Vector3(50, 0);
        }
        else
        {
            Expression.transform.localPosition = new Vector3(50, -26);
        }
    }

    public void OnClickIcon(GameObject go)
    {
        if (User == null)
        {
            return;
        }
        if (User.Id == 0)
        {
            return;
        }
        PlayerMiniInfoUIPanel.Show(User.Id, null, null, true);
    }

    public override void ShowHideWating(bool isShow)
    {
        if (isShow)
        {
            watingTime = 0;
            ShowHideWarning(false);
        }
        IsWaiting.SetActive(isShow);
    }

    public override void ShowHideWarning(bool isShow)
    {
        IsWarning.SetActive(isShow);
    }

}
