/*
 * Runs a message board: pinned and normal messages are shown as stacked items in a scroll view,
 * and the user can post, reply to and delete messages. Server replies flow into AddFollowMessages
 * (new rows at the bottom) or AddPreMessages (new rows at the top). Both build rows through
 * NewItem, which reuses rows scrolled far out of view, then hidden pooled rows, and only then
 * clones the template. Pinned rows always sit above the normal rows, so every insert or removal
 * shifts the pinned rows, the later rows or the end marker to keep the stack gap-free. Posting and
 * deleting reuse the same requests to refresh the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using usercmd;
using System.Text.RegularExpressions;

public class LeaveMessagePanel : BasePanel {
	//留言板页面
    public static LeaveMessagePanel instance;
    /// <summary>
    /// Owner of the board being shown; comparing it with LocalDataManager.ID decides whether the
    /// reply-view and settings controls appear.
    /// </summary>
    public ulong PlayerID = 0;
    /// <summary>
    /// ToMid is a one-shot page cursor used by the next RequestNormal and then cleared; Mid is the
    /// message being replied to, and an empty Mid makes SendClick post a new message instead.
    /// </summary>
    public string ToMid = string.Empty, Mid = string.Empty;
    public RecentMessage curMsg;
    public UILabel MsgNumLable, RePlyTitle, EndItemLable;
    public UIWidget EndItemBack;
    public UIInput InputBox;
    public GameObject NoMesge, ViewReplyObj, ViewReplyRed;
    public UIPlayTween PraisePlay;
    public UIScrollView ScrollView;

    public GameObject Item;//子item
    public GameObject SettingPopupObj;
    public UILabel SettingPopupLabel, ViewReplyRedLabel;
    public UIPopupList SettingPopupList;
    public Transform EndItemTF;
    /// <summary>
    /// Pinned rows, laid out top to bottom above every normal row.
    /// </summary>
    [SerializeField] List<LeaveMessageItem> TopItemList = new List<LeaveMessageItem>();
    /// <summary>
    /// Normal rows in display order; index 0 is the topmost, and its MId is the cursor for fetching
    /// newer messages.
    /// </summary>
    [SerializeField] List<LeaveMessageItem> ItemList = new List<LeaveMessageItem>();//list形式item

    /// <summary>
    /// Hidden rows waiting for reuse; rows go in here when cleared or deleted, and NewItem takes
    /// them back out.
    /// </summary>
    Queue<LeaveMessageItem> DesItemQueue = new Queue<LeaveMessageItem>();
    List<RecentMessage> MessageList = new List<RecentMessage>();

    /// <summary>
    /// Two localized labels whose index is stored as the popup item data in SettingInit.
    /// </summary>
    string[] PermissionString = new string[] { LanguageManager.GetLanguage(4270), LanguageManager.GetLanguage(4269) };
    /// <summary>
    /// Returns a row ready to be positioned. The order of sources is: a normal row more than 3000
    /// units above the view, then one more than 3000 units below it, then a pooled row, then a
    /// fresh clone of the template.
    /// </summary>
    LeaveMessageItem NewItem
    {
        get
        {
            if (ItemList.Count > 0)
            {
                // Reusing the top normal row removes its height from above the pinned rows, so
                // each pinned row is moved by that row's step (NextPos minus its position) to stay
                // against the stack.
                if ((ItemList[0].transform.localPosition + ScrollView.transform.localPosition).y > 3000)
                {//取顶部安全出item
                    var temp = ItemList[0];
                    ItemList.RemoveAt(0);
                    var offset = temp.NextPos - temp.SelfTF.localPosition;
                    foreach (var t in TopItemList)
                    {
                        t.SelfTF.localPosition += offset;
                    }
                    return temp;
                }
                else if ((ItemList[ItemList.Count - 1].transform.localPosition + ScrollView.transform.localPosition).y < -3000)
                {//取尾部安全出item
                    var temp = ItemList[ItemList.Count - 1];
                    ItemList.RemoveAt(ItemList.Count - 1);
                    var offset = temp.SelfTF.localPosition - temp.NextPos;
                    EndItemTF.localPosition += offset;
                    return temp;
                }
            }
            // Pooled rows were hidden when they were pooled, so they are switched back on here.
            if (DesItemQueue.Count > 0)
            {//取破坏出来的item
                var temp = DesItemQueue.Dequeue();
                temp.SelfGO.SetActive(true);
                return temp;
            }
            // Clones get the drag-end listener here, because Start only covered the colliders that
            // existed when it ran.
            var go = Instantiate(Item) as GameObject;
            go.transform.parent = ScrollView.transform;
            go.transform.localScale = Vector3.one;
            AddDragOver(go.GetComponentsInChildren<BoxCollider>(true));
            go.SetActive(true);
            return go.GetComponent<LeaveMessageItem>();
        }
    }
    /// <summary>
    /// Where the next appended row starts: below the last normal row, else below the last pinned
    /// row, else at the origin.
    /// </summary>
    Vector3 NextItemPos
    {
        get
        {
            return ItemList.Count > 0 ? ItemList[ItemList.Count - 1].NextPos :
                    TopItemList.Count > 0 ? TopItemList[TopItemList.Count - 1].NextPos : Vector3.zero;
        }
    }

    public override void Awake()
    {
        instance = this;
        base.Awake();
        var uiRef = GetComponent<UIReference>();
        if (uiRef != null)
        {
            MsgNumLable = uiRef.Get<UILabel>(0);
            InputBox = uiRef.Get<UIInput>(1);
            RePlyTitle = uiRef.Get<UILabel>(2);
            uiRef.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = SendClick;
            EndItemLable = uiRef.Get<UILabel>(4);
            uiRef.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = GoTopClick;
            ViewReplyObj = uiRef.ObjectList[6];
            uiRef.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = ViewReplyClick;
            NoMesge = uiRef.ObjectList[8];
            PraisePlay = uiRef.Get<UIPlayTween>(9);
            PraisePlay.resetOnPlay = true;
            ScrollView = uiRef.Get<UIScrollView>(10);
            Item = uiRef.ObjectList[11];
            EndItemTF = uiRef.Get<Transform>(12);
            ViewReplyRed = uiRef.ObjectList[13];
            ViewReplyRedLabel = uiRef.Get<UILabel>(13);
            uiRef.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = EndClick;            
            // The template itself becomes the first pooled row, so the first NewItem call reuses
            // it before any clone is made.
            DesItemQueue.Enqueue(Item.AddComponent<LeaveMessageItem>());
            // Drag components are added to the template before it is hidden, so every clone
            // scrolls the same view.
            var colList = Item.GetComponentsInChildren<BoxCollider>(true);
            foreach (var col in colList)
            {
                col.gameObject.AddComponent<UIDragScrollView>().scrollView = ScrollView;
            }
            Item.SetActive(false);
            EndItemBack = uiRef.Get<UIWidget>(15);
            SettingPopupObj = uiRef.ObjectList[17];
            SettingPopupLabel = uiRef.Get<UILabel>(18);
            SettingPopupList = uiRef.Get<UIPopupList>(19);
            uiRef.ObjectList[20].AddMissingComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
                HowTipsItem.Show(LanguageManager.GetLanguage(8003), LanguageManager.GetLanguage(8004), false);
            };
        }
    }

    public override void Start()
    {
        base.Start();
        // Deferred so that the drag-end listener is attached to every collider under the scroll
        // view after setup has finished.
        Loom.QueueOnMainThread(() =>
        {
            var colList = ScrollView.GetComponentsInChildren<BoxCollider>(true);
            AddDragOver(colList);
        });
    }

    public void OnShow()
    {
        Open();
		// The reply-view button appears only on the viewer's own board and only when the
		// IsLeaveMessageOpen config check passes.
		ViewReplyObj.SetActive(PlayerID == LocalDataManager.ID&&Config.ConfigObj.GameConfig.Check("IsLeaveMessageOpen", 1));
        RefreshRed();
        ClearAll();
        RequestTop();
        NetworkUpdater.OnCleanPush(3);
    }
    public void RefreshRed(){
        ViewReplyRed.SetActive(false);
        // The badge stays hidden until the server answers; the null check covers a panel that was
        // destroyed in the meantime.
        NetworkUpdater.instance.RetNewMsgReplies((RetNewMsgRepliesFlag obj, RetErrorMsg err) => {
            if(obj!=null){
                if(ViewReplyRed==null)
                    return;
                // The count is capped for display, e.g. 150 shows as 99 and 0 hides the badge.
                int redNum = Mathf.Clamp((int)obj.Num, 0, 99);
                ViewReplyRed.SetActive(redNum>0);
                ViewReplyRedLabel.text = redNum.ToString();
            }
        });
    }
    public void OnClose()
    {
        Close();
        ToMid = string.Empty;
    }

    Vector3 pos; int count;
    public override void Update()
    {
        base.Update();
        // Culls rows outside the band from 1000 below to 500 above the view; the break toggles at
        // most one row per frame, so a long scroll catches up over several frames.
        if (ItemList.Count > 0)
        {
            count = ItemList.Count;
            for (int i = 0; i < count; i++)//遍历Item
            {
                pos = ItemList[i].SelfTF.localPosition + ScrollView.transform.localPosition;
                if (pos.y > Mathf.Abs(500) || pos.y < -Mathf.Abs(1000))
                {//优化
                    if (ItemList[i].SelfGO.activeInHierarchy)
                    {
                        ItemList[i].SelfGO.SetActive(false);
                        break;
                    }
                    else continue;
                }
                else if (!ItemList[i].SelfGO.activeInHierarchy)
                {
                    ItemList[i].SelfGO.SetActive(true);
                    break;
                }
                else continue;  
            }
        }
    }

    void SettingInit()//设置初始值
    {
        // Only the board owner sees the permission popup.
        SettingPopupObj.SetActive(PlayerID == LocalDataManager.ID);
        // The handler is added on every call.
        SettingPopupList.onChange.Add(new EventDelegate(OnSettingPermission));
        SettingPopupList.Clear();
        for (int i = 0; i < PermissionString.Length; i++)
        {
            SettingPopupList.AddItem(PermissionString[i], i);
        }
    }
    void OnSettingPermission()
    {
    }
    void ClearInput()
    {
        // Resetting curMsg and Mid turns the input back into a new-message box.
        curMsg = null;
        RePlyTitle.text = LanguageManager.GetLanguage("1790");
        Mid = string.Empty; InputBox.value = string.Empty; InputBox.defaultText = string.Empty;
    }
    public void ClearAll()
    {
        ClearInput();
        MsgNumLable.text = string.Empty;
        EndItemLable.text = LanguageManager.GetLanguage("1791");
        // Every row goes back to the pool, and the end marker returns to the origin before the
        // scroll view is reset.
        DestoryItems(ref TopItemList);
        DestoryItems(ref ItemList);
        RefreshEndPos(Vector3.zero);
        ScrollView.ResetPosition();
    }
    #region 向服务器传送消息
    public void RequestTop()
    {
        EndItemLable.text = LanguageManager.GetLanguage("1792");
        NetworkUpdater.instance.GetTopMessages(OnRequestTop, PlayerID);
    }
    /// <summary>
    /// Pinned messages are placed first, and only then is the first normal page requested, so
    /// normal rows start below the pinned ones.
    /// </summary>
    void OnRequestTop(RetGetTopMessages ret, RetErrorMsg msg)
    {
        if (msg == null && Item != null)
        {
            MsgNumLable.text = string.Format("({0})", ret.MsgNum);
            AddFollowMessages(ret.Datas, true);
            EndItemLable.text = LanguageManager.GetLanguage("1838");
            RequestNormal();
        }
    }
    public void RequestNormal()
    {
        EndItemLable.text = LanguageManager.GetLanguage("1792");
        // The cursor is chosen in this order: ToMid if set, else the MId of the last normal row,
        // else empty for the first page.
        var tmid = string.IsNullOrEmpty(ToMid) ? ItemList.Count > 0 ? ItemList[ItemList.Count - 1].curInfo.MId : string.Empty : ToMid;
        NetworkUpdater.instance.RetNextMessage(OnRequestNormal, PlayerID, tmid);
        ToMid = string.Empty;
    }
    void OnRequestNormal(RetRecentMessages ret, RetErrorMsg msg)
    {
        if (msg == null && Item != null)
        {
            MsgNumLable.text = string.Format("({0})", ret.MsgNum);
            AddFollowMessages(ret.Datas, false);
            // "More" is shown only when this page returned data and fewer rows are loaded than the
            // server total; otherwise the end text is shown.
            if (ret.Datas.Count > 0 && ItemList.Count < ret.MsgNum)
            {
                EndItemLable.text = LanguageManager.GetLanguage("1838");
            }
            else
            {
                EndItemLable.text = LanguageManager.GetLanguage("1791");
            }
        }
    }
    public void RequestPre()
    {
        Debuger.Log("RequestPre");
        if (ItemList.Count > 0)
        {
            EndItemLable.text = LanguageManager.GetLanguage("1792");
            // Asks for messages newer than the top normal row; with no rows there is no anchor, so
            // it falls back to a normal page.
            NetworkUpdater.instance.GetNewMessages(OnRequestPre, PlayerID, ItemList[0].curInfo.MId);
        }
        else RequestNormal();
    }
     void OnRequestPre(RetNewMessages msg, RetErrorMsg err)
    {
        if (err == null && msg != null && Item != null)
        {
            MsgNumLable.text = string.Format("({0})", msg.MsgNum);
            AddPreMessages(msg.Datas);
            if (ItemList.Count < msg.MsgNum)
            {
                EndItemLable.text = LanguageManager.GetLanguage("1838");
            }
            else
            {
                EndItemLable.text = LanguageManager.GetLanguage("1791");
            }
        }
    }
    #endregion

    /// <summary>
    /// Appends rows one after another from NextItemPos, which each added row advances; the end
    /// marker moves only if something was added.
    /// </summary>
    void AddFollowMessages(List<RecentMessage> list, bool istop)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var item = NewItem;
            item.SelfTF.localPosition = NextItemPos;
            item.SetInfo(list[i], istop);
            if (istop)
                TopItemList.Add(item);
            else ItemList.Add(item);
        }
        if(list.Count>0){
            RefreshEndPos(NextItemPos);
        }
    }
    /// <summary>
    /// Prepends newer messages above the first normal row, or above the end marker when there are
    /// no rows, and then lifts the pinned rows by the total height added.
    /// </summary>
    void AddPreMessages(List<RecentMessage> list)
    {
        var offset = Vector3.zero;
        // The caller's list is reversed in place; inserting each row at index 0 then gives back
        // the received order, e.g. [A,B,C] becomes [C,B,A], which ends as A,B,C from the top.
        list.Reverse();
        for (int i = 0; i < list.Count; i++)
        {
            var item = NewItem;
            item.SetInfo(list[i], false);
            // SetInfo runs first, so OffsetPos already reflects this message's text height when
            // the row is placed one step above the current top.
            item.SelfTF.localPosition = ItemList.Count > 0 ? ItemList[0].SelfTF.localPosition - item.OffsetPos : EndItemTF.localPosition - item.OffsetPos;
            offset += -item.OffsetPos;
            ItemList.Insert(0, item);
        }
        foreach (var t in TopItemList)
        {
            t.SelfTF.localPosition += offset;
        }
    }
    /// <summary>
    /// Hides every row and pools it, then empties the caller's list.
    /// </summary>
    void DestoryItems(ref List<LeaveMessageItem> list)
    {
        foreach (var t in list)
        {
            DesItemQueue.Enqueue(t);
            t.SelfGO.SetActive(false);
        }
        list.Clear();
    }
    public void SendClick(GameObject go)
    {
        // The cleaned text is written back to the box, so validation and sending both use it.
        InputBox.value = TrimAll();
        if (GetInputTrue())
        {
            // An empty Mid posts to the board owner; otherwise the text is sent as a reply to
            // message Mid.
            if (Mid.Length == 0)
			{
				NetworkUpdater.instance.RetLeaveMessage(delegate(RetErrorMsg err)
				{
                    if (err.RetCode == 0)
					{
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1834"), PopMessageUIItem.PopType.Success, false);
						// After a successful post, newer messages are fetched so the new one
						// appears at the top, and the reply state is reset.
						RequestPre(); ClearInput();
					}
				}, PlayerID, InputBox.value);
			}
			else
			{
				NetworkUpdater.instance.RetReplayMessage(delegate(RetErrorMsg err)
				{
                    if (err.RetCode == 0)
					{
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1835"), PopMessageUIItem.PopType.Success, false);
						RequestPre(); ClearInput();
					}
				}, Mid, InputBox.value);
			}
		}
    }
    public void ViewReplyClick(GameObject go){
        LeaveMessagePopPanel.Show();
    }
    public void GoTopClick(GameObject go)
    {
        ClearAll();
        RequestTop();
    }

    public void ReplayClick(GameObject go)
    {
        Loom.QueueOnMainThread(() =>
        {
			if (curMsg == null)
				return;
            RePlyTitle.text = LanguageManager.GetLanguage("1833");
            // The placeholder names the reply author when the current message is not the active
            // reply target, and the message's own account otherwise.
            if (curMsg.MId != Mid)
                InputBox.defaultText = "@" + curMsg.RAcc;
            else InputBox.defaultText = "@" + curMsg.Account;
            InputBox.isSelected = true;
        });
    }

    public void CancelDelete(GameObject go)
    {
        ClearInput();
    }

    public void DeleteClick(GameObject go)
    {
		if (curMsg != null)
		{
			// The id is captured before the async call, so a later change to curMsg cannot change
			// which row is removed.
			var mid = curMsg.MId;
			NetworkUpdater.instance.RetDeleteMessage(delegate(RetErrorMsg err)
			{
                if (err.RetCode == 0)
				{
                    PopMessageUIItem.Show(1829);
					DeleteItem(mid);
					CancelDelete(null); 
				}
			}, mid);
		}
    }
	/// <summary>
	/// Removes the row with the given MId, closes the gap under it, and loads more rows if the list
	/// became empty or short.
	/// </summary>
	void DeleteItem(string mid)
	{
		// The index runs over pinned rows and then normal rows; it stays -1 only when both lists
		// are empty, and it ends on the last element with a zero offset when no MId matches.
		var index = -1;
		Vector3 offset = Vector3.zero;
		List<LeaveMessageItem> list = new List<LeaveMessageItem>();
		list.AddRange(TopItemList);
		list.AddRange(ItemList);
		foreach (var t in list)
		{
			index++;
			if (t.curInfo.MId.Equals(mid))
			{
				// The deleted row's step; every row from the same index onward in the snapshot
				// moves up by it.
				offset = t.SelfTF.localPosition - t.NextPos;
				if (index < TopItemList.Count)
				{
					TopItemList.RemoveAt(index);
				}
				else 
				{
					ItemList.RemoveAt(index - TopItemList.Count);
				}
				DesItemQueue.Enqueue(t);
				t.SelfGO.SetActive(false);
				break;
			}
		}
		if (index < 0)
            return;
        // The snapshot still holds the deleted row at this index, so it is moved too before later
        // reuse repositions it.
        for (var i = index; i < list.Count; i++)
        {
			list[i].SelfTF.localPosition += offset;
        }
        RefreshEndPos(NextItemPos);
        // Another page is requested when nothing is left, or when the end marker is within about
        // 224 units of the view origin (squared distance under 50000).
        if (TopItemList.Count + ItemList.Count == 0)
        {
            EndClick(null);
        }
        else if ((EndItemTF.localPosition + ScrollView.transform.localPosition).sqrMagnitude < 50000)
        {
            EndClick(null);
        }
	}

    public void EndClick(GameObject go)
    {
        RequestNormal();
    }
    /// <summary>
    /// Sets DragOver as the drag-end handler on each collider, reusing an existing UIEventListener
    /// and replacing its previous onDragEnd.
    /// </summary>
    void AddDragOver(BoxCollider[] box)
    {
        foreach (var t in box)
        {
            var item = t.gameObject.GetComponent<UIEventListener>();
            if (item == null)
                item = t.gameObject.AddComponent<UIEventListener>();
            item.onDragEnd = DragOver;
        }
    }
    /// <summary>
    /// Pull-to-refresh: it checks the topmost element, which is the first pinned row, else the
    /// first normal row, else the end marker.
    /// </summary>
    public void DragOver(GameObject go)
    {
        Debuger.Log("DragOver");
        if (TopItemList.Count > 0)
        {
            checkRequestPre(TopItemList[0].transform.localPosition);
        }
        else if (ItemList.Count > 0)
        {
            checkRequestPre(ItemList[0].transform.localPosition);
        }
        else
            checkRequestPre(EndItemTF.localPosition);
    }
    /// <summary>
    /// Newer messages are fetched only when that element has been dragged more than 100 units below
    /// the view origin.
    /// </summary>
    void checkRequestPre(Vector3 pos)
    {
        if ((pos + ScrollView.transform.localPosition).y < -100)
        {
            RequestPre();
        }
    }
    /// <summary>
    /// The background height is recomputed one queued step later as 412 plus the marker and scroll
    /// y, clamped to 80 to 412; e.g. marker -600 and scroll 300 give 112.
    /// </summary>
    void RefreshEndPos(Vector3 pos)
    {
        EndItemTF.localPosition = pos;
        Loom.QueueOnMainThread(()=>{
            if (EndItemTF != null)
            {
                EndItemBack.height = (int)Mathf.Clamp((412 + EndItemTF.localPosition.y + ScrollView.transform.localPosition.y), 80, 412);
            }
        },1);
    }
	string TrimAll()
	{
		string str = InputBox.value;
		// Trims spaces, newlines, hair spaces, zero-width spaces and thin spaces from both ends,
		// then removes every newline and space inside.
		str = str.Trim(new char[5] { ' ', '\n', '\u200A', '\u200B', '\u2009' });
		str = str.Replace("\n", string.Empty);
		str = str.Replace(" ", string.Empty);    
		str = KillHtml(str);
        // After HTML stripping, the text is cut to 64 characters.
        if (str.Length > 64)
            str = str.Substring(0, 64);
		return str;
	}
    /// <summary>
    /// Posting needs a max level of at least 2; otherwise a message naming level 2 is shown.
    /// </summary>
    bool CheckLevel()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo.MaxLevel >= 2)
        {
            return true;
        }
        PopMessageUIItem.Show(LanguageManager.GetLanguage("1796",LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID(2))), PopMessageUIItem.PopType.Success, false);
        return false;
    }

    /// <summary>
    /// Strips script blocks, tags, comment markers and line breaks followed by whitespace, and
    /// decodes a few named entities. Any other numeric entity is removed.
    /// </summary>
    public static string KillHtml(string htmlstring)
    {
        htmlstring = Regex.Replace(htmlstring, @"<script[^>]+?>[\s\S]*?</script>", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"<(.[^>]*)>", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"([\r\n])[\s]+", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "-->", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, "<!--.*", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(quot|#34);", "\"", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(amp|#38);", "&", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(lt|#60);", "<", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(gt|#62);", ">", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(nbsp|#160);", " ", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(iexcl|#161);", "¡", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(cent|#162);", "¢", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(pound|#163);", "£", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&(copy|#169);", "©", RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"&#(\d+);", string.Empty, RegexOptions.IgnoreCase);
        htmlstring = Regex.Replace(htmlstring, @"//\(function\(\)[\s\S]+?}\)\(\);", string.Empty, RegexOptions.IgnoreCase);
        // Angle brackets decoded from &lt; and &gt; above are removed here as well.
        htmlstring = htmlstring.Replace("<", "");
        htmlstring = htmlstring.Replace(">", "");
        htmlstring = htmlstring.Replace("\r\n", "");
        return htmlstring.Trim();
    }
    /// <summary>
    /// Length is checked on the already cleaned text, so one visible character fails the minimum of
    /// 2, and only text that passes is filtered by ReplaceUnSafeText.
    /// </summary>
    public bool GetInputTrue()
    {
        if (!CheckLevel())
            return false;
        if (string.IsNullOrEmpty(InputBox.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Success, false);
            return false;
        }
        else if (InputBox.value.Length < 2)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1840"), PopMessageUIItem.PopType.Success, false);
            return false;
        }
        InputBox.value = unsafeconfig.ReplaceUnSafeText(InputBox.value);

        return true;
    }	
}
