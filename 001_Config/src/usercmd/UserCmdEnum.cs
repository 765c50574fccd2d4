/*
 * Defines the numeric command codes that the game and its servers exchange, as protobuf-net enums
 * grouped into four separate code spaces: general in-game messages, payment, system notices and
 * team or room or battle management. Each ProtoContract and ProtoEnum attribute gives the schema
 * name and wire value, and every ProtoEnum Value repeats the C# constant. Changing one without the
 * other would make the schema disagree with the compiled enum. Since these integers travel on the
 * wire, renumbering an existing member breaks compatibility with any peer built against the old
 * values.
 */
using ProtoBuf;

namespace usercmd
{
    /// <summary>
    /// Covers the in-game message codes. The values are sparse, with jumps such as 12 to 16 or 79
    /// to 500. A lookup keyed by these values has to handle gaps, and cannot treat them as a dense
    /// 0-based array index.
    /// </summary>
    [ProtoContract(Name = "MsgTypeCmd")]
    public enum MsgTypeCmd
    {
        /// <summary>
        /// MsgTypeCmd has no member with value 0, so default(MsgTypeCmd) matches no named member
        /// and prints as the bare number 0.
        /// </summary>
        [ProtoEnum(Name = "Login", Value = 1)]
        Login = 1,
        [ProtoEnum(Name = "Top", Value = 2)]
        Top = 2,
        [ProtoEnum(Name = "AddPlayer", Value = 3)]
        AddPlayer = 3,
        [ProtoEnum(Name = "RemovePlayer", Value = 4)]
        RemovePlayer = 4,
        [ProtoEnum(Name = "Scene", Value = 5)]
        Scene = 5,
        [ProtoEnum(Name = "Move", Value = 6)]
        Move = 6,
        [ProtoEnum(Name = "Break", Value = 7)]
        Break = 7,
        [ProtoEnum(Name = "Feed", Value = 8)]
        Feed = 8,
        [ProtoEnum(Name = "ReLife", Value = 9)]
        ReLife = 9,
        [ProtoEnum(Name = "Death", Value = 10)]
        Death = 10,
        [ProtoEnum(Name = "EndRoom", Value = 11)]
        EndRoom = 11,
        [ProtoEnum(Name = "Rename", Value = 12)]
        Rename = 12,
        /// <summary>
        /// The value here is 16, not 13. Codes 13 to 15 are unassigned in this enum, so a received
        /// 13 parses as an unnamed MsgTypeCmd value rather than failing.
        /// </summary>
        [ProtoEnum(Name = "HeartBeat", Value = 16)]
        HeartBeat = 16,
        [ProtoEnum(Name = "ErrorMsg", Value = 25)]
        ErrorMsg = 25,
        [ProtoEnum(Name = "BeWatched", Value = 35)]
        BeWatched = 35,
        [ProtoEnum(Name = "VoiceInfo", Value = 36)]
        VoiceInfo = 36,
        [ProtoEnum(Name = "ToSpeak", Value = 37)]
        ToSpeak = 37,
        [ProtoEnum(Name = "SpeakUser", Value = 38)]
        SpeakUser = 38,
        [ProtoEnum(Name = "TeamRankList", Value = 40)]
        TeamRankList = 40,
        [ProtoEnum(Name = "TeamMemPos", Value = 41)]
        TeamMemPos = 41,
        /// <summary>
        /// This entry jumps from 41 to 63, the same kind of sparse numbering seen after Rename.
        /// Adding a new code into an unused gap is possible, but it must not reuse a value that is
        /// already defined.
        /// </summary>
        [ProtoEnum(Name = "QuickRankList", Value = 63)]
        QuickRankList = 63,
        [ProtoEnum(Name = "QuickDeath", Value = 64)]
        QuickDeath = 64,
        [ProtoEnum(Name = "EndQRoom", Value = 65)]
        EndQRoom = 65,
        [ProtoEnum(Name = "PlayerState", Value = 72)]
        PlayerState = 72,
        [ProtoEnum(Name = "AddComment", Value = 73)]
        AddComment = 73,
        [ProtoEnum(Name = "AddWatcher", Value = 74)]
        AddWatcher = 74,
        [ProtoEnum(Name = "BeJoined", Value = 75)]
        BeJoined = 75,
        [ProtoEnum(Name = "UpdateWatcherNum", Value = 76)]
        UpdateWatcherNum = 76,
        [ProtoEnum(Name = "OpenBoxTTL", Value = 77)]
        OpenBoxTTL = 77,
        [ProtoEnum(Name = "BoxGood", Value = 78)]
        BoxGood = 78,
        [ProtoEnum(Name = "AccBanned", Value = 79)]
        AccBanned = 79,
        /// <summary>
        /// This begins the 500-range codes, which continue without gaps up to 507.
        /// </summary>
        [ProtoEnum(Name = "SendBarrage", Value = 500)]
        SendBarrage = 500,
        [ProtoEnum(Name = "WatcherOffLine", Value = 501)]
        WatcherOffLine = 501,
        [ProtoEnum(Name = "AddBanList", Value = 502)]
        AddBanList = 502,
        [ProtoEnum(Name = "NewSendBarrage", Value = 503)]
        NewSendBarrage = 503,
        [ProtoEnum(Name = "PlayerAnchor", Value = 504)]
        PlayerAnchor = 504,
        [ProtoEnum(Name = "PlayerUnAnchor", Value = 505)]
        PlayerUnAnchor = 505,
        [ProtoEnum(Name = "WatcherOnLine", Value = 506)]
        WatcherOnLine = 506,
        [ProtoEnum(Name = "GetPlayerList", Value = 507)]
        GetPlayerList = 507,
        /// <summary>
        /// This begins the 1000-range codes, 1000 to 1002, which follow the 500 range.
        /// </summary>
        [ProtoEnum(Name = "GiftToAnchor", Value = 1000)]
        GiftToAnchor = 1000,
        [ProtoEnum(Name = "GiveGift", Value = 1001)]
        GiveGift = 1001,
        [ProtoEnum(Name = "InnerOpenBox", Value = 1002)]
        InnerOpenBox = 1002,
    }

