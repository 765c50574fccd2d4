/*
 * A popup panel that shows one player's personal home, with tabs for the main page, photos, game
 * data and a leave-message page. The static playerIDList works as a navigation stack: m_playerID
 * reads its top entry, and the return button pops it. Init runs once; it builds the sub-pages,
 * finds child objects by name and wires the tab buttons. Open then picks a tab from openShowPage
 * and resets it, and Close clears the stack and restores the panel it hid. Voice playback keeps
 * its state in static fields and counts down through AudioUpdate, which runs on every Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PersonalHomePage : BaseUIPopPanel {
	/// <summary>
	/// Within this class it is set to LeaveWordPage by GotoLeaveMsgPage and reset to None by Close;
	/// the OnStart handlers compare against it to ignore a click on a tab that is already shown.
	/// </summary>
	public HomePageType m_HomePageType;

	public enum HomePageType
	{
		None,
		HostLoveMain,		
		HostLoveList,
		GameDataMain,
		GameHonoral,
		GameMatchRecord,
		PhotoHomePage,
		LeaveWordPage,
	}
	
	/// <summary>
	/// Awake assigns this only when it is still null, so a later instance never replaces the first
	/// one.
	/// </summary>
	private static PersonalHomePage m_instance = null;	
	public static PersonalHomePage Instance
	{
		get {return m_instance;}
	}
	
	public bool m_isSelf = true;
	public static HomePageType openShowPage = HomePageType.None;
	public static List<ulong> playerIDList = new List<ulong>();
	/// <summary>
	/// The getter returns the last ID in the list, or 0 when the list is empty. The setter ignores
	/// 0 and moves an existing ID to the end, so the list never holds duplicates. For example, with
	/// [5, 9], setting 5 gives [9, 5], and the getter then returns 5.
	/// </summary>
	public static ulong m_playerID
	{
		get
		{
			if (playerIDList.Count > 0)
			{
				return playerIDList[playerIDList.Count - 1];
			}
			return 0;
		}
		set
		{
			if (value > 0)
			{
				if (playerIDList.Contains(value))
				{
					playerIDList.Remove(value);
				}
				
                playerIDList.Add(value);
			}
		}
	}

	private OPLogicBase _oplogicBase;

	private GameObject _objBtnMain;
	private GameObject _objBtnPhoto;
	private GameObject _objBtnGame;
	private GameObject _objBtnLeaveWord;
    private GameObject _objMsgStar;
	private GameObject _btnClear;

	public GameHomePage m_GameHomePage;
	public HonoralHomePage m_HonoralHomePage;
	public PhotoHomePage m_PhotoHomePage;
	public LeaveMessagePanel m_LevaeMessgaePanel;
	public PlayerMainHomePage m_PlayerMainHomePage;
	public MainGamePage m_MainGamePage;
	public LoverHomepage m_LoverHomepage;
	public OtherPlayerHomePage m_OtherPlayerHomePage;

	public GameObject m_btnReturn;
	public GameObject m_CloseBtn;

	/// <summary>
	/// Guards Init so the sub-pages are built and the button handlers are attached only once, even
	/// though Update calls Init every frame.
	/// </summary>
	private bool m_bInit = false;

	public override void Awake ()
	{
		Init ();
		base.Awake ();

		if (m_instance == null)
	    {
		   m_instance = this;
	    }
	}

	public void Init()
	{
		if (!m_bInit)
		{
			m_bInit = true;
			// Every GetGameObject lookup below resolves through this object. The photo and message
			// pages are added as components on existing objects, while the other pages are created
			// with new and initialised.
			_oplogicBase = new OPLogicBase("lt_zhuyebt(Clone)");

			m_MainGamePage = new MainGamePage ();
			m_MainGamePage.Init ();

			m_GameHomePage = new GameHomePage ();
			m_GameHomePage.Init ();

			m_HonoralHomePage = new HonoralHomePage ();
			m_HonoralHomePage.Init ();
			
			m_PhotoHomePage = _oplogicBase.GetGameObject ("PhotoPage").AddComponent<PhotoHomePage>();
			m_LevaeMessgaePanel = _oplogicBase.GetGameObject ("LeveMessagePage").AddComponent<LeaveMessagePanel> ();

			m_PlayerMainHomePage = new PlayerMainHomePage ();
			m_PlayerMainHomePage.Init ();

			m_LoverHomepage = new LoverHomepage ();
			m_LoverHomepage.Init ();

			m_OtherPlayerHomePage = new OtherPlayerHomePage ();
			m_OtherPlayerHomePage.Init ();

			// The Goto methods treat a null _objBtnMain as "not initialised yet" and return early.
			_objBtnMain = _oplogicBase.GetGameObject("leibiao1");
			_objBtnPhoto = _oplogicBase.GetGameObject("leibiao2");
			_objBtnGame = _oplogicBase.GetGameObject("leibiao3");
			_objBtnLeaveWord = _oplogicBase.GetGameObject("leibiao4");
			_btnClear = _oplogicBase.GetGameObject("groundBK");

            _objMsgStar = _oplogicBase.GetGameObject("Star");

			m_btnReturn = _oplogicBase.GetGameObject("goreturn");
			m_CloseBtn = _oplogicBase.GetGameObject("CloseBtn");

			MyUIButtonListener.Get(_objBtnMain).onClick += OnStartMainPage;
			MyUIButtonListener.Get (_objBtnGame).onClick += OnStartGame;
			MyUIButtonListener.Get (_objBtnPhoto).onClick += OnStartPhoto;
			MyUIButtonListener.Get (_objBtnLeaveWord).onClick += OnStartLeaveWords;

			MyUIButtonListener.Get (m_btnReturn).onClick += OnReturnButton;
			MyUIButtonListener.Get (m_CloseBtn).onClick += OnCloseButton;
			
			// The main tab starts out highlighted.
			OnSetButtonLight(_objBtnMain);

		}
	}
	
	public override void Open ()
	{
		base.Open ();
		if (m_bInit)
		{
			// When the viewed ID is the local player, relation stats are requested and the main
			// page is filled in advance from cached self data.
			m_PlayerMainHomePage.m_bForcePlayTween = true;			
			if (m_playerID == LocalDataManager.ID)
			{
				NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.PersonalHome, true);
				m_PlayerMainHomePage.m_detailInfo = UINetData.Instance.SelfPlayerDetailInfo;
			}

			// Any openShowPage value other than the three listed here falls back to the main page.
			// Resetting it afterwards makes the next Open default to the main page unless a caller
			// sets it again.
			if (openShowPage == HomePageType.HostLoveList)
			{
				GotoLoverlistPage ();
			}
			else if (openShowPage == HomePageType.LeaveWordPage)
			{
				OnStartLeaveWords(_objBtnLeaveWord);
			}
			else if (openShowPage == HomePageType.PhotoHomePage)
			{
				OnStartPhoto(_objBtnPhoto);
			}
			else
			{
				OnStartMainPage (_objBtnMain);
			}
			openShowPage = HomePageType.None;
		}
		
		// This runs even when Init has not run; it hides whichever panel UICenter marks as
		// current, and Close makes that panel active again.
		UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(false);
	}
	
	public override void Start ()
	{
		base.Start ();
	}

	public override void Close ()
	{
		UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(true);
		// Clearing the ID stack means the next Open starts from whatever m_playerID a caller sets
		// before opening.
		m_PlayerMainHomePage.m_bFirstShow = true;
		OnCloseAllEx ();
		PersonalHomePage.Instance.m_HomePageType = HomePageType.None;
		playerIDList.Clear ();

		base.Close ();
		GamePlayerInfoPanel.Hide ();
	}

	public override void Update ()
	{
		base.Update ();
		// Init here is a no-op once m_bInit is set; AudioUpdate advances the voice countdown each
		// frame.
		Init ();
		AudioUpdate ();
	}

	public void OnClear(GameObject go)
	{	
		//隐藏整个Panel.
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		StopAudio();
	}

	/// <summary>
	/// Pops the current player and shows the previous one, or closes the popup when none is left.
	/// For example, the stack [3, 7] becomes [3], and player 3's main page is requested.
	/// </summary>
	public void OnReturnButton(GameObject go)
	{
		StopAudio();
		if (playerIDList.Count > 0)
		{
			playerIDList.RemoveAt (playerIDList.Count-1);
		}


		if (playerIDList.Count > 0)
		{
			Instance.m_PlayerMainHomePage.m_bForcePlayTween = true;			
			Instance.GotoHostLovePage (playerIDList[playerIDList.Count - 1]);
		}
		else
		{
			UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		}
	}

	public void OnCloseButton(GameObject go)
	{
		StopAudio();
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}

	/// <summary>
	/// The highlight is not set here; GotoHostLovePage sets it once its guards pass.
	/// </summary>
	public void OnStartMainPage(GameObject go)
	{
		if(m_HomePageType==HomePageType.HostLoveMain)

        {
			return ;

        }
		GotoHostLovePage (m_playerID);
	}

	public void OnStartPhoto(GameObject go)
	{
		if (m_HomePageType == HomePageType.PhotoHomePage)
        {
			return ;

        }
		GotoPhotoPage (m_playerID);
		OnSetButtonLight (go);
	}

	public void OnStartGame(GameObject go)
	{
		if (m_HomePageType == HomePageType.GameDataMain)
        {
			return ;

        }
		GotoMainHomePage();
		OnSetButtonLight (go);
	}

	/// <summary>
	/// Besides switching to the message tab, this updates the message star from RelationStat and
	/// sets the notice icon count to 0.
	/// </summary>
	public void OnStartLeaveWords(GameObject go)
	{
		if (m_HomePageType == HomePageType.LeaveWordPage)
        {
			return ;

        }
		GotoLeaveMsgPage ();
		OnSetButtonLight (go);

		//Set Msg Stat
		SetStat ();

		//Notice Icon Set 0
		NetworkUpdater.instance.SetNoticeIconNumber (0);
	}

	/// <summary>
	/// Every tab is dimmed first, so exactly the passed object ends up highlighted. Each object
	/// must have children named icon, title and bg.
	/// </summary>
	public void OnSetButtonLight( GameObject obj)
	{
		ChangeBtnColor (_objBtnMain, false);
		ChangeBtnColor (_objBtnPhoto, false);
		ChangeBtnColor (_objBtnGame, false);
		ChangeBtnColor (_objBtnLeaveWord, false);

		ChangeBtnColor (obj, true);
	}

	private void ChangeBtnColor( GameObject obj, bool isSelect)
	{	
		if (isSelect)
		{
			obj.transform.Find ("icon").GetComponent<UISprite>().color = GameData.Green;
			obj.transform.Find ("title").GetComponent<UILabel>().color = GameData.Green;
			obj.transform.Find ("bg").GetComponent<UISprite>().spriteName = "xuanze_2";
		}
		else
		{
			obj.transform.Find ("icon").GetComponent<UISprite>().color = GameData.White;
			obj.transform.Find ("title").GetComponent<UILabel>().color = GameData.White;
			obj.transform.Find ("bg").GetComponent<UISprite>().spriteName = "liebiao2";
		}
	}

	public void OnChangePage()
	{
	}
	// 关闭全部.
	public void OnCloseAllEx()
	{
		m_PlayerMainHomePage.OnClose ();
		m_LoverHomepage.OnClose ();		
		m_GameHomePage.OnClose ();
		m_HonoralHomePage.OnClose ();
		m_MainGamePage.OnClose ();
		m_PhotoHomePage.OnClose ();
		m_LevaeMessgaePanel.OnClose ();

		StopAudio ();
	}

	/// <summary>
	/// Closes every sub-page except the one matching type. The photo and message pages are always
	/// closed, even for their own types, because GotoPhotoPage and GotoLeaveMsgPage reopen them
	/// through OnShow right after.
	/// </summary>
	public void OnCloseAll( HomePageType type)
	{		
		if (_objBtnMain == null)		
			return ;
		
		if (type == HomePageType.HostLoveMain )
		{			
            if (m_PlayerMainHomePage.m_gameObj.activeSelf)
            {
            }
			
		}
		else
		{
			m_PlayerMainHomePage.OnClose ();
		}

		if (type != HomePageType.HostLoveList)
		{
			m_LoverHomepage.OnClose ();
		}
				
		if (type != HomePageType.GameMatchRecord)
		{
			m_GameHomePage.OnClose();
		}

		if (type != HomePageType.GameHonoral)
		{
			m_HonoralHomePage.OnClose();
		}

		if (type != HomePageType.GameDataMain)
		{
			m_MainGamePage.OnClose();
		}

		m_PhotoHomePage.OnClose ();
		m_LevaeMessgaePanel.OnClose ();

		StopAudio ();
	}

	/// <summary>
	/// m_isSelf is true only when the top of the ID stack equals the local player's ID.
	/// </summary>
	public void OnCheckSelfID()
	{
		if (m_playerID != LocalDataManager.ID)
		{
			m_isSelf = false;
		}
		else
		{
			m_isSelf = true;
		}
	}			

	public void GotoLeaveMsgPage()
	{
		if (_objBtnMain == null)		
			return ;
		
		OnCloseAll (HomePageType.LeaveWordPage);
		// PlayerID is assigned before OnShow so the panel opens for the current top-of-stack
		// player.
		m_LevaeMessgaePanel.PlayerID = m_playerID;

		m_HomePageType = HomePageType.LeaveWordPage;
		m_LevaeMessgaePanel.OnShow ();
		OnCheckSelfID ();
	}

	public void GotoHomeGamePage()
	{	
		if (_objBtnMain == null)			
			return ;

		if (m_HomePageType == HomePageType.GameMatchRecord)		
			return ;

		OnCheckSelfID ();

		// For the local player the request is sent without an ID; otherwise it carries m_playerID.
		// The result goes to the match list callback.
		if (m_isSelf)
		{
			NetworkUpdater.instance.HttpReqMatchlist(m_GameHomePage.OnSetMatchList);
		}
		else
		{			
			NetworkUpdater.instance.HttpReqMatchlist(m_GameHomePage.OnSetMatchList, m_playerID);
		}		
	}
	
	public void GotoMainHomePage()
	{		
		if (_objBtnMain == null)		
			return ;

		if (m_HomePageType == HomePageType.GameDataMain)		
			return ;

		OnCheckSelfID ();

		// The response is handled by m_MainGamePage's callback. m_HomePageType is not changed
		// here, so the GameDataMain guard only holds if the callback sets it.
		NetworkUpdater.instance.HttpReqDetailInfo(m_MainGamePage.OnSetOtherHomePage, m_playerID);

	}
	
	public void GotoHonoralPage()
	{		
		if (_objBtnMain == null)		
			return ;
		
		if (m_HomePageType == HomePageType.GameHonoral)		
			return ;
		
		OnCheckSelfID ();

		NetworkUpdater.instance.RetHonorList (m_HonoralHomePage.OnSetOtherHonor, m_playerID);
	}
	
	public void GotoLoverlistPage()
	{
		if (_objBtnMain == null)		
			return ;					

		OnCheckSelfID ();
		
		if (m_LoverHomepage.m_gameObj != null)
		{
			// The request carries the lover page's current page and push page values, and it is
			// sent only when that page has a GameObject.
			NetworkUpdater.instance.RetGetLoveList (m_LoverHomepage.OnSetLoverList, m_playerID, m_LoverHomepage.m_nCurPage, m_LoverHomepage.m_nPushPage, 1);
	    }
	}
	
	public void GotoHostLovePage(ulong id)
	{
		if (_objBtnMain == null)		
			return ;						

		if (m_PlayerMainHomePage.m_gameObj != null)
		{		
			// The local player's own ID uses the self-detail request; any other ID is requested
			// explicitly. Both responses go to OnSetSelfDetail.
			if (id == LocalDataManager.ID)
			{
				NetworkUpdater.instance.HttpReqDetailInfoSelf(m_PlayerMainHomePage.OnSetSelfDetail);
			}
			else
			{
				NetworkUpdater.instance.HttpReqDetailInfo(m_PlayerMainHomePage.OnSetSelfDetail, id);
			}

			OnSetButtonLight(_objBtnMain);
		}
	}

	public void GotoOtherHomePage(ulong id)
	{
		if (_objBtnMain == null)		
			return ;

		// Shows the mini info panel for the ID without touching playerIDList.
		PlayerMiniInfoUIPanel.Show (id);
	}

	public void GotoPhotoPage(ulong id)
	{
		if (_objBtnMain == null)		
			return ;

		OnCloseAll (HomePageType.PhotoHomePage);

		m_PhotoHomePage.playerid = id;
		m_PhotoHomePage.OnShow ();
	}

    public void SetStat()
    {
        if (UINetData.Instance.RelationStat != null && _objMsgStar != null)
        {
            Debuger.Log(_objMsgStar + "------------------MsgAddNum------------------" + UINetData.Instance.RelationStat.MsgAddNum);
            // The star is shown only when MsgAddNum is non-zero, and then the count is cleared, so
            // a later call hides the star unless new messages have raised MsgAddNum again.
            _objMsgStar.SetActive(UINetData.Instance.RelationStat.MsgAddNum == 0 ? false : true);
            UINetData.Instance.RelationStat.MsgAddNum = 0;
        }
    }

	/// <summary>
	/// The playback state is static, so every instance shares it, and only one voice clip is
	/// tracked at a time.
	/// </summary>
	private static bool isPlayingAudio = false;
	private static float currPlayTime;
	private static Action<uint> m_refreshSoundTimeFunc;
	private static Action m_stopSoundFunc;
	
	/// <summary>
	/// Counts currPlayTime down by the frame time and passes whole seconds to the refresh callback.
	/// For example, with totalTime 3, after 0.5 s the value is 2.5 and the callback receives 2.
	/// Once the value reaches 0 or below, playback stops.
	/// </summary>
	public static void AudioUpdate()
	{
		if(isPlayingAudio)
		{
			if(currPlayTime>0)
			{
				currPlayTime -= Time.deltaTime;
				if(m_refreshSoundTimeFunc!=null)
				{
					m_refreshSoundTimeFunc((uint)currPlayTime);
				}
			}
			else
			{
				StopAudio();
			}
		}
	}
	
	public static void PlayAudio(string audioUrl, uint totalTime, Action startSoundFunc, Action<uint> refreshSoundTimeFunc, Action stopSoundFunc)
	{
		// When the version check fails, a message box is shown and nothing plays.
		if(!VersionTool.Instance.CheckVersion("3.0.5"))
		{
			VersionTool.Instance.VersionBoxOpen(false,LanguageManager.GetLanguage("784"));
			return;
		}
		
		// A call made while a clip is playing is ignored and its callbacks are not stored, so
		// callers must call StopAudio first to switch clips.
		if(!isPlayingAudio)
		{
			m_refreshSoundTimeFunc = refreshSoundTimeFunc;
			m_stopSoundFunc = stopSoundFunc;
			isPlayingAudio = true;
			currPlayTime= totalTime;
			NetworkUpdater.instance.PlayVoice(audioUrl);
			if(startSoundFunc!=null)
			{
				startSoundFunc();
			}
		}
	}
	
	public static void StopAudio()
	{
		// Returns without doing anything when no clip is playing, so the stop callback runs once
		// per playback even though close, return and page switches all call this.
		if(isPlayingAudio)
		{
			isPlayingAudio = false;
			NetworkUpdater.instance.StopVoice();
			if(m_stopSoundFunc!=null)
			{
				m_stopSoundFunc();
			}
		}
	}
}
