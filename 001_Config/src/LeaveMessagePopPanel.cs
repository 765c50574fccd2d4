/*
 * Shows the player's message replies in a scrolling popup that pages through the server's list in
 * both directions. Open clears the view and asks for the first page. Older pages are appended
 * below when the end marker is tapped or the list runs short, and newer ones are put on top when a
 * drag ends with the top pulled down. Rows come from a pool fed by the hidden template, by removed
 * rows and by rows scrolled far out of view, and each row's position is chained from its neighbour
 * through NextPos or OffsetPos. Server callbacks test Item against null, so a reply that arrives
 * after Close changes nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LeaveMessagePopPanel : BasePanel
{
    /// <summary>
    /// Awake also assigns this, and AddComponent runs Awake at once, so it is already set when Init
    /// assigns it again.
    /// </summary>
    public static LeaveMessagePopPanel instance { get; private set; }
    public string Mid = string.Empty;
    public ulong PlayerID;
    public GameObject NoMesge;

    public UIScrollView ScrollView;
    public GameObject Item;
    public Transform EndItemTF;
    public UIWidget EndItemBack;
    public UILabel EndItemLable;
    /// <summary>
    /// Rows in display order, index 0 at the top; the paging ids are read from the first and last
    /// entries.
    /// </summary>
    private List<LeaveMessagePopItem> ItemList = new List<LeaveMessagePopItem>();
    /// <summary>
    /// Hidden rows ready for reuse; it starts with the template row itself.
    /// </summary>
    private Queue<LeaveMessagePopItem> DesItemQueue = new Queue<LeaveMessagePopItem>();
    private List<usercmd.RecentMessage> MessageList = new List<usercmd.RecentMessage>();

    /// <summary>
    /// Builds the panel only when none exists; later calls reuse the live instance.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("LeaveMessagePopPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0f, 0f, 0f);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<LeaveMessagePopPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    } 

    public static void Show()
    {
        Init();
        instance.Open();
    }

    public UILabel TitleLable;
    public override void Awake() 
    {
        instance = this;
        base.Awake();
        // The UIReference slots fix each object's role: 3 and 4 close the panel, 7 is both the end
        // button and its background widget, and 8 is the delete-all button.
        UIReference tUIReference = GetComponent<UIReference>();
        if(tUIReference != null)
        {		
            ScrollView = tUIReference.Get<UIScrollView>(0);
            Item = tUIReference.ObjectList[1];
            EndItemTF = tUIReference.Get<Transform>(2);
            tUIReference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) { Close(); };
            tUIReference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) { Close(); };
            NoMesge = tUIReference.ObjectList[5];
            EndItemLable = tUIReference.Get<UILabel>(6);
            tUIReference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = EndClick;
            // The template row becomes the first pooled row, so the first NewItem call fills it
            // rather than a copy.
            DesItemQueue.Enqueue(Item.AddComponent<LeaveMessagePopItem>());
            // A UIDragScrollView on every collider of the row lets a drag that starts on a row
            // still move the list; copies made by Instantiate carry these components.
            BoxCollider[] colliders = Item.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider collider in colliders)
            {
                collider.gameObject.AddComponent<UIDragScrollView>().scrollView = ScrollView;
            }
            Item.SetActive(false);
            EndItemBack = tUIReference.Get<UIWidget>(7);
            DeleteAllObj = tUIReference.ObjectList[8];
            tUIReference.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = DeleteAllClick;
            DeleteAllObj.SetActive(false);
            TitleLable = tUIReference.Get<UILabel>(9);
        }
    }

    /// <summary>
    /// Hands out a row to fill. It first reclaims a row lying more than 3000 units above or below
    /// the view, then takes a pooled row, and only then copies the template under the scroll view.
    /// </summary>
    private LeaveMessagePopItem NewItem
    {
        get
        {
            if (ItemList.Count > 0)
            {
                // View-space height is the row's local position plus the scroll view's offset.
                if ((ItemList[0].transform.localPosition + ScrollView.transform.localPosition).y > 3000)
                {
                    LeaveMessagePopItem item = ItemList[0];
                    ItemList.RemoveAt(0);
                    Vector3 curMoveOff = item.NextPos - item.SelfTF.localPosition;
                    return item;
                }
                if ((ItemList[ItemList.Count - 1].transform.localPosition + ScrollView.transform.localPosition).y < -3000)
                {
                    LeaveMessagePopItem item = ItemList[ItemList.Count - 1];
                    ItemList.RemoveAt(ItemList.Count - 1);
                    Vector3 curMoveOff = item.SelfTF.localPosition - item.NextPos;
                    EndItemTF.localPosition += curMoveOff;
                    return item;
                }
            }
            if (DesItemQueue.Count > 0)
            {
                LeaveMessagePopItem item = DesItemQueue.Dequeue();
                item.SelfGO.SetActive(true);
                return item;
            }
            GameObject go = Instantiate(Item) as GameObject;
            go.transform.parent = ScrollView.transform;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            return go.GetComponent<LeaveMessagePopItem>();
        }
    }

    private Vector3 NextItemPos
    {
        get
        {
            // The first row goes at the origin; each later row goes where the previous one reports
            // its next slot.
            return ItemList.Count > 0 ? ItemList[ItemList.Count - 1].NextPos : Vector3.zero;
        }
    }

    public override void Start()
    {
        base.Start();
        Loom.QueueOnMainThread(() => {
            // Every collider under the scroll view at this point gets DragOver as its drag-end
            // handler, so releasing a drag on it can load newer messages.
            BoxCollider[] colliders = ScrollView.GetComponentsInChildren<BoxCollider>(true);
            AddDragOver(colliders);
        });
    }

    public override void Open()
    {
        base.Open();
        curTempPanel = this;
        ClearAll();
        RequestNormal();
        NetworkUpdater.OnCleanPush((int)NoticeType.MESSAGE);
    }

    public override void Close()
    {
        base.Close();
        // The panel is destroyed rather than hidden, so the next Show builds a new one.
        GameObject.Destroy(gameObject);
        LeaveMessagePanel.instance.RefreshRed();
    }

    private int count = 0;
    private Vector3 pos = Vector3.zero;
    /// <summary>
    /// Rows that leave the band from -1000 to 500 in view space are hidden, and rows back inside it
    /// are shown again. The loop stops after the first change, so at most one row switches per
    /// frame.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (ItemList.Count > 0)
        {
            count = ItemList.Count;
            for (int i = 0; i < count; i++)
            {
                pos = ItemList[i].SelfTF.localPosition + ScrollView.transform.localPosition;
                if (pos.y > 500 || pos.y < -1000)
                {
                    if (ItemList[i].SelfGO.activeInHierarchy)
                    {
                        ItemList[i].SelfGO.SetActive(false);
                        return;
                    }
                }
                else
                {
                    if (ItemList[i].SelfGO.activeInHierarchy == false)
                    {
                        ItemList[i].SelfGO.SetActive(true);
                        return;
                    }
                }
            }
        }
    }

    public void ClearAll()
    {
        EndItemLable.text = LanguageManager.GetLanguage("1791");
        RefreshNum(0);
        DestoryItems(ref ItemList);
        RefreshEndPos(Vector3.zero);
        ScrollView.ResetPosition();
    }
    private void RefreshNum(uint Num)
    {
        // Caps the title count at two digits: 150 shows "(99)", 7 shows "(7)", and 0 clears the
        // label.
        int tNum = Mathf.Clamp((int)Num, 0, 99);
        if (tNum > 0)
        {
            TitleLable.text = string.Format("({0})", tNum);
            return;
        }
        TitleLable.text = string.Empty;
    }

    public void RequestNormal()
    {
        EndItemLable.text = LanguageManager.GetLanguage("1792");
        // Asks for the page after the last row, using an empty id when nothing is loaded yet; the
        // -10 is passed on as it stands.
        NetworkUpdater.instance.RetNextMessage(OnRequestNormal, ItemList.Count > 0 ? ItemList[ItemList.Count - 1].curInfo.MId : string.Empty, -10);
    }
    private void OnRequestNormal(usercmd.RetMyMessageReplies ret, usercmd.RetErrorMsg msg)
    {
        if (msg == null)
        {
            if (Item != null)
            {
                AddFollowMessages(ret.Datas);
                RefreshNum(ret.MsgNum);
                // More is taken to remain only when this page had rows and fewer rows are loaded
                // than the server's total. For example, 20 loaded of 35 picks text 1838, while an
                // empty page or 35 of 35 picks 1791.
                if (ret.Datas.Count > 0 && (uint)ItemList.Count < ret.MsgNum)
                {
                    EndItemLable.text = LanguageManager.GetLanguage("1838");
                }
                else
                {
                    EndItemLable.text = LanguageManager.GetLanguage("1791");
                }
            }
        }
    }

    public void RequestPre()
    {
        Debuger.Log("RequestPre");
        if (ItemList.Count > 0)
        {
            EndItemLable.text = LanguageManager.GetLanguage("1792");
            // Asks for messages after the top row's id, 10 at a time.
            NetworkUpdater.instance.GetNewMessages(OnRequestPre, ItemList[0].curInfo.MId, 10);
        }
        else
        {
            RequestNormal();
        }
    }
    private void OnRequestPre(usercmd.RetMyMessageReplies msg, usercmd.RetErrorMsg err)
    {
        if (err == null)
        {
            if (msg != null)
            {
                if (Item != null)
                {
                    RefreshNum(msg.MsgNum);
                    AddPreMessages(msg.Datas);
                    if ((uint)ItemList.Count < msg.MsgNum)
                    {
                        EndItemLable.text = LanguageManager.GetLanguage("1838");
                    }
                    else
                    {
                        EndItemLable.text = LanguageManager.GetLanguage("1791");
                    }
                }
            }
        }
    }

    private void AddFollowMessages(List<usercmd.RecentMessage> list)
    {
        // Reverses the caller's list in place before laying it out, so rows appear in the opposite
        // order to the response.
        list.Reverse();
        foreach (usercmd.RecentMessage msg in list)
        {
            LeaveMessagePopItem item = NewItem;
            // Each row is placed at the previous row's NextPos before it is added, so the rows
            // stack downward.
            item.SelfTF.localPosition = NextItemPos;
            item.SetInfo(msg);
            ItemList.Add(item);
        }
        if (list.Count > 0)
        {
            // The end marker moves to just below the new last row; an empty page leaves it where
            // it was.
            RefreshEndPos(NextItemPos);
        }
    }
    private void AddPreMessages(List<usercmd.RecentMessage> list)
    {
        Vector3 totalOff = Vector3.zero;
        foreach (usercmd.RecentMessage msg in list)
        {
            LeaveMessagePopItem item = NewItem;
            item.SetInfo(msg);
            // Each new row goes one OffsetPos above the current top row, or above the end marker
            // when the list is empty, and then becomes the new top. As a result, the last message
            // in the list ends up highest.
            item.SelfTF.localPosition = ItemList.Count > 0 ? ItemList[0].SelfTF.localPosition - item.OffsetPos : EndItemTF.localPosition - item.OffsetPos;
            totalOff = totalOff + (-item.OffsetPos);
            ItemList.Insert(0, item);
        }
    }
    /// <summary>
    /// Every row goes back to the pool hidden and the list is emptied; rows are kept for reuse, not
    /// destroyed.
    /// </summary>
    private void DestoryItems(ref List<LeaveMessagePopItem> list)
    {
        foreach (LeaveMessagePopItem item in list)
        {
            DesItemQueue.Enqueue(item);
            item.SelfGO.SetActive(false);
        }
        list.Clear();
    }

    public void DeleteClick(string mid)
    {
        if (!string.IsNullOrEmpty(mid))
        {
            // The server is asked to delete this one reply, and the row is removed only after it
            // reports code 0.
            NetworkUpdater.instance.RetCleanMsgRep(delegate(usercmd.RetErrorMsg err) 
            {
                if (err.RetCode == 0)
                {
                    if (Item == null)
                        return;
                    PopMessageUIItem.Show(8068);
                    DeleteItem(mid);
                }
            }, mid);
        }
    }

    public GameObject DeleteAllObj;
    public void DeleteAllClick(GameObject obj)
    {
        if (ItemList.Count == 0)
            return;
        Action onTimesAdd = delegate()
        {
            // An empty id is sent for the delete-all request, and the view is cleared once the
            // server reports code 0.
            NetworkUpdater.instance.RetCleanMsgRep(delegate(usercmd.RetErrorMsg err) 
            {
                if (err.RetCode == 0)
                {
                    if (Item == null)
                        return;
                    PopMessageUIItem.Show(8069);
                    ClearAll();
                }
            }, string.Empty);
        };
        // The delete runs only from the confirmation box's OK action.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(8070), onTimesAdd, null, btnText: LanguageManager.GetLanguage(8067));
        MessageBoxUIPanel.instance.SetOKButtonColor(false);
    }
    private void DeleteItem(string mid)
    {
        int delindex = -1;
        Vector3 curMoveOff = Vector3.zero;
        // Iterates over a copy because the matching row is removed from ItemList inside the loop.
        List<LeaveMessagePopItem> templist = new List<LeaveMessagePopItem>();
        templist.AddRange(ItemList);
        foreach (LeaveMessagePopItem item in templist)
        {
            delindex++;
            if (item.curInfo.MId.Equals(mid))
            {
                // The gap the row leaves is its own height, from its position down to its next
                // slot.
                curMoveOff = item.SelfTF.localPosition - item.NextPos;
                ItemList.RemoveAt(delindex);
                DesItemQueue.Enqueue(item);
                item.SelfGO.SetActive(false);
                break;
            }
        }
        if (delindex < 0)
            return;
        // Every row from the removed one down moves up by that gap so the list closes up; the
        // removed row moves too, but it is already hidden.
        for (int i = delindex; i < templist.Count; i++)
        {
            templist[i].SelfTF.localPosition += curMoveOff;
        }
        RefreshEndPos(NextItemPos);
        // An empty list triggers a request for the next page.
        if (ItemList.Count == 0)
        {
            EndClick(null);
        }
        else
        {
            // When the end marker comes within about 224 units of the view origin (squared
            // distance under 50000), the next page is requested so the list refills.
            if ((EndItemTF.localPosition + ScrollView.transform.localPosition).sqrMagnitude < 50000)
            {
                EndClick(null);
            }
        }

    }

    public void EndClick(GameObject go)
    {
        RequestNormal();
    }

    private void AddDragOver(BoxCollider[] box)
    {
        foreach (BoxCollider collider in box)
        {
            // Reuses a listener that is already on the collider and only replaces its drag-end
            // handler.
            UIEventListener tListener = collider.gameObject.GetComponent<UIEventListener>();
            if (tListener == null)
                tListener = collider.gameObject.AddComponent<UIEventListener>();
            tListener.onDragEnd = DragOver;
        }
    }

    public void DragOver(GameObject go)
    {
        Debuger.Log("DragOver");
        if (ItemList.Count > 0)
        {
            // Tests the top row, or the end marker when nothing is loaded.
            checkRequestPre(ItemList[0].transform.localPosition);
        }
        else
        {
            checkRequestPre(EndItemTF.localPosition);
        }
    }

    private void checkRequestPre(Vector3 pos)
    {
        // A release with this point more than 100 units below the scroll origin means the list was
        // pulled down, which fetches newer messages.
        if ((pos + ScrollView.transform.localPosition).y < -100)
        {
            RequestPre();
        }
    }

    private void RefreshEndPos(Vector3 pos)
    {
        EndItemTF.localPosition = pos;
        // The background height is set later through Loom, and the null test skips it if the panel
        // has been destroyed by then.
        Loom.QueueOnMainThread(() =>
        {
            if (EndItemTF != null)
                EndItemBack.height = (int)Mathf.Clamp(505 + (EndItemTF.localPosition.y + ScrollView.transform.localPosition.y), 80, 505);
        }, 1f);
    }
}
