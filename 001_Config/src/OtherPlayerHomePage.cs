/*
 * Drives the panel that shows another player's profile: avatar, name, remark, age and address,
 * sex, signature, voice intro, like count, online state, level and follow status. Init must run
 * first, because it looks up every widget under the named clone through an OPLogicBase and wires
 * the click handlers. OnSetOtherHomePage stores the fetched RetDetailInfo, shows and refreshes the
 * panel, then asks for the follow relation, and OnGetFollowMe picks the follow button sprite from
 * the reply. Like and follow clicks send NetworkUpdater requests whose callbacks update
 * m_otherInfo or reload the page through PersonalHomePage.
 */
using UnityEngine;
using usercmd;

public class OtherPlayerHomePage
{
	public GameObject m_gameObj;

	private OPLogicBase _OPLogicBase;

	public RetDetailInfo m_otherInfo;

	private GameObject m_btnSound;

	private UILabel m_soundPlayNum;

	private UILabel m_soundtimer;

	private UILabel m_otherName;

	private UILabel m_otherAddr;

	private UILabel m_otherWord;

	private UITexture m_otherPic;

	private UILabel m_otherLoveNum;

	private GameObject m_othersex;

	private GameObject m_shouye;

	private GameObject m_btnLove;

	private GameObject m_OtherBlack;

	private GameObject m_btnAddFollow;

	private GameObject m_btnSingleChat;

	private Transform m_levelLable;

	private UIPlayTween m_lovertween;

	public UIPlayTween m_startTween;

	private GameObject m_objOnline;

	private TweenAlpha m_isPlaying;

	private UISprite m_isSound;

	private UISprite m_isStop;

	/// <summary>
	/// Init replaces this default with the level badge's real position when a UIReference is
	/// present, and DoRefresh offsets the badge from it.
	/// </summary>
	private Vector3 LevelPos = new Vector3(0f, 270f, 0f);

	private UISprite m_loveIcon;

	private LevelItem curLevelItem;

	private UILabel otherRemark;

	/// <summary>
	/// Name of the follow button child last chosen by OnGetFollowMe; OnChangeFollowClient flips
	/// from this stored name, not from what is currently shown.
	/// </summary>
	private string m_strSpriteName = string.Empty;

	/// <summary>
	/// Relation reported by the server for this player, consulted by OnCheckFollow.
	/// </summary>
	private FollowType curFollowType;

	public void Init()
	{
		_OPLogicBase = new OPLogicBase("lt_zhuyebt(Clone)");
		// A root assigned before Init is kept; only when none exists is one looked up and made the
		// OPLogicBase panel root.
		if (m_gameObj == null)
		{
			m_gameObj = _OPLogicBase.GetGameObject("lt_zhuyesy2.1");
			_OPLogicBase.SetPanelRoot(m_gameObj);
		}
		m_btnSound = _OPLogicBase.GetGameObject("othersound");
		m_otherName = _OPLogicBase.GetUILabel("othername");
		otherRemark = _OPLogicBase.GetUILabel("otherRemark");
		m_otherAddr = _OPLogicBase.GetUILabel("otheraddr");
		m_otherWord = _OPLogicBase.GetUILabel("otherword");
		m_btnLove = _OPLogicBase.GetGameObject("sy_3");
		m_soundPlayNum = _OPLogicBase.GetUILabel("othersoundnum");
		m_otherLoveNum = _OPLogicBase.GetUILabel("otherlovenum");
		m_soundtimer = _OPLogicBase.GetUILabel("soundtimer");
		m_othersex = _OPLogicBase.GetGameObject("othersex");
		m_shouye = _OPLogicBase.GetGameObject("shouye");
		m_otherPic = _OPLogicBase.GetUITexture("otherpic");
		m_OtherBlack = _OPLogicBase.GetGameObject("OtherBlack");
		m_btnAddFollow = _OPLogicBase.GetGameObject("otherfollow");
		m_btnSingleChat = _OPLogicBase.GetGameObject("sy_2");
		m_lovertween = _OPLogicBase.GetGameObject("lovertween").GetComponent<UIPlayTween>();
		m_startTween = m_gameObj.GetComponent<UIPlayTween>();
		m_isPlaying = _OPLogicBase.GetUISprite("Sprite_IsSound_other").GetComponent<TweenAlpha>();
		m_isSound = _OPLogicBase.GetUISprite("Sprite_Sound_other");
		m_isStop = _OPLogicBase.GetUISprite("Sprite_IsStop_other");
		m_btnSingleChat.gameObject.SetActive(value: false);
		m_objOnline = _OPLogicBase.GetGameObject("zhangt");
		m_loveIcon = _OPLogicBase.GetGameObject("taoxin_1").GetComponent<UISprite>();
		UIPlayTween component = _OPLogicBase.GetGameObject("other_1").GetComponent<UIPlayTween>();
		// Makes the "other_1" tween restart from its beginning each time OnShow plays it.
		component.resetOnPlay = true;
		MyUIButtonListener.Get(m_otherPic.gameObject).onClick = OnClickOther;
		MyUIButtonListener.Get(m_btnSound).onClick = OnClickListen;
		MyUIButtonListener.Get(m_shouye).onClick = OnClickOther;
		MyUIButtonListener.Get(m_btnLove).onClick = OnClickLove;
		MyUIButtonListener.Get(m_OtherBlack).onClick = OnClear;
		MyUIButtonListener.Get(m_btnAddFollow).onClick = OnClickFollow;
		UIReference reference = m_gameObj.GetComponent<UIReference>();
		if (reference != null)
		{
			// ObjectList index 0 is the level badge, which gets a LevelItem component here; index
			// 1 is the level label positioned beside it.
			curLevelItem = reference.ObjectList[0].AddComponent<LevelItem>();
			LevelPos = curLevelItem.transform.localPosition;
			m_levelLable = reference.ObjectList[1].transform;
		}
	}

