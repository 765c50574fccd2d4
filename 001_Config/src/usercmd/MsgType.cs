/*
 * Names the integer message kinds that travel as a protobuf-net enum, with one constant per
 * request or reply kind. Each member carries a ProtoEnumAttribute whose Name and Value repeat the
 * member's own name and number, so the number written on the wire is the same one the code
 * compares against. The numbers are sparse and fall into bands: 1–180, the 200s, 300s, 400s, 500s,
 * 600s, 700s, 1000s and 3000s. One number, 502, is bound to two names.
 */
namespace usercmd
{
	/// <summary>
	/// The contract name matches the type name. No base type is given, so the enum is backed by int
	/// and a MsgType variable can hold any int, but only the listed numbers have names.
	/// default(MsgType) is 0, which no member uses because numbering starts at 1, so an
	/// uninitialised field never reads as Login.
	/// </summary>
	[global::ProtoBuf.ProtoContractAttribute(Name="MsgType")]
	public enum MsgType
	{
		/// <summary>
		/// Protobuf writes an enum as a varint of its number only. Renaming a member leaves the
		/// bytes unchanged, while renumbering one changes them. Numbers from 1 to 127 fit in one
		/// varint byte, so Login goes out as the single byte 0x01. Every attribute Value in this
		/// list equals the constant declared under it.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="Login", Value=1)]
		Login = 1,
		/// <summary>
		/// Enum.Parse(typeof(MsgType), "LeaveMessageAdmin") returns 2. The plain overload matches
		/// names case-sensitively, so "leavemessageadmin" throws unless the ignoreCase overload is
		/// used with true.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="LeaveMessageAdmin", Value=2)]
		LeaveMessageAdmin = 2,
		[global::ProtoBuf.ProtoEnumAttribute(Name="MvpNumRank", Value=3)]
		MvpNumRank = 3,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckAdminPower", Value=4)]
		CheckAdminPower = 4,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReqIntoFRoom", Value=5)]
		ReqIntoFRoom = 5,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReqAuthCode", Value=6)]
		ReqAuthCode = 6,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReqResetPassword", Value=7)]
		ReqResetPassword = 7,
		/// <summary>
		/// Numbers 8 to 11 have no name. Casting 9 to MsgType still succeeds and gives an unnamed
		/// value whose ToString() is "9". Enum.IsDefined(typeof(MsgType), 9) returns false, so that
		/// check is what separates listed numbers from the gaps.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="BatchAddFollow", Value=12)]
		BatchAddFollow = 12,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DetailInfo", Value=13)]
		DetailInfo = 13,
		[global::ProtoBuf.ProtoEnumAttribute(Name="MatchList", Value=14)]
		MatchList = 14,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FillInfo", Value=15)]
		FillInfo = 15,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetIcon", Value=17)]
		SetIcon = 17,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddStar", Value=18)]
		AddStar = 18,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddFollow", Value=19)]
		AddFollow = 19,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UnFollow", Value=20)]
		UnFollow = 20,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FollowList", Value=21)]
		FollowList = 21,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FansList", Value=22)]
		FansList = 22,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BlackList", Value=23)]
		BlackList = 23,
		/// <summary>
		/// 24 is unused, so ErrorMsg follows BlackList with a step of two.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="ErrorMsg", Value=25)]
		ErrorMsg = 25,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetAccount", Value=26)]
		SetAccount = 26,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetPasswd", Value=27)]
		SetPasswd = 27,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RelationStat", Value=28)]
		RelationStat = 28,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetUserSign", Value=29)]
		SetUserSign = 29,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckFollows", Value=30)]
		CheckFollows = 30,
		[global::ProtoBuf.ProtoEnumAttribute(Name="EatNumRank", Value=31)]
		EatNumRank = 31,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FansNumRank", Value=32)]
		FansNumRank = 32,
		[global::ProtoBuf.ProtoEnumAttribute(Name="StarsNumRank", Value=33)]
		StarsNumRank = 33,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FriendIdList", Value=34)]
		FriendIdList = 34,
		/// <summary>
		/// 35 to 38 are unnamed, as are 40 and 41 before CheckTeam and 43 to 47 before AuthCode.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="TeamAddr", Value=39)]
		TeamAddr = 39,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckTeam", Value=42)]
		CheckTeam = 42,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AuthCode", Value=48)]
		AuthCode = 48,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BindTel", Value=49)]
		BindTel = 49,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FindEMoney", Value=50)]
		FindEMoney = 50,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GLevelRank", Value=51)]
		GLevelRank = 51,
		[global::ProtoBuf.ProtoEnumAttribute(Name="HonorList", Value=52)]
		HonorList = 52,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BuyWidget", Value=53)]
		BuyWidget = 53,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UseWidget", Value=54)]
		UseWidget = 54,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UnloadWidget", Value=55)]
		UnloadWidget = 55,
		/// <summary>
		/// 56 to 59 are unused, and 61 is skipped before UnLockNewBox takes 62.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="WidgetShop", Value=60)]
		WidgetShop = 60,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UnLockNewBox", Value=62)]
		UnLockNewBox = 62,
		/// <summary>
		/// 63 to 65 are unused; QuickTicket starts an unbroken run from 66 to 71.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="QuickTicket", Value=66)]
		QuickTicket = 66,
		[global::ProtoBuf.ProtoEnumAttribute(Name="TicketList", Value=67)]
		TicketList = 67,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BuyTicket", Value=68)]
		BuyTicket = 68,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetIconBox", Value=69)]
		SetIconBox = 69,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ComposeImage", Value=70)]
		ComposeImage = 70,
		[global::ProtoBuf.ProtoEnumAttribute(Name="OpenBox", Value=71)]
		OpenBox = 71,
		/// <summary>
		/// 72 has no name; FriendList at 73 is a different number from FriendIdList at 34.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="FriendList", Value=73)]
		FriendList = 73,
		/// <summary>
		/// 74 to 76 are unused. From AddLove the numbers run without a gap from 77 up to DelBanList
		/// at 103.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddLove", Value=77)]
		AddLove = 77,
		[global::ProtoBuf.ProtoEnumAttribute(Name="LeaveMessageLimit", Value=78)]
		LeaveMessageLimit = 78,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddAudience", Value=79)]
		AddAudience = 79,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetLoveList", Value=80)]
		GetLoveList = 80,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetPhotoList", Value=81)]
		GetPhotoList = 81,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ShowPhoto", Value=82)]
		ShowPhoto = 82,
		[global::ProtoBuf.ProtoEnumAttribute(Name="Praise", Value=83)]
		Praise = 83,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelPraise", Value=84)]
		DelPraise = 84,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelPhoto", Value=85)]
		DelPhoto = 85,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RecentMessages", Value=86)]
		RecentMessages = 86,
		[global::ProtoBuf.ProtoEnumAttribute(Name="LeaveMessage", Value=87)]
		LeaveMessage = 87,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReplyMessage", Value=88)]
		ReplyMessage = 88,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelMessage", Value=89)]
		DelMessage = 89,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddMsgStar", Value=90)]
		AddMsgStar = 90,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelMsgStar", Value=91)]
		DelMsgStar = 91,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetUserPhotoSort", Value=92)]
		SetUserPhotoSort = 92,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetNewMessages", Value=93)]
		GetNewMessages = 93,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetTopMessages", Value=94)]
		GetTopMessages = 94,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckMessages", Value=95)]
		CheckMessages = 95,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetEmulator", Value=96)]
		SetEmulator = 96,
		[global::ProtoBuf.ProtoEnumAttribute(Name="LoveNumRank", Value=97)]
		LoveNumRank = 97,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckSeason", Value=98)]
		CheckSeason = 98,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RelationList", Value=99)]
		RelationList = 99,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddReport", Value=100)]
		AddReport = 100,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddBanList", Value=101)]
		AddBanList = 101,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetBanList", Value=102)]
		GetBanList = 102,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelBanList", Value=103)]
		DelBanList = 103,
		/// <summary>
		/// 104 and 105 are unnamed; 106 to 109 follow, then 110 is skipped before IsReport.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetSnsUserInfo", Value=106)]
		GetSnsUserInfo = 106,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetFriendExpList", Value=107)]
		GetFriendExpList = 107,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckLoveList", Value=108)]
		CheckLoveList = 108,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddRemark", Value=109)]
		AddRemark = 109,
		[global::ProtoBuf.ProtoEnumAttribute(Name="IsReport", Value=111)]
		IsReport = 111,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RemarkList", Value=112)]
		RemarkList = 112,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetReportMsg", Value=113)]
		GetReportMsg = 113,
		[global::ProtoBuf.ProtoEnumAttribute(Name="LevelTotalNum", Value=114)]
		LevelTotalNum = 114,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FlowersRank", Value=115)]
		FlowersRank = 115,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddComments", Value=116)]
		AddComments = 116,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckConnect", Value=117)]
		CheckConnect = 117,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AuthCodeNew", Value=118)]
		AuthCodeNew = 118,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ResetAccount", Value=119)]
		ResetAccount = 119,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CanResetAccount", Value=120)]
		CanResetAccount = 120,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetWeekLoveInfo", Value=121)]
		GetWeekLoveInfo = 121,
		[global::ProtoBuf.ProtoEnumAttribute(Name="EMoneyState", Value=122)]
		EMoneyState = 122,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetSoundId", Value=123)]
		SetSoundId = 123,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetPeriodLovelist", Value=124)]
		GetPeriodLovelist = 124,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RoomMatchList", Value=125)]
		RoomMatchList = 125,
		/// <summary>
		/// 126 to 129 are unused. This is the first number above 127, so from here on the varint
		/// needs two bytes. 130 is written as 0x82 0x01: the low seven bits (2) with the
		/// continuation bit set, then the remaining 1.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddFriendGroup", Value=130)]
		AddFriendGroup = 130,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelFriendGroup", Value=131)]
		DelFriendGroup = 131,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ChangeFriendGroup", Value=132)]
		ChangeFriendGroup = 132,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RenameFriendGroup", Value=133)]
		RenameFriendGroup = 133,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetAllFriendGroup", Value=134)]
		GetAllFriendGroup = 134,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetGroupFriends", Value=135)]
		GetGroupFriends = 135,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FriendGroupSort", Value=136)]
		FriendGroupSort = 136,
		[global::ProtoBuf.ProtoEnumAttribute(Name="PreTeamMemList", Value=137)]
		PreTeamMemList = 137,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UserBaseInfo", Value=138)]
		UserBaseInfo = 138,
		[global::ProtoBuf.ProtoEnumAttribute(Name="NewBoxList", Value=139)]
		NewBoxList = 139,
		[global::ProtoBuf.ProtoEnumAttribute(Name="OpenNewBox", Value=140)]
		OpenNewBox = 140,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ClrNewBoxCd", Value=141)]
		ClrNewBoxCd = 141,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RecvNewBox", Value=142)]
		RecvNewBox = 142,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetTatinBox", Value=143)]
		GetTatinBox = 143,
		[global::ProtoBuf.ProtoEnumAttribute(Name="TeamBoxInfo", Value=144)]
		TeamBoxInfo = 144,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetFlowerReward", Value=145)]
		GetFlowerReward = 145,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BlackShopList", Value=146)]
		BlackShopList = 146,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BuyStoneBox", Value=147)]
		BuyStoneBox = 147,
		[global::ProtoBuf.ProtoEnumAttribute(Name="OpenZhenBox", Value=148)]
		OpenZhenBox = 148,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetUserSumInfo", Value=149)]
		GetUserSumInfo = 149,
		/// <summary>
		/// From 130 the numbers stay unbroken up to WatchGetAnchorList at 168, so this run of tel,
		/// account and password kinds has no spare numbers inside it.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskTel", Value=150)]
		AskTel = 150,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskChangeTel", Value=151)]
		AskChangeTel = 151,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ChangeTelFirstCode", Value=152)]
		ChangeTelFirstCode = 152,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskSecondCode", Value=153)]
		AskSecondCode = 153,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ChangeTelSecondCode", Value=154)]
		ChangeTelSecondCode = 154,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckBindTel", Value=155)]
		CheckBindTel = 155,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskChangeAccount", Value=156)]
		AskChangeAccount = 156,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ChangeAccount", Value=157)]
		ChangeAccount = 157,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskTelCode", Value=158)]
		AskTelCode = 158,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SubmitTelCode", Value=159)]
		SubmitTelCode = 159,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckAccount", Value=160)]
		CheckAccount = 160,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskBindCode", Value=161)]
		AskBindCode = 161,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ChangePasswd", Value=162)]
		ChangePasswd = 162,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BanVoice", Value=163)]
		BanVoice = 163,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UnBanVoice", Value=164)]
		UnBanVoice = 164,
		[global::ProtoBuf.ProtoEnumAttribute(Name="WatchGetPlayerList", Value=165)]
		WatchGetPlayerList = 165,
		[global::ProtoBuf.ProtoEnumAttribute(Name="WatchGetCorpList", Value=166)]
		WatchGetCorpList = 166,
		[global::ProtoBuf.ProtoEnumAttribute(Name="WatchGetHotPlayers", Value=167)]
		WatchGetHotPlayers = 167,
		[global::ProtoBuf.ProtoEnumAttribute(Name="WatchGetAnchorList", Value=168)]
		WatchGetAnchorList = 168,
		/// <summary>
		/// 169 and 170 are unused; the run resumes here and ends at NewMsgRepliesFlag, 180.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskChangePwdCode", Value=171)]
		AskChangePwdCode = 171,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SubmitNewPwd", Value=172)]
		SubmitNewPwd = 172,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckChangePwdCode", Value=173)]
		CheckChangePwdCode = 173,
		[global::ProtoBuf.ProtoEnumAttribute(Name="MedalRankList", Value=174)]
		MedalRankList = 174,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SubscribeDynamic", Value=175)]
		SubscribeDynamic = 175,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetSubscribeList", Value=176)]
		GetSubscribeList = 176,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckSubRelation", Value=177)]
		CheckSubRelation = 177,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetGamePond", Value=178)]
		GetGamePond = 178,
		[global::ProtoBuf.ProtoEnumAttribute(Name="MyMessageReplies", Value=179)]
		MyMessageReplies = 179,
		[global::ProtoBuf.ProtoEnumAttribute(Name="NewMsgRepliesFlag", Value=180)]
		NewMsgRepliesFlag = 180,
		/// <summary>
		/// 181 to 199 go unused. The 200 band holds only four numbers, 200 to 203.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="Gift", Value=200)]
		Gift = 200,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GiftList", Value=201)]
		GiftList = 201,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GiftSum", Value=202)]
		GiftSum = 202,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GiftMushroomList", Value=203)]
		GiftMushroomList = 203,
		/// <summary>
		/// The 300 band starts at 301, not 300, and its first run ends at 305.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckRedEnvelope", Value=301)]
		CheckRedEnvelope = 301,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RedEnvelopeList", Value=302)]
		RedEnvelopeList = 302,
		[global::ProtoBuf.ProtoEnumAttribute(Name="OpenRedEnvelope", Value=303)]
		OpenRedEnvelope = 303,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetRedEnvelope", Value=304)]
		GetRedEnvelope = 304,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SendRedEnvelope", Value=305)]
		SendRedEnvelope = 305,
		/// <summary>
		/// 306 to 319 are unnamed; this second run covers 320 to 323.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="RecallList", Value=320)]
		RecallList = 320,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RecallReward", Value=321)]
		RecallReward = 321,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SetRecallUser", Value=322)]
		SetRecallUser = 322,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ViewRecallList", Value=323)]
		ViewRecallList = 323,
		/// <summary>
		/// The 400 band holds 400 to 404 and nothing else.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="WeixinReward", Value=400)]
		WeixinReward = 400,
		[global::ProtoBuf.ProtoEnumAttribute(Name="TryBindEmail", Value=401)]
		TryBindEmail = 401,
		[global::ProtoBuf.ProtoEnumAttribute(Name="BindEmail", Value=402)]
		BindEmail = 402,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RewardCheck", Value=403)]
		RewardCheck = 403,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RewardOpenCheck", Value=404)]
		RewardOpenCheck = 404,
		/// <summary>
		/// Members from here fill 500 to 554, with 532 and 548 to 550 left out. JoinCorp, two
		/// entries down, shares its number with AddBanUser at the end of the list.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="CreateCorp", Value=500)]
		CreateCorp = 500,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SignCreateCorp", Value=501)]
		SignCreateCorp = 501,
		/// <summary>
		/// 502 is also AddBanUser's number. MsgType.JoinCorp == MsgType.AddBanUser is true. A
		/// switch on MsgType cannot hold case labels for both, because they are the same constant.
		/// Turning 502 back into text yields one of the two names, and the language does not fix
		/// which. A received 502 alone does not tell which of the two was meant, so only the
		/// context it arrives in can separate them.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="JoinCorp", Value=502)]
		JoinCorp = 502,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ExitCorp", Value=503)]
		ExitCorp = 503,
		[global::ProtoBuf.ProtoEnumAttribute(Name="KickCorpMembers", Value=504)]
		KickCorpMembers = 504,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpInviteRight", Value=505)]
		CorpInviteRight = 505,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DelSignCreateCorp", Value=506)]
		DelSignCreateCorp = 506,
		[global::ProtoBuf.ProtoEnumAttribute(Name="InviteCreateCorp", Value=507)]
		InviteCreateCorp = 507,
		[global::ProtoBuf.ProtoEnumAttribute(Name="InviteJoinCorp", Value=508)]
		InviteJoinCorp = 508,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpInfo", Value=509)]
		GetCorpInfo = 509,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CreateCorpGetFollow", Value=510)]
		CreateCorpGetFollow = 510,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetFollowListJoineCorp", Value=511)]
		GetFollowListJoineCorp = 511,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddCorpMemberUpCnt", Value=512)]
		AddCorpMemberUpCnt = 512,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpMembersList", Value=513)]
		GetCorpMembersList = 513,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpInviting", Value=514)]
		GetCorpInviting = 514,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UpdateCorpDesc", Value=515)]
		UpdateCorpDesc = 515,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UpdateLogo", Value=516)]
		UpdateLogo = 516,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckCorpName", Value=517)]
		CheckCorpName = 517,
		[global::ProtoBuf.ProtoEnumAttribute(Name="KickCorpMembersAgree", Value=518)]
		KickCorpMembersAgree = 518,
		[global::ProtoBuf.ProtoEnumAttribute(Name="KickCorpMemVote", Value=519)]
		KickCorpMemVote = 519,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FansCorp", Value=520)]
		FansCorp = 520,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UnFansCorp", Value=521)]
		UnFansCorp = 521,
		[global::ProtoBuf.ProtoEnumAttribute(Name="FansCorpList", Value=522)]
		FansCorpList = 522,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpRecommend", Value=523)]
		CorpRecommend = 523,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpHistory", Value=524)]
		CorpHistory = 524,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpHonorList", Value=525)]
		CorpHonorList = 525,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpCupRank", Value=526)]
		CorpCupRank = 526,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpFansRank", Value=527)]
		CorpFansRank = 527,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpCups", Value=528)]
		GetCorpCups = 528,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpHonor", Value=529)]
		GetCorpHonor = 529,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpRoutine", Value=530)]
		GetCorpRoutine = 530,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpRoutineNum", Value=531)]
		GetCorpRoutineNum = 531,
		/// <summary>
		/// 532 is skipped, so GetCorpRoutineNum at 531 is followed directly by 533.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpLogs", Value=533)]
		GetCorpLogs = 533,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ChangeCorpLeader", Value=534)]
		ChangeCorpLeader = 534,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AgreeChangeLeader", Value=535)]
		AgreeChangeLeader = 535,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RoutineReply", Value=536)]
		RoutineReply = 536,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CheckCorpWeekReward", Value=537)]
		CheckCorpWeekReward = 537,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetCorpWeekReward", Value=538)]
		GetCorpWeekReward = 538,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetUserCorpInfo", Value=539)]
		GetUserCorpInfo = 539,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetUserCorpTips", Value=540)]
		GetUserCorpTips = 540,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpFansList", Value=541)]
		CorpFansList = 541,
		[global::ProtoBuf.ProtoEnumAttribute(Name="CorpSearch", Value=542)]
		CorpSearch = 542,
		[global::ProtoBuf.ProtoEnumAttribute(Name="DistributeRewardBox", Value=543)]
		DistributeRewardBox = 543,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskJoinCorp", Value=544)]
		AskJoinCorp = 544,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AgreeAskJoinCorp", Value=545)]
		AgreeAskJoinCorp = 545,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetAskJoinCorpList", Value=546)]
		GetAskJoinCorpList = 546,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AskJoinCorpNum", Value=547)]
		AskJoinCorpNum = 547,
		/// <summary>
		/// 548 to 550 are unused; this last run of the 500 band covers 551 to 554.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetForceFollow", Value=551)]
		GetForceFollow = 551,
		[global::ProtoBuf.ProtoEnumAttribute(Name="InterestList", Value=552)]
		InterestList = 552,
		[global::ProtoBuf.ProtoEnumAttribute(Name="SnsDataSet", Value=553)]
		SnsDataSet = 553,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetNoticeAward", Value=554)]
		GetNoticeAward = 554,
		/// <summary>
		/// The 600 band has only two numbers, 600 and 601.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="LadderInfo", Value=600)]
		LadderInfo = 600,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UseGuardBar", Value=601)]
		UseGuardBar = 601,
		/// <summary>
		/// 700 itself is unnamed. The 700 band is split into three runs: 701–703, 750–753 and
		/// 760–761.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReqOpenVip", Value=701)]
		ReqOpenVip = 701,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReqVipInfo", Value=702)]
		ReqVipInfo = 702,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RecvVipBox", Value=703)]
		RecvVipBox = 703,
		/// <summary>
		/// 704 to 749 are unused; the sign-in run takes 750 to 753.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetSignin", Value=750)]
		GetSignin = 750,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddSignin", Value=751)]
		AddSignin = 751,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RecvSReward", Value=752)]
		RecvSReward = 752,
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddSignins", Value=753)]
		AddSignins = 753,
		/// <summary>
		/// 754 to 759 are unused; this run has only 760 and 761.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="BuyEMoneyInfo", Value=760)]
		BuyEMoneyInfo = 760,
		[global::ProtoBuf.ProtoEnumAttribute(Name="ReqBuyEMoney", Value=761)]
		ReqBuyEMoney = 761,
		/// <summary>
		/// The 1000 band splits into runs that start on multiples of ten: 1000–1004, 1010–1012 and
		/// 1020–1023. The numbers between the runs have no name.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="UpdateLocation", Value=1000)]
		UpdateLocation = 1000,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetUsersNearby", Value=1001)]
		GetUsersNearby = 1001,
		[global::ProtoBuf.ProtoEnumAttribute(Name="UpdateLocalDesc", Value=1002)]
		UpdateLocalDesc = 1002,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetNearUser", Value=1003)]
		GetNearUser = 1003,
		[global::ProtoBuf.ProtoEnumAttribute(Name="GetNearRoom", Value=1004)]
		GetNearRoom = 1004,
		/// <summary>
		/// 1005 to 1009 are skipped; YaoOpen starts the second run at 1010.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="YaoOpen", Value=1010)]
		YaoOpen = 1010,
		[global::ProtoBuf.ProtoEnumAttribute(Name="YaoGetUser", Value=1011)]
		YaoGetUser = 1011,
		[global::ProtoBuf.ProtoEnumAttribute(Name="YaoUpdateTime", Value=1012)]
		YaoUpdateTime = 1012,
		/// <summary>
		/// 1013 to 1019 are skipped; RadarOpen starts the third run at 1020.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="RadarOpen", Value=1020)]
		RadarOpen = 1020,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RadarGetUser", Value=1021)]
		RadarGetUser = 1021,
		[global::ProtoBuf.ProtoEnumAttribute(Name="RadarClosed", Value=1022)]
		RadarClosed = 1022,
		/// <summary>
		/// FFJoinGame takes 1023, the number right after RadarClosed, inside the run that begins at
		/// RadarOpen.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="FFJoinGame", Value=1023)]
		FFJoinGame = 1023,
		/// <summary>
		/// The highest band starts here after 1024 to 2999 go unused. Its largest number, 3004,
		/// still needs only two varint bytes, 0xBC 0x17. 3004 mod 128 is 60, written with the
		/// continuation bit as 60 + 128 = 0xBC, and 3004 / 128 is 23 = 0x17. Every number listed is
		/// below 16384, so none takes more than two bytes.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="PbeRight", Value=3000)]
		PbeRight = 3000,
		[global::ProtoBuf.ProtoEnumAttribute(Name="PbeSureyAnswer", Value=3001)]
		PbeSureyAnswer = 3001,
		[global::ProtoBuf.ProtoEnumAttribute(Name="PbeRightReject", Value=3002)]
		PbeRightReject = 3002,
		[global::ProtoBuf.ProtoEnumAttribute(Name="PbeRightCode", Value=3003)]
		PbeRightCode = 3003,
		[global::ProtoBuf.ProtoEnumAttribute(Name="PbeAdvice", Value=3004)]
		PbeAdvice = 3004,
		/// <summary>
		/// This member is declared last, but it is numerically equal to JoinCorp. Parsing the text
		/// "AddBanUser" gives the same value as parsing "JoinCorp", and Enum.GetNames returns both
		/// names. MsgType.AddBanList in this enum is 101, a different number from this one.
		/// </summary>
		[global::ProtoBuf.ProtoEnumAttribute(Name="AddBanUser", Value=502)]
		AddBanUser = 502 // sent on the room channel: the number of MsgTypeCmd.AddBanList
	}

}
