/*
 * Lets the player tick other players and send them an invitation: to create or join a team, chosen
 * from players they follow, or to a battle, chosen from their own team's members. Show stores the
 * list type and opens; Open clears the rows and requests the matching player list, whose reply
 * goes through Refresh. Refresh sorts the players and fills a pool of rows grown from one
 * template. It then either enables the per-frame visibility culling in Update or fades in a
 * no-players message. Row toggles report through OnCheck into InvidingIDList, which Send passes to
 * the request for the current type before the panel destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using usercmd;

public class InvidingCorpPanel : BasePanel
{
    /// <summary>
    /// Values are fixed at 1 to 3; the two follow-list types fetch the same list and differ only in
    /// the invite request Send makes.
    /// </summary>
    public enum ListType
    {
        FollowAndNoCorpToCreate = 1, //建战队
        CorpBattle = 2,//兵战
        FollowAndNoCorpToJoin = 3,
    }
    static InvidingCorpPanel instance;
    ListType curListType;
    /// <summary>
    /// Row pool; the template row from the prefab is entry 0 and is reused as the first row.
    /// </summary>
    public List<InvidingItem> ItemList = new List<InvidingItem>();

    public Transform ScrollTF;
    public UIScrollView ScorllView;
    public InvidingItem Item;
    public List<ulong> InvidingIDList = new List<ulong>();
    public UIPopPanelType LastClosePanel;
    public UILabel NoFirendsLable;
    public TweenAlpha NoFirendsTween;
    public UIToggle CheckAllToggle;
    public UILabel Title1;

    /// <summary>
    /// Builds the panel only when none exists; Close destroys it, so each Show after a close starts
    /// with a fresh pool and no ticked players.
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {
            GameObject panelObj = ResManager.GetGameObj("InvidingCorpPanel");
            panelObj.transform.parent = UICenter.instance.Root;
            panelObj.transform.localPosition = Vector3.zero;
            panelObj.transform.localScale = Vector3.one;
            instance = panelObj.AddComponent<InvidingCorpPanel>();
            LanguageManager.FilterUILable(panelObj.transform);
        }
    }

    static public void Show(ListType type)
    {
        Init();
        instance.curListType = type;
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();

        r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
        {
            Send();
        };
        r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) =>
        {
            Close();
        };
        r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (go) =>
        {
            Close();
        };
        this.ScrollTF = r.ObjectList[3].transform;
        ScorllView = ScrollTF.GetComponent<UIScrollView>();
        // Activating and then deactivating the template lets its added components initialise while
        // keeping it hidden until Refresh uses it.
        Item = r.ObjectList[4].AddComponent<InvidingItem>();
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        Item.OnCheck = OnCheck;
        ItemList.Add(Item);
        NoFirendsLable = r.ObjectList[6].GetComponent<UILabel>();
        NoFirendsLable.alpha = 0;
        NoFirendsTween = r.ObjectList[6].GetComponent<TweenAlpha>();
        NoFirendsTween.enabled = false;
        CheckAllToggle = r.ObjectList[7].GetComponent<UIToggle>();
        CheckAllToggle.onChange.Add(new EventDelegate(CheckAll));
        // Check-all stays hidden until a non-empty list arrives.
        CheckAllToggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gates the row culling in Update; true only while a non-empty list is shown.
    /// </summary>
    bool canUpdate;

    public override void Open()
    {
        base.Open();
        BasePanel.curTempPanel = this;
        canUpdate = false;
        // Clears the rows before the request; passing isnet false keeps the empty message from
        // appearing while the reply is pending.
        Refresh(null, false, false);
        if (curListType == ListType.FollowAndNoCorpToCreate)
        {
            NoFirendsLable.text = LanguageManager.GetLanguage(4902);
            NetworkUpdater.instance.GetFollowListJoineCorp(delegate (RetCorpMembersList list, usercmd.RetErrorMsg msg)
            {
                if (list != null && this != null)
                {
                    // Only players flagged ValidUser are listed.
                    List<CorpUser> ulist = new List<CorpUser>();
                    foreach (CorpUser user in list.Players)
                    {
                        if (user.ValidUser)
                        {
                            ulist.Add(user);
                        }
                    }
                    Refresh(ulist, true, true);
                }
            });
        }
        else if (curListType == ListType.FollowAndNoCorpToJoin)
        {
            NoFirendsLable.text = LanguageManager.GetLanguage(4902);
            NetworkUpdater.instance.GetFollowListJoineCorp(delegate (RetCorpMembersList list, usercmd.RetErrorMsg msg)
            {
                if (list != null && this != null)
                {
                    List<CorpUser> ulist = new List<CorpUser>();
                    foreach (CorpUser user in list.Players)
                    {
                        if (user.ValidUser)
                        {
                            ulist.Add(user);
                        }
                    }
                    Refresh(ulist, true, true);
                }
            });
        }
        else if (curListType == ListType.CorpBattle)
        {
            NoFirendsLable.text = LanguageManager.GetLanguage(4903);
            NetworkUpdater.instance.GetCorpMembersList(delegate (RetCorpMembersList list, RetErrorMsg err)
            {
                if (list != null && this != null)
                {
                    // The player's own entry is removed (first match only), so the player is not
                    // among those listed.
                    for (int i = 0; i < list.Players.Count; i++)
                    {
                        if (list.Players[i].Id == LocalDataManager.ID)
                        {
                            list.Players.Remove(list.Players[i]);
                            break;
                        }
                    }

                    // Uses the defaults isnet true and usevalid false, so every row gets true as
                    // its last SetInfo argument and an empty team shows the message.
                    Refresh(list.Players);
                }
            }, UINetData.Instance.SelfPlayerDetailInfo.CorpId);

        }



    }
    public void Refresh(List<CorpUser> list, bool isnet = true, bool usevalid = false)
    {

        // The scroll resets to the top and every pooled row is hidden before the new list is laid
        // out.
        ScorllView.ResetPosition();
        foreach (InvidingItem item in ItemList)
        {
            item.SelfGO.SetActive(false);
        }
        if (list != null)
        {
            // Sorts by State descending with State 1 counted as 100, so states 0, 3 and 1 come out
            // in the order 1, 3, 0.
            list.Sort(delegate (CorpUser data1, CorpUser data2) {
                uint a = data1.State;
                if (a == 1)
                {
                    a = 100;
                }
                uint b = data2.State;
                if (b == 1)
                {
                    b = 100;
                }
                if (b > a)
                {
                    return 1;
                }
                if (b < a)
                {
                    return -1;
                }
                return 0;
            });
            int i = 0;
            foreach (CorpUser friend in list)
            {
                // Rows beyond the pool are cloned from the template under the scroll root, 60
                // units apart downward, so a new row at index 3 sits at y -180.
                if (i >= ItemList.Count)
                {
                    GameObject obj = GameObject.Instantiate(Item.SelfGO) as GameObject;
                    InvidingItem item = obj.GetComponent<InvidingItem>();
                    item.SelfTF.parent = ScrollTF;

                    item.SelfTF.localPosition = Vector3.up * (-60 * i);

                    item.SelfTF.localScale = Vector3.one;
                    item.OnCheck = OnCheck;
                    ItemList.Add(item);
                }
                ItemList[i].SelfGO.SetActive(true);
                // With usevalid, the player's ValidUser flag is passed on; otherwise true.
                ItemList[i].SetInfo(i, friend, isnet, usevalid ? friend.ValidUser : true);
                i++;
            }
        }
        // A non-empty list hides the message, stops a pending fade, shows check-all and turns
        // culling on; an empty or null list from the network hides check-all and starts the
        // fade-in, while an empty local refresh changes neither.
        if ((list != null && list.Count > 0))
        {
            NoFirendsLable.alpha = 0;
            NoFirendsTween.enabled = false;
            StopAllCoroutines();
            CheckAllToggle.gameObject.SetActive(true);
            canUpdate = true;
        }
        else if (isnet)
        {
            CheckAllToggle.gameObject.SetActive(false);
            StartCoroutine(delayshowNofirends());
            canUpdate = false;
        }
    }

    /// <summary>
    /// Waits until the end of the frame, then replays the message's fade from its start.
    /// </summary>
    IEnumerator delayshowNofirends()
    {
        yield return new WaitForEndOfFrame();
        NoFirendsTween.ResetToBeginning();
        NoFirendsTween.PlayForward();
    }

    public override void Close()
    {
        base.Close();
        Destroy(this.gameObject);
    }


    float posy;
    float startpos;
    /// <summary>
    /// Keeps only rows within 400 units of the scroll view's offset active: a row at y -900 with
    /// the view at 600 ends at -300 and is shown, while one at -1100 ends at -500 and is hidden.
    /// </summary>
    public override void Update()
    {
        if (!canUpdate)
        {
            return;
        }
        base.Update();
        startpos = ScorllView.transform.localPosition.y;

        for (int i = 0; i < ItemList.Count; i++)
        {
            posy = ItemList[i].transform.localPosition.y + startpos;
            if (posy < 400 && posy > -400)
            {
                if (!ItemList[i].gameObject.activeInHierarchy)
                {
                    ItemList[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (ItemList[i].gameObject.activeInHierarchy)
                {
                    ItemList[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Keeps InvidingIDList in step with the toggles, with no duplicates: ticking adds the player
    /// once and unticking removes them.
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
    /// Sets every pooled row's toggle to the check-all value and syncs the id list for each row.
    /// </summary>
    public void CheckAll()
    {
        foreach (InvidingItem item in ItemList)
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

    /// <summary>
    /// Needs at least one ticked player, otherwise only message 1929 is shown. Create and join
    /// invites use the team id from the team screen and show 4154 only when the reply code is 0;
    /// the battle invite has no reply callback and shows 4154 at once.
    /// </summary>
    public void Send()
    {
        if (InvidingIDList.Count > 0)
        {
            if (this.curListType == ListType.FollowAndNoCorpToCreate)
            {
                NetworkUpdater.instance.InviteCreateCorp(delegate (RetErrorMsg err)
                {
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(4154);
                    }
                }, ZhanDuiMainPanel.instance.curCorpInfo.CorpId, InvidingIDList);
            }
            else if (curListType == ListType.CorpBattle)
            {
                NetworkUpdater.instance.ReqBattleInvite(InvidingIDList);
                PopMessageUIItem.Show(4154);
            }
            else if (curListType == ListType.FollowAndNoCorpToJoin)
            {
                NetworkUpdater.instance.InviteJoinCorp(delegate (RetErrorMsg err)
                {
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(4154);
                    }
                }, InvidingIDList, ZhanDuiMainPanel.instance.curCorpInfo.CorpId);
            }
            // The panel closes right after sending, before any reply arrives; the reply callbacks
            // do not touch the panel.
            this.Close();
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1929"));
        }
    }
}
