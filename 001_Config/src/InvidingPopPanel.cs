/*
 * A pop panel that lists players as checkable rows, collects the IDs of the checked rows and sends
 * them as one invitation. Show creates the panel if needed and opens it. Open first clears the
 * rows, then, in FollowAndNoCorp mode, asks the network for players and passes the reply to
 * Refresh. Refresh sorts the players and fills reused or newly cloned InvidingItem rows. OnCheck
 * and CheckAll keep InvidingIDList in step with the checkboxes, and Send posts that list and
 * closes the panel, which destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class InvidingPopPanel : BasePanel
{
    public enum ListType
    {
        FollowAndNoCorp = 1,
        MyCorp = 2,
    }

    /// <summary>
    /// Close destroys the GameObject, and Unity's equality operator treats a destroyed component as
    /// null, so the next Show builds a fresh panel with an empty ID list.
    /// </summary>
    static InvidingPopPanel instance;
    ListType curListType;

    public Transform ScrollTF;
    public UIScrollView ScorllView;
    public InvidingItem Item;
    public List<InvidingItem> ItemList = new List<InvidingItem>();

    public UIPopPanelType LastClosePanel;
    public UILabel NoFirendsLable;
    public TweenAlpha NoFirendsTween;

    public UIToggle CheckAllToggle;

    public List<ulong> InvidingIDList = new List<ulong>();

    public UILabel Title1;

    /// <summary>
    /// Builds the panel from the "InvidingPopPanel" resource under the UI root and attaches this
    /// component, but only when no live instance exists.
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("InvidingPopPanel", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<InvidingPopPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(ListType type)
    {
        Init();
        instance.curListType = type;
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference re = GetComponent<UIReference>();

        // The fixed ObjectList slots (0 send, 3 scroll, 4 row template, 5 close, 6 empty label, 7
        // check-all) must match the prefab's UIReference order.
        re.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { Send(); };
        re.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };

        ScrollTF = re.ObjectList[3].transform;
        ScorllView = ScrollTF.GetComponent<UIScrollView>();
        Item = re.ObjectList[4].AddComponent<InvidingItem>();
        // Activating the template once before hiding it lets the InvidingItem added above run its
        // Awake while the row stays hidden.
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);

        Item.OnCheck = OnCheck;
        // The template doubles as row 0, so Refresh reuses it before it clones anything.
        ItemList.Add(Item);

        NoFirendsLable = re.ObjectList[6].GetComponent<UILabel>();
        NoFirendsLable.alpha = 0;
        NoFirendsTween = re.ObjectList[6].GetComponent<TweenAlpha>();
        NoFirendsTween.enabled = false;

        CheckAllToggle = re.ObjectList[7].GetComponent<UIToggle>();
        CheckAllToggle.onChange.Add(new EventDelegate(CheckAll));
    }

    public override void Open()
    {
        base.Open();
        curPopTempPanel = this;
        // Passing isnet false clears the rows without starting the "no friends" fade, because the
        // network reply has not arrived yet.
        Refresh(null,false);
        switch (curListType)
        {
            case ListType.FollowAndNoCorp:
                NetworkUpdater.instance.GetFollowListJoineCorp(
                    (RetCorpMembersList list, RetErrorMsg msg) =>
                    {
                        // this != null uses Unity's destroyed-object check, so a reply that
                        // arrives after the panel was closed is dropped.
                        if (list!=null && this != null)
                        {
                            Refresh(list.Players);
                        }
                    });
                break;
            case ListType.MyCorp:
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Hides every row and then shows one row per player in sorted order, cloning the template when
    /// more rows are needed. A null or empty list leaves all rows hidden, and only a list that came
    /// from the network starts the delayed empty message.
    /// </summary>
    public void Refresh(List<CorpUser> list,bool isnet = true)
    {
        ScorllView.ResetPosition();

        foreach (var play in ItemList)
        {
            play.SelfGO.SetActive(false);
        }

        if (list != null)
        {
            // Sorts by State in descending order, except that State 1 counts as 100 and so comes
            // first: states 0, 1 and 3 end up ordered 1, 3, 0.
            list.Sort((data1, data2) =>
            {
                uint state1 = data1.State;
                if (state1 == 1)
                {
                    state1 = 100;
                }

                uint state2 = data2.State;
                if (state2 == 1)
                {
                    state2 = 100;
                }
                if (state2 > state1)
                {
                    return 1;
                }
                return state2.CompareTo(state1);
            });
            int i = 0;
            foreach (CorpUser data in list)
            {
                if (i >= ItemList.Count)
                {
                    GameObject go = UnityEngine.Object.Instantiate(Item.SelfGO) as GameObject;
                    InvidingItem newItem = go.GetComponent<InvidingItem>();
                    newItem.SelfTF.parent = ScrollTF;
                    // Only cloned rows are placed, 60 units apart going down, so row i sits at y =
                    // -60 * i; row 0 keeps the template's own position.
                    newItem.SelfTF.localPosition = Vector3.up * (-60 * i);
                    newItem.SelfTF.localScale = Vector3.one;
                    newItem.OnCheck = OnCheck;
                    ItemList.Add(newItem);
                }
                ItemList[i].SelfGO.SetActive(true);
                ItemList[i].SetInfo(i, data);

                i++;
            }
        }

        if (list != null && list.Count >0)
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
            // Cancels any empty-message coroutine still pending from an earlier empty reply.
            StopAllCoroutines();
            CheckAllToggle.gameObject.SetActive(true);
        }
        else if (isnet)
        {
            StartCoroutine(delayshowNofirends());
        }

    }

    System.Collections.IEnumerator delayshowNofirends()
    {
        // Waits until the end of the frame, then restarts the fade-in from its start so that the
        // message appears again each time.
        yield return new WaitForEndOfFrame();
        NoFirendsTween.ResetToBeginning();
        NoFirendsTween.PlayForward();
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    /// <summary>
    /// Treats InvidingIDList as a set: a checked row adds its PlayerID once, and an unchecked row
    /// removes it if it is present.
    /// </summary>
    public void OnCheck(InvidingItem item)
    {
        if (item.Check.value)
        {
            if (!InvidingIDList.Contains(item.PlayerID))
            {
                InvidingIDList.Add(item.PlayerID);
            }
        }
        else
        {
            if (InvidingIDList.Contains(item.PlayerID))
            {
                InvidingIDList.Remove(item.PlayerID);
            }
        }

    }

    /// <summary>
    /// Applies the check-all toggle only to rows that are active, so hidden reused rows never add
    /// IDs. OnCheck is called directly so that the ID list updates for each row.
    /// </summary>
    public  void CheckAll()
    {
        foreach (var item in ItemList)
        {
            if (item.gameObject.activeInHierarchy)
            {
                if (CheckAllToggle.value)
                {
                    item.Check.value = true;
                }
                else
                {
                    item.Check.value = false;
                }
                OnCheck(item);
            }
            
        }
    }

    public void Send()
    {
        // With nothing checked, message 1929 is shown and nothing is sent.
        if (InvidingIDList.Count > 0)
        {
            switch (curListType)
            {
                case ListType.FollowAndNoCorp:
                    // The corp ID is read from ZhanDuiMainPanel.instance, so that panel must
                    // already have corp info loaded.
                    NetworkUpdater.instance.InviteCreateCorp(
                        (err) => {  },
                        ZhanDuiMainPanel.instance.curCorpInfo.CorpId, InvidingIDList
                        );
                    // The panel closes right after the request is sent; it does not wait for the
                    // reply.
                    Close();
                    break;
                case ListType.MyCorp:
                    break;
                default:
                    break;
            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1929"), PopMessageUIItem.PopType.Success);
        }
    }
}
