/*
 * A row of the chat contact list. SetInfo stores a ChatContact, names the GameObject after its
 * UniqueID and calls Refresh, which draws the name, the unread badge and a background for current,
 * pinned or plain state. RefreshFollow marks private contacts that UINetData.CheckFollows lists as
 * followed. UpdateActive hides rows far from the scroll view. A click makes the contact current in
 * ChatData, then refreshes the chat window and contact list.
 */
using System.Collections.Generic;
using UnityEngine;
using chatspace;
using usercmd;

// One row of the chat contact list: name, unread count and follow mark of a ChatContact.
public class ChatContactItem : MonoBehaviour
{
    public ChatContact Info { get; private set; }
    UILabel Name;
    UILabel NotRead;
    UISprite Back;
    GameObject FollowMark;
    Transform Parent;

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Name = r.ObjectList[0].GetComponent<UILabel>();
            NotRead = r.ObjectList[1].GetComponent<UILabel>();
            Back = r.ObjectList[2].GetComponent<UISprite>();
            FollowMark = r.ObjectList[3];
            NGUITools.AddMissingComponent<MyUIButtonListener>(Back.gameObject).onClick = OnItemClick;
        }
        LanguageManager.FilterUILable(transform);
    }

    public void SetInfo(ChatContact info)
    {
        Info = info;
        name = info.UniqueID;
        gameObject.SetActive(true);
        Refresh();
    }

    public void Refresh()
    {
        if (Info == null || Name == null)
        {
            return;
        }
        Name.text = ChatUtils.GetContactName(Info, false);
        // Counts above 99 show as 99+. The badge hides at zero and for contacts with IsMianDaRao
        // set.
        NotRead.text = Info.NotRead > 99 ? "99+" : Info.NotRead.ToString();
        NotRead.gameObject.SetActive(Info.NotRead > 0 && !Info.IsMianDaRao);
        // Current state wins over the pinned flag, so a contact that is both current and pinned
        // gets bg_shenglvan.
        Back.spriteName = Singleton<ChatData>.Instance.IsCurContact(Info.UniqueID) ? "bg_shenglvan" : Info.IsZhiDing ? "shouye" : "ltkd_1";
    }

    // 私聊对象是否已关注 (ChatUtils.PrepareFollow 取得的 UINetData.CheckFollows)
    public void RefreshFollow()
    {
        if (Info == null || FollowMark == null)
        {
            return;
        }
        bool follow = false;
        RetCheckFollows follows = UINetData.Instance.CheckFollows;
        if (Info.mType == ChatType.Private && follows != null)
        {
            foreach (RetCheckFollows.FollowFlag flag in follows.Follows)
            {
                // Ids are compared as strings with ContactID. Any matching flag with FType above 0
                // marks the row, even if other flags for the same id do not.
                if (flag.Id.ToString() == Info.ContactID && flag.FType > 0)
                {
                    follow = true;
                }
            }
        }
        FollowMark.SetActive(follow);
    }

    // 滚出可视区的行隐藏
    public void UpdateActive()
    {
        if (Parent == null)
        {
            UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (view == null)
            {
                return;
            }
            Parent = view.transform;
        }
        // Example: a view at y 800 and a row at -1900 give -1100, which is below -1000, so the row
        // hides.
        float y = Parent.localPosition.y + transform.localPosition.y;
        bool show = y <= 1000f && y >= -1000f;
        if (gameObject.activeSelf != show)
        {
            gameObject.SetActive(show);
        }
    }

    void OnItemClick(GameObject go)
    {
        if (Info == null)
        {
            return;
        }
        switch (Info.mType)
        {
            case ChatType.Private:
            case ChatType.Shortcut:
            case ChatType.System:
            case ChatType.Fans:
                // These types keep a numeric id in ContactID, which ulong.Parse reads; the other
                // types pass ContactID on as a string.
                Singleton<ChatData>.Instance.SetCurContact(Info.mType, string.Empty, ulong.Parse(Info.ContactID));
                break;
            default:
                Singleton<ChatData>.Instance.SetCurContact(Info.mType, Info.ContactID, 0);
                break;
        }
        ChatWindowPanel.Refresh();
        ChatContactPanel.Refresh();
    }
}
