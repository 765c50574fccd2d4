/*
 * Shows new followers one at a time from a static queue, with each follower's name and icon. The
 * player can follow back, open the follower's profile or skip to the next. Each skip or follow
 * attempt clears the current follower and reopens the panel, which dequeues the next one. When the
 * queue is empty the panel closes, and closing empties the queue.
 */
using System.Collections.Generic;

using UnityEngine;

public class BeAddFollowTips : BasePanel
{
    private static BeAddFollowTips instance;

    /// <summary>
    /// Filled from outside this class; entries are taken out only by Open.
    /// </summary>
    public static Queue<usercmd.RetPushMsgCmd.FollowUser> followlist = new Queue<usercmd.RetPushMsgCmd.FollowUser>();

    UITexture Icon;
    UILabel Name;
    usercmd.RetPushMsgCmd.FollowUser curuser = null;
    bool following = false;

    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("BeAddFollowTips");
            go.transform.parent = BaseGameNameUIPanel.instance.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<BeAddFollowTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show()
    {
        // Only one panel exists at a time: while it is showing, this call does nothing, and later
        // followers wait in the queue that the open panel is stepping through.
        if (instance != null)
            return;
        Init();
        // The wiring is done here, called from Show, rather than in Unity's Awake.
        instance.InitAwake();
        instance.Open();
    }

    public static void Hide()
    {
        if(instance != null)
        {
            instance.Close();
        }
    }

    public void InitAwake()
    {
        base.Awake();
        UIReference tUIReference = GetComponent<UIReference>();
        if (tUIReference != null)
        {
            tUIReference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                ToClose();
            };

            tUIReference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                ToClose();
            };
            tUIReference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                AddFollow();
            };
            Icon = tUIReference.ObjectList[3].GetComponent<UITexture>();

            tUIReference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                    // Tapping the icon opens the shown follower's profile, if one is shown.
                    if(curuser != null)
                    PlayerMiniInfoUIPanel.Show(curuser.UID, null, null, true);
            };
            Name = tUIReference.ObjectList[1].GetComponent<UILabel>();
        }
    }

    public override void Open()
    {
        base.Open();
        if(followlist.Count > 0)
        {
            // Each Open consumes one follower, so every follower is shown once.
            curuser = followlist.Dequeue();
            Name.text = curuser.Account;

            // The icon fills in when the download callback fires; the name is set right away.
            var user = curuser;
            DXLoad.instance.DownLoadIcon((int)curuser.Icon, curuser.PassIcon, (t) =>
            {
                if (Icon == null || curuser != user)
                    return;
                Icon.mainTexture = t;
            });
        }
        else
        {
            Close();
        }

    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
        // Any followers still waiting are dropped when the panel closes.
        followlist.Clear();
    }

    public void ToClose()
    {
        curuser = null;
        following = false;
        Open();
    }

    public void AddFollow()
    {
        if (curuser == null || following)
            return;
        following = true;
        NetworkUpdater.instance.HttpAddFollow(delegate (usercmd.RetErrorMsg err)
        {
            following = false;
            if (err.RetCode == 0)
            {
                PopMessageUIItem.Show(240);
                if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
                {
                    RelationPanel.Instance.ToReQuestData();
                }
            }
            // The panel moves on to the next follower whether or not the follow succeeded.
            ToClose();
        }, curuser.UID);
    }
}
