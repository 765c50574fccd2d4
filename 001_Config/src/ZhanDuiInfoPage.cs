/*
 * Shows one team's details from ZhanDuiMainInfoPage.curCorpInfo: its logo, frame, name, rank, cup
 * and fan counts, description and up to five member icons, and wires the buttons that act on that
 * team. Awake finds the widgets by fixed positions in UIReference.ObjectList and attaches click
 * listeners once. Open calls InfoInit, which copies the shared team record into curinfo and
 * refreshes the widgets. Description edits and follow toggles send a request through
 * NetworkUpdater and, when RetCode is zero, write the new value back into a team record; follow
 * toggles then call InfoInit again, and the logo popup gets InfoInit as its callback. When the
 * team is the player's own, pending team tips are fetched and shown one popup at a time, each
 * popup's close starting the next.
 */
using System;
using System.Collections.Generic;
using Config.ConfigObj;
using LitJson;
using UnityEngine;
using usercmd;

public class ZhanDuiInfoPage : BasePanel
{
	public UITexture Icon;

	public UITexture IconBox;

	public UILabel Name;

	public UILabel Rank;

	public UILabel Fans;

	public UILabel Cup;

	public UIInput DesInput;

	public GameObject SettingGO;

	public GameObject FollowGO;

	public UISprite FollowSprite;

	private UILabel MemberCount;

	private UILabel TotalCupsCount;

	private MyUIButtonListener GradeIconClick;

	private UILabel Grade;

	private BoxCollider FansBtnBox;

	private UIGrid RightGrid;

	private GameObject LearderGO;

	private GameObject TipsGO;

	private UILabel TipsLable;

	private GameObject RequstJoinGO;

	/// <summary>
	/// Holds the five member icon textures from ObjectList indices 10 to 14, in order. InfoInit
	/// shows the first CorpUser.Count of them and hides the rest.
	/// </summary>
	private List<UITexture> MaxIconList = new List<UITexture>();

	private string QRCodeStr = string.Empty;

	/// <summary>
	/// Set by InfoInit from the shared team record. The tips button, popups and member requests
	/// read it, so it is null until the first Open.
	/// </summary>
	private CorpInfo curinfo;

