/*
 * Keeps the client-side state of one match: the balls shown in the scene, the known players, the
 * leaderboard, the local player's score and the queue of end-of-match popups. Server scene
 * messages enter through UpdateScene. Balls owned by the local player are added at once, others
 * wait in PreBallDic/PreBallList, and removals wait in RemoveBallList. Update then drains at most
 * six of each per frame, sends joystick moves and recomputes the score. Ball objects are pooled
 * per ControlType in the static EatedBallDic: NewBall takes from it and DestroyBall returns to it.
 * GameStart, gameOver and cleanRoom reset the state between matches; EndRoom and EndQRoom fill
 * GameOverQueue, which GameOverPop shows one entry at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using usercmd;
using System.Linq;

public class PlayerManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last PlayerManager to wake is the one other code reaches.
	/// </summary>
	public static PlayerManager instance{ get; private set; }

	/// <summary>
	/// Upper bound for the skill burst counter in SelfPlayerEvent; once reached, presses are
	/// dropped until a second has passed since sendSkillTime.
	/// </summary>
	private const int MaxSkillCount = 10;


	public PlayerResultData SelfPlayerResultData;
	/// <summary>
	/// Ids of the balls owned by the local player. Every id here is expected to have an entry in
	/// BallDic, because GetSelfPlayerScore and GetPlayerView index BallDic with them directly.
	/// </summary>
	public List<uint> SelfPlayerBalls = new List<uint>();
	public List<MsgPlayer> TopPlayers = new List<MsgPlayer> ();
	/// <summary>
	/// Balls that have a live scene object, keyed by ball id; DestroyBall removes the entry and
	/// returns the object to the pool.
	/// </summary>
	public Dictionary<uint, ControlBase> BallDic = new Dictionary<uint, ControlBase>();
	/// <summary>
	/// Other players' balls the server has announced but that are not yet in the scene. Keyed by id
	/// so moves, eats and score updates can patch them before they are spawned.
	/// </summary>
	public Dictionary<uint, MsgBall> PreBallDic = new Dictionary<uint, MsgBall>();
	/// <summary>
	/// The same pending balls as PreBallDic, kept in the order that AddBallUpdate consumes from the
	/// end; the two collections are added to and removed from together.
	/// </summary>
	public List<MsgBall> PreBallList = new List<MsgBall>();
	/// <summary>
	/// Ids whose removal is deferred so that AddBallUpdate can spread the work over several frames.
	/// </summary>
	public List<uint> RemoveBallList = new List<uint>();
	public List<PlayerResultData> ResultRankDatas = new List<PlayerResultData>();
	public Dictionary<ulong, PlayerBase> PlayerDic = new Dictionary<ulong, PlayerBase>();
	public List<ulong> TeamMemberList = new List<ulong> ();
	public List<ulong> FriendList = new List<ulong> ();



	public uint RoomID;
	public uint TeamID;
	public uint CoopID;
	/// <summary>
	/// Best (lowest, 1-based) leaderboard position seen this match; 10000 means none has been seen
	/// yet.
	/// </summary>
	public int MaxTop = 10000;
	public ulong SelfPlayerID;
	public int selfplayerid;
	/// <summary>
	/// Highest total score reached this match, raised by GetSelfPlayerScore and Death.
	/// </summary>
	public ulong MaxWight = 0;
	public string EatedName = string.Empty;
	public int MaxEat = 0;

	public string RoomName = string.Empty;

	public uint AliveTime = 0;
	public float StartTime = 0;
	public uint RoomTime = 0;
	public uint ViewerNum = 0;
	public uint SelfRank = 0;
	/// <summary>
	/// Value of Time.realtimeSinceStartup when RoomTime last changed; GetLastTime counts the
	/// elapsed time from here.
	/// </summary>
	public float SrcRoomTime = 0f;
	public DateTime PingSendTime = DateTime.Now;
	public TimeSpan PingTimeSpan = new TimeSpan ();

	/// <summary>
	/// True when the local client is playing rather than watching. If either id is still 0 it
	/// reports true, so callers that need the answer after SelfPlayerID is cleared must read it
	/// beforehand.
	/// </summary>
	public bool isRealSelf{
		get{
			if (SelfPlayerID != 0 && LocalDataManager.ID != 0){
				return SelfPlayerID == LocalDataManager.ID;
			}
			return true;
		}
	}

	/// <summary>
	/// Value HeartCount had before its most recent assignment, so UI can compare old and new life
	/// counts.
	/// </summary>
	public static int lastHeartCount = 0;
	private static int curHeartCount = 0;

	/// <summary>
	/// Every set shifts the current value into lastHeartCount first. Setting 3 and then 2 leaves
	/// lastHeartCount at 3 and HeartCount at 2. Setting the same value twice makes both equal.
	/// </summary>
	public static int HeartCount {
		get {
			return curHeartCount;
		}
		set {
			lastHeartCount = curHeartCount;
			curHeartCount = value;
		}
	}

	//PlayerAction
	public RoomType curRoomType = RoomType.Normal;
	public RetMatchList matchList = null;
	public RetRelationStat RelationStat = null;
	public List<RetMatchList.MatchData> raceRecords = new List<RetMatchList.MatchData> ();
	public DateTime GameStartTime = DateTime.Now;
	public string eatSound = string.Empty;

	public MsgLoginResult curLoginResult = new MsgLoginResult();

	public uint oldLevel = 0;
	public uint oldStars = 0;
	public uint Level = 0;
	public uint Stars = 0;

	public SLevelInfo CurLevelInfo = null;
	public int RewardCaidouCount = 0;
	public int Flowers = 0;
	public bool HaveAddComment = false;


	public float netTime = 0;
	public uint netFrame = 0;


	private Transform PlayerBallRoot;
	private Transform NormalBallRoot;
	/// <summary>
	/// Static per-type pool of inactive ball objects, shared by every PlayerManager and kept across
	/// matches; NewBall dequeues from it and DestroyBall enqueues into it.
	/// </summary>
	public static Dictionary<ControlType, Queue<ControlBase>> EatedBallDic = new Dictionary<ControlType, Queue<ControlBase>> ();
	public static bool IsNew = true;

	public static Color TeamColor = Color.green;

	//jostick
	public Vector3 JostickDir = Vector3.zero;
	/// <summary>
	/// The direction last sent to the server, which SendMove compares against to decide whether a
	/// new move is worth sending.
	/// </summary>
	private Vector3 lastJostickDir = Vector3.zero;

	public BugReportTool bugReport;

	public UIPanel curUIPanel;

	public float CurScore = 0;
	public bool EndRoomisRealSelf = true;

	/// <summary>
	/// Registers the singleton and prepares the components the rest of the class uses. bugReport
	/// must exist before GameStart calls its Init, and the UIPanel must be on this GameObject
	/// because it is read without a null check.
	/// </summary>
	void Awake ()
	{
		PlayerManager.instance = this;
		bugReport = gameObject.AddComponent<BugReportTool> ();
		curUIPanel = GetComponent<UIPanel> ();
		curUIPanel.cullWhileDragging = false;
		curUIPanel.softBorderPadding = false;
		curUIPanel.showInPanelTool = false;
	}

	void Start ()
	{ 
		// Player balls are parented directly under this manager's transform; the other ball types
		// go under a separate root created here.
		PlayerBallRoot = transform;
		NormalBallRoot = new GameObject ("NormalBallRoot").transform;
		NormalBallRoot.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Full reset for a new session: cleanRoom(true) destroys the ball GameObjects instead of
	/// pooling them, and every collection is then replaced with a new instance rather than cleared.
	/// Any outside code holding the old lists keeps the old ones.
	/// </summary>
	public void GameStart ()
	{
		cleanRoom (true);
		RoomID = 0;
		TeamID = 0;
		SelfPlayerBalls = new List<uint> ();
		TopPlayers = new List<MsgPlayer> ();
		BallDic = new Dictionary<uint, ControlBase> ();
		PreBallDic = new Dictionary<uint, MsgBall> ();
		PreBallList = new List<MsgBall> ();
		PlayerDic = new Dictionary<ulong, PlayerBase> ();
		TeamMemberList = new List<ulong> ();
		ResultRankDatas = new List<PlayerResultData> ();
		raceRecords = new List<RetMatchList.MatchData> ();
		SelfPlayerID = 0;
		MaxTop = 1000;
		MaxWight = 0;
		MaxEat = 0;
		MaxTop = 10000;
		EatedName = string.Empty;
		AliveTime = 0;
		RoomTime = 0;
		SrcRoomTime = 0;
		JostickDir = Vector3.zero;
		matchList = null;
		RelationStat = null;

		CurLevelInfo = null;
		RewardCaidouCount = 0;
		Flowers = 0;
		HaveAddComment = false;

		Level = 0;
		Stars = 0;
		oldLevel = 0;
		oldStars = 0;

		bugReport.Init ();

		UINetData.Instance.RoomClear ();

		MicPhoneCenter.instance.Init();
		curLoginResult = new MsgLoginResult ();
		RoomName = string.Empty;
		CurEndRoom = null;
		NBInfo = null;
	}


	public NewBoxInfo NBInfo{ get; set; }

	/// <summary>
	/// Coroutine wrapper around gameOver: it waits 0.1 seconds, resets the state, then waits for
	/// the end of the frame before unloading unused assets, so objects released that frame can be
	/// collected.
	/// </summary>
	public IEnumerator GameOver (bool endnet = true)
	{
		yield return new WaitForSeconds (0.1f);
		gameOver (endnet);
		yield return new WaitForEndOfFrame ();
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Resets match state but pools the balls (cleanRoom(false)). The player list, leaderboard and
	/// SelfPlayerID are cleared only when endnet is true, so a caller that passes false keeps
	/// knowledge of the players across the reset.
	/// </summary>
	void gameOver (bool endnet = true)
	{
		cleanRoom (false);
		TeamID = 0;
		MaxTop = 10000;
		MaxWight = 0;
		MaxEat = 0;
		EatedName = string.Empty;
		AliveTime = 0;
		RoomTime = 0;
		SrcRoomTime = 0;
		matchList = null;
		RelationStat = null;
		Level = 0;
		Stars = 0;
		oldLevel = 0;
		oldStars = 0;
		CurLevelInfo = null;
		RewardCaidouCount = 0;
		Flowers = 0;
		if (endnet) {
			SelfPlayerID = 0;
			TopPlayers.Clear ();
			PlayerDic.Clear ();
			TeamMemberList.Clear ();
		}
		curLoginResult = new MsgLoginResult ();
		JostickDir = Vector3.zero;
		UINetData.Instance.RoomClear ();
	}

	/// <summary>
	/// Returns every scene ball either to the GameObject destroyer (destory true) or to the pool
	/// (destory false), then empties all per-match collections. Both helpers copy BallDic's values
	/// first, because pooling removes entries from BallDic while they are being walked.
	/// </summary>
	public void cleanRoom (bool destory = true)
	{
		if (destory) {
			Destroys (BallDic);
		} else {
			Deletes (BallDic);
		}
		RemoveBallList.Clear ();
		SelfPlayerBalls.Clear ();
		BallDic.Clear ();
		PreBallDic.Clear ();
		PreBallList.Clear ();
		ResultRankDatas.Clear ();
		raceRecords.Clear ();
		GameOverQueue.Clear ();
		PopMessageUIItem.HideStayShow ();
	}
	
	/// <summary>
	/// Shared scratch index reused by several loops below; they run one after another on the main
	/// thread, never nested.
	/// </summary>
	int scoreindex;

	/// <summary>
	/// Sums the score of every self-owned ball and raises MaxWight when the sum exceeds it. With
	/// balls scoring 12.5 and 30, CurScore is 42.5; if MaxWight was 40 it becomes 42, because the
	/// cast to ulong truncates. Called every frame from Update.
	/// </summary>
	public float GetSelfPlayerScore ()
	{
		CurScore = 0;
		scoreindex = SelfPlayerBalls.Count;
		while (scoreindex-- > 0) {
			CurScore += BallDic [SelfPlayerBalls [scoreindex]].SelfDC.Score;
		}
		if (CurScore > MaxWight) {
			MaxWight = (ulong)CurScore;
		}
		return CurScore;
	}

	float posup;
	float posdown;
	float posleft;
	float posright;
	float radius;
	Vector3 pos;

	//View  x = x  y = y  z = ball count  w = r
	public Vector4 GetPlayerView ()
	{
		switch (SelfPlayerBalls.Count) {
		case 0:
			return new Vector4 (0, 0, 0, 0);
		case 1:
			pos = BallDic [SelfPlayerBalls [0]].SelfTF.position;
			return new Vector4 (pos.x, pos.y, SelfPlayerBalls.Count, BallDic [SelfPlayerBalls [0]].SelfDC.Radius);
		default:
			// Bounds start at opposite extremes so the first ball narrows them. For example, balls
			// at (0,0) and (4,0), each of radius 1, give up 1, down -1, left -1 and right 5. The
			// centre is then (2,0).
			posup = -1000;
			posdown = 1000;
			posleft = 1000;
			posright = -1000;
			radius = 0;
			scoreindex = SelfPlayerBalls.Count;
			while (scoreindex-- > 0) {
				radius = BallDic [SelfPlayerBalls [scoreindex]].SelfDC.Radius;
				pos = BallDic [SelfPlayerBalls [scoreindex]].SelfTF.position;
				if (pos.y + radius > posup) {
					posup = pos.y + radius;
				}
                
				if (pos.y - radius < posdown) {
					posdown = pos.y - radius;
				}
				if (pos.x + radius > posright) {
					posright = pos.x + radius;
				}
				if (pos.x - radius < posleft) {
					posleft = pos.x - radius;
				}
			}
			// The half-size is the larger of the height span and the width span scaled by screen
			// height over width. On a 1920x1080 screen the example above gives max(2, 6*1080/1920
			// = 3.375) * 0.5 = 1.6875.
			return new Vector4 ((posright - posleft) * 0.5f + posleft, (posup - posdown) * 0.5f + posdown, SelfPlayerBalls.Count, Mathf.Max (posup - posdown, (posright - posleft) * Screen.height / Screen.width) * 0.5f);
		}
	}

	int handelcount = 0;
	MsgBall ball;
	ControlBase sta;

	void AddBallUpdate ()
	{
		// At most six removals and six spawns happen per frame. Both loops take items from the end
		// of their list, so RemoveAt never shifts the remaining elements.
		handelcount = Mathf.Min (6, RemoveBallList.Count);
		while (handelcount-- > 0) {
			RemoveBall (RemoveBallList [handelcount]);
			RemoveBallList.RemoveAt (handelcount);
		}
		// PreBallList is sorted so that type 1 sits at the front. Taking from the end therefore
		// spawns the other types first, lowest type value first, and type 1 last.
		handelcount = Mathf.Min (6, PreBallList.Count);
		while (handelcount-- > 0) {
			ball = PreBallList [handelcount];
			AddBall (ball);
			PreBallDic.Remove (ball.id);
			PreBallList.RemoveAt (handelcount);
		}
		// Outside a game the pools are filled in the background. Each frame adds one food object
		// while fewer than 500 are pooled. It also adds one object of the first other type below
		// its target, checked in this order: 16 player, 32 npc, 64 moving, 12 protect.
		if (!UICenter.instance.CheckInGame ()) {
			if (!EatedBallDic.ContainsKey (ControlType.controlFood) || EatedBallDic [ControlType.controlFood].Count < 500) {
				MsgBall tball = new MsgBall ();
				// force true makes NewBall build a fresh object instead of dequeuing. DestroyBall
				// then sends it straight into the pool, so the pool grows by one.
				sta = NewBall<ControlFood> (ControlType.controlFood, NormalBallRoot, true);
				tball.score = 100;
				tball.color =  ((uint)UnityEngine.Random.Range (0, 255));
				sta.BallInfo = tball;
				sta.gameObject.SetActive (true);
				DestroyBall (sta);
			}
			if (!EatedBallDic.ContainsKey (ControlType.controlPlayer) || EatedBallDic [ControlType.controlPlayer].Count < 16) {
				MsgBall tball = new MsgBall ();
				sta = NewBall<ControlPlayer> (ControlType.controlPlayer, PlayerBallRoot, true);
				tball.score = 10000;
				tball.color = 1;
				sta.BallInfo = tball;
				sta.gameObject.SetActive (true);
				DestroyBall (sta);
			} else if (!EatedBallDic.ContainsKey (ControlType.controlPlayerNpc) || EatedBallDic [ControlType.controlPlayerNpc].Count < 32) {
				MsgBall tball = new MsgBall ();
				sta = NewBall<ControlPlayerNpc> (ControlType.controlPlayerNpc, PlayerBallRoot, true);
				tball.score = 10000;
				tball.color =  ((uint)UnityEngine.Random.Range (0, 255));
				sta.BallInfo = tball;
				sta.gameObject.SetActive (true);
				DestroyBall (sta);
			} else if (!EatedBallDic.ContainsKey (ControlType.controlStaticMove) || EatedBallDic [ControlType.controlStaticMove].Count < 64) {
				MsgBall tball = new MsgBall ();
				sta = NewBall<ControlStaticMove> (ControlType.controlStaticMove, NormalBallRoot, true);
				tball.score = 5000;
				tball.color =  ((uint)UnityEngine.Random.Range (0, 255));
				sta.BallInfo = tball;
				sta.gameObject.SetActive (true);
				DestroyBall (sta);
			} else if (!EatedBallDic.ContainsKey (ControlType.controlProtect) || EatedBallDic [ControlType.controlProtect].Count < 12) {
				MsgBall tball = new MsgBall ();
				sta = NewBall<ControlProtect> (ControlType.controlProtect, NormalBallRoot, true);
				tball.score = 10000;
				tball.color =  ((uint)UnityEngine.Random.Range (0, 255));
				sta.BallInfo = tball;
				sta.gameObject.SetActive (true);
				DestroyBall (sta);
			}
		}
	}

	private void xClear ()
	{
		if (UICenter.instance.CurUIPanel != UIPanelType.PlayerInGame
		    && UICenter.instance.CurUIPanel != UIPanelType.ViewerInGame && UICenter.instance.CurUIPanel != UIPanelType.ReadyGame) {

			ResManager.Unload ();
			if (Debuger.EnableLog)
				Debuger.Log ("------------------UnloadUnusedAssets--------------");
		}
		Loom.QueueOnMainThread (xClear, 32);
	}

	/// <summary>
	/// Each frame: drain pending spawns and removals, send a joystick update if needed, then
	/// refresh the score used by the UI.
	/// </summary>
	void Update ()
	{
		AddBallUpdate ();
		SendMove ();
		GetSelfPlayerScore ();
	}

	public void Move (ref Vector3 direction)
	{
		JostickDir = direction;
	}

	float timeoffset = 0;

	/// <summary>
	/// Moves are sent only while the player panel is open. A send needs either a magnitude change
	/// above 0.1, or a turn above 10 degrees with a non-zero direction, and also more than 0.05
	/// seconds since the last send. A 15-degree turn 0.06 seconds after a send goes out; the same
	/// turn 0.03 seconds after is held until a later frame still sees the difference.
	/// </summary>
	public void SendMove ()
	{
		if (UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame) {
			if (Mathf.Abs (JostickDir.magnitude - lastJostickDir.magnitude) > 0.1f
			    || (Vector3.Angle (lastJostickDir, JostickDir) > 10 && JostickDir.magnitude > 0)) {
				if (timeoffset > 0.05f) {
					ForceSendMove ();
				}
			}
		}
		// The timer advances on every call, including in other panels, so the first qualifying
		// change after returning to play goes out at once.
		timeoffset += Time.deltaTime;
	}

	/// <summary>
	/// Sends the current direction regardless of the thresholds and resets the timer and the
	/// comparison baseline.
	/// </summary>
	public void ForceSendMove ()
	{
		timeoffset = 0;
		NetworkUpdater.instance.MsgMove (ref JostickDir);
		lastJostickDir = JostickDir;
		bugReport.AddSend (Time.time);
	}

	/// <summary>
	/// Replaces the leaderboard with the server's list. SrcRoomTime is restarted only when the end
	/// time changes, so repeated messages with the same EndTime do not reset the countdown in
	/// GetLastTime.
	/// </summary>
	public void UpdateTopPlayers (MsgTop top)
	{
		TopPlayers = top.players;
		if (RoomTime != top.EndTime) {
			SrcRoomTime = Time.realtimeSinceStartup;
		}

		RoomTime = top.EndTime;
		ViewerNum = top.WatchNum;
		SelfRank = top.Rank;
		// Positions are 1-based. If the local player is third and MaxTop is still 10000, MaxTop
		// becomes 3; a later fifth place leaves it at 3.
		int i = 1;
		foreach (MsgPlayer msg in top.players) {
			if (msg.id == SelfPlayerID && i < MaxTop) {
				MaxTop = i;
			}
			i++;
		}
	}

	/// <summary>
	/// Team mode: each team becomes a pseudo-player whose name carries its member count, such as
	/// "Red(4)". The local team's name is colour-coded.
	/// </summary>
	public void UpdateTopPlayers (RetTeamRankList top)
	{
		TopPlayers = new List<MsgPlayer> ();

		if (RoomTime != top.EndTime) {
			SrcRoomTime = Time.realtimeSinceStartup;
		}
		RoomTime = top.EndTime;
		ViewerNum = top.WatchNum;
		int i = 1;
		PlayerBase self = null;
		// The best-rank update needs the local player's team id, so it is skipped when the local
		// player is not in PlayerDic.
		PlayerDic.TryGetValue (SelfPlayerID, out self);

		foreach (RetTeamRankList.TeamRank m in top.Teams) {

			if (self != null) {
				if (m.Tname == self.TeamNameID && i < MaxTop) {
					MaxTop = i;
				}
			}
			MsgPlayer tp = new MsgPlayer ();
			// A non-empty CorpName is preferred; otherwise the team id is looked up as a language
			// key.
			tp.name = m.CorpName.Length > 0 ? m.CorpName : LanguageManager.GetLanguage (m.Tname);
			if (TeamID == m.Tname) {
				tp.name = NGUIText.EncodeColor (tp.name, TeamColor) + string.Format ("({0})", m.Num);
			} else {
				tp.name = tp.name + string.Format ("({0})", m.Num);
			}
			TopPlayers.Add (tp);
			i++;
		}
	}

	/// <summary>
	/// Quick mode: besides the leaderboard, this message carries the remaining life count, which
	/// goes through HeartCount so lastHeartCount keeps the previous value.
	/// </summary>
	public void UpdateTopPlayers (RetQuickRankList top)
	{
		TopPlayers = new List<MsgPlayer> ();
		if (RoomTime != top.EndTime) {
			SrcRoomTime = Time.realtimeSinceStartup;
		}
		RoomTime = top.EndTime;
		HeartCount = (int)top.LifeNum;

		ViewerNum = top.WatchNum;
		int i = 1;
		foreach (RetQuickRankList.QuickRank m in top.Users) {
			if (m.Id == SelfPlayerID && i < MaxTop) {
				MaxTop = i;
			}
			MsgPlayer tp = new MsgPlayer ();
			tp.id = m.Id;
			tp.name =  m.Name;
			tp.LifeNum = m.Num;
			tp.VipCard = m.VipCard;
			TopPlayers.Add (tp);
			i++;
		}
	}


	/// <summary>
	/// Balls owned by the local player are created at once so control is immediate; other balls are
	/// queued unless they are already pending or present. Either way, a pending removal for the
	/// same id is cancelled so the re-added ball survives.
	/// </summary>
	public void AddPreBall (MsgBall ball)
	{
		if (ball.own == SelfPlayerID) {
			AddBall (ball);
		} else if (!PreBallDic.ContainsKey (ball.id) && !BallDic.ContainsKey (ball.id)) {
			PreBallDic.Add (ball.id, ball);
			PreBallList.Add (ball);
		}
		if (RemoveBallList.Contains (ball.id)) {
			RemoveBallList.Remove (ball.id);
		}
	}

	/// <summary>
	/// Sorts by type in descending order, with type 1 counted as 100. Types [1, 2, 3] become keys
	/// [100, 2, 3] and sort to [1, 3, 2], so AddBallUpdate spawns 2, then 3, then 1.
	/// </summary>
	private void SortPreBallList ()
	{
		PreBallList.Sort ((MsgBall a, MsgBall b) => 
			{
				return (b.type==1?100:b.type) - (a.type==1?100:a.type);
			}
		);
	}

	/// <summary>
	/// Spawns the object matching the ball type from the pool and registers it in BallDic. A
	/// duplicate id is ignored, and a type not listed in the switch creates nothing.
	/// </summary>
	public void AddBall (MsgBall ball)
	{
		if (BallDic.ContainsKey (ball.id)) {
			return;
		}
		sta = null;
		switch ((DrawCircle.DrawType)ball.type) {
		case DrawCircle.DrawType.Food:
			sta = NewBall<ControlFood> (ControlType.controlFood, NormalBallRoot);
			// Food ignores the server's score and colour: score is fixed at 100 and a random
			// colour is picked.
			ball.score = 100;
			ball.color = (uint)UnityEngine.Random.Range (0, 255);
			break;
		case DrawCircle.DrawType.Protect:
			sta = NewBall<ControlProtect> (ControlType.controlProtect, NormalBallRoot);
			break;
		case DrawCircle.DrawType.Player:
			if (ball.own == SelfPlayerID) {
				sta = NewBall<ControlPlayer> (ControlType.controlPlayer, PlayerBallRoot);
				// Only the local player's balls are tracked in SelfPlayerBalls, which drives
				// score, camera view and skill sending.
				SelfPlayerBalls.Add (ball.id);
			} else {
				sta = NewBall<ControlPlayerNpc> (ControlType.controlPlayerNpc, PlayerBallRoot);
			}
			break;
		case DrawCircle.DrawType.NormalMove:
			sta = NewBall<ControlStaticMove> (ControlType.controlStaticMove, NormalBallRoot);
			ball.score = 1400;
			break;
		}
		if (sta != null) {
			sta.BallInfo = ball;
			sta.gameObject.SetActive (true);
			BallDic.Add (ball.id, sta);
		}
	}

	#region Player

	/// <summary>
	/// Creates a PlayerBase for a new id. For a known id it refreshes lives, name and objects in
	/// place, so the references held elsewhere stay valid.
	/// </summary>
	public void AddPlayer (MsgPlayer player)
	{
		if (!PlayerDic.ContainsKey (player.id)) {
			PlayerBase pm = new PlayerBase (player);
			PlayerDic.Add (pm.ID, pm);
		} else {
			PlayerDic [player.id].LifeNum = (int)player.LifeNum;
			PlayerDic [player.id].Rename (player.name);
			PlayerDic [player.id].HandleObjectlist (player.Objects);
		}
	}

	public void RemovePlayer (ulong pid)
	{
		if (PlayerDic.ContainsKey (pid)) {
			PlayerDic.Remove (pid);
		}

		// Ids are collected first because RemoveBall can remove entries from BallDic and
		// PreBallList, which cannot change while being enumerated.
		List<uint> removelist = new List<uint> ();
		foreach (ControlBase c in BallDic.Values) {
			// Only balls pooled as controlPlayerNpc are removed here. Other ball types carrying
			// this PlayerID stay in the scene.
			if (c.PlayerID == pid && c.curControlType == ControlType.controlPlayerNpc) {
				removelist.Add (c.ID);
			}
		}
		foreach (MsgBall c in PreBallList) {
			if (c.own == pid && c.type == (int)DrawCircle.DrawType.Player) {
				removelist.Add (c.id);
			}
		}
		foreach (uint a in removelist) {
			RemoveBall (a);
		}
	}

	/// <summary>
	/// The server gives the current point (x, y) and the next point (nx, ny). The velocity is their
	/// difference, and a next point of (0,0) means the ball is still. For instance x=10, nx=13
	/// gives an x speed of 3 in message units before GameData.ToVec3.
	/// </summary>
	public void MoveBall (BallMove move, float offset = 0)
	{
		
		if (BallDic.ContainsKey (move.id)) {
			BallDic [move.id].SetNetMovePos (GameData.ToVec3 (move.x, move.y));
			if (move.nx == 0 && move.ny == 0)
				BallDic [move.id].SetNetSpeed (Vector3.zero);
			else
				BallDic [move.id].SetNetSpeed (GameData.ToVec3 (move.nx - move.x, move.ny - move.y));
			BallDic [move.id].SetNetOffsetPos (offset);
		}
		// A pending ball keeps the latest coordinates, so it appears in the right place when
		// AddBallUpdate spawns it.
		if (PreBallDic.ContainsKey (move.id)) {
			MsgBall pball = PreBallDic [move.id];
			pball.x = move.x;
			pball.y = move.y;
			pball.nx = move.nx;
			pball.ny = move.ny;
			PreBallDic [move.id] = pball;
		}
	}

	float addScore;
	bool beatisplayer = false;
	bool beatisselfplayer = false;

	/// <summary>
	/// Applies one eat from a scene message. Scores in messages are 100 times the displayed score,
	/// so a pending target with score 2500 adds 25 to a spawned eater. A pending eater gets 2500
	/// back in message units.
	/// </summary>
	public void EatBall (BallEat eat, int count)
	{
		beatisplayer = false;
		beatisselfplayer = false;
		addScore = 0;
		if (BallDic.ContainsKey (eat.target)) {
			beatisplayer = BallDic [eat.target].SelfDC.curDrawType == DrawCircle.DrawType.Player;
			// Only set for a spawned target; a pending target never counts as a self ball for the
			// sounds below.
			beatisselfplayer = BallDic [eat.target].PlayerID == SelfPlayerID;
			addScore = BallDic [eat.target].SelfDC.Score;
		} else if (PreBallDic.ContainsKey (eat.target)) {
			beatisplayer = PreBallDic [eat.target].type == (int)DrawCircle.DrawType.Player;
			addScore = PreBallDic [eat.target].score / 100f;
		}
		if (BallDic.ContainsKey (eat.source)) {
			BallDic [eat.source].SelfDC.SetScore (BallDic [eat.source].SelfDC.Score + addScore, true);
			// Sounds play only when a player ball eats a player ball. Self eating self plays
			// Combine. Self eating another plays Eat, or the named eatSound when one is set.
			// Another eating self plays BeEat.
			if (BallDic [eat.source].SelfDC.curDrawType == DrawCircle.DrawType.Player && beatisplayer) {
				if (BallDic [eat.source].PlayerID == SelfPlayerID) {
					if (beatisselfplayer)
						SoundManager.instance.PlayEvent (SoundType.Combine);
					else if (eatSound.Length == 0)
						SoundManager.instance.PlayEvent (SoundType.Eat);
					else {
						SoundManager.instance.PlayEvent (eatSound, true);
					}
				} else if (beatisselfplayer) {
					SoundManager.instance.PlayEvent (SoundType.BeEat);
				}
			}
		} else if (PreBallDic.ContainsKey (eat.source)) {
			PreBallDic [eat.source].score += (uint)(addScore * 100);
		}
		// count is the eat's index in the message. UpdateScene walks indices downward, so indices
		// 12 and above are deferred to RemoveBallList and 0 to 11 are removed now, with the eater
		// passed on for the death animation.
		if (!RemoveBallList.Contains (eat.target)) {
			if (count < 12)
				RemoveBall (eat.target, eat.source);
			else
				RemoveBallList.Add (eat.target);
		}
	}

	/// <summary>
	/// sid, when non-zero and spawned, is the eater that DestroyBall may animate the eaten ball
	/// toward. Pending balls are dropped from both pending collections.
	/// </summary>
	public void RemoveBall (uint id, uint sid = 0)
	{
		if (BallDic.ContainsKey (id)) {
			DestroyBall (BallDic [id], (sid > 0 && BallDic.ContainsKey (sid))?BallDic [sid]:null);
		} else if (PreBallDic.ContainsKey (id)) {
			PreBallList.Remove (PreBallDic [id]);
			PreBallDic.Remove (id);
		}
	}
	#endregion


	/// <summary>
	/// Writes a server score, divided by 100 for a spawned ball and raw for a pending one. It
	/// returns 0 in every case.
	/// </summary>
	public float UpdateBallScore (BallScore bs)
	{
		if (BallDic.ContainsKey (bs.id)) {
			BallDic [bs.id].SelfDC.SetScore (bs.score / 100f, true);
		} 
		if (PreBallDic.ContainsKey (bs.id)) {
			PreBallDic [bs.id].score = bs.score;
		}
		return 0;
	}

	int ballcount = 0;

	/// <summary>
	/// Applies a scene message in a fixed order. Adds come first, so eats, score and moves in the
	/// same message can find the new balls. Then come the sort, eats, scores and moves. Removals go
	/// last and are only queued, each id once.
	/// </summary>
	public void UpdateScene (MsgScene scene)
	{
		bugReport.AddGet (Time.time);
		ballcount = scene.adds.Count;
		while (ballcount-- > 0) {
			AddPreBall (scene.adds [ballcount]);
		}
		SortPreBallList ();
		ballcount = scene.eats.Count;
		while (ballcount-- > 0) {
			EatBall (scene.eats [ballcount], ballcount);
		}
		ballcount = scene.score.Count;
		while (ballcount-- > 0) {
			UpdateBallScore (scene.score [ballcount]);
		}
		ballcount = scene.moves.Count;
		while (ballcount-- > 0) {
			MoveBall (scene.moves [ballcount]);
		}
		ballcount = scene.removes.Count;
		while (ballcount-- > 0) {
			if (!RemoveBallList.Contains (scene.removes [ballcount])) {
				RemoveBallList.Add (scene.removes [ballcount]);
			}
		}
	}

	/// <summary>
	/// Rebuilds the team member list from the message. Ids not in PlayerDic are skipped, and the
	/// list ends up in reverse message order because the loop walks backwards.
	/// </summary>
	public void UpdateTeamMember (RetTeamMemPos poslist)
	{
		TeamMemberList.Clear ();
		scoreindex = poslist.Mems.Count;
		while (scoreindex-- > 0) {
			if (PlayerDic.ContainsKey (poslist.Mems [scoreindex].Id)) {
				PlayerDic [poslist.Mems [scoreindex].Id].Pos = GameData.ToVec3 (poslist.Mems [scoreindex].X, poslist.Mems [scoreindex].Y);
				TeamMemberList.Add (poslist.Mems [scoreindex].Id);
			}
		}
	}

	/// <summary>
	/// Records a player's state and its end time, which is the current Time.time plus the message's
	/// LTime. It then asks each active player-type ball of that player to show the state. A
	/// SuperManEnd for the local account also closes an open result popup.
	/// </summary>
	public void UpdatePlayerState (RetPlayerState state)
	{
		if (state.Id == LocalDataManager.ID && state.State == (uint)PlayerState.SuperManEnd
		    && UICenter.instance.CurUIPopPanel == UIPopPanelType.GameResultPop) {
			UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		}
		if (PlayerDic.ContainsKey (state.Id)) {
			PlayerDic [state.Id].SuperState = state.State;
			PlayerDic [state.Id].SuperEndTime = Time.time + state.LTime;
		}
		foreach (ControlBase c in BallDic.Values) {
			if (c.PlayerID == state.Id
			    && c.SelfDC.curDrawType == DrawCircle.DrawType.Player && c.SelfGO.activeInHierarchy)
				c.ShowSuperMan ();
		}
	}

	/// <summary>
	/// Forwards the split reply to each active self ball; ids with no spawned object are skipped.
	/// </summary>
	public void OnMsgBreak ()
	{
		scoreindex = SelfPlayerBalls.Count;
		while (scoreindex-- > 0) {
			if (BallDic.ContainsKey (SelfPlayerBalls [scoreindex])
			    && BallDic [SelfPlayerBalls [scoreindex]].SelfGO.activeInHierarchy) {
				BallDic [SelfPlayerBalls [scoreindex]].OnBreak ();
			}
		}
	}

	public void OnMsgFeed ()
	{
		scoreindex = SelfPlayerBalls.Count;
		while (scoreindex-- > 0) {
			if (BallDic.ContainsKey (SelfPlayerBalls [scoreindex])
			    && BallDic [SelfPlayerBalls [scoreindex]].SelfGO.activeInHierarchy) {
				BallDic [SelfPlayerBalls [scoreindex]].OnFeed ();
			}
		}
	}

	//Player Bussiness
	public void Rename (MsgRename rename)
	{
		if (PlayerDic.ContainsKey (rename.id)) {
			PlayerDic [rename.id].Rename (rename.name);
		}
	}

	/// <summary>
	/// Respawn: current balls are pooled, and the network clock is rebased with the time converted
	/// from milliseconds to seconds. PlayerDic must hold SelfPlayerID here, since the indexer
	/// throws for a missing key. Spectators stop after the rename; only a real player switches
	/// panel, music and microphone.
	/// </summary>
	public void Relife (MsgRelife relife)
	{
		cleanRoom (false);
		StartTime = Time.time;
		netFrame = relife.frame;
		netTime = relife.time / 1000f;
		PlayerDic[SelfPlayerID].Rename (relife.name);
		if (!isRealSelf)
			return;
		
		UICenter.instance.ChangePanel (UIPanelType.PlayerInGame);
		SoundManager.instance.PlayBack (SoundType.Bk);
		if (LocalDataManager.IsTalkON) {
			MicPhoneCenter.instance.RegisterMic();
		}
		Debuger.Log ("Relife");
	}

	/// <summary>
	/// For a spectator only a message is shown and death is never read, which is why ReadyGameOK
	/// can pass null. For a player it folds the server's rank, best score and kill stats into the
	/// tracked values and builds a one-entry result list.
	/// </summary>
	public void Death (MsgDeath death)
	{
		Debuger.Log ("Death");
		
		if (!isRealSelf) {
			PopMessageUIItem.Show (LanguageManager.GetLanguage ("255"),
                                   PopMessageUIItem.PopType.Success,true);
			return;
		}
		SoundManager.instance.PlayBack (SoundType.None);

		// A rank of 0 keeps the best rank tracked from leaderboards.
		if (death.top != 0) {
			MaxTop = (int)death.top;
		}
		if (MaxWight < death.maxScore) {
			MaxWight = death.maxScore;
		}
		EatedName = death.killName;
		MaxEat = (int)death.killNum;
		AliveTime = death.liveTime;
		SelfPlayerBalls.Clear ();
		ResultRankDatas.Clear ();
		PlayerResultData p = new PlayerResultData {
			Rank = (uint)MaxTop,
			Wight = (uint)MaxWight,
			eatNum = (uint)MaxEat,
			isPlayer = true
		};
		ResultRankDatas.Add (p);

		UINetData.Instance.MaxEat = MaxEat;
		UINetData.Instance.MaxTop = MaxTop;
		UINetData.Instance.MaxWight = MaxWight;
		
		// Closing the current popup before opening the result popup makes the result replace
		// whatever was open.
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		UICenter.instance.OpenPopPanel (UIPopPanelType.GameResultPop);
		Loom.QueueOnMainThread ( delegate {
			RewardExpPop.Show (death.slevel);
		}, 0.3f);
	}

	/// <summary>
	/// Quick-mode death updates the lives and removes every self ball. The ids are copied to an
	/// array first because RemoveBall removes them from SelfPlayerBalls.
	/// </summary>
	public void QuickDeath (RetQuickDeath death)
	{
		EatedName = death.KillName;
		HeartCount = (int)death.LifeNum;
		if (SelfPlayerBalls.Count > 0) {
			uint[] keys = SelfPlayerBalls.ToArray ();
			for (int i = 0; i < keys.Length; i++) {
				RemoveBall (keys [i]);
			}
		}
		if (!isRealSelf) {
			PopMessageUIItem.Show (LanguageManager.GetLanguage ("255"), PopMessageUIItem.PopType.Success, true);

			// A spectator in a custom room with no lives left moves on to watch someone else, or
			// leaves.
			if (death.IsCustomRoom && death.LifeNum == 0) {
				WatchFirst ();
			}
		} else {
			SoundManager.instance.PlayBack (SoundType.None);
			// For the player, a custom room with no lives goes to the custom death panel with its
			// rank. Otherwise the result popup appears while lives remain, and the death panel
			// once they run out.
			if (death.IsCustomRoom && death.LifeNum == 0) {
				FlashCreateDeathUIPanel.isDeath = true;
				FlashCreateDeathUIPanel.Rank = (uint)death.Rank;
				UICenter.instance.ChangePanel (UIPanelType.FlashCreateDeath);
				
			} else {
				FlashDeathUIPanel.RelifeCd = death.RelifeCd;
				if (HeartCount > 0) {
					UICenter.instance.OpenPopPanel (UIPopPanelType.GameResultPop);
				} else {
					UICenter.instance.ChangePanel (UIPanelType.FlashDeath);
				}
			}
			Loom.QueueOnMainThread ( delegate {
				RewardExpPop.Show (death.slevel);
			}, 1);
		}
	}

	/// <summary>
	/// 结算数据 
	/// </summary>
	public MsgEndRoom CurEndRoom = null;

	/// <summary>
	/// Skill throttling state: number of presses in the current burst, time of the last press, time
	/// of the last spit, and start of the current burst window.
	/// </summary>
	int curSkillCount = 0;
	float lastSendSkillTime = 0;
	public float lastSendSpiting = 0;
	DateTime sendSkillTime = DateTime.Now;
	
	/// <summary>
	/// Ends a normal match. isRealSelf and SelfPlayerID are read before gameOver(true), which
	/// zeroes SelfPlayerID and would make isRealSelf report true. The UINetData max values are
	/// copied before gameOver resets them.
	/// </summary>
	public void EndRoom (MsgEndRoom endroom)
	{
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		EndRoomisRealSelf = isRealSelf;
		ulong tempID = SelfPlayerID;
		NetManager.instance.Disconnect (true);
		UINetData.Instance.MaxEat = MaxEat;
		UINetData.Instance.MaxTop = MaxTop;
		UINetData.Instance.MaxWight = MaxWight;
		
		gameOver (true);
		// Any exception while building results is logged and swallowed, so the Result entry below
		// is still queued and the final result screen still opens.
		try {
			// The self entry gets a placeholder rank, which the loop replaces with the rank from
			// the matching entry in the players list.
			SelfPlayerResultData = GetPlayerResultData(endroom.UserSelf, 0);
			UINetData.Instance.EndTop = (int)SelfPlayerResultData.Rank;
			int i = 1;
			foreach (EndPlayer p in endroom.players) {
				PlayerResultData pD = GetPlayerResultData(p,i);
				if (tempID == p.Id) {
					pD.isPlayer = true;
				}
				if (SelfPlayerResultData != null && SelfPlayerResultData.ID == pD.ID) {
					SelfPlayerResultData.Rank = pD.Rank;
				}
				ResultRankDatas.Add (pD);
				i++;
			}
			IsNew = false;
			SoundManager.instance.PlayBack (SoundType.None);
			SoundManager.instance.PlayEvent (SoundType.End, true);
			
			oldLevel = endroom.OldLevel;
			oldStars = endroom.OldScores;
			Level = endroom.Level;
			Stars = endroom.Scores;
			if (EndRoomisRealSelf) {	
				CurEndRoom = endroom; 

				NBInfo = endroom.NBInfo;
				Flowers = (int)endroom.Flowers;
				SelfRank = SelfPlayerResultData.Rank;

				// Queue order decides the order of the screens. With no BLevel only Rank is
				// queued. With BLevel, more than one team shows the corp battle instead of the
				// rank, and a changed cup count adds the corp reward. Mvp and Level follow, and
				// Result is added last.
				if (endroom.BLevel == null) {
					GameOverQueue.Enqueue (GameResultType.Rank);
				} else {
					if (endroom.BLevel.Teams.Count > 1)
						GameOverQueue.Enqueue (GameResultType.CorpBattle);
					else {
						GameOverQueue.Enqueue (GameResultType.Rank);
					}
					if (endroom.BLevel.OldCupNum != endroom.BLevel.CupNum) {
						GameOverQueue.Enqueue (GameResultType.CorpReward);
					}
				}

				if (SelfPlayerResultData.isMvp) {
					GameOverQueue.Enqueue (GameResultType.Mvp);
				}

				// Clears bit 1 (value 2) of the local FState.
				UINetData.Instance.SelfPlayerDetailInfo.FState &= ~((uint)1 << 1);
				if (Level != oldLevel || Stars != oldStars) {
					UINetData.Instance.SelfPlayerDetailInfo.Level = Level;
					UINetData.Instance.SelfPlayerDetailInfo.Scores = Stars;
					// The stored maximum and its stars are replaced together, only when the new
					// level is higher than the stored maximum.
					if (Level > UINetData.Instance.SelfPlayerDetailInfo.MaxLevel) {
						UINetData.Instance.SelfPlayerDetailInfo.MaxLevel = Level;
						UINetData.Instance.SelfPlayerDetailInfo.MaxScores = Stars;
					}
					GameOverQueue.Enqueue (GameResultType.Level);
					
				}
			}
		}catch(Exception e) {
			Debuger.Log(e.Message);
		}
		
		GameOverQueue.Enqueue (GameResultType.Result);
		MicPhoneCenter.instance.DegisterMic();
		Loom.QueueOnOneAction (delegate {
			GameOverPop ();
		}, false);

		GameSettingPopPanel.Hide ();
	}

	/// <summary>
	/// Copies an end-of-match entry into a PlayerResultData; a null entry gives null.
	/// </summary>
	private PlayerResultData GetPlayerResultData(EndPlayer p, int i) {
		PlayerResultData pD = null;
		if (p != null) {
			pD = new PlayerResultData ();
			pD.TeamID = p.TName;
			pD.CorpName = p.Corp == null ? string.Empty: p.Corp.CorpName;
			pD.ID = p.Id;
			pD.UserName = p.UName;
			pD.CurName = p.Name;
			pD.Rank = p.Rank;
			pD.Wight = p.Score;
			pD.douNum = p.Money;
			// Location packs two ids: the high bits are the country and the low 16 bits the city.
			// For example 3 << 16 | 7 = 196615 gives country 3 and city 7.
			pD.CountryId = p.Location >> 16;
			pD.CityId = p.Location & 0xffff;
			pD.Sex = p.Sex;
			pD.Icon = p.Icon;
			pD.Sex = p.Sex;
			pD.Icon = p.Icon;
			pD.PassIcon = p.PassIcon;
			pD.eatNum = p.KillNum;
			pD.isMvp = p.IsMvp;
			pD.VipCard = p.VipCard;
            pD.VipLevel = p.VipLevel;
        }
		return pD;
	}

	/// <summary>
	/// Ends a quick-mode match. MaxWight is saved before gameOver resets it. A custom room jumps
	/// straight to its death panel with isDeath false. Otherwise Win or NotWin (from remaining
	/// lives, real player only) and then FlashOver are queued, and the first is shown at once.
	/// </summary>
	public void EndQRoom (RetEndQRoom endroom)
	{
		EndRoomisRealSelf = isRealSelf;
		ulong endMaxWight = MaxWight;
		gameOver (true);
		AliveTime = endroom.LifeTime;
		HeartCount = (int)endroom.LifeNum;
		UINetData.Instance.FlashResult = endroom;
		FlashOverUIPanel.RewardList = endroom.Reward;
		
		SoundManager.instance.PlayBack (SoundType.None);
		SoundManager.instance.PlayEvent (SoundType.End, true);
		MicPhoneCenter.instance.DegisterMic();

        UINetData.Instance.MaxWight = endMaxWight;
		NetManager.instance.Disconnect (true);

		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		if (endroom.IsCustomRoom) {
			FlashCreateDeathUIPanel.isDeath = false;
			FlashCreateDeathUIPanel.Rank = (uint)endroom.Rank;
			UICenter.instance.ForceChangePanel (UIPanelType.FlashCreateDeath);
		} else {
			if (EndRoomisRealSelf) {
				NBInfo = endroom.NBInfo;
				CurLevelInfo = endroom.slevel;
				if (HeartCount > 0) {
					GameOverQueue.Enqueue (GameResultType.Win); 
				} else {
					GameOverQueue.Enqueue (GameResultType.NotWin); 
				}
			}
			GameOverQueue.Enqueue (GameResultType.FlashOver); 
			GameOverPop ();
		}
	}

	/// <summary>
	/// Always stores the watcher info. A toast is shown only for a named watcher other than the
	/// local account, while the local client is playing and Num is below 6.
	/// </summary>
	public void AddWatcher (RetAddWatcher msg)
	{
		UINetData.Instance.AddWatcher = msg;
		if (msg.Name != null
		    && msg.Name.Length > 0
		    && isRealSelf
		    && msg.Id != LocalDataManager.ID
		    && msg.Num < 6) {
			PopMessageUIItem.Show (LanguageManager.GetLanguage ("256",msg.Name), PopMessageUIItem.PopType.Success);
		}
	}

	
	/// <summary>
	/// Shows or hides the talk icon on one player's balls, except moving food-type objects. Showing
	/// schedules its own hide after 90% of time, so a 2-second clip hides after 1.8 seconds, and
	/// the hide clears the talking player id.
	/// </summary>
	public void ShowBallMic (bool show, ulong playerid, float time = 0)
	{
		foreach (ControlBase c in BallDic.Values) {
			if (c.SelfGO.activeInHierarchy && c.PlayerID == playerid && c.curControlType != ControlType.controlStaticMove) {
				c.ShowMic (show);
			}
		}
		if (show) {
			Loom.QueueOnMainThread (delegate {
                        ShowBallMic (false, playerid);
            }, time * 0.9f);
		} else {
			MicPhoneCenter.instance.TalkingPlayerID = 0;
		}
	}

	/// <summary>
	/// Starts watching the first leaderboard entry that is not the local player, but only if more
	/// than 4 seconds remain. In any other case it leaves the room.
	/// </summary>
	public void WatchFirst ()
	{
		if (TopPlayers.Count > 0 && GetLastTime () > 4) {
			for (int i = 0; i < TopPlayers.Count; i ++) {
				if (TopPlayers [i].id != SelfPlayerID) {
					NetworkUpdater.instance.LoginWatchFriend (TopPlayers [i].id);

					return;
				}
			}
		}
		LeaveRoom ();
	}

	public void JoinFriendGame ()
	{
		NetworkUpdater.instance.LoginWithFriend (SelfPlayerID);
	}


	public void JoinFriendGameOK ()
	{
		SoundManager.instance.PlayBack (SoundType.None);
	}

	/// <summary>
	/// Disconnects and resets fully (endnet true), so player data is dropped along with the balls.
	/// </summary>
	public void OverRoom ()
	{
		NetManager.instance.Disconnect (true);
		MicPhoneCenter.instance.DegisterMic();
		gameOver (true);
		SoundManager.instance.PlayBack (SoundType.None);
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
	}

	public void LeaveRoom ()
	{
		OverRoom ();
		UICenter.instance.ChangePanel (UIPanelType.GameName);
	}

	
	/// <summary>
	/// Pending end-of-match screens, shown one per GameOverPop call in the order they were queued.
	/// </summary>
	Queue<GameResultType> GameOverQueue = new Queue<GameResultType>();

	public bool CheckHaveGameOverPop ()
	{
		return GameOverQueue.Count > 0;
	}

	/// <summary>
	/// Drops everything except the last queued entry, which is Result or FlashOver as EndRoom and
	/// EndQRoom queue them, and shows it.
	/// </summary>
	public void GameOverSkipAll ()
	{
		while (GameOverQueue.Count > 1) {
			GameOverQueue.Dequeue ();
		}
		GameOverPop ();
	}

	/// <summary>
	/// Shows the next queued screen. When the queue is empty and the in-game panel is still active,
	/// it falls back to the final screen for the room type. This covers a match that ended without
	/// queued results.
	/// </summary>
	public void GameOverPop ()
	{
		if (GameOverQueue.Count > 0) {
			GameResultType resultType = GameOverQueue.Dequeue ();
			switch (resultType) {
			case GameResultType.Level:
				LevelUpPanel.Show ((int)CurEndRoom.OldLevel, (int)CurEndRoom.OldScores, (int)CurEndRoom.Level, (int)CurEndRoom.Scores);
				break;
			case GameResultType.Mvp:
				// The MVP count is raised locally before the popup shows it.
				UINetData.Instance.SelfPlayerDetailInfo.MvpNum ++;
				GameResultMvpPop.Show ((int)UINetData.Instance.SelfPlayerDetailInfo.MvpNum);
				break; 
				
			case GameResultType.PlayerLevel:
				GameResultPlayerLevelPop.Show (CurLevelInfo, RewardCaidouCount);
				break;
				
			case GameResultType.Floor:
				GameResultFloorPop.Show (CurEndRoom.LLevel.OldFloor, CurEndRoom.LLevel.Floor);
				break;
				
			case GameResultType.Rank:
				// Rank icon: 1 is best, 3 worst. In Normal rooms ranks 1 to 3 give 1, ranks 4 to
				// 25 give 2 and the rest give 3. In Team rooms rank 1 gives 1 and ranks 2 to 5
				// give 2. Other room types always give 3.
				int smileRes = 3;
				if (curRoomType == RoomType.Normal) {
					if (SelfRank < 4) {
						smileRes = 1;
					} else if (SelfRank < 26) {
						smileRes = 2;
					}
				} else if (curRoomType == RoomType.Team) {
					if (SelfRank < 2) {
						smileRes = 1;
					} else if (SelfRank < 6) {
						smileRes = 2;
					}
				}
				
				GameResultRankPop.Show ((int)SelfRank, curRoomType, smileRes);
				break;
			case GameResultType.Win:
				GameResultWinPop.Show (curRoomType, true);
				break;
			case GameResultType.NotWin:
				GameResultWinPop.Show (curRoomType, false);
				break;
			case GameResultType.Result:
				if (Flowers > 0) {
					Loom.QueueOnMainThread (delegate {
						RewardXiaoHongHuaPanel.Show (Flowers);
					}, 0.5f);
				}
				// The appraise prompt fires once; the flag is cleared as soon as it is scheduled.
				if (HaveAddComment) {
					Loom.QueueOnMainThread (delegate {
						BaseUIPopPanel.DelayOpen (UIPopPanelType.AppraisePopUIPanel);
					}, 0.5f);
					HaveAddComment = false;
				}
				UICenter.instance.ChangePanel (UIPanelType.GameResultRank);
				break;
			case GameResultType.FlashOver:
				if (EndRoomisRealSelf) {
					Loom.QueueOnMainThread (delegate {
						RewardExpPop.Show (CurLevelInfo);
					}, 1);
				}
				UICenter.instance.ChangePanel (UIPanelType.FlashOver);
				break;
			case GameResultType.CorpBattle:
				GameResultCorp.Show ();
				break;
			case GameResultType.CorpReward:
				GameResultCorpReward.Show ();
				break;
			}
		} else {
			if (BaseInGameUIPanel.instance != null && BaseInGameUIPanel.instance.gameObject.activeInHierarchy) {
				switch (curRoomType) {
				case RoomType.Flash:
					if (EndRoomisRealSelf) {
						Loom.QueueOnMainThread (delegate {
							RewardExpPop.Show (CurLevelInfo);
						}, 1);
					}
					UICenter.instance.ChangePanel (UIPanelType.FlashOver);
					break;
				default:
					if (Flowers > 0) {
						Loom.QueueOnMainThread (delegate {
							RewardXiaoHongHuaPanel.Show (Flowers);
						}, 0.5f);
					}
					if (HaveAddComment) {
						Loom.QueueOnMainThread (delegate {
							BaseUIPopPanel.DelayOpen(UIPopPanelType.AppraisePopUIPanel);
						}, 0.5f);
						HaveAddComment = false;
					}
					UICenter.instance.ChangePanel (UIPanelType.GameResultRank);
					break;
				}
			}
		}
	}
	
	//Player Bussiness End 
	
	public void SelfPlayerEvent (PlayerInGameButton.ButtonType button)
	{
		// Needs at least one self ball and 0.06 seconds since the last press. After 10 presses,
		// further presses are dropped until 1 second has passed since sendSkillTime. A press after
		// that starts a new burst. sendSkillTime moves only on that reset, so the window is
		// counted from the burst start.
		if (SelfPlayerBalls.Count > 0 && Time.time - lastSendSkillTime > 0.06) {
			if (curSkillCount >= MaxSkillCount) {
				if ((DateTime.Now - sendSkillTime).TotalSeconds < 1) {
					return;
				} else {
					curSkillCount = 0;
					sendSkillTime = DateTime.Now;
				}
			}
			curSkillCount++;
			switch (button) {
			case PlayerInGameButton.ButtonType.Devide:
				SendDevide (JostickDir);
				break;
			case PlayerInGameButton.ButtonType.Spit:
				SendSpit (JostickDir);
				break;
			}
			lastSendSkillTime = Time.time;
		}
	}

	/// <summary>
	/// Held-spit path: one spit per 0.12 seconds, separate from the burst counter in
	/// SelfPlayerEvent.
	/// </summary>
	public void PlayerSpiting ()
	{
		if (Time.time - lastSendSpiting > 0.12) {
			SendSpit (JostickDir);
			lastSendSpiting = Time.time;
		}
	}

	/// <summary>
	/// One message instance is reused for every send.
	/// </summary>
	private MsgBreak brek = new MsgBreak ();

	private void SendDevide (Vector3 direction)
	{
		NetworkUpdater.instance.MsgBreak (brek);
	}

	private MsgFeed feed = new MsgFeed ();

	private void SendSpit (Vector3 direction)
	{
		NetworkUpdater.instance.MsgFeed (feed);
	}

	private List<ControlBase> destoryslist = new List<ControlBase> ();

	int destorycount = 0;

	/// <summary>
	/// Destroys the GameObjects outright instead of pooling them; the dictionary itself is left for
	/// the caller to clear.
	/// </summary>
	private void Destroys (Dictionary<uint, ControlBase> dic)
	{
		destoryslist.AddRange (dic.Values);
		destorycount = destoryslist.Count;
		while (destorycount-- > 0) {
			GameObject.Destroy (destoryslist [destorycount].SelfGO);
		}
		destoryslist.Clear ();
	}

	/// <summary>
	/// Returns every ball to the pool through DestroyBall, with no eater, so each one is pooled at
	/// once.
	/// </summary>
	private void Deletes (Dictionary<uint, ControlBase> dic)
	{
		destoryslist.AddRange (dic.Values);
		destorycount = destoryslist.Count;
		while (destorycount-- > 0) {
			DestroyBall (destoryslist [destorycount]);
		}
		destoryslist.Clear ();
	}

	GameObject Item = null;
	GameObject go;
	DrawCircle tempDC;

	/// <summary>
	/// Takes a pooled object of the given type unless force is set or the pool is empty. Otherwise
	/// it clones the "BallItem" template, which is loaded once and deactivated so clones start
	/// inactive. The clone starts at zero scale with a DrawCircle and a T attached. The cast
	/// assumes each pool holds only objects created for that type.
	/// </summary>
	public T NewBall<T> (ControlType type, Transform root, bool force = false) where T : ControlBase
	{
		T ure = null;
		if (EatedBallDic.ContainsKey (type) && EatedBallDic [type].Count > 0 && !force) {
			ure = (T)EatedBallDic [type].Dequeue ();
		} else {
			if (Item == null) {
				Item = ResManager.GetResouse<GameObject> ("BallItem");
				Item.SetActive (false);
			}
			go = GameObject.Instantiate (Item) as GameObject;
			tempDC = go.AddComponent<DrawCircle> ();
			go.name = typeof(T).Name;
			go.transform.parent = root;
			go.transform.localScale = Vector3.zero;
			ure = go.AddComponent<T> ();
			ure.curControlType = type;
			ure.SelfDC = tempDC;
			ure.SelfGO = go;
			ure.SelfTF = go.transform;
			tempDC.selfTF = ure.SelfTF;
		}
		return ure;
	}

	/// <summary>
	/// Returns a ball to the pool. A self ball leaves SelfPlayerBalls at once, even if pooling is
	/// delayed, so score and view stop counting it immediately.
	/// </summary>
	public void DestroyBall (ControlBase ball,ControlBase sourse = null)
	{
		if (ball.PlayerID == SelfPlayerID) {
			SelfPlayerBalls.Remove (ball.ID);
		}

		// Pooling step: unregister, park the object far above with zero scale, deactivate it and
		// enqueue it in the type's queue, creating the queue the first time.
		System.Action dosth = delegate {

        	if (BallDic.ContainsKey (ball.ID)) {
				BallDic.Remove (ball.ID);
			}
			ball.SelfTF.localScale = Vector3.zero;
			ball.SelfTF.localPosition = Vector3.up * 1000;
			ball.SelfTF.localRotation = Quaternion.identity;
			ball.SelfGO.SetActive (false);
			if (EatedBallDic.ContainsKey (ball.curControlType)) {
				EatedBallDic [ball.curControlType].Enqueue (ball);
			} else {
				EatedBallDic [ball.curControlType] = new Queue<ControlBase> ();
				EatedBallDic [ball.curControlType].Enqueue (ball);
			}
		};

		// The death animation toward the eater runs only when the eater is active,
		// CameraFollow.Size is below 40, the eater's equipment item is active, and the eaten ball
		// is not a player-type ball. In every other case pooling happens immediately.
		if (sourse != null && sourse.SelfGO.activeInHierarchy && CameraFollow.Size < 40 && sourse.TEquipments != null && sourse.TEquipments.Item.activeInHierarchy && ball.curControlType != ControlType.controlPlayer && ball.curControlType!= ControlType.controlPlayerNpc) {
			ball.StartDeathMove (sourse.SelfTF, dosth);
		} else {
			dosth ();
		}
	}
	
	//AfterBussiness
	
	public uint GetLastTime ()
	{
		uint passT = (uint)(Time.realtimeSinceStartup - SrcRoomTime);
		return (uint)((RoomTime <= passT) ? 0 : RoomTime - passT);
	}
	
	/// <summary>
	/// Before entering a game it records the current panel and popup so they can be returned to,
	/// closes the lobby overlays and sets the frame rate to 60.
	/// </summary>
	public void ReadyGame ()
	{
		Application.targetFrameRate = 60;
		UICenter.instance.BeforeInGamePanel = UICenter.instance.CurUIPanel;
		UICenter.instance.BeforePopInGamePanel = UICenter.instance.CurUIPopPanel;
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		UICenter.instance.ChangePanel (UIPanelType.ReadyGame);
		AccumulationManager.Dispose ();
		BeAddFollowTips.Hide ();
		BeOnlineTips.Hide ();
		ChatPopUIPanel.CloesUI ();
		GameSettingPopPanel.Hide ();
		GameCenterPanel.CloseUI ();
		SoundManager.instance.PlayBack (SoundType.None);
	}

	public void ReadyGameOK ()
	{
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		GameCenterPanel.CloseUI ();
		// EndRoomisRealSelf is fixed here, at game entry, for the result screens. A spectator who
		// finds no self balls goes through Death(null), which only shows a message in that case.
		EndRoomisRealSelf = isRealSelf;
		if (isRealSelf) {
			UICenter.instance.ChangePanel (UIPanelType.PlayerInGame);
		} else {
			UICenter.instance.ChangePanel (UIPanelType.ViewerInGame);
			if (SelfPlayerBalls.Count == 0) {
				Death (null);
			}
		}
		SoundManager.instance.PlayBack (SoundType.Bk);
		CheckEmulator ();
	}

	/// <summary>
	/// The list is emptied at once and replaced when the callback succeeds. On error it stays
	/// empty.
	/// </summary>
	public void HttpGetFriendList ()
	{
		FriendList.Clear ();
		NetworkUpdater.instance.HttpRetFriendsList (OnHttpGetFriendList);
	}

	private void OnHttpGetFriendList (RetFriendIdList list, RetErrorMsg msy)
	{
		if (msy == null) {
			FriendList = list.Players;
		} else {
			Debuger.Log ("OnHttpGetFriendList ERR");
		}
	}

    /// <summary>
    /// 检测是否是模拟器
    /// </summary>
	public void CheckEmulator()
	{
        // The check runs only while IsEmulator is 0; once it is set to 1, later calls do nothing.
        if (LocalDataManager.IsEmulator == 0)
        {
            StartCoroutine(GetAccelerationValue());
        }
	}

    /// <summary>
    /// Distinct accelerometer readings seen so far and the remaining sample budget. Neither is
    /// reset between runs of the coroutine.
    /// </summary>
    List<float> accelerationList = new List<float>();
    int checkAccelerationTime = 30;              //默认检测30次
    /// <summary>
    /// Samples the accelerometer once per second and folds the three axes into one float. More than
    /// five distinct values marks IsEmulator as 1 and stops. When the budget goes below zero, after
    /// 31 samples, with five or fewer distinct values, it reports to the server and sets the flag
    /// only if the reply's RetCode is 0.
    /// </summary>
    IEnumerator GetAccelerationValue()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            float acceleration = (Input.acceleration.x * 10 + 10) * 400 + (Input.acceleration.y * 10 + 10) * 20 + (Input.acceleration.z * 10 + 10);

            if (accelerationList.IndexOf(acceleration) == -1)
            {
                accelerationList.Add(acceleration);
            }

            checkAccelerationTime -= 1;

            if (accelerationList.Count > 5)
            {
                LocalDataManager.IsEmulator = 1;
                yield break;
            }

            if (checkAccelerationTime < 0)
            {
                if (accelerationList.Count <= 5)
                {
                    NetworkUpdater.instance.SetEmulator((err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            LocalDataManager.IsEmulator = 1;
                        }
                    });
                }
                yield break;
            }
        }
    }
}
