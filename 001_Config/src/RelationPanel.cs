/*
 * Shows the player's relation lists, one tab at a time, in one pooled column of RelationItem rows.
 * A tab change resets the sort and asks the server for that list through NetworkUpdater with a
 * PlayerHandle callback. The Draw and Init methods fill rows from index 0 through GetItem out of
 * the lists cached in UINetData, then hide the rest with HideFrom. curType decides which list a
 * redraw, the search button or the sort and select menus work on. paixuType picks the order used
 * on the next draw.
 */
using System.Collections.Generic;
using UnityEngine;
using usercmd;

// The relation screen: tabs of followed users, fans, banned users (enemies) and the black list, with sorting and search.
public class RelationPanel : BaseUIPanel
{
    public static RelationPanel Instance;
    /// <summary>
    /// Open shows this tab and then resets it to Attention, so a choice made here applies to one
    /// opening only.
    /// </summary>
    public static RelationButton.ButtonType openShowType = RelationButton.ButtonType.Attention;

    public UIInput SearchInput;
    RelationButton.ButtonType curType = RelationButton.ButtonType.Attention;
    RelationPaiXuBtn.PaixuType paixuType = RelationPaiXuBtn.PaixuType.None;
    Transform grid;
    GameObject itemTemplate;
    RelationSelectBtn selectBtn;
    RelationPaiXuBtn paixuBtn;
    /// <summary>
    /// Rows are created on demand and only ever hidden, never destroyed, so the pool grows to the
    /// longest list drawn.
    /// </summary>
    readonly List<RelationItem> items = new List<RelationItem>();

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.Relation;
        RelationButton.SelfPanel = this;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { UICenter.instance.ChangePanel(UIPanelType.GameName); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { ShowTab(RelationButton.ButtonType.Attention); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) => { ShowTab(RelationButton.ButtonType.Fans); };
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { ShowTab(RelationButton.ButtonType.Enemy); };
            // The black-list button starts hidden; the button at index 12 shows it.
            GameObject heiMingDanBtn = r.ObjectList[4];
            heiMingDanBtn.AddComponent<RelationHeiMingDanBtn>();
            heiMingDanBtn.SetActive(false);
            SearchInput = r.ObjectList[5].GetComponent<UIInput>();
            // The search button redraws the current tab from cached data and sends no new request.
            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = (go) => { Redraw(); };
            grid = r.ObjectList[7].transform;
            itemTemplate = r.ObjectList[8];
            itemTemplate.SetActive(false);
            selectBtn = r.ObjectList[9].AddComponent<RelationSelectBtn>();
            selectBtn.gameObject.SetActive(false);
            paixuBtn = r.ObjectList[10].AddComponent<RelationPaiXuBtn>();
            paixuBtn.gameObject.SetActive(false);
            // The sort menu is given the current tab before it is shown.
            r.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                paixuBtn.SetPaiXuType(curType);
                paixuBtn.gameObject.SetActive(true);
            };
            r.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = (go) => { heiMingDanBtn.SetActive(true); };
        }
    }

    public override void Open()
    {
        base.Open();
        // Clearing the search before the first draw lets that draw match every account.
        SearchInput.value = string.Empty;
        ShowTab(openShowType);
        openShowType = RelationButton.ButtonType.Attention;
    }

    void ShowTab(RelationButton.ButtonType type)
    {
        curType = type;
        // A sort chosen on another tab is dropped here. Attention_ values only act in
        // DrawFollowList and Fans_ values only in DrawFansList.
        paixuType = RelationPaiXuBtn.PaixuType.None;
        ReQuestCurPage();
    }

    // 刷新关系统计和当前页
    public void ToReQuestData()
    {
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelation, false);
        ReQuestCurPage();
    }

    public void ReQuestCurPage()
    {
        // Enemy maps to the ban list request and Bans to the black list request. Attention and any
        // other type fall to the follow list. The fans and follow requests pass 0 and 200; the
        // other two take no such arguments.
        switch (curType)
        {
            case RelationButton.ButtonType.Fans:
                NetworkUpdater.instance.HttpReqFansList(PlayerHandle.Instance.OnFansList, 0, 200);
                break;
            case RelationButton.ButtonType.Enemy:
                NetworkUpdater.instance.HttpReqBansList(PlayerHandle.Instance.OnBansList);
                break;
            case RelationButton.ButtonType.Bans:
                NetworkUpdater.instance.HttpReqBackList(PlayerHandle.Instance.OnBackList);
                break;
            default:
                NetworkUpdater.instance.HttpReqFriendOrFollowList(PlayerHandle.Instance.OnFollowList, 0, 200);
                break;
        }
    }

    public void InitAttention()
    {
        curType = RelationButton.ButtonType.Attention;
        // Unlike ShowTab, this keeps the current sort, sends no request and redraws the cached
        // follow list.
        DrawFollowList(true);
    }

    public void InitBlack()
    {
        curType = RelationButton.ButtonType.Bans;
        // When the cached black list is null, nothing is drawn and every row is hidden.
        RetBlackList list = UINetData.Instance.BlackList;
        int n = 0;
        if (list != null)
        {
            foreach (RetBlackList.BlackUser user in list.players)
            {
                if (Match(user.Account))
                {
                    // n counts only matching users, so rows stay packed with no gaps when the
                    // search filters some out.
                    GetItem(n++).SetBlackList(user);
                }
            }
        }
        HideFrom(n);
    }

    public void BlackHandler(object obj)
    {
        // The argument is ignored. Switching to the Bans tab requests the black list again.
        ShowTab(RelationButton.ButtonType.Bans);
    }

    public void DrawFollowList(bool reset)
    {
        // Unlike the fans and bans draws, this does not set curType; InitAttention does that.
        List<RelationUser> list = UINetData.Instance.WorldRelationList;
        int n = 0;
        if (list != null)
        {
            // A copy is sorted, so the cached list keeps its order. Each comparer puts higher
            // values first; for example, Scores 30, 50 and 10 draw as 50, 30, 10. A sort type not
            // listed here keeps the cached order.
            List<RelationUser> sorted = new List<RelationUser>(list);
            switch (paixuType)
            {
                case RelationPaiXuBtn.PaixuType.Attention_Duanwei:
                    sorted.Sort((a, b) => b.Scores.CompareTo(a.Scores));
                    break;
                case RelationPaiXuBtn.PaixuType.Attention_Zaixian:
                    sorted.Sort((a, b) => b.State.CompareTo(a.State));
                    break;
                case RelationPaiXuBtn.PaixuType.Attention_Guanzhu:
                    sorted.Sort((a, b) => b.RelType.CompareTo(a.RelType));
                    break;
            }
            foreach (RelationUser user in sorted)
            {
                if (Match(user.Account))
                {
                    GetItem(n++).SetInfo(user);
                }
            }
        }
        HideFrom(n);
    }

    public void DrawFansList(bool reset)
    {
        curType = RelationButton.ButtonType.Fans;
        RetFansList list = UINetData.Instance.FanList;
        int n = 0;
        if (list != null)
        {
            // players must not be null whenever FanList is set, because copying a null collection
            // throws.
            List<RetFansList.FanUser> sorted = new List<RetFansList.FanUser>(list.players);
            switch (paixuType)
            {
                case RelationPaiXuBtn.PaixuType.Fans_Duanwei:
                    sorted.Sort((a, b) => b.Scores.CompareTo(a.Scores));
                    break;
                case RelationPaiXuBtn.PaixuType.Fans_Fensi:
                    sorted.Sort((a, b) => b.Fans.CompareTo(a.Fans));
                    break;
            }
            foreach (RetFansList.FanUser user in sorted)
            {
                if (Match(user.Account))
                {
                    GetItem(n++).SetFans(user);
                }
            }
        }
        HideFrom(n);
    }

    public void DrawBansList(bool reset)
    {
        curType = RelationButton.ButtonType.Enemy;
        RetBanInfoList list = UINetData.Instance.BansList;
        int n = 0;
        if (list != null)
        {
            // Ban entries ignore the search text and are drawn in cached order, with no sort.
            foreach (RetBanInfoList.BanInfoMsg user in list.Data)
            {
                GetItem(n++).SetBansList(user);
            }
        }
        HideFrom(n);
    }

    public void SetPaiXuList(RelationPaiXuBtn.PaixuType type, bool redraw)
    {
        // With redraw false, the type is only stored and takes effect on the next draw, unless
        // ShowTab clears it first.
        paixuType = type;
        if (redraw)
        {
            Redraw();
        }
    }

    public void SetSelectBtn(ulong id, Vector3 pos)
    {
        selectBtn.gameObject.SetActive(true);
        selectBtn.SetID(curType, id, pos);
    }

    void Redraw()
    {
        switch (curType)
        {
            case RelationButton.ButtonType.Fans:
                DrawFansList(true);
                break;
            case RelationButton.ButtonType.Enemy:
                DrawBansList(true);
                break;
            case RelationButton.ButtonType.Bans:
                InitBlack();
                break;
            default:
                DrawFollowList(true);
                break;
        }
    }

    bool Match(string account)
    {
        // An empty search matches every account, null ones included. Otherwise the test is a
        // case-sensitive substring match, and null accounts are left out.
        return string.IsNullOrEmpty(SearchInput.value) || (account != null && account.Contains(SearchInput.value));
    }

    RelationItem GetItem(int index)
    {
        // Creates rows until the index exists. For example, asking for index 3 with 2 pooled rows
        // creates rows 2 and 3.
        while (items.Count <= index)
        {
            GameObject go = Instantiate(itemTemplate) as GameObject;
            go.transform.parent = grid;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            items.Add(go.AddComponent<RelationItem>());
        }
        RelationItem item = items[index];
        item.gameObject.SetActive(true);
        // Rows sit 120 units apart going down, so index 0 is at 0 and index 3 at -360. Position
        // depends only on the index.
        item.transform.localPosition = Vector3.down * 120 * index;
        // A pooled row can move to another index between draws, so its background is set from the
        // index each time.
        item.SetBG(index);
        return item;
    }

    void HideFrom(int index)
    {
        // Rows past the last one drawn are only deactivated and keep their old data until GetItem
        // reuses them.
        for (int i = index; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }
}