    /// <summary>
    /// PayCmd starts at 2 and has no member for 0 or 1. default(PayCmd) therefore matches no named
    /// member.
    /// </summary>
    [ProtoContract(Name = "PayCmd")]
    public enum PayCmd
    {
        [ProtoEnum(Name = "GetOrder", Value = 2)]
        GetOrder = 2,
        [ProtoEnum(Name = "IOSPayResult", Value = 3)]
        IOSPayResult = 3,
        [ProtoEnum(Name = "GetResult", Value = 4)]
        GetResult = 4,
    }

    /// <summary>
    /// SystemMsgType is the only enum here with a zero member. Its values run without gaps from 0
    /// to 7.
    /// </summary>
    [ProtoContract(Name = "SystemMsgType")]
    public enum SystemMsgType
    {
        /// <summary>
        /// SMNone is 0, so an unset or default(SystemMsgType) value reads as this member.
        /// </summary>
        [ProtoEnum(Name = "SMNone", Value = 0)]
        SMNone = 0,
        [ProtoEnum(Name = "SMKilled", Value = 1)]
        SMKilled = 1,
        [ProtoEnum(Name = "SMEat", Value = 2)]
        SMEat = 2,
        [ProtoEnum(Name = "SMEat1", Value = 3)]
        SMEat1 = 3,
        [ProtoEnum(Name = "SMBreak", Value = 4)]
        SMBreak = 4,
        [ProtoEnum(Name = "SMFirst", Value = 5)]
        SMFirst = 5,
        [ProtoEnum(Name = "SMInTop", Value = 6)]
        SMInTop = 6,
        [ProtoEnum(Name = "SMBeBreak", Value = 7)]
        SMBeBreak = 7,
    }