	public void OnShow()
	{
		if (!(m_gameObj == null))
		{
			DoRefresh();
			// The open state is captured before activation so the entry tweens play only when the
			// panel goes from hidden to shown, not when an already visible page is refreshed.
			bool activeSelf = m_gameObj.activeSelf;
			m_gameObj.SetActive(value: true);
			UIPlayTween component = _OPLogicBase.GetGameObject("other_1").GetComponent<UIPlayTween>();
			if (!activeSelf)
			{
				component.Play(forward: true);
				m_startTween.Play(forward: true);
			}
		}
	}

	public void OnClose()
	{
		if (m_gameObj != null)
		{
			m_gameObj.SetActive(value: false);
		}
		PersonalHomePage.StopAudio();
	}

	public void OnClickOther(GameObject go)
	{
		// Asks the main home page to replay its tween, opens the love page for this player's id,
		// then hides this panel.
		PersonalHomePage.Instance.m_PlayerMainHomePage.m_bForcePlayTween = true;
		PersonalHomePage.Instance.GotoHostLovePage(m_otherInfo.Id);
		OnClose();
	}

	public void OnClickLove(GameObject go)
	{
		// Liking your own profile only shows message 1788; otherwise detail info is fetched again
		// so OnCheckPushAddLove decides on a current LoveUseNum.
		if (m_otherInfo.Id == LocalDataManager.ID)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("1788"), PopMessageUIItem.PopType.Success, stay: false);
		}
		else
		{
			NetworkUpdater.instance.HttpReqDetailInfo(OnCheckPushAddLove, m_otherInfo.Id);
		}
	}

	public void OnClickFollow(GameObject go)
	{
		// When OnCheckFollow is false the follow request goes out directly; otherwise a
		// confirmation box opens and its OK button runs OnUpFollow to unfollow.
		if (!OnCheckFollow())
		{
			NetworkUpdater.instance.HttpAddFollow(OnSetAddFollow, m_otherInfo.Id);
		}
		else
		{
			MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826", 10), OnUpFollow, OnCancel, _isForced: false, LanguageManager.GetLanguage("1828"), isSelect: false, isHaveCancel: false, isNewPanel: false);
			MessageBoxUIPanel.instance.SetOKButtonColor(isGreen: false);
		}
	}

	public void OnUpFollow()
	{
		if (!(m_gameObj == null))
		{
			// The button is flipped before the unfollow request. OnSetAddFollow flips again from
			// the same stored name, so both calls show the same sprite.
			OnChangeFollowClient(m_strSpriteName);
			NetworkUpdater.instance.HttpUnFollow(OnSetAddFollow, m_otherInfo.Id);
		}
	}

	public void OnClickSingleChat(GameObject go)
	{
	}

	public void OnClear(GameObject go)
	{
		if (!(m_gameObj == null))
		{
			OnClose();
		}
	}

	public void OnSetAddFollow(RetErrorMsg err)
	{
		if (!(m_gameObj == null) && err.RetCode == 0)
		{
			OnChangeFollowClient(m_strSpriteName);
			// Message 1827 or 4171 is chosen from IsFollow as held in m_otherInfo, which this
			// method does not update.
			if (m_otherInfo.IsFollow)
			{
				PopMessageUIItem.Show(1827);
			}
			else
			{
				PopMessageUIItem.Show(4171);
			}
			if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
			{
				RelationPanel.Instance.ToReQuestData();
			}
			// Clears the stored remark for this player, then reloads the page so the data is
			// fetched fresh.
			UINetData.Instance.AddRemark(m_otherInfo.Id, string.Empty);
			PersonalHomePage.Instance.GotoOtherHomePage(m_otherInfo.Id);
		}
	}

	public void OnSetLoveNum(RetErrorMsg err)
	{
		if (!(m_gameObj == null) && err != null && err.RetCode == 0)
		{
			m_lovertween.Play(forward: true);
			// Counts are updated locally so DoRefresh shows the new like at once; LoveUseNum is
			// only decremented when at least 1, so it never drops below zero here.
			m_otherInfo.LoveNum++;
			if (m_otherInfo.LoveUseNum >= 1)
			{
				m_otherInfo.LoveUseNum--;
			}
			DoRefresh();
		}
	}

	public void DoRefresh()
	{
		if (!(m_gameObj == null))
		{
			// Avatar falls back from NewIcon to PassIcon and then to the numeric Icon.
			string text = m_otherInfo.NewIcon;
			if (string.IsNullOrEmpty(text))
			{
				text = m_otherInfo.PassIcon;
			}
			if (string.IsNullOrEmpty(text))
			{
				text = m_otherInfo.Icon.ToString();
			}
			_OPLogicBase.OnChangeUITexture(text, m_otherPic);
			m_otherLoveNum.text = LogicInterface.Instance.GetNumberOver10k((int)m_otherInfo.LoveNum);
			m_otherName.text = m_otherInfo.Account.ToString();
			otherRemark.text = UINetData.Instance.GetRemark(m_otherInfo.Id, true);
			string playerAddr = ResNameTool.GetPlayerAddr(m_otherInfo.Location, m_otherInfo.Position);
			// A positive age is prefixed with its unit text and a slash; for example, age 25 with
			// address "X" gives "25" + unit + "/X".
			if (m_otherInfo.Age > 0)
			{
				string age = m_otherInfo.Age.ToString();
				m_otherAddr.text = age + LanguageManager.GetLanguage("1810") + "/" + playerAddr;
			}
			else
			{
				m_otherAddr.text = playerAddr;
			}
			// Any text of 20 or more characters gets a newline inserted at index 20; a
			// 24-character address becomes 20 characters, a line break, then 4.
			if (m_otherAddr.text.Length > 19)
			{
				m_otherAddr.text = m_otherAddr.text.Insert(20, "\n");
			}
			GameObject male = m_othersex.transform.FindChild("othermale").gameObject;
			GameObject female = m_othersex.transform.FindChild("otherfemale").gameObject;
			male.SetActive(value: false);
			female.SetActive(value: false);
			// Sex 0 shows the male sprite; any other value shows the female one.
			if (m_otherInfo.Sex == 0)
			{
				male.SetActive(value: true);
			}
			else
			{
				female.SetActive(value: true);
			}
			if (m_otherInfo.Sign == null || m_otherInfo.Sign == string.Empty)
			{
				m_otherWord.text = LanguageManager.GetLanguage("189");
			}
			else
			{
				m_otherWord.text = m_otherInfo.Sign;
			}
			RefreshSoundTimer(m_otherInfo.AudienceTime);
			m_soundPlayNum.text = LanguageManager.GetLanguage("1811") + " : " + m_otherInfo.AudienceNum;
			// With no voice URL, both the play count and the listen button are hidden.
			if (m_otherInfo.AudienceUrl == null || m_otherInfo.AudienceUrl == string.Empty)
			{
				m_soundPlayNum.gameObject.SetActive(value: false);
				m_btnSound.SetActive(value: false);
			}
			else
			{
				m_soundPlayNum.gameObject.SetActive(value: true);
				m_btnSound.SetActive(value: true);
			}
			if (m_otherInfo.Id == LocalDataManager.ID)
			{
				m_btnAddFollow.SetActive(value: false);
			}
			else
			{
				m_btnAddFollow.SetActive(value: true);
			}
			UIGrid component = m_btnAddFollow.transform.parent.GetComponent<UIGrid>();
			// Makes the grid lay out its children again after the follow button's visibility has
			// changed.
			component.repositionNow = true;
			// Only other players can appear offline; your own profile always shows the online
			// sprite.
			if (m_otherInfo.OLState == 0 && m_otherInfo.Id != LocalDataManager.ID)
			{
				OffLine();
			}
			else
			{
				OnLine();
			}
			// Love icon sprite reflects whether any like uses remain.
			if (m_otherInfo.LoveUseNum >= 1)
			{
				m_loveIcon.spriteName = "xihuan_1";
			}
			else
			{
				m_loveIcon.spriteName = "xihuan_2";
			}
			curLevelItem.SetInfo(m_otherInfo.Level, m_otherInfo.Scores);
			// The badge shifts left from LevelPos by 0.9 times the item's offset (an offset of 20
			// moves it 18 units), and the label sits 46 units left of and 1 unit above it.
			curLevelItem.transform.localPosition = LevelPos - Vector3.right * curLevelItem.newLevelItem.offset * 0.9f;
			m_levelLable.localPosition = curLevelItem.transform.localPosition - Vector3.right * 46f + Vector3.up;
		}
	}

	public void OnSetOtherHomePage(RetDetailInfo msg, RetErrorMsg err)
	{
		if (!(m_gameObj == null) && err == null && msg != null)
		{
			// The reply is stored in the shared UINetData slot and read back from there, so both
			// refer to the same object.
			UINetData.Instance.OtherPlayerDetailInfo = msg;
			m_otherInfo = UINetData.Instance.OtherPlayerDetailInfo;
			OnShow();
			NetworkUpdater.instance.HttpCheckFollowsEx(OnGetFollowMe, LocalDataManager.ID, m_otherInfo.Id);
		}
	}

	public void OnGetFollowMe(RetCheckFollows msg, RetErrorMsg err)
	{
		if (!(m_gameObj == null) && err == null && msg != null)
		{
			RetCheckFollows retCheckFollows = msg;
			if (retCheckFollows.Follows != null)
			{
				for (int i = 0; i < retCheckFollows.Follows.Count; i++)
				{
					RetCheckFollows.FollowFlag followFlag = retCheckFollows.Follows[i];
					if (followFlag.Id == m_otherInfo.Id)
					{
						// MeFollowYou maps to Sprite4, MeAndYou to Sprite3, NotFollow to Sprite2,
						// and YoFollowMe or any other value to Sprite1; if several entries match
						// this id, the last one wins.
						curFollowType = (FollowType)(int)followFlag.FType;
						string text = "Sprite1";
						if (curFollowType == FollowType.MeFollowYou)
						{
							text = "Sprite4";
						}
						if (curFollowType == FollowType.MeAndYou)
						{
							text = "Sprite3";
						}
						if (curFollowType == FollowType.NotFollow)
						{
							text = "Sprite2";
						}
						if (curFollowType == FollowType.YoFollowMe)
						{
							text = "Sprite1";
						}
						m_strSpriteName = text;
						LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, text);
					}
				}
			}
		}
	}

	public void OnChangeFollowClient(string name)
	{
		if (!(m_gameObj == null))
		{
			string empty = string.Empty;
			// Toggles between the paired states Sprite1 and Sprite3, and Sprite2 and Sprite4; an
			// unknown name passes an empty string.
			if (name == "Sprite1")
			{
				empty = "Sprite3";
			}
			else if (name == "Sprite3")
			{
				empty = "Sprite1";
			}
			else if (name == "Sprite2")
			{
				empty = "Sprite4";
			}
			else if (name == "Sprite4")
			{
				empty = "Sprite2";
			}
			LogicInterface.Instance.OnChildShowOneHideAll(m_btnAddFollow, empty);
		}
	}

	public bool OnCheckFollow()
	{
		return FollowMgr.Instance.OnCheckCancelFollow(curFollowType);
	}

	public void OnCheckPushAddLove(RetDetailInfo msg, RetErrorMsg err)
	{
		if (!(m_gameObj == null) && err == null && msg != null)
		{
			// With no like uses left and the tip flag still 0, a confirmation box with a
			// selectable option opens; in every other case the like is sent directly.
			if (msg.LoveUseNum <= 0)
			{
				if (LocalDataManager.IsLoveUseNumTip == 0)
				{
					MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1), OnPushAddLove, OnCancel, _isForced: false, null, isSelect: true, isHaveCancel: true, isNewPanel: false);
				}
				else
				{
					OnPushAddLove();
				}
			}
			else
			{
				OnPushAddLove();
			}
		}
	}

	public void OnPushAddLove()
	{
		if (!(m_gameObj == null))
		{
			// A ticked option in the box sets IsLoveUseNumTip to 1, so later likes skip the
			// prompt.
			if (MessageBoxUIPanel.minstance != null && MessageBoxUIPanel.instance.bIsSelect)
			{
				LocalDataManager.IsLoveUseNumTip = 1;
			}
			NetworkUpdater.instance.RetAddLove(OnSetLoveNum, m_otherInfo.Id);
			// The page reload is started immediately, without waiting for OnSetLoveNum.
			PersonalHomePage.Instance.GotoOtherHomePage(m_otherInfo.Id);
		}
	}

	public void OnCancel()
	{
	}

	public void OnClickListen(GameObject go)
	{
		// Downloads the voice clip and plays it only if a non-empty URL comes back. The start
		// callback starts the playing tween and swaps to the sound icon, the progress callback
		// updates the timer, and the end callback restores the full duration and the stop icon.
		DXLoad.instance.DownLoadAudio(m_otherInfo.AudienceUrl, delegate(string audioUrl, byte[] byts)
		{
			Debuger.Log("播放地址:" + audioUrl);
			if (audioUrl != null && audioUrl != string.Empty)
			{
				PersonalHomePage.PlayAudio(audioUrl, m_otherInfo.AudienceTime, delegate
				{
					m_isPlaying.PlayForward();
					m_isSound.enabled = true;
					m_isStop.enabled = false;
				}, delegate(uint time)
				{
					RefreshSoundTimer(time);
				}, delegate
				{
					RefreshSoundTimer(m_otherInfo.AudienceTime);
					m_isPlaying.PlayReverse();
					m_isSound.enabled = false;
					m_isStop.enabled = true;
				});
			}
		}, 0);
		// The listen count request is sent right away, whatever the download's result.
		NetworkUpdater.instance.AddAudience(delegate(RetErrorMsg err)
		{
			if (err.RetCode == 0)
			{
				Debuger.Log("增加成功");
			}
		}, m_otherInfo.Id);
	}

	private void RefreshSoundTimer(uint currPlayTime)
	{
		if (!(m_gameObj == null))
		{
			// Shows seconds followed by a double quote; for example, 12 becomes 12".
			m_soundtimer.text = currPlayTime + "\"";
		}
	}

	public void OnLine()
	{
		// UISprite_14 is the online marker and UISprite_15 the offline one; OnLine and OffLine
		// always set them to opposite states.
		GameObject onlineSprite = m_objOnline.transform.FindChild("UISprite_14").gameObject;
		GameObject offlineSprite = m_objOnline.transform.FindChild("UISprite_15").gameObject;
		onlineSprite.SetActive(value: true);
		offlineSprite.SetActive(value: false);
	}

	public void OffLine()
	{
		GameObject onlineSprite = m_objOnline.transform.FindChild("UISprite_14").gameObject;
		GameObject offlineSprite = m_objOnline.transform.FindChild("UISprite_15").gameObject;
		onlineSprite.SetActive(value: false);
		offlineSprite.SetActive(value: true);
	}
}
