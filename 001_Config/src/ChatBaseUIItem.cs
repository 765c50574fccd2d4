/*
 * Base component for one chat message row, holding its ChatItem and cached transform. Awake calls
 * OnAwake, which subclasses override, and then filters the labels. OnUpdate hides the row when it
 * is far from the view, and SetInfo stores the message and decides name visibility by chat type.
 * The other virtual methods are empty hooks for subclasses.
 */
using UnityEngine;
using chatspace;

public class ChatBaseUIItem : MonoBehaviour {
    public ChatItem Info {
        get;
        private set;
    }
    protected Transform SelfTrans;
    protected GameObject SelfObj;

    protected Transform Parent;

    private void Awake() {
        OnAwake();
        LanguageManager.FilterUILable(transform);
    }
    /// <summary>
    /// Awake 必须执行,所以不能使用 so virtual
    /// </summary>
    public virtual void OnAwake() {
        SelfTrans = transform;
        SelfObj = gameObject;
    }

    void OnEnable() {
        // Parent is cached on enable; OnUpdate fills it in if it is still null.
        Parent = transform.parent;
    }

    /// <summary>
    /// 必须执行,所以不能使用 so virtual
    /// </summary>
    public virtual void OnUpdate() {
        if (Parent == null) {
            Parent = transform.parent;
        }
        // The row is hidden once its y plus its parent's y lies more than 1000 from zero in either
        // direction.
        if (Mathf.Abs(Parent.localPosition.y + SelfTrans.localPosition.y) > 1000) {
            if (SelfObj.activeSelf) {
                SelfObj.SetActive(false);
            }
        } else {
            if (!SelfObj.activeSelf) {
                SelfObj.SetActive(true);
            }
        }
    }

    public virtual void SetInfo(ChatItem Info) {
        this.Info = Info;
        if (!SelfObj.activeSelf) {
            SelfObj.SetActive(true);
        }
        bool isWhich = Info.UserId == LocalDataManager.ID;
        switch (ChatData.Instance.curChatType) {
            case ChatType.TempRoom:
            case ChatType.TempTeam:
            case ChatType.Group:
            case ChatType.MatchTeam:
            case ChatType.ZhanDui:
                // In these shared chats the name is shown only on other users' messages; in every
                // other chat type it is never shown.
                ShowHideName(!isWhich, isWhich);
                break;
            default:
                ShowHideName(false, isWhich);
                break;
        }
        // Any time label attached earlier is dropped; SetTimeItem attaches one again.
        TimeItem = null;
    }

    public virtual void ShowHideName(bool isshow, bool isself) {
    }

    public ChatTipsItem TimeItem {
        get;
        private set;
    }
    public void SetTimeItem(ChatTipsItem Item) {
        TimeItem = Item;
    }

    public virtual int GetHeight() {
        return 0;
    }
    /// <summary>
    /// 显示等待对话框,要所有MessageBaseItem 集成
    /// </summary>
    public virtual void ShowHideWating(bool isShow) {
    }
    /// <summary>
    /// 刷新MessageBaseItem 用
    /// </summary>
    public virtual void RefreshInfo() {
    }

    /// <summary>
    /// 显示消息错误的感叹号
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ShowHideWarning(bool isShow) {
    }

    /// <summary>
    /// 播放聊天背景动画
    /// </summary>
    /// <param name="play"></param>
    public virtual void PlayBackTween(bool play) {
    }
}
