/*
 * Lists requests to join the corp, lets the viewer accept or reject each one, and pages in more
 * requests when the list is dragged to either end. ZhanDuiRequstPop owns the rows. Open fetches
 * the first page, and Refresh places the returned rows at the end being paged, 86 units apart.
 * Removed rows go through a queue for reuse. Each ZhanDuiRequstItem shows one applicant and calls
 * back through the static Instance for drag-end checks and for removal after a decision. Closing
 * destroys the popup and calls the static OnOk.
 */
using UnityEngine;
using System.Collections;
using usercmd;
using System.Collections.Generic;

public class ZhanDuiRequstItem : MonoBehaviour
{
    PlayerNameItem NameItem;
    UITexture Icon;
    UILabel Name;
    LevelItem Level;
    UISprite Sex;
    GameObject Friend;
    public int Index;
    public AskJoinCorpList.User CurUser;
    UILabel YesLable;

    public void Awake()
    {
        UIReference Reference = GetComponent<UIReference>();
        if (Reference != null)
        {
            Icon = Reference.ObjectList[4].GetComponent<UITexture>();

            MyUIButtonListener Listener = Reference.ObjectList[0].AddComponent<MyUIButtonListener>();
            // Object 0 accepts (1) and object 1 rejects (0). Every clickable part also forwards
            // drag ends, so a drag that ends on a row can trigger paging.
            Listener.onClick = (go) => { Click(1); };
            Listener.onDragEnd = ZhanDuiRequstPop.Instance.OnDragEnd;

            Listener = Reference.ObjectList[1].AddComponent<MyUIButtonListener>();
            Listener.onClick = (go) => { Click(0); };
            Listener.onDragEnd = ZhanDuiRequstPop.Instance.OnDragEnd;

            Listener = gameObject.AddComponent<MyUIButtonListener>();
            Listener.onClick = (go) =>
            {
                // The mini-info panel's callback rechecks follow status, so a change made there
                // updates the Friend marker.
                PlayerMiniInfoUIPanel.Show(CurUser.Id, () => { CheckFollow(); }, null, true);
            };
            Listener.onDragEnd = ZhanDuiRequstPop.Instance.OnDragEnd;

            Name = Reference.ObjectList[5].GetComponent<UILabel>();
            Level = NGUITools.AddMissingComponent<LevelItem>(Reference.ObjectList[2]);
            Sex = Reference.ObjectList[6].GetComponent<UISprite>();
            Friend = Reference.ObjectList[7];
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(Reference.ObjectList[8]);
            YesLable = Reference.ObjectList[9].GetComponent<UILabel>();
        }
    }

    public void SetInfo(AskJoinCorpList.User user)
    {
        CurUser = user;
        NameItem.SetInfo(user.VipCard, user.VipLevel, user.Account, user.Icon, user.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)user.Sex);
        Level.SetInfo(user.Level,user.Scores);
        // The relation from the request is first stored in the shared follow table, so CheckFollow
        // reads it back the same way it does after the mini-info panel closes.
        UINetData.Instance.SetFollows(user.Id, user.RelType);
        CheckFollow();
        // A non-empty FromAcc selects language key 711; otherwise key 7869 is used.
        YesLable.text = user.FromAcc.Length > 0 ? LanguageManager.GetLanguage(711) : LanguageManager.GetLanguage(7869);
    }


    public void CheckFollow()
    {
        CurUser.RelType = UINetData.Instance.GetFollowsType(CurUser.Id);
        Friend.SetActive(CurUser.RelType == 4);
    }


    void Click(int yes)
    {
        NetworkUpdater.instance.AgreeAskJoinCorp(err =>
        {
            if(err.RetCode == 0)
            {
                // On success the message depends on whether this was an accept with FromAcc, an
                // accept without it, or a reject. The row is removed for every return code except
                // 4 and 6, failures included.
                PopMessageUIItem.Show(yes == 1 ? (CurUser.FromAcc.Length>0 ? 4140 :714) : 715);
            }
            if(err.RetCode!=4&&err.RetCode!=6)
            {
                ZhanDuiRequstPop.Instance.DeletItem(CurUser.AskId);
            }
        }, CurUser.AskId, yes);
    }
}

public class ZhanDuiRequstPop : BasePanel
{
    #region 单例
    static ZhanDuiRequstPop instance;
    public static ZhanDuiRequstPop Instance
    {
        get { return ZhanDuiRequstPop.instance; }
    }

    public static System.Action OnOk;

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ZhanDuiRequstPop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ZhanDuiRequstPop>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(System.Action onok)
    {
        // OnOk is static and set before Init, so it stays in place even though the popup is
        // destroyed and rebuilt.
        OnOk = onok;
        Init();
        instance.Open();
    }
    #endregion

    #region 变量
    private UIScrollView ScrollView;
    private TweenAlpha TextNullTween;
    private UILabel TextNullLable;

    /// <summary>
    /// Page size: RequestAction sends offset*RequestType as the count, which is 10 when paging
    /// forward and -10 when paging backward.
    /// </summary>
    const int offset = 10;
    ZhanDuiRequstItem Item;
    List<ZhanDuiRequstItem> ItemList = new List<ZhanDuiRequstItem>();

    Queue<ZhanDuiRequstItem> DesItemQueue = new Queue<ZhanDuiRequstItem>();
    /// <summary>
    /// 1 means the page after the last row and -1 means the page before the first. The sign picks
    /// both the end that new rows join and the direction they are laid out.
    /// </summary>
    int RequestType = 1;

    #endregion