    /// <summary>
    /// TeamCmd is its own numbering space. Names it shares with MsgTypeCmd carry different values
    /// here, for example GiveGift is 47 here and 1001 there. The enclosing message type decides
    /// which enum a raw number belongs to.
    /// </summary>
    [ProtoContract(Name = "TeamCmd")]
    public enum TeamCmd
    {
        /// <summary>
        /// Login is 1 in both MsgTypeCmd and TeamCmd. The values match only by coincidence of
        /// assignment, and the two members are distinct types that do not convert into each other.
        /// </summary>
        [ProtoEnum(Name = "Login", Value = 1)]
        Login = 1,
        [ProtoEnum(Name = "FriendList", Value = 2)]
        FriendList = 2,
        [ProtoEnum(Name = "TeamInvite", Value = 3)]
        TeamInvite = 3,
        [ProtoEnum(Name = "DoInvite", Value = 4)]
        DoInvite = 4,
        [ProtoEnum(Name = "InviteList", Value = 5)]
        InviteList = 5,
        [ProtoEnum(Name = "StartGame", Value = 6)]
        StartGame = 6,
        [ProtoEnum(Name = "ChangeName", Value = 7)]
        ChangeName = 7,
        [ProtoEnum(Name = "DissTeam", Value = 8)]
        DissTeam = 8,
        [ProtoEnum(Name = "ErrorCmd", Value = 9)]
        ErrorCmd = 9,
        /// <summary>
        /// HeartBeat is 10 in this enum but 16 in MsgTypeCmd. Code that decodes a number with the
        /// wrong enum would pick a different member.
        /// </summary>
        [ProtoEnum(Name = "HeartBeat", Value = 10)]
        HeartBeat = 10,
        [ProtoEnum(Name = "JoinTeam", Value = 11)]
        JoinTeam = 11,
        [ProtoEnum(Name = "SendNotice", Value = 12)]
        SendNotice = 12,
        [ProtoEnum(Name = "PushMsgCmd", Value = 13)]
        PushMsgCmd = 13,
        [ProtoEnum(Name = "CreateTeam", Value = 14)]
        CreateTeam = 14,
        [ProtoEnum(Name = "NewbieList", Value = 15)]
        NewbieList = 15,
        [ProtoEnum(Name = "CreateRoom", Value = 16)]
        CreateRoom = 16,
        [ProtoEnum(Name = "SetRoomData", Value = 17)]
        SetRoomData = 17,
        [ProtoEnum(Name = "RoomTeamList", Value = 18)]
        RoomTeamList = 18,
        [ProtoEnum(Name = "RoomInvite", Value = 19)]
        RoomInvite = 19,
        [ProtoEnum(Name = "DoRoomInvite", Value = 20)]
        DoRoomInvite = 20,
        [ProtoEnum(Name = "DissRoom", Value = 21)]
        DissRoom = 21,
        [ProtoEnum(Name = "RChgName", Value = 22)]
        RChgName = 22,
        [ProtoEnum(Name = "IntoRoom", Value = 23)]
        IntoRoom = 23,
        [ProtoEnum(Name = "ExitRoom", Value = 24)]
        ExitRoom = 24,
        [ProtoEnum(Name = "ChangeTeam", Value = 25)]
        ChangeTeam = 25,
        [ProtoEnum(Name = "SetTeamName", Value = 26)]
        SetTeamName = 26,
        [ProtoEnum(Name = "StartRGame", Value = 27)]
        StartRGame = 27,
        [ProtoEnum(Name = "CorpRoutine", Value = 28)]
        CorpRoutine = 28,
        [ProtoEnum(Name = "TReConnect", Value = 29)]
        TReConnect = 29,
        [ProtoEnum(Name = "JoinTRoom", Value = 30)]
        JoinTRoom = 30,
        /// <summary>
        /// After JoinTRoom, which is 30, numbering skips to 40. It then leaves further holes at 41,
        /// 42 and 44.
        /// </summary>
        [ProtoEnum(Name = "TKickUser", Value = 40)]
        TKickUser = 40,
        [ProtoEnum(Name = "SetTMemPriv", Value = 43)]
        SetTMemPriv = 43,
        [ProtoEnum(Name = "RandomUserNum", Value = 45)]
        RandomUserNum = 45,
        [ProtoEnum(Name = "TeamKickUser", Value = 46)]
        TeamKickUser = 46,
        [ProtoEnum(Name = "GiveGift", Value = 47)]
        GiveGift = 47,
        [ProtoEnum(Name = "StopNotice", Value = 48)]
        StopNotice = 48,
        /// <summary>
        /// This begins the 200-range codes, which continue without gaps up to 207.
        /// </summary>
        [ProtoEnum(Name = "CreateBattle", Value = 200)]
        CreateBattle = 200,
        [ProtoEnum(Name = "BattleMemList", Value = 201)]
        BattleMemList = 201,
        [ProtoEnum(Name = "BattleInvite", Value = 202)]
        BattleInvite = 202,
        [ProtoEnum(Name = "DoBattleInvite", Value = 203)]
        DoBattleInvite = 203,
        [ProtoEnum(Name = "BChgName", Value = 204)]
        BChgName = 204,
        [ProtoEnum(Name = "DissBattle", Value = 205)]
        DissBattle = 205,
        [ProtoEnum(Name = "StartBGame", Value = 206)]
        StartBGame = 206,
        [ProtoEnum(Name = "BReConnect", Value = 207)]
        BReConnect = 207,
    }
}
