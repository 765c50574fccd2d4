/*
 * Drives a scrolling message board for the group id CorpID, fetching pages through NetworkUpdater
 * and stacking ZhanDuiMessageItem rows one below another in an NGUI scroll view. Open clears both
 * row lists and calls RequestTop, whose callback lays out the top rows and then chains
 * RequestNormal for the first regular page. Later pages follow when the end item is tapped, and a
 * drag that leaves the first row below the view asks for newer messages through RequestPre. Rows
 * are recycled through DesItemQueue and NewItem, placement relies on each row's NextPos and
 * OffsetPos, and EndItemTF sits just after the last row. Sending, replying and deleting reuse
 * these request methods to refresh the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ProtoBuf;
using UnityEngine;
using usercmd;

public class ZhanDuiMessagePage : BasePanel
{
    /// <summary>
    /// Id of the message being replied to; while empty, SendClick posts a new message to CorpID
    /// instead of a reply.
    /// </summary>
    public string Mid = string.Empty;
    public static ZhanDuiMessagePage instance;
    public ulong CorpID;
    /// <summary>
    /// Message the user last picked; ReplayClick and DeleteClick read it and ClearInput resets it
    /// to null.
    /// </summary>
    public RecentMessage curMsg;
    public UILabel MsgNumLable;
    public UIInput InputBox;
    public UILabel RePlyTitle;
    public GameObject NoMesge;
    public UIPlayTween PraisePlay;
    public UIScrollView ScrollView;
    public GameObject Item;
    public Transform EndItemTF;
    public UIWidget EndItemBack;
    public UILabel EndItemLable;
    /// <summary>
    /// Rows from RequestTop, laid out above every ItemList row; NextItemPos falls back to their
    /// last row when ItemList is empty.
    /// </summary>
    private List<ZhanDuiMessageItem> TopItemList = new List<ZhanDuiMessageItem>();
    /// <summary>
    /// Regular rows in display order: index 0 is the cursor for RequestPre and the last row is the
    /// cursor for RequestNormal.
    /// </summary>
    private List<ZhanDuiMessageItem> ItemList = new List<ZhanDuiMessageItem>();
    /// <summary>
    /// Hidden rows ready for reuse; Awake seeds it with the template Item itself.
    /// </summary>
    private Queue<ZhanDuiMessageItem> DesItemQueue = new Queue<ZhanDuiMessageItem>();
    private List<RecentMessage> MessageList = new List<RecentMessage>();

    private string[] PermissionString = new string[]
	{
		LanguageManager.GetLanguage(4270),
		LanguageManager.GetLanguage(4269)
	};

    /// <summary>
    /// Binds UIReference slots by fixed index, so the prefab's ObjectList order must match these
    /// indices. The template row is prepared here before being hidden.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        instance = this;
        UIReference reference = base.GetComponent<UIReference>();
        if (reference != null)
        {
            this.MsgNumLable = reference.Get<UILabel>(0);
            this.InputBox = reference.Get<UIInput>(1);
            this.RePlyTitle = reference.Get<UILabel>(2);
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(SendClick);
            this.EndItemLable = reference.Get<UILabel>(4);
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(GoTopClick);
            this.NoMesge = reference.ObjectList[8];
            this.PraisePlay = reference.Get<UIPlayTween>(9);
            this.PraisePlay.resetOnPlay = true;
            this.ScrollView = reference.Get<UIScrollView>(10);
            this.Item = reference.ObjectList[11];
            this.EndItemTF = reference.Get<Transform>(12);
            reference.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.EndClick);
            // The template row is the first pooled item, so the first NewItem call activates it
            // instead of cloning.
            this.DesItemQueue.Enqueue(this.Item.AddComponent<ZhanDuiMessageItem>());
            // Instantiate copies these UIDragScrollView components, so rows cloned later in
            // NewItem also scroll the view when dragged.
            BoxCollider[] boxCollider = this.Item.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider item in boxCollider)
            {
                item.gameObject.AddComponent<UIDragScrollView>().scrollView = this.ScrollView;
            }
            this.Item.SetActive(false);
            this.EndItemBack = reference.Get<UIWidget>(15);
            NGUITools.AddMissingComponent<MyUIButtonListener>(reference.ObjectList[17]).onClick = delegate
            {
                HowTipsItem.Show(LanguageManager.GetLanguage(8003), LanguageManager.GetLanguage(8004), false);
            };
        }
    }

    /// <summary>
    /// Returns a row that is in no list yet; the caller must position it and add it. It first
    /// recycles an ItemList row scrolled more than 4000 units above the view, closing its gap by
    /// moving every top row by NextPos minus its position (a row at y -200 with NextPos y -320
    /// moves them 120 down). Next it recycles a row more than 4000 below, moving the end item up by
    /// that row's height. Only then does it take a pooled row or clone the template under the
    /// scroll view. A recycled row keeps its active state until Update adjusts it.
    /// </summary>
    private ZhanDuiMessageItem NewItem
    {
        get
        {
            if (this.ItemList.Count > 0)
            {
                if ((this.ItemList[0].transform.localPosition + this.ScrollView.transform.localPosition).y > 4000f)
                {
                    ZhanDuiMessageItem topItem = this.ItemList[0];
                    this.ItemList.RemoveAt(0);
                    Vector3 offset = topItem.NextPos - topItem.SelfTF.localPosition;
                    foreach (ZhanDuiMessageItem item in this.TopItemList)
                    {
                        item.SelfTF.localPosition += offset;
                    }
                    return topItem;
                }
                if ((this.ItemList[this.ItemList.Count - 1].transform.localPosition + this.ScrollView.transform.localPosition).y < -4000f)
                {
                    ZhanDuiMessageItem bottomItem = this.ItemList[this.ItemList.Count - 1];
                    this.ItemList.RemoveAt(this.ItemList.Count - 1);
                    Vector3 offset = bottomItem.SelfTF.localPosition - bottomItem.NextPos;
                    this.EndItemTF.localPosition += offset;
                    return bottomItem;
                }
            }
            if (this.DesItemQueue.Count > 0)
            {
                ZhanDuiMessageItem pooledItem = this.DesItemQueue.Dequeue();
                pooledItem.SelfGO.SetActive(true);
                return pooledItem;
            }
            GameObject go = UnityEngine.Object.Instantiate(this.Item) as GameObject;
            go.transform.parent = this.ScrollView.transform;
            go.transform.localScale = Vector3.one;
            this.AddDragOver(go.GetComponentsInChildren<BoxCollider>(true));
            go.SetActive(true);
            return go.GetComponent<ZhanDuiMessageItem>();
        }
    }

    /// <summary>
    /// Where the next appended row goes: after the last ItemList row, else after the last top row,
    /// else the origin.
    /// </summary>
    private Vector3 NextItemPos
    {
        get
        {
            if (this.ItemList.Count > 0)
            {
                return this.ItemList[this.ItemList.Count - 1].NextPos;
            }
            if (this.TopItemList.Count > 0)
            {
                return this.TopItemList[this.TopItemList.Count - 1].NextPos;
            }
            return Vector3.zero;
        }
    }

    public override void Start()
    {
        base.Start();
        // Deferred through Loom so DragOver is hooked on every collider under the scroll view,
        // inactive ones included.
        Loom.QueueOnMainThread(delegate
        {
            BoxCollider[] allBox = this.ScrollView.GetComponentsInChildren<BoxCollider>(true);
            this.AddDragOver(allBox);
        });
    }

    /// <summary>
    /// Scratch values reused by Update on every frame.
    /// </summary>
    private int count;
    private Vector3 pos;
    /// <summary>
    /// Culls rows: a row stays active only while its y plus the scroll view's y lies between -1000
    /// and 500. For example a row at -300 with the view at 900 gives 600, so it is hidden.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (ItemList.Count > 0)
        {
            count = ItemList.Count;
            for (int i = 0; i < count; i++)
            {
                pos = ItemList[i].SelfTF.localPosition + this.ScrollView.transform.localPosition;
                if (pos.y > 500f || pos.y < -1000f)
                {
                    if (ItemList[i].SelfGO.activeInHierarchy)
                    {
                        ItemList[i].SelfGO.SetActive(false);
                    }
                }
                else if (!ItemList[i].SelfGO.activeInHierarchy)
                {
                    ItemList[i].SelfGO.SetActive(true);
                }
            }
        }
    }

    public override void Open()
    {
        base.Open();
        // Reads the id from ZhanDuiMainInfoPage.curCorpInfo, which must be set before the panel
        // opens.
        this.CorpID = ZhanDuiMainInfoPage.curCorpInfo.CorpId;
        this.ClearAll();
        this.RequestTop();
    }

    public void OnClose()
    {
        base.Close();
    }

    /// <summary>
    /// Leaves reply mode: forgets the picked message and reply target and empties the input and its
    /// hint.
    /// </summary>
    private void ClearInput()
    {
        this.curMsg = null;
        this.Mid = string.Empty;
        this.RePlyTitle.text = LanguageManager.GetLanguage("1790");
        this.InputBox.value = string.Empty;
        this.InputBox.defaultText = string.Empty;
    }

    /// <summary>
    /// Returns every row to the pool, moves the end item back to the origin and resets the scroll
    /// position.
    /// </summary>
    public void ClearAll()
    {
        this.ClearInput();
        this.MsgNumLable.text = string.Empty;
        this.EndItemLable.text = LanguageManager.GetLanguage("1791");
        this.DestoryItems(ref this.TopItemList);
        this.DestoryItems(ref this.ItemList);
        this.RefreshEndPos(Vector3.zero);
        this.ScrollView.ResetPosition();
    }

    public void RequestTop()
    {
        this.EndItemLable.text = LanguageManager.GetLanguage("1792");
        NetworkUpdater.instance.GetCorpTopMessages(new Action<RetGetTopMessages, RetErrorMsg>(this.OnRequestTop), this.CorpID);
    }

    /// <summary>
    /// Ignored when an error comes back or Item is not bound. Chaining RequestNormal here makes the
    /// first regular page load only after the top rows are laid out.
    /// </summary>
    private void OnRequestTop(RetGetTopMessages ret, RetErrorMsg msg)
    {
        if (msg == null && this.Item != null)
        {
            this.MsgNumLable.text = string.Format("({0})", ret.MsgNum);
            this.AddFollowMessages(ret.Datas, true);
            this.EndItemLable.text = LanguageManager.GetLanguage("1838");
            this.RequestNormal();
        }
    }

    public void RequestNormal()
    {
        this.EndItemLable.text = LanguageManager.GetLanguage("1792");
        // The last ItemList row's MId is the paging cursor; an empty string requests the first
        // page.
        NetworkUpdater.instance.RetCorpNextMessage(new Action<RetRecentMessages, RetErrorMsg>(this.OnRequestNormal), this.CorpID, (this.ItemList.Count <= 0) ? string.Empty : this.ItemList[this.ItemList.Count - 1].curInfo.MId);
    }

    private void OnRequestNormal(RetRecentMessages ret, RetErrorMsg msg)
    {
        if (msg == null && this.Item != null)
        {
            this.MsgNumLable.text = string.Format("({0})", ret.MsgNum);
            this.AddFollowMessages(ret.Datas, false);
            // More messages are assumed only when this page had rows and ItemList is still shorter
            // than MsgNum; for example 20 rows against MsgNum 25 shows text 1838, and an empty
            // page shows 1791.
            if (ret.Datas.Count > 0 && (long)this.ItemList.Count < (long)((ulong)ret.MsgNum))
            {
                this.EndItemLable.text = LanguageManager.GetLanguage("1838");
            }
            else
            {
                this.EndItemLable.text = LanguageManager.GetLanguage("1791");
            }
        }
    }

    /// <summary>
    /// Asks for messages newer than ItemList[0]; with no regular rows yet it loads a normal page
    /// instead.
    /// </summary>
    public void RequestPre()
    {
        Debuger.Log("RequestPre");
        if (this.ItemList.Count > 0)
        {
            this.EndItemLable.text = LanguageManager.GetLanguage("1792");
            NetworkUpdater.instance.GetCorpNewMessages(new Action<RetNewMessages, RetErrorMsg>(this.OnRequestPre), this.CorpID, this.ItemList[0].curInfo.MId);
        }
        else
        {
            this.RequestNormal();
        }
    }

    private void OnRequestPre(RetNewMessages msg, RetErrorMsg err)
    {
        if (err == null && msg != null && this.Item != null)
        {
            this.MsgNumLable.text = string.Format("({0})", msg.MsgNum);
            this.AddPreMessages(msg.Datas);
            // Compares loaded rows with MsgNum to pick the end label, like OnRequestNormal but
            // without checking page size.
            if ((long)this.ItemList.Count < (long)((ulong)msg.MsgNum))
            {
                this.EndItemLable.text = LanguageManager.GetLanguage("1838");
            }
            else
            {
                this.EndItemLable.text = LanguageManager.GetLanguage("1791");
            }
        }
    }

    /// <summary>
    /// Each row is placed at NextItemPos before being added, so it lands at the previous row's
    /// NextPos. The end item moves after the last row only when something was added.
    /// </summary>
    private void AddFollowMessages(List<RecentMessage> list, bool istop)
    {
        foreach (RecentMessage recentMessage in list)
        {
            ZhanDuiMessageItem newItem = this.NewItem;
            newItem.SelfTF.localPosition = this.NextItemPos;
            newItem.SetInfo(recentMessage, istop);
            if (istop)
            {
                this.TopItemList.Add(newItem);
            }
            else
            {
                this.ItemList.Add(newItem);
            }
        }
        if (list.Count > 0)
        {
            this.RefreshEndPos(this.NextItemPos);
        }
    }

    /// <summary>
    /// Reverses the caller's list in place and inserts each row at index 0, one OffsetPos above the
    /// current first row (or the end item when empty). Server order [a,b,c] becomes c, then b above
    /// c, then a above b, so a,b,c read top to bottom. The summed upward shift moves the top rows
    /// so they stay above the new rows.
    /// </summary>
    private void AddPreMessages(List<RecentMessage> list)
    {
        Vector3 zero = Vector3.zero;
        list.Reverse();
        foreach (RecentMessage recentMessage in list)
        {
            ZhanDuiMessageItem newItem = this.NewItem;
            newItem.SetInfo(recentMessage, false);
            newItem.SelfTF.localPosition = ((this.ItemList.Count <= 0) ? (this.EndItemTF.localPosition - newItem.OffsetPos) : (this.ItemList[0].SelfTF.localPosition - newItem.OffsetPos));
            zero += -newItem.OffsetPos;
            this.ItemList.Insert(0, newItem);
        }
        foreach (ZhanDuiMessageItem zhanDuiMessageItem in this.TopItemList)
        {
            zhanDuiMessageItem.SelfTF.localPosition += zero;
        }
    }

    /// <summary>
    /// Hides every row and pools it, then empties the list while keeping the same list object.
    /// </summary>
    private void DestoryItems(ref List<ZhanDuiMessageItem> list)
    {
        foreach (ZhanDuiMessageItem zhanDuiMessageItem in list)
        {
            this.DesItemQueue.Enqueue(zhanDuiMessageItem);
            zhanDuiMessageItem.SelfGO.SetActive(false);
        }
        list.Clear();
    }

    public void SendClick(GameObject go)
    {
        // The sanitized text is written back to the input before validation, so GetInputTrue
        // checks what is sent.
        this.InputBox.value = this.TrimAll();
        if (this.GetInputTrue())
        {
            if (this.Mid.Length == 0)
            {
                // An empty Mid posts a new message to CorpID; otherwise the text is sent as a
                // reply to Mid. On RetCode 0 both paths refresh newer messages and leave reply
                // mode.
                NetworkUpdater.instance.RetCorpLeaveMessage(delegate(RetErrorMsg err)
                {
                    if (err.RetCode == 0U)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1834"), PopMessageUIItem.PopType.Success, false);
                        this.RequestPre();
                        this.ClearInput();
                    }
                }, this.CorpID, this.InputBox.value);
            }
            else
            {
                NetworkUpdater.instance.RetCorpReplayMessage(delegate(RetErrorMsg err)
                {
                    if (err.RetCode == 0U)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1835"), PopMessageUIItem.PopType.Success, false);
                        this.RequestPre();
                        this.ClearInput();
                    }
                }, this.Mid, this.InputBox.value);
            }
        }
    }

    public void GoTopClick(GameObject go)
    {
        this.ClearAll();
        this.RequestTop();
    }

    /// <summary>
    /// Deferred through Loom; switches the title to reply mode, sets the hint to "@" plus RAcc when
    /// curMsg's MId differs from Mid and to Account otherwise, then focuses the input. Mid itself
    /// is not changed here.
    /// </summary>
    public void ReplayClick(GameObject go)
    {
        Loom.QueueOnMainThread(delegate
        {
            if (this.curMsg != null)
            {
                this.RePlyTitle.text = LanguageManager.GetLanguage("1833");
                if (this.curMsg.MId != this.Mid)
                {
                    this.InputBox.defaultText = "@" + this.curMsg.RAcc;
                }
                else
                {
                    this.InputBox.defaultText = "@" + this.curMsg.Account;
                }
                this.InputBox.isSelected = true;
            }
        });
    }

    public void CancelDelete(GameObject go)
    {
        this.ClearInput();
    }

    public void DeleteClick(GameObject go)
    {
        if (this.curMsg != null)
        {
            // Captured locally so the callback deletes the row that was picked even if curMsg
            // changes before the server answers.
            string mid = this.curMsg.MId;
            NetworkUpdater.instance.RetCorpDeleteMessage(delegate(RetErrorMsg err)
            {
                if (err.RetCode == 0U)
                {
                    PopMessageUIItem.Show(1829);
                    this.DeleteItem(mid);
                    this.CancelDelete(null);
                }
            }, mid);
        }
    }

    /// <summary>
    /// Scans top rows then regular rows as one combined list, so num is the match's combined index:
    /// with 3 top rows, num 5 maps to ItemList[2]. The removed row's height (position minus
    /// NextPos) is then added to it and every later row in the combined list, pulling them up into
    /// the gap, and the end item follows via NextItemPos. num stays -1 only when both lists are
    /// empty.
    /// </summary>
    private void DeleteItem(string mid)
    {
        int num = -1;
        Vector3 a = Vector3.zero;
        List<ZhanDuiMessageItem> list = new List<ZhanDuiMessageItem>();
        list.AddRange(this.TopItemList);
        list.AddRange(this.ItemList);
        foreach (ZhanDuiMessageItem zhanDuiMessageItem in list)
        {
            num++;
            if (zhanDuiMessageItem.curInfo.MId.Equals(mid))
            {
                a = zhanDuiMessageItem.SelfTF.localPosition - zhanDuiMessageItem.NextPos;
                if (num < this.TopItemList.Count)
                {
                    this.TopItemList.RemoveAt(num);
                }
                else
                {
                    this.ItemList.RemoveAt(num - this.TopItemList.Count);
                }
                this.DesItemQueue.Enqueue(zhanDuiMessageItem);
                zhanDuiMessageItem.SelfGO.SetActive(false);
                break;
            }
        }
        if (num < 0)
        {
            return;
        }
        for (int i = num; i < list.Count; i++)
        {
            list[i].SelfTF.localPosition += a;
        }
        this.RefreshEndPos(this.NextItemPos);
        // Loads another page when no rows remain or when the end item is within about 224 units of
        // the view origin (squared distance below 50000).
        if (this.TopItemList.Count + this.ItemList.Count == 0)
        {
            this.EndClick(null);
        }
        else if ((this.EndItemTF.localPosition + this.ScrollView.transform.localPosition).sqrMagnitude < 50000f)
        {
            this.EndClick(null);
        }
    }

    public void EndClick(GameObject go)
    {
        this.RequestNormal();
    }

    /// <summary>
    /// Reuses an existing UIEventListener where present and overwrites its onDragEnd with DragOver.
    /// </summary>
    private void AddDragOver(BoxCollider[] box)
    {
        foreach (BoxCollider boxCollider in box)
        {
            UIEventListener uieventListener = boxCollider.gameObject.GetComponent<UIEventListener>();
            if (uieventListener == null)
            {
                uieventListener = boxCollider.gameObject.AddComponent<UIEventListener>();
            }
            uieventListener.onDragEnd = new UIEventListener.VoidDelegate(this.DragOver);
        }
    }

    /// <summary>
    /// Tests the topmost element: first top row, else first regular row, else the end item.
    /// </summary>
    public void DragOver(GameObject go)
    {
        Debuger.Log("DragOver");
        if (this.TopItemList.Count > 0)
        {
            this.checkRequestPre(this.TopItemList[0].transform.localPosition);
        }
        else if (this.ItemList.Count > 0)
        {
            this.checkRequestPre(this.ItemList[0].transform.localPosition);
        }
        else
        {
            this.checkRequestPre(this.EndItemTF.localPosition);
        }
    }

    /// <summary>
    /// Requests newer messages when that element sits more than 100 units below the view; a row at
    /// -50 with the view at -80 gives -130, which triggers RequestPre.
    /// </summary>
    private void checkRequestPre(Vector3 pos)
    {
        if ((pos + this.ScrollView.transform.localPosition).y < -100f)
        {
            this.RequestPre();
        }
    }

    /// <summary>
    /// Moves the end item at once and queues, through Loom with argument 1f, a height update for
    /// its background: 450 plus the item's y plus the view's y, clamped to 80..450. An end item at
    /// -300 with the view at 0 gives 150.
    /// </summary>
    private void RefreshEndPos(Vector3 pos)
    {
        this.EndItemTF.localPosition = pos;
        Loom.QueueOnMainThread(delegate
        {
            if (EndItemTF != null)
            {
                this.EndItemBack.height = (int)Mathf.Clamp(450f + this.EndItemTF.localPosition.y + this.ScrollView.transform.localPosition.y, 80f, 450f);
            }
        }, 1f);
    }

    /// <summary>
    /// Trims the listed space, newline and thin-space characters from both ends, removes every
    /// newline and space inside, strips markup with KillHtml and keeps at most 64 characters.
    /// </summary>
    private string TrimAll()
    {
        string text = this.InputBox.value;
        text = text.Trim(new char[]
        {
            ' ',
            '\n',
            '\u200A',
            '\u200B',
            '\u2009'
        });
        text = text.Replace("\n", string.Empty);
        text = text.Replace(" ", string.Empty);
        text = ZhanDuiMessagePage.KillHtml(text);
        if (text.Length > 64)
        {
            text = text.Substring(0, 64);
        }
        return text;
    }

    /// <summary>
    /// Passes when the player's MaxLevel is at least 2; otherwise it shows a popup naming level 2
    /// from the level config.
    /// </summary>
    private bool CheckLevel()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo.MaxLevel >= 2U)
        {
            return true;
        }
        PopMessageUIItem.Show(LanguageManager.GetLanguage("1796", new object[]
        {
            LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID(2, -1))
        }), PopMessageUIItem.PopType.Success, false);
        return false;
    }

    /// <summary>
    /// Order matters: script blocks go before generic tags, and entities are decoded after tag
    /// removal, so a decoded &lt; or &gt; is removed only by the final Replace calls. Other numeric
    /// entities are dropped. Because TrimAll removes spaces before calling this, a decoded
    /// &amp;nbsp; survives as a space.
    /// </summary>
    public static string KillHtml(string htmlstring)
    {
        htmlstring = Regex.Replace(htmlstring, "<script[^>]+?>[\\s\\S]*?</script>", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "<(.[^>]*)>", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "([\\r\\n])[\\s]+", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "-->", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "<!--.*", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(quot|#34);", "\"", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(amp|#38);", "&", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(lt|#60);", "<", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(gt|#62);", ">", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(nbsp|#160);", " ", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(iexcl|#161);", "¡", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(cent|#162);", "¢", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(pound|#163);", "£", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&(copy|#169);", "©", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "&#(\\d+);", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "//\\(function\\(\\)[\\s\\S]+?}\\)\\(\\);", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = htmlstring.Replace("<", string.Empty);
        htmlstring = htmlstring.Replace(">", string.Empty);
        htmlstring = htmlstring.Replace("\r\n", string.Empty);
        return htmlstring.Trim();
    }

    /// <summary>
    /// Runs the checks in order and stops at the first failure with its popup: level, empty text,
    /// fewer than 2 characters. On success the input is overwritten with unsafeconfig's filtered
    /// text.
    /// </summary>
    public bool GetInputTrue()
    {
        if (!this.CheckLevel())
        {
            return false;
        }
        if (string.IsNullOrEmpty(this.InputBox.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Success, false);
            return false;
        }
        if (this.InputBox.value.Length < 2)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1840"), PopMessageUIItem.PopType.Success, false);
            return false;
        }
        this.InputBox.value = unsafeconfig.ReplaceUnSafeText(this.InputBox.value);
        return true;
    }
}