    #region 显示
    public override void Awake()
    {
        base.Awake();
        // The instance is set in Awake, before the template row is added, because that row's Awake
        // reads Instance.
        instance = this;
        UIReference Reference = base.GetComponent<UIReference>();
        if (Reference != null)
        {
            NGUITools.AddMissingComponent<MyUIButtonListener>(Reference.ObjectList[0]).onClick = (go) => { Close(); };
            NGUITools.AddMissingComponent<MyUIButtonListener>(Reference.ObjectList[1]).onClick = (go) => { Close(); };

            ScrollView = Reference.ObjectList[2].GetComponent<UIScrollView>();

            Item = Reference.ObjectList[3].AddComponent<ZhanDuiRequstItem>();
            Item.gameObject.SetActive(false);

            TextNullTween = Reference.ObjectList[4].GetComponent<TweenAlpha>();

            NGUITools.AddMissingComponent<MyUIButtonListener>(Reference.ObjectList[5]).onDragEnd = OnDragEnd;
        }
    }

    public override void Open()
    {
        base.Open();
        BasePanel.curTempPanel = this;
        RequestAction(0);
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);

        if (OnOk != null)
        {
            OnOk();
        }
    }

    #endregion

    #region 请求
    ZhanDuiRequstItem GetItem()
    {
        if (DesItemQueue.Count > 0)
        {
            return DesItemQueue.Dequeue();
        }
        // Once more than 40 rows are held, the row at the end opposite the paging direction is
        // taken out and reused. For example, paging forward reuses index 0, which caps how many
        // rows exist.
        if (ItemList.Count > offset * 4)
        {
            int index = RequestType > 0 ? 0 : ItemList.Count - 1;
            ZhanDuiRequstItem remove = ItemList[index];
            ItemList.RemoveAt(index);
            return remove;
        }
        // Otherwise a new row is cloned from the hidden template under the scroll view; the
        // clone's Awake wires it to this popup.
        GameObject go = Object.Instantiate(Item.gameObject) as GameObject;
        go.transform.parent = ScrollView.transform;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<ZhanDuiRequstItem>();
    }

    void RequestAction(ulong askid)
    {
        NetworkUpdater.instance.GetAskJoinCorpList((list,err) =>
        {
            if(list != null)
            {
                Refresh(list.UserList);
            }
        }, askid, offset * RequestType);
    }


    void Refresh(List<AskJoinCorpList.User> userlist)
    {
        // A null list hides every row and queues it for reuse before anything else is done.
        if (RequestType == 0||userlist==null)
        {
            foreach (ZhanDuiRequstItem item in ItemList)
            {
                item.gameObject.SetActive(false);
                DesItemQueue.Enqueue(item);
            }
            ItemList.Clear();
        }
        TextNullTween.ResetToBeginning();
        if (userlist == null)
        {
            return;
        }
        for (int i = 0; i < userlist.Count; i++)
        {
            ZhanDuiRequstItem newItem = GetItem();
            newItem.gameObject.SetActive(true);
            newItem.SetInfo(userlist[i]);
            // Each new row goes 86 units past the current end row: below the last row when paging
            // forward, above the first when paging back. The very first row takes the template's
            // position. For example, a last row at y -172 puts the next one at y -258.
            newItem.transform.localPosition = ItemList.Count > 0 ? ItemList[RequestType < 0 ? 0 : ItemList.Count - 1].transform.localPosition - Vector3.up * 86 * Mathf.Sign(RequestType) : Item.transform.localPosition;
            if (RequestType >= 0)
            {
                ItemList.Add(newItem);
            }
            else
            {
                ItemList.Insert(0, newItem);
            }
        }
        if (RequestType == 0)
        {
            ScrollView.ResetPosition();
        }
        // An empty list plays the no-requests tween; ResetToBeginning above rewinds it on every
        // reply.
        if (ItemList.Count == 0)
        {
            TextNullTween.PlayForward();
        }
    }

    public void OnDragEnd(GameObject go)
    {
        if (ItemList.Count > 0)
        {
            // Row positions are tested after adding the scroll view's offset. If the last row's y
            // is above -100, the page after its AskId is requested. Otherwise, if the first row's
            // y is below 100, the page before it is requested.
            if ((ItemList[ItemList.Count - 1].transform.localPosition + ScrollView.transform.localPosition).y > -100)
            {
                RequestType = 1;
                RequestAction(ItemList[ItemList.Count - 1].CurUser.AskId);
            }
            else if ((ItemList[0].transform.localPosition + ScrollView.transform.localPosition).y < 100)
            {
                RequestType = -1;
                RequestAction(ItemList[0].CurUser.AskId);
            }
        }
    }

    public void DeletItem(ulong askid)
    {
        int index = 0;
        bool destroy = false;
        // The first row with a matching AskId is removed and queued, and the loop breaks right
        // after, so the changed list is not iterated further.
        foreach(ZhanDuiRequstItem item in ItemList)
        {
            if(item.CurUser.AskId==askid)
            {
                ItemList.Remove(item);
                DesItemQueue.Enqueue(item);
                item.gameObject.SetActive(false);
                destroy = true;
                break;
            }
            index++;
        }

        if (destroy)
        {
            // Rows from the removed index onward move up to close the gap. Each one goes 86 below
            // its predecessor, or to the template position when it is now first.
            for (; index < ItemList.Count; index++)
            {
                ItemList[index].transform.localPosition = index > 0 ? ItemList[index - 1].transform.localPosition - Vector3.up * 86 : Item.transform.localPosition;
            }
        }
    }

    #endregion
}
