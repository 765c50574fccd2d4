/*
 * Runs a radar screen that polls the server for nearby players and shows each one as an animated
 * avatar in one of ten fixed slots, with the player's own avatar below the centre. Start asks for
 * GPS, fetches once, and starts a loop that fetches again every three seconds. Each reply
 * refreshes known avatars, clones new ones into free slots and queues them, and destroys avatars
 * of players no longer reported, returning their slots. Update reveals at most one queued avatar
 * every half second. radarPersonDic, localPosQueue and currUserList carry the state between
 * replies, and the team, room and chat buttons act on currUserList.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;

/// <summary>
/// 雷达开启成功界面
/// </summary>
//侦查范围内有可关注玩家时弹出
public class RadarOpenPopPanel : BaseUIPopPanel
{
    #region UI组件元素
    public GameObject closeBtn;

    //玩家块
    public GameObject personItem;

    //关注按钮
    public GameObject guanzhuBtn;

    //查看更多
    public GameObject showMoreBtn;

    //主队按钮
    private GameObject zhuduiBtn;
    //房间按钮
    private GameObject fangjianBtn;
    //群聊按钮
    private GameObject qunliaoBtn;
    #endregion

	#region 锁定范围元素

	//当前玩家锁定集合
	private Dictionary<UInt64, RadarPersonItem> radarPersonDic = new Dictionary<ulong, RadarPersonItem> ();

	//锁定的玩家块
	private Queue<RadarPersonItem> radarPersonQueue = new Queue<RadarPersonItem>();

	//服务器端返回的玩家信息
	private List<RetUser> currUserList;

	//预留的位置集合
	private Queue<Vector3> localPosQueue = new Queue<Vector3>();

	//当前已经过去的时间
	private float deltaTime = 0.5f;

	#endregion

    /// <summary>
    /// UIReference slots are positional: 0 and 3 open the find-friends panel, 1 is the avatar
    /// template, 2 follows all, 4 shows more, and 5 to 7 are team, room and group chat. Slot 2 and
    /// slots 4 to 7 start hidden until a reply shows them.
    /// </summary>
    public override void Awake()
	{
		base.Awake();
        curPanel = UIPopPanelType.RadarOpenPopPanel;
        UIReference popref = GetComponent<UIReference>();
        if (popref != null)
        {
            closeBtn = popref.ObjectList[0];
            closeBtn.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.FindFriendsPopPanel);
            };

            personItem = popref.ObjectList[1];
            // Instantiate copies components, so every clone made from this template already
            // carries a RadarPersonItem; ClonePersonItem depends on that.
            personItem.AddComponent<RadarPersonItem>();

            guanzhuBtn = popref.ObjectList[2];
            guanzhuBtn.SetActive(false);
            guanzhuBtn.AddComponent<MyUIButtonListener>().onClick = (GameObject go) => 
            {
                // Joins the ids of everyone on screen except the player into a "|"-separated list.
                // For example, keys {self, 7, 9} build "|7|9", and the leading bar is cut to give
                // "7|9".
                string UIDList = string.Empty;
                if (radarPersonDic.Keys.Count > 0)
                {
                    foreach (UInt64 item in radarPersonDic.Keys)
                    {
                        if (item == LocalDataManager.ID)
                        {
                            continue;
                        }
                        UIDList += "|"+item.ToString();
                    }
                    // When only the player's own avatar is present, the string stays empty and no
                    // request is sent.
                    if (UIDList.Length == 0)
                    {
                        return;
                    }
                    UIDList = UIDList.Substring(1);
                    // Only returned ids that still have an avatar get their relation updated and
                    // redrawn; players removed by a poll since the click are skipped.
                    NetworkUpdater.instance.BatchAddFollow((BatchAddFollowRet info, RetErrorMsg err) =>
                    {
                        if (err == null && info != null && info.RetFollow.Count > 0)
                        {
                            foreach (var item in info.RetFollow)
                            {
                                if (radarPersonDic.ContainsKey(item.UID))
                                {
                                    RadarPersonItem userItem = radarPersonDic[item.UID];
                                    userItem.currUser.RelType = item.RelType;
                                    userItem.SetInfo(userItem.currUser);
                                }
                            }
                            //一键关注成功！
                            PopMessageUIItem.Show(4171);
                        }
                    }, UIDList, 0);
                }
            };
            // The own avatar uses a fixed spot instead of a queued slot and is shown at once,
            // bypassing the Update queue. It is keyed by the own id, so a reply containing that id
            // updates it in place.
            RadarPersonItem plyItem = ClonePersonItem(new Vector3(0f, -34.4f, 0f));
            if (UINetData.Instance.SelfPlayerDetailInfo != null)
            {
                RetUser retUser = new RetUser();
                retUser.Account = LocalDataManager.PlayerAccount;
                retUser.Id = LocalDataManager.ID;
                retUser.Icon = UINetData.Instance.SelfPlayerDetailInfo.Icon;
                // Prefers NewIcon when it is set and falls back to PassIcon otherwise.
                retUser.PassIcon = !string.IsNullOrEmpty(UINetData.Instance.SelfPlayerDetailInfo.NewIcon) ? UINetData.Instance.SelfPlayerDetailInfo.NewIcon : UINetData.Instance.SelfPlayerDetailInfo.PassIcon;
                plyItem.SetInfo(retUser, true);
                plyItem.gameObject.SetActive(true);
                plyItem.gameObject.GetComponent<TweenScale>().PlayForward();
                radarPersonDic.Add(retUser.Id,plyItem);
            }
            popref.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.FindFriendsPopPanel);
            };

            showMoreBtn = popref.ObjectList[4];
            showMoreBtn.SetActive(false);
            popref.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                // Does nothing before the first reply. The second panel receives the whole last
                // reply, including players who already have an avatar here.
                if (currUserList != null)
                {
                    RadarOpenShowMorePopPanel.Show();
                    if (RadarOpenShowMorePopPanel.Instant != null)
                    {
                        RadarOpenShowMorePopPanel.Instant.SetInfo(currUserList);
                    }
                }
            };

            zhuduiBtn = popref.ObjectList[5];
            zhuduiBtn.AddComponent<MyUIButtonListener>().onClick = ZhuduiHandler;
            zhuduiBtn.SetActive(false);

            fangjianBtn = popref.ObjectList[6];
            fangjianBtn.AddComponent<MyUIButtonListener>().onClick = FangjianHandler;
            fangjianBtn.SetActive(false);

            qunliaoBtn = popref.ObjectList[7];
            qunliaoBtn.AddComponent<MyUIButtonListener>().onClick = QunLiaoHandler;
            qunliaoBtn.SetActive(false);

            RandomPosQueue();
        }
	}

	/// <summary>
	/// Fills the free slot positions. Removed avatars put their position back at the tail, so freed
	/// slots are reused in the order they were released.
	/// </summary>
	void RandomPosQueue ()
	{
		//预留10个位置
		localPosQueue.Enqueue(new Vector3(199f,0f));
		localPosQueue.Enqueue(new Vector3(-417f,-14f));
		localPosQueue.Enqueue(new Vector3(279f,139f));
		localPosQueue.Enqueue(new Vector3(-291f,-173f));
		localPosQueue.Enqueue(new Vector3(386f,0f));
		localPosQueue.Enqueue(new Vector3(4f,114f));
		localPosQueue.Enqueue(new Vector3(-239,-17f));
		localPosQueue.Enqueue(new Vector3(-310f,131f));
		localPosQueue.Enqueue(new Vector3(-1f,-140f));
		localPosQueue.Enqueue(new Vector3(272f,-176f));
	}

	/// <summary>
	/// Returns an inactive copy of the template under the same parent at pos, or null when there is
	/// no template. Callers activate it later, directly or through radarPersonQueue.
	/// </summary>
	private RadarPersonItem ClonePersonItem(Vector3 pos)
	{
		if (personItem != null)
		{
		GameObject go = Instantiate(personItem) as GameObject;
		go.transform.parent = personItem.transform.parent;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = pos;
		go.SetActive(false);
		return go.GetComponent<RadarPersonItem>();
		}
		return null;

	}
    public override void Start()
    {
        base.Start();

		NetworkUpdater.instance.GetGPS (1, 2);

		// StopAllCoroutines keeps a single poll loop if Start runs again. The direct call fetches
		// immediately, because the loop waits three seconds before its first fetch.
		StopAllCoroutines ();
		StartCoroutine (UpdateRadarGetUser ());
		StartRadarGetUser ();
    }

	public override void Update ()
	{
		base.Update ();

		// deltaTime counts down each frame. When it drops below zero it resets to 0.5 and reveals
		// one queued avatar with its scale tween and sound, so four new players appear about half
		// a second apart.
		if (deltaTime < 0)
		{
			deltaTime = 0.5F;
			
			if (radarPersonQueue != null && radarPersonQueue.Count > 0)
			{
				RadarPersonItem item = radarPersonQueue.Dequeue();
				if (item != null)
				{
					item.gameObject.SetActive(true);
					item.gameObject.GetComponent<TweenScale>().PlayForward();
					SoundManager.instance.PlayEvent("UI_Sound_4");
				}
			}
		}
		
		deltaTime -= Time.deltaTime;
	}

	IEnumerator UpdateRadarGetUser ()
	{
		while (true)
		{
			// The loop runs until the coroutines are stopped or the object is destroyed.
			yield return new WaitForSeconds(3f);
			StartRadarGetUser();
		}
	}
    void StartRadarGetUser()
    {
        //雷达获取玩家信息
		NetworkUpdater.instance.RadarGetUser((UsersNearby info, RetErrorMsg err) =>
		{
			if (err == null)
			{
                Debuger.Log("info.Users： "+info.Users.Count);

                #region 添加不存在的
                //新获取到的玩家数量可能大于也可能小于之前集合的数量 认为数量为 大的一方
				if (info != null && info.Users != null && info.Users.Count > 0)
				{
					for (int i = 0; i < info.Users.Count; i++)
					{
                        RetUser user = info.Users[i];
                        // Known ids only refresh their data and keep their slot and object.
                        if (radarPersonDic.ContainsKey(user.Id))
						{
                            RadarPersonItem item = radarPersonDic[user.Id];
							item.SetInfo(user);
						}
						else
						{
                            // New ids take the next free slot and wait in radarPersonQueue to be
                            // revealed. Once all ten slots are taken, further players get no
                            // avatar, and the show-more button is turned on instead.
                            if (localPosQueue.Count > 0)
                            {
                                //获取新位置
                                Vector3 pos = localPosQueue.Dequeue();
                                RadarPersonItem item = ClonePersonItem(pos);
                                if (item != null)
                                {
                                    item.SetInfo(user);
                                    radarPersonDic.Add(user.Id, item);
                                    radarPersonQueue.Enqueue(item);
                                }
                            }
                            else if(showMoreBtn != null)
							{
                                //当本地集合数量没有足够的预留位置新添玩家时，把多余的放入新的界面
                                showMoreBtn.SetActive(true);
							}
						}
					}
				}
                #endregion

                #region 删除已经消失的
				// Removal diffs the previous reply against this one: a player seen last time and
				// missing now is removed. Its slot position goes back to localPosQueue before the
				// object is destroyed. Players who never got an avatar fail the ContainsKey check
				// and are skipped.
				if (currUserList != null)
				{
                    List<RetUser> delList = new List<RetUser>();
                    foreach (RetUser user in currUserList)
					{
						bool exist = false;
                        foreach (RetUser new_user in info.Users)
						{
                            if (new_user.Id == user.Id)
							{
								exist = true;
							}
						}
						if(!exist)
						{
							delList.Add(user);
						}
					}
                    foreach (RetUser user in delList)
					{
                        if (radarPersonDic.ContainsKey(user.Id))
						{
							//回收预留的位置
							RadarPersonItem item = radarPersonDic[user.Id];
							radarPersonDic.Remove(user.Id);
							if(item != null && item.gameObject != null)
							{
								if(localPosQueue != null)
								{
									localPosQueue.Enqueue(item.transform.localPosition);
								}
								Destroy(item.gameObject);
							}
						}
					}
				}
                #endregion

                // Stored after the diff, so the next reply is compared with this one; the team,
                // room and chat handlers also read this list.
                currUserList = info.Users;

				if(info.Users != null)
				{
					// The group buttons are shown only when the reply lists at least two players
					// and hidden for zero or one.
					if( info.Users.Count > 1)
					{
						if(guanzhuBtn != null)
						{
							guanzhuBtn.SetActive(true);
						}
						if(zhuduiBtn != null)
						{
							zhuduiBtn.SetActive(true);
						}
						if(fangjianBtn != null)
						{
							fangjianBtn.SetActive(true);
						}
						if(qunliaoBtn != null)
						{
							qunliaoBtn.SetActive(true);
						}
					}
					else
					{
						if(guanzhuBtn != null)
						{
							guanzhuBtn.SetActive(false);
						}
						if(zhuduiBtn != null)
						{
							zhuduiBtn.SetActive(false);
						}
						if(fangjianBtn != null)
						{
							fangjianBtn.SetActive(false);
						}
						if(qunliaoBtn != null)
						{
							qunliaoBtn.SetActive(false);
						}
					}
				}

                


			}
		});

    }

	//获取随机坐标
	private Vector3 GetRandomVec3()
	{
		//雷达的屏幕边框区域不一样，这里暂时按静止图片的屏幕边框控制
        float x = UnityEngine.Random.RandomRange(-400f, 360f);
        float y = UnityEngine.Random.RandomRange(-110f, 170f);

		//避免重叠这里人为设定 3次随机需要保证玩家间距大于150
		for (int i = 0; i < 3; i++)
		{
			bool b1 = true;
			foreach (RadarPersonItem item in radarPersonDic.Values)
			{
				if(Mathf.Abs(item.gameObject.transform.localPosition.x - x) < 150f)
				{
					if(Mathf.Abs(item.gameObject.transform.localPosition.y - y) < 150f)
					{
						b1 = false;
					}
				}
			}
			if(b1)
				return new Vector3(x, y, 0);
		}
		return new Vector3(x, y, 0);
	}

	/// <summary>
	/// Notifies the server through RadarClosed after the base panel close has run.
	/// </summary>
	public override void Close()
	{
		base.Close();
		//关闭时发送雷达关闭消息
		NetworkUpdater.instance.RadarClosed();
	}
	/// <summary>
	/// Requires a logged-in team connection. Without one it starts connecting, shows a wait message
	/// and returns, so the player must press again. After the open-time check passes, it creates a
	/// team, invites every id in currUserList and calls OpenPopPanel with None.
	/// </summary>
	private void ZhuduiHandler(GameObject go)
	{
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            //正在连接队伍服务器，请稍后再试！
            PopMessageUIItem.Show(LanguageManager.GetLanguage(721), PopMessageUIItem.PopType.Success);
            return;
        }
        NetworkUpdater.instance.CheckTeamSeverOpenTime(true,()=> 
        {
            if (!NetworkUpdater.isTeamSeverOpen)
            {
                //队伍服务器正在开放维护中，请于{0}后再试！
                PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success);
                return;
            }
            NetworkUpdater.instance.ReqCreateTeam();
            List<UInt64> userIDList = new List<ulong>();
            foreach (RetUser user in currUserList)
            {
                userIDList.Add(user.Id);
            }
            NetworkUpdater.instance.ReqTeamInvite(userIDList,5);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        });
	}
	
	/// <summary>
	/// Uses the same connection guard as the team button. The name check on the base game panel
	/// runs before ToCreateRoom, whose callback invites every player in currUserList.
	/// </summary>
	private void FangjianHandler(GameObject go)
	{
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            //正在创建房间，请稍后再试
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4067), PopMessageUIItem.PopType.Success);
            return;
        }
        if (BaseGameNameUIPanel.instance != null)
        {
            UICenter.CheckInputPlayerName(BaseGameNameUIPanel.instance.inputlabel.value);
        }
        NetworkUpdater.instance.ToCreateRoom(() =>
        {
            List<UInt64> userIDList = new List<ulong>();
            foreach (RetUser user in currUserList)
            {
                userIDList.Add(user.Id);
            }
            NetworkUpdater.instance.ToReqRoomInvite(userIDList);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        });
    }
	
	/// <summary>
	/// Needs no team connection, unlike the team and room buttons. It appends the player's own id
	/// to the member list before asking the chat module for a radar chat; the callback selects
	/// table 1 of the game center panel.
	/// </summary>
	private void QunLiaoHandler(GameObject go)
	{
		List<UInt64> userIDList = new List<ulong>();
		foreach (RetUser user in currUserList)
		{
			userIDList.Add(user.Id);
		}
		userIDList.Add (LocalDataManager.ID);
        Singleton<chatspace.ChatModule>.Instance.ToReqChatCreate(chatspace.ChatType.Radar, userIDList, () =>
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            GameCenterPanel.Instance.SetCurTable(1);
        });

	}
}
