/*
 * Shows end-of-room results in two tabs: a ranking of players and a list of users related to the
 * local player, with follow and praise actions on each row. Awake takes child objects from the
 * UIReference list and builds rows, and it spreads the cloning of extra rows over queued Loom
 * actions. Open selects the ranking tab; PrepareFollow1 then asks the server for love-list and
 * follow state before RefreshPanel1 fills the rows again from PlayerManager.ResultRankDatas. The
 * second tab fetches the relation list once and caches it in curRelationList, and PrepareFollow2
 * refreshes follow state before RefreshPanel2 fills that tab's rows. The Attention and Praise
 * overloads either send requests or copy changes made elsewhere onto whichever rows are visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using usercmd;
using chatspace;

public class GameResultRankPanel : BaseUIPanel
{
	/// <summary>
	/// Target row count: the with-me list is built to exactly this many rows, and the rank list to
	/// the larger of this and the player count.
	/// </summary>
	private const int MAX_ITEMNUM = 10;

	/// <summary>
	/// Assigned in Awake; RefreshPanel1, PrepareFollow2 and the follow callback return early when
	/// it is null.
	/// </summary>
	public static GameResultRankPanel instance { get; private set; }

	// 具体存储信息
	public List<ResultUIItem> RankItemList = new List<ResultUIItem>();
	/// <summary>
	/// Pinned row for the local player's own result, created in addScript and filled at the end of
	/// RefreshPanel1.
	/// </summary>
	private SelfResultUIItem selfItem;

	/// <summary>
	/// Starts with only the template row; clones are appended by queued actions, so the count keeps
	/// growing after Awake returns.
	/// </summary>
	public List<GameResultItem> WithMeItmeList = new List<GameResultItem>();

	/// <summary>
	/// Holds rank indices (displayed rank minus one) already followed from this panel, so
	/// Attention(int) skips rows it has recorded.
	/// </summary>
	List<int> Attenionlist = new List<int>();
	
	private UIScrollView curScrollView1;
	private UIScrollView curScrollView2;
	
	//game
	GameObject GameResultTap1;
	
	//with me
	GameObject WithMeResultTap1;

	GameObject GameResultTap2;
	
	GameObject WithMeResultTap2;

	GameObject New;

	GameObject ScrollView2GO;

	GameObject ScrollView1GO;

	GameObject WithMeItem;
	GameObject CreatChatObj;

	GameObject RankItem;
	
	public UIPlayTween PraisePlay;
	
	UILabel WithMeLable1;
	
	UILabel WithMelable2;
	
	GameResultRankButton OverRoomBtn;
	
	GameResultRankButton ShareBtn;

	public override void Awake()
	{
		instance = this;
		base.Awake();
		curPanel = UIPanelType.GameResultRank;

		// Static reference shared by every GameResultRankButton, assigned before addScript adds
		// those buttons.
		GameResultRankButton.SelfPanel = this;

		// Child objects come from fixed slots of the UIReference list, so the prefab's slot order
		// must match these indices.
		UIReference reference = this.GetComponent<UIReference>();
		
		if (reference != null)
		{
			GameResultTap1 = reference.ObjectList[0];
			GameResultTap2 = reference.ObjectList[1];
			// Only the second copy of each tab gets a click handler; GameResultClick and
			// WithMeClick show that copy while its tab is not selected.
			GameResultTap2.AddComponent<MyUIButtonListener>().onClick = GameResultClick;
			
			WithMeResultTap1 = reference.ObjectList[2];
			WithMeResultTap2 = reference.ObjectList[3];
			WithMeResultTap2.AddComponent<MyUIButtonListener>().onClick = WithMeClick;
			
			New = reference.ObjectList[4];
			
			ScrollView2GO = reference.ObjectList[5];
			
			ScrollView1GO = reference.ObjectList[6];

			WithMeItem = reference.ObjectList[7];
			
			// The template row itself becomes with-me row 0.
			WithMeItmeList.Add(WithMeItem.AddComponent<GameResultItem>());

            // The nine clones are queued as separate Loom actions, so WithMeItmeList reaches its
            // full count only after those actions run.
            Loom.QueueOnOneAction(()=>
            {
                for (int i = 1; i < MAX_ITEMNUM; i++)
                {
                    int index = i;
                    Loom.QueueOnOneAction(() =>
                    {
                        if (WithMeItem == null) { return; }
                        var temp = Instantiate(WithMeItem) as GameObject;
                        temp.transform.parent = WithMeItem.transform.parent;
                        temp.transform.localScale = Vector3.one;
                        // Rows are 70 units apart from y 105: index 1 lands at 35 and index 9 at
                        // -525.
                        temp.transform.localPosition = Vector3.up * (105 - index * 70);
                        WithMeItmeList.Add(temp.GetComponent<GameResultItem>());

                    });
                }
            });
			
			// Only the template is in the list here, so only it is hidden; later clones copy its
			// inactive state, and RefreshPanel2 activates them all.
			foreach (var i in WithMeItmeList)
			{
				i.gameObject.SetActive(false);
			}
			PraisePlay = reference.ObjectList[8].GetComponent<UIPlayTween>();
			
			WithMeLable1 = reference.ObjectList[12].GetComponent<UILabel>();
			WithMelable2 = reference.ObjectList[13].GetComponent<UILabel>();
		
			CreatChatObj = reference.ObjectList[14];
			CreatChatObj.AddMissingComponent<MyUIButtonListener>().onClick= CreatChatClick;


            curScrollView1 = this.transform.Find("Root/ScrollGroup1/Scroll").GetComponent<UIScrollView>();
            curScrollView2 = this.transform.Find("Root/ScrollGroup2/Scroll").GetComponent<UIScrollView>();

            RankItem = reference.ObjectList[15];
            // The rank template is moved under the scroll group and parked 2000 units up, and
            // every clone is positioned relative to that spot.
            RankItem.transform.parent = curScrollView1.transform.parent;
            RankItem.transform.localPosition = Vector3.up * 2000;
            					
		}
		
        addScript();
	}

    void addScript()
    {	
		//---------ScrollView1Content----------
        GameObject item = Instantiate(RankItem) as GameObject;
		item.transform.parent = curScrollView1.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = RankItem.transform.localPosition - RankItemList.Count * 70 * Vector3.up;
		RankItemList.Add(new ResultUIItem(item.transform, 0));
		//--------------Self-------------------
		selfItem = new SelfResultUIItem(this.transform.Find("Root/ScrollGroup1/Self"));
		//------------Button-----------------------
		OverRoomBtn = transform.Find("Root/Group/Over").gameObject.AddComponent<GameResultRankButton>();
		OverRoomBtn.Button = GameResultRankButton.ButtonType.RestartGame;
		
		ShareBtn = transform.Find("Root/Group/Share").gameObject.AddComponent<GameResultRankButton>();
		ShareBtn.Button = GameResultRankButton.ButtonType.ShareGame;
    }

    public override void Open()
    {
        base.Open();
		this.New.SetActive(true && PlayerManager.instance.EndRoomisRealSelf);
		// Selecting the rank tab already runs RefreshPanel1, so rows appear before follow data
		// arrives; PrepareFollow1 refreshes them again afterwards.
		this.GameResultClick(null);
		PrepareFollow1();
		SetWithMeLable();
		
		ShareBtn.gameObject.SetActive(PlayerManager.instance.EndRoomisRealSelf);
		CreatChatObj.SetActive(PlayerManager.instance.EndRoomisRealSelf);
    }
	
	public override void Close(){
		base.Close();
	}

    void PrepareFollow1()
    {
		// Builds a comma-separated list of the other players' IDs, so IDs 12 and 34 give "12,34"
		// once the trailing comma is trimmed.
		string reqIsAttention = string.Empty;
		foreach (PlayerResultData data in PlayerManager.instance.ResultRankDatas)
		{
			if (!data.isPlayer)
			{
				reqIsAttention += data.ID.ToString() + ",";
			}
		}
		// When every entry is the local player, no request is sent and the rows keep the refresh
		// made in Open.
		if (!string.IsNullOrEmpty(reqIsAttention))
		{
			reqIsAttention = reqIsAttention.TrimEnd(',');
			// The follow check starts only inside the love-list callback, so RefreshPanel1 runs
			// after both replies; a failed follow check still refreshes with the previous
			// CheckFollows.
			NetworkUpdater.instance.RetCheckLoveList((msg, err) =>
			{
				UINetData.Instance.OnRetCheckLoveList(msg,err);
				NetworkUpdater.instance.HttpCheckFollows((msg1, err1) => {
					if (err1 == null && msg1 != null)
					{
						UINetData.Instance.CheckFollows = msg1;
					}

					RefreshPanel1();
				}, reqIsAttention);
			}, reqIsAttention);
		}
    }
	
	void RefreshPanel1()
	{
		if (GameResultRankPanel.instance == null)
		{
			return;
		}

        // If there is no separate self result, the first entry flagged isPlayer is used instead.
        PlayerResultData selfData = PlayerManager.instance.SelfPlayerResultData;

		Attenionlist.Clear();
		int rankPlayerNum = PlayerManager.instance.ResultRankDatas.Count;
		foreach(var i in RankItemList)
        {
            i.SetRankData(null);
        }

        // Runs to the larger of player count and 10, so 3 players give 10 passes and 14 give 14;
        // existing rows are filled or blanked, and missing rows are queued.
        int mincount = Mathf.Max(rankPlayerNum, GameResultRankPanel.MAX_ITEMNUM);
        for (int i = 0; i < mincount; i++)
		{
            if (i < RankItemList.Count)
            {
                if (i < rankPlayerNum)
                {
                    RankItemList[i].SetRankData(PlayerManager.instance.ResultRankDatas[i]);
                    if (PlayerManager.instance.ResultRankDatas[i].isPlayer&&selfData == null)
                    {
                        selfData = PlayerManager.instance.ResultRankDatas[i];
                    }
                }
                else
                {
					RankItemList[i].SetRankData(null);
                }
            }
            else
            {
                // Each queued action appends one row and fills it only if its index still has
                // data; the Count check against mincount stops repeated refreshes from adding
                // extra rows.
                int index = i;
                Loom.QueueOnOneAction(() =>
                {
                    if (RankItem == null)
                    {
                        return;
                    }
                    if (RankItemList.Count >= mincount) { return; }
                    GameObject item = Instantiate(RankItem) as GameObject;
                    item.transform.parent = curScrollView1.transform;
                    item.transform.localScale = Vector3.one;
                    // Each new row sits 70 units below the one before it, so the fourth row (Count
                    // 3) is 210 below the template.
                    item.transform.localPosition = RankItem.transform.localPosition - RankItemList.Count * 70 * Vector3.up;
                    RankItemList.Add(new ResultUIItem(item.transform, index));
                    RankItemList[RankItemList.Count - 1].SetRankData(null);
                    if (index >= RankItemList.Count) { return; }
                    if (index >= PlayerManager.instance.ResultRankDatas.Count) { return; }
                    if (index < rankPlayerNum)
                    {
                        RankItemList[index].SetRankData(PlayerManager.instance.ResultRankDatas[index]);
                        if (PlayerManager.instance.ResultRankDatas[index].isPlayer&&selfData == null)
                        {
                            selfData = PlayerManager.instance.ResultRankDatas[index];
                            // Sets the self row again in case this action runs after the
                            // SetRankData call at the end of RefreshPanel1.
                            selfItem.SetRankData(selfData);
                        }
                    }
                    
                });
            }
		}
        selfItem.SetRankData(selfData);

        if (curScrollView1 != null)
        {
            curScrollView1.ResetPosition();
        }
	}

    /// <summary>
    /// Same two-step check as PrepareFollow1, but for relation-list users; a failed love-list check
    /// skips the follow check and refreshes from the cached curRelationList.
    /// </summary>
    void PrepareFollow2(RetRelationList list)
    {
        if (GameResultRankPanel.instance == null)
        {
            return;
        }
        string reqIsAttention = string.Empty;
		foreach (var user in list.Users)
		{
			reqIsAttention += user.Id.ToString() + ",";
		}
		if (!string.IsNullOrEmpty(reqIsAttention))
		{
			reqIsAttention = reqIsAttention.TrimEnd(',');
			NetworkUpdater.instance.RetCheckLoveList((msg1, err1) =>
            {              
				if (err1!=null||msg1==null) { 
					RefreshPanel2(curRelationList);
					return; 
				}

				UINetData.Instance.OnRetCheckLoveList(msg1, err1);	
				NetworkUpdater.instance.HttpCheckFollows((msg2, err2) => {
					if (err2 == null && msg2 != null)
					{
						UINetData.Instance.CheckFollows = msg2;
					}

					RefreshPanel2(curRelationList);
				}, reqIsAttention);
                
			}, reqIsAttention);
		}
    }
	
    void RefreshPanel2(RetRelationList list)
    {
		if (list == null) {
			return;
		}
        // Activates every row and blanks rows past list.Users, so 4 users fill rows 0-3 and rows
        // 4-9 get SetInfo(null).
        for (int i = 0; i < WithMeItmeList.Count; i++)
        {			
			WithMeItmeList[i].gameObject.SetActive(true);
			if (i < list.Users.Count)
			{
				WithMeItmeList[i].SetInfo(list.Users[i]);
			}
			else
			{
				WithMeItmeList[i].SetInfo(null);
			}
        }
    }
	
	public void RestartGame(){
		PlayerManager.instance.LeaveRoom();
		NetworkUpdater.instance.OnIosComment();
	}
	
	public void ShareGame()
	{
		ShareTool.Instance.shareContent = ShareTextTool.GetShareTextTimeOut(true);
		// Passes EndType 1 and a true argument here, where GameResultUIPanel passes 0 and false.
		ShareUIPopPanel.EndType = 1;
		UICenter.instance.OpenPopPanel(UIPopPanelType.ShareUIPanel);
	}

	/// <summary>
	/// Follows the player in row _index unless the row has no data or is already in Attenionlist;
	/// on RetCode 0 it plays the row effect and updates the shared follow state.
	/// </summary>
	public void Attention(int _index)
	{
		if (RankItemList.Count>_index&&RankItemList[_index].Data!=null&&!Attenionlist.Contains(_index))
		{
			NetworkUpdater.instance.HttpAddFollow(err =>
				{
					if (err.RetCode == 0)
                {
					if (instance == null)
                    {
                        return;
                    }
						RankItemList[_index].PlayAttention();
						// Stores the displayed rank minus one, so rank text "3" records 2.
						Attenionlist.Add(int.Parse(RankItemList[_index].Rank.text)-1);
						UINetData.Instance.SetFollows(RankItemList[_index].Data.ID, true);
					}
				},RankItemList[_index].Data.ID);
		}
	}

	/// <summary>
	/// Copies a follow change made elsewhere: the shared state first, then the matching row in
	/// whichever tab is visible, keeping Attenionlist in step.
	/// </summary>
	public void Attention(RetDetailInfo other)
	{
		UINetData.Instance.SetFollows(other.Id, other.IsFollow);

		if (ScrollView1GO.activeInHierarchy)
		{
			for (int i = 0; i < RankItemList.Count; i++) {
				if(RankItemList[i].Data!=null&&RankItemList[i].Data.ID == other.Id){
					if (other.IsFollow) {
						if(!Attenionlist.Contains(int.Parse(RankItemList[i].Rank.text)-1))
							Attenionlist.Add(int.Parse(RankItemList[i].Rank.text)-1);
						}else {
							if(Attenionlist.Contains(int.Parse(RankItemList[i].Rank.text)-1))
								Attenionlist.Remove(int.Parse(RankItemList[i].Rank.text)-1);
						}
						RankItemList[i].SetAttention(other.IsFollow);
						break;
					}
				}
		}
		if (ScrollView2GO.activeInHierarchy)
		{
			foreach(var i in WithMeItmeList){
				if(i.curRData!=null&&i.curRData.Id == other.Id){
					i.SetAttension(other.IsFollow);
					break;
				}
			}
		}
	}

	/// <summary>
	/// If the player's free count is 0 and the tip is still on, a message box opens first; the
	/// praise is sent after it closes either way, and ticking the box turns the tip off.
	/// </summary>
	public void Praise(int _index)
	{
		Debuger.Log("Praise"+_index);
		if (RankItemList.Count>_index&&RankItemList[_index].Data!=null)
		{
			Action toPraise = new Action(() =>
			{
				NetworkUpdater.instance.RetAddLove(err =>
					{
						if (err.RetCode == 0)
						{
							RankItemList[_index].PraiseSprite.spriteName = "xihuan_2";
							PraisePlay.transform.position = RankItemList[_index].PraiseSprite.transform.position;
							PraisePlay.Play(true);
							// On success this player's free count drops by one.
							UINetData.Instance.AddFreeLoveCount(RankItemList[_index].Data.ID, -1);
						}
					},RankItemList[_index].Data.ID);
			});
			if (LocalDataManager.IsLoveUseNumTip == 0 && UINetData.Instance.getFreeLoveCount(RankItemList[_index].Data.ID) == 0)
			{
				MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797",1), delegate
				{
					if (MessageBoxUIPanel.instance.bIsSelect)
					{
						LocalDataManager.IsLoveUseNumTip = 1;
					}
					toPraise.Invoke();
				});
			}
			else
			{
				toPraise.Invoke();
			}
		}
	}

	/// <summary>
	/// Copies a praise sent elsewhere: it lowers the free count, then marks the matching row in the
	/// visible tab.
	/// </summary>
	public void Praise(ulong id)
	{
		UINetData.Instance.AddFreeLoveCount(id, -1);
		if (ScrollView1GO.activeInHierarchy)
		{
			for (int i = 0; i < RankItemList.Count; i++) {
				if(RankItemList[i].Data!=null&&RankItemList[i].Data.ID == id){
					RankItemList[i].PraiseSprite.spriteName = "xihuan_2";
					break;
				}
			}
		}
		if (ScrollView2GO.activeInHierarchy)
		{
			foreach(var i in WithMeItmeList)
			{
				if (i.curRData != null && i.curRData.Id == id)
				{
					i.PraiseSprite.spriteName = "xihuan_2";
					break;
				}
			}
		}
	}

    /// <summary>
    /// Shows the rank tab, hides the with-me tab and refills the rows; Open calls this with null.
    /// </summary>
    void GameResultClick(GameObject go)
    {
		GameResultTap1.SetActive(true);

		GameResultTap2.SetActive(false);
		
		WithMeResultTap1.SetActive(false);
		
		WithMeResultTap2.SetActive(true);
		
		ScrollView2GO.SetActive(false);

		ScrollView1GO.SetActive(true);
		RefreshPanel1();
    }

	void CreatChatClick(GameObject go){
		ChatModule.Instance.ToReqChatCreate(PlayerManager.instance.CurEndRoom.TeamIdList, () =>
			{
				PopMessageUIItem.Show(4981);
			});
	}

    void WithMeClick(GameObject go)
    {
        // The tab switch is deferred so that, on first use, it runs only after the relation list
        // arrives; a null list leaves the rank tab showing.
        Action Ok = () =>
        {
			GameResultTap1.SetActive(false);
			GameResultTap2.SetActive(true);			
			WithMeResultTap1.SetActive(true);			
			WithMeResultTap2.SetActive(false);			
			New.SetActive(false);			
			ScrollView2GO.SetActive(true);
			ScrollView1GO.SetActive(false);
            curScrollView2.ResetPosition();
        };
		// The relation list is fetched once and reused on later clicks.
		if (curRelationList == null)
		{          
            NetworkUpdater.instance.RetRelationList((list, err) =>
            {
                if (list != null)
                {
                    curRelationList = list;
                    PrepareFollow2(list);
                    Ok();

                }
			}, PlayerManager.instance.SelfPlayerResultData.ID , PlayerManager.instance.RoomID);
		}
		else {
			Ok();
			RefreshPanel2(curRelationList);
		}		
    }
	
	/// <summary>
	/// Chooses the text by whether the ended room is the local player's, then by
	/// SelfPlayerResultData.Sex, and copies it to both tab labels.
	/// </summary>
	void SetWithMeLable()
	{
		if (PlayerManager.instance.EndRoomisRealSelf)
		{
			WithMeLable1.text = LanguageManager.GetLanguage(1865);
		}
		else
		{
			if(PlayerManager.instance.SelfPlayerResultData.Sex == 0){
				WithMeLable1.text = LanguageManager.GetLanguage(1925);
			}else{
				WithMeLable1.text = LanguageManager.GetLanguage(1926);
			}
		}
		WithMelable2.text = WithMeLable1.text;
	}
	
	/// <summary>
	/// Null until the first non-null relation list arrives in WithMeClick.
	/// </summary>
	RetRelationList curRelationList;
		
	static Action abw;
}