	public override void Awake()
	{
		base.Awake();
		// Every widget is found by a fixed index into ObjectList, so the prefab's list order must
		// match these indices. Without a UIReference component, Awake sets nothing.
		UIReference component = GetComponent<UIReference>();
		if ((UnityEngine.Object)component != (UnityEngine.Object)null)
		{
			Icon = component.ObjectList[0].GetComponent<UITexture>();
			component.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				IconClick();
			};
			IconBox = component.ObjectList[7].GetComponent<UITexture>();
			Name = component.ObjectList[1].GetComponent<UILabel>();
			Cup = component.ObjectList[4].GetComponent<UILabel>();
			Rank = component.ObjectList[3].GetComponent<UILabel>();
			Fans = component.ObjectList[5].GetComponent<UILabel>();
			DesInput = component.ObjectList[6].GetComponent<UIInput>();
			DesInput.onSubmit.Add(new EventDelegate(OnDesInput));
			DesInput.defaultText = LanguageManager.GetLanguage(LanguageKey.InputZhanDuiDesText);

			SettingGO = component.ObjectList[8];
			SettingGO.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				OtherClick();
			};
			FollowGO = component.ObjectList[9];
			FollowGO.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				FollowedClick();
			};
			FollowSprite = component.ObjectList[9].GetComponent<UISprite>();
			// The click handler reads the player id from the icon's GameObject name, which
			// InfoInit sets to the member Id. If the name does not parse as a ulong, for example
			// before InfoInit has run, the click does nothing.
			for (int i = 10; i < 15; i++)
			{
				MaxIconList.Add(component.ObjectList[i].GetComponent<UITexture>());
				component.ObjectList[i].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
				{
					ulong result;
					if (ulong.TryParse(go.name, out result))
					{
						PlayerMiniInfoUIPanel.Show(result);
					}
				};
			}
			MemberCount = component.ObjectList[15].GetComponent<UILabel>();
			TotalCupsCount = component.ObjectList[17].GetComponent<UILabel>();
			GradeIconClick = component.ObjectList[19].AddComponent<MyUIButtonListener>();
			Grade = component.ObjectList[18].GetComponent<UILabel>();
			component.ObjectList[20].AddComponent<MyUIButtonListener>().onClick = delegate
			{
				HowTipsItem.Show(LanguageManager.GetLanguage(LanguageKey.ZhanDuiUpGradeTitle), LanguageManager.GetLanguage(LanguageKey.ZhanDuiUpGradeDes));
			};
			component.ObjectList[21].AddComponent<MyUIButtonListener>().onClick = WatchClick;
			FansBtnBox = component.ObjectList[22].GetComponent<BoxCollider>();
			component.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = delegate
			{
				ZhanDuiFansPanel.Show();
			};

			RightGrid = component.ObjectList[23].GetComponent<UIGrid>();
			LearderGO = component.ObjectList[24];
			TipsGO = component.ObjectList[25];
			TipsLable = component.ObjectList[26].GetComponent<UILabel>();
			// The popup uses the level name from GetZhanduiLevelName and the note key offset from
			// ZhanDuiNotesTitle0 by the level; level 2, for example, uses ZhanDuiNotesTitle0 + 2.
			// Clicks made while curinfo is still null are ignored.
			TipsGO.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
				if(curinfo != null)
				{
					string NName = GetZhanduiLevelName(curinfo.Level);
					HowTipsItem.Show(NName, LanguageManager.GetLanguage(LanguageKey.ZhanDuiNotesTitle0 + (int)curinfo.Level));
				}
			};
			RequstJoinGO = component.ObjectList[27];
			RequstJoinGO.AddComponent<MyUIButtonListener>().onClick = RequstJoinBtn;
		}
	}

	public override void Open()
	{
		base.Open();
		InfoInit();
	}

	public override void Close()
	{
		base.Close();
	}

	private void InfoInit()
	{
		// The shared record is read again on every call, so a refresh after a network change picks
		// up values written back into ZhanDuiMainInfoPage.curCorpInfo.
		curinfo = ZhanDuiMainInfoPage.curCorpInfo;
		DXLoad.instance.DownLoadZhanDuiIcon(curinfo.ClassicLogo, curinfo.Logo, delegate(Texture2D tex)
		{
			Icon.mainTexture = tex;
		});
		// The frame texture is chosen by level; level 2, for example, loads the resource named
		// zdbox_2.
		IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + curinfo.Level);

		// The level tip shows for any team above level 0. A level-0 team shows it only when it is
		// the player's own team.
		TipsGO.SetActive(curinfo.Level > 0 || curinfo.CorpId == UINetData.Instance.SelfPlayerDetailInfo.CorpId);
		TipsLable.text = curinfo.Level == 0 ? LanguageManager.GetLanguage(LanguageKey.ZhanDuiSmallTips) : LanguageManager.GetLanguage(LanguageKey.ZhanDuiLevelMSG, curinfo.Level);

		Name.text = UICenter.Trim(curinfo.Name, true);
		Rank.text = curinfo.Rank > 0 ? curinfo.Rank.ToString() : LanguageManager.GetLanguage(LanguageKey.NoRank);
		Cup.text = curinfo.CupNum.ToString();
		Fans.text = curinfo.FansNum.ToString();
		MemberCount.text = curinfo.MemCnt.ToString();
		TotalCupsCount.text = curinfo.TotalCups.ToString();
		DesInput.value = curinfo.Desc;
		// Only the team leader can edit the description. The input's collider and its background
		// sprite are both switched by this check.
		if (curinfo.Leader == LocalDataManager.ID)
		{
			DesInput.collider.enabled = true;
			DesInput.gameObject.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			DesInput.collider.enabled = false;
			DesInput.gameObject.GetComponent<UISprite>().enabled = false;
		}
		// Follow is offered only for teams other than the player's own. The join request button
		// appears only for a level-0 team while the player has no team (CorpId 0).
		FollowGO.SetActive(curinfo.CorpId != UINetData.Instance.SelfPlayerDetailInfo.CorpId);
		RequstJoinGO.SetActive(curinfo.Level == 0 && UINetData.Instance.SelfPlayerDetailInfo.CorpId == 0);
		// This is read right after SetActive, so the sprite is set only when the button is
		// actually shown. IsFans equal to 1 means the player already follows the team.
		if (FollowGO.activeInHierarchy)
		{
			FollowSprite.spriteName = ((curinfo.IsFans == 1) ? "Icon_follow4" : "Icon_follow2");
		}
		// For the player's own team, the grade icon opens ZhanDuiLevelPop, the fans button is
		// clickable only when MemCnt is above 0, and pending tips are fetched. For any other team
		// the grade click is cleared, so no handler from an earlier own-team view stays attached.
		if (curinfo.CorpId == UINetData.Instance.SelfPlayerDetailInfo.CorpId)
		{
			GradeIconClick.onClick = GradeIcon;
			FansBtnBox.enabled = ((int)curinfo.MemCnt > 0);
			GetUserCorpTips();
		}
		else
		{
			GradeIconClick.onClick = null;
			FansBtnBox.enabled = false;
		}
		Grade.text = curinfo.Grade.ToString();

		// The leader badge starts hidden. It is moved under the icon of the shown member whose Id
		// equals Leader, 45 units below that icon, and stays hidden if no shown member is the
		// leader.
		LearderGO.SetActive(false);
		for (int i = 0; i < MaxIconList.Count; i++)
		{
			if (i < curinfo.CorpUser.Count)
			{
				MaxIconList[i].gameObject.SetActive(true);
				MaxIconList[i].gameObject.name = curinfo.CorpUser[i].Id.ToString();
				// A copy is taken on each pass so the download callback writes to the icon this
				// pass set up, not to the value the loop variable ends with.
				int index = i;
				if (curinfo.CorpUser[i].Id == curinfo.Leader)
				{
					LearderGO.SetActive(true);
					LearderGO.transform.parent = MaxIconList[i].transform;
					LearderGO.transform.localPosition = -Vector3.up * 45f;
				}
				DXLoad.instance.DownLoadIcon((int)curinfo.CorpUser[i].Icon, curinfo.CorpUser[i].PassIcon, delegate(Texture2D tex)
				{
					if (MaxIconList != null && MaxIconList.Count > index)
					{
						MaxIconList[index].mainTexture = tex;
					}
				});
			}
			else
			{
				MaxIconList[i].gameObject.SetActive(false);
			}
		}
		// The grid is repositioned after unused icons are hidden, so the shown icons close up.
		RightGrid.Reposition();
	}

	private void OnDesInput()
	{
		// The request is sent only when the trimmed text is non-empty, so clearing the field sends
		// nothing. On success, the trimmed text replaces both the input value and the shared
		// record's Desc.
		string text = UICenter.Trim(DesInput.value, false);
		if (!string.IsNullOrEmpty(text))
		{
			NetworkUpdater.instance.UpdateCorpDesc(delegate(RetErrorMsg err)
			{
				if (err.RetCode == 0)
				{
					PopMessageUIItem.Show(LanguageKey.S00242);
					DesInput.value = text;
					ZhanDuiMainInfoPage.curCorpInfo.Desc = text;
				}
			}, text);
		}
	}

	private void IconClick()
	{
		// Only the leader can change the logo. The popup receives InfoInit so it can redraw this
		// page.
		if (ZhanDuiMainInfoPage.curCorpInfo.Leader == LocalDataManager.ID)
		{
			ZhanDuiLogoPop.Show(InfoInit);
		}
	}

	private void GradeIcon(GameObject go)
	{
		// Grade and TotalCups are cast to int for the popup. MaxMemCnt is passed as its member
		// value.
		ZhanDuiLevelPop.Show((int)curinfo.Grade, (int)curinfo.TotalCups, curinfo.MaxMemCnt);
	}

	private void OtherClick()
	{
		// The menu list alternates a label and its Action, so each entry takes two items. The QR
		// code entry is always present, invite is added for the leader of the player's own team,
		// and exit is added for any member of the player's own team.
		Vector3 pos = new Vector3(355.8f, -87.8f);
		List<object> list = new List<object>();
		list.Add(LanguageManager.GetLanguage(LanguageKey.CreateZhanDuiQRCorde));
		list.Add((Action)QRCodeClick);
		if (ZhanDuiMainInfoPage.curCorpInfo.CorpId == UINetData.Instance.SelfPlayerDetailInfo.CorpId)
		{
			if (ZhanDuiMainInfoPage.curCorpInfo.Leader == LocalDataManager.ID)
			{
				list.Add(LanguageManager.GetLanguage(LanguageKey.ZhanDuiInfoInviting));
				list.Add((Action)delegate
				{
					// The invite panel opens only while MemCnt is below MaxMemCnt. Otherwise a
					// team-full message is shown.
					if (curinfo.MemCnt < curinfo.MaxMemCnt)
					{
						InvidingCorpPanel.Show(InvidingCorpPanel.ListType.FollowAndNoCorpToJoin);
					}
					else
					{
						PopMessageUIItem.Show(LanguageKey.sZDRenShuChaoEDuan);
					}
				});
			}
			list.Add(LanguageManager.GetLanguage(LanguageKey.ExitZhanDuiText));
			list.Add((Action)ExitCorp);
		}
		OtherUIPanel.Show(pos, list);
		if (ZhanDuiMainInfoPage.curCorpInfo.CorpId == UINetData.Instance.SelfPlayerDetailInfo.CorpId)
		{
			// list.Count / 2 - 1 is the index of the last entry, which is exit. A leader's list,
			// for example, holds 6 items, giving index 2.
			OtherUIPanel.SetButtonColor(list.Count / 2 - 1);
		}
	}

	private void ExitCorp()
	{
		// Leaving needs confirmation first. On success, the player's team id, team name and cached
		// team info are cleared, and ZhanDuiMainPanel is then reopened.
		MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(LanguageKey.ExitZhanDuiText2), delegate
		{
			NetworkUpdater.instance.ExitCorp(delegate(RetErrorMsg err)
			{
				if (err.RetCode == 0)
				{
					ZhanDuiMainPanel.CurCorpID = 0u;
					ZhanDuiMainPanel.instance.curCorpInfo = null;
					UINetData.Instance.SelfPlayerDetailInfo.CorpId = 0u;
					UINetData.Instance.SelfPlayerDetailInfo.CorpName = string.Empty;
					UINetData.Instance.SelfCorpInfo = null;
					InvidedPanel.curInvideType = InvideType.Team;
					PopMessageUIItem.Show(LanguageKey.S04671);
					ZhanDuiMainPanel.instance.Open();
				}
			}, ZhanDuiMainPanel.instance.curCorpInfo.CorpId);
		});
		MessageBoxUIPanel.instance.SetCancelButtonColor(false);
	}

	private void FollowedClick()
	{
		// The current follow state picks the request: a follower sends false to unfollow, and
		// anyone else sends true. On success, IsFans is flipped on
		// ZhanDuiMainPanel.instance.curCorpInfo and the page is redrawn.
		if (ZhanDuiMainPanel.instance.curCorpInfo.IsFans == 1)
		{
			NetworkUpdater.instance.HttpFansCorp(false, ZhanDuiMainInfoPage.curCorpInfo.CorpId, delegate(RetErrorMsg err)
			{
				if (err.RetCode == 0)
				{
					PopMessageUIItem.Show(LanguageKey.S00243);
					ZhanDuiMainPanel.instance.curCorpInfo.IsFans = 0u;
					InfoInit();
				}
			});
		}
		else
		{
			NetworkUpdater.instance.HttpFansCorp(true, ZhanDuiMainInfoPage.curCorpInfo.CorpId, delegate(RetErrorMsg err)
			{
				if (err.RetCode == 0)
				{
					PopMessageUIItem.Show(LanguageKey.FollowSuccess);
					ZhanDuiMainPanel.instance.curCorpInfo.IsFans = 1u;
					InfoInit();
				}
			});
		}
	}

	private void QRCodeClick()
	{
		if (curinfo != null)
		{
			QRCodePopPanel.Show(3, curinfo.CorpId, curinfo.Name, string.Empty, string.Empty);
		}
	}

	private void WatchClick(GameObject go)
	{
		// Requests up to MemCnt members starting from 0 and watches the first player returned. An
		// empty list shows a no-watch message.
		NetworkUpdater.instance.GetCorpMembersList(delegate(RetCorpMembersList list, RetErrorMsg err)
		{
			if (list != null)
			{
				if (list.Players.Count > 0)
				{
					NetworkUpdater.instance.LoginWatchFriend(list.Players[0].Id);
				}
				else
				{
					PopMessageUIItem.Show(LanguageKey.ZhanDuiNoWatch);
				}
			}
		}, curinfo.CorpId, 0, (int)curinfo.MemCnt, 2);
	}

	/// <summary>
	/// Queue of pending team tips, which HandleTips takes from the front.
	/// </summary>
	private List<UserCorpTips.TipItem> Tiplist = new List<UserCorpTips.TipItem>();
	private void GetUserCorpTips()
	{
		NetworkUpdater.instance.GetUserCorpTips(delegate(UserCorpTips tips, RetErrorMsg err)
		{
			if (tips != null)
			{
				Tiplist = tips.Tips;
				HandleTips();
			}
		});
	}


	/// <summary>
	/// Each call shows one tip on the main thread after a 0.1 second delay, removing it from the
	/// list first. Every popup receives HandleTips as its close callback, so the next tip appears
	/// only after the current one closes. A null or empty list ends the chain, and so does a tip
	/// type that matches no case.
	/// </summary>
	private void HandleTips()
	{
		Loom.QueueOnMainThread(delegate
		{
			if(Tiplist == null)
			{
				return;
			}
			if(Tiplist.Count > 0)
			{
				UserCorpTips.TipItem tipItem = Tiplist[0];
				Tiplist.RemoveAt(0);
				JsonData jd = JsonMapper.ToObject(tipItem.Param);
				switch(tipItem.TipType)
				{
				case UserCorpTips.TipsType.ZhanduiCreated:
					{
						ZhanDuiCreateOverTips.Show(curinfo, (int)curinfo.MemType, HandleTips);
						break;
					}
				case UserCorpTips.TipsType.RequestJoinCorp:
					{
						// A join request sent by the local player shows ZhanDuiCreateOverTips with
						// type 3. A request from anyone else shows the requester's details.
						ulong Id = ulong.Parse(jd["Id"].ToString());
						if(Id != LocalDataManager.ID)
						{
							ZhanDuiInfoTips.Show(curinfo, (int)tipItem.TipType, jd, HandleTips);
						}
						else
						{
							ZhanDuiCreateOverTips.Show(curinfo, 3, HandleTips);
						}
						break;
					}
				case UserCorpTips.TipsType.ZhanduiPassJoin:
					{
						ZhanDuiInfoTips.Show(curinfo, (int)tipItem.TipType, jd, HandleTips);
						break;
					}
				case UserCorpTips.TipsType.ZhanduiUpgrade:
					{
						ZhanDuiInfoTips.Show(curinfo, (int)tipItem.TipType, jd, HandleTips);
						break;
					}
				}
			}
		}, 0.1f);
	}


	private void RequstJoinBtn(GameObject go)
	{
		// Asks for confirmation, naming the team, before sending the join request. Success only
		// shows a sent message.
		MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(LanguageKey.RequstJoinZhanDuiMSG, curinfo.Name), delegate
		{
			NetworkUpdater.instance.AskJoinCorp(delegate(RetErrorMsg err)
			{
				if (err.RetCode == 0)
				{
					PopMessageUIItem.Show(LanguageKey.JoinZhanDuiSuccessSend);
				}
			}, curinfo.CorpId);
		});
	}

	/// <summary>
	/// Level 0 uses the small-team text. Any other level formats ZhanDuiLevelMSG with the level.
	/// </summary>
	public static string GetZhanduiLevelName(uint level)
	{
		string NName = LanguageManager.GetLanguage(LanguageKey.ZhanDuiLevelMSG, level);
		if(level == 0)
		{
			NName = LanguageManager.GetLanguage(LanguageKey.ZhanDuiSmallTips);
		}
		return NName;
	}
}
