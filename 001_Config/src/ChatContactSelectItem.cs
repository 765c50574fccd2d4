/*
 * A row of the contact picker for group invites. SetInfo shows a user's name and downloaded icon
 * with the tick cleared. A click flips the tick and reports the user id to the caller's callback.
 * UpdateActive hides rows scrolled far away.
 */
using System;
using UnityEngine;
using chatspace;
using usercmd;

// One row of the contact picker (group chat invite): the user's name and a tick that toggles the selection.
public class ChatContactSelectItem : MonoBehaviour
{
    public ChatUser User { get; private set; }
    UILabel Name;
    GameObject Tick;
    UITexture Icon;
    Action<ulong> OnSelect;
    Transform Parent;

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Name = r.ObjectList[0].GetComponent<UILabel>();
            Icon = r.ObjectList[1].GetComponent<UITexture>();
            Tick = r.ObjectList[2];
            NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[3]).onClick = OnClickItem;
        }
        LanguageManager.FilterUILable(transform);
    }

    /// <summary>
    /// Copies the four shown fields of a RelationUser into a new ChatUser, so both kinds of user go
    /// through the same display path.
    /// </summary>
    public void SetInfo(RelationUser user, Action<ulong> onSelect)
    {
        ChatUser chatUser = new ChatUser();
        chatUser.Id = user.Id;
        chatUser.Account = user.Account;
        chatUser.Icon = user.Icon;
        chatUser.PassIcon = user.PassIcon;
        SetInfo(chatUser, onSelect);
    }

    public void SetInfo(ChatUser user, Action<ulong> onSelect)
    {
        User = user;
        OnSelect = onSelect;
        gameObject.SetActive(true);
        // A null user still activates the row and keeps the callback, but leaves the name, tick
        // and icon as they were.
        if (user == null || Name == null)
        {
            return;
        }
        name = user.Id.ToString();
        Name.text = user.Account;
        Tick.SetActive(false);
        DXLoad.instance.DownLoadIcon((int)user.Icon, user.PassIcon, (Texture2D tex) => { Icon.mainTexture = tex; });
    }

    void OnClickItem(GameObject go)
    {
        if (User == null)
        {
            return;
        }
        // The tick flips locally and the callback receives only the id, so keeping the selected
        // set in step with each click is up to the callback.
        Tick.SetActive(!Tick.activeSelf);
        if (OnSelect != null)
        {
            OnSelect(User.Id);
        }
    }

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
        float y = Parent.localPosition.y + transform.localPosition.y;
        // Rows more than 1000 units above or below the view's position are hidden.
        bool show = y <= 1000f && y >= -1000f;
        if (gameObject.activeSelf != show)
        {
            gameObject.SetActive(show);
        }
    }
}
