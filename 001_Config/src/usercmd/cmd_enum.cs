// Enumerations of the protocol (values carried in message members).
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
/// <summary>
/// Declared outside the usercmd namespace, so it is a separate type from usercmd.CorpMemberType
/// even though both have a single member, Leader, at 0. Converting a value from one to the other
/// needs an explicit cast.
/// </summary>
[ProtoContract(Name = @"RelationCorpMemberType")]
public enum RelationCorpMemberType
{
    /// <summary>
    /// Only Value goes on the wire, as a varint. Name only labels the member in a generated schema.
    /// Renaming a member therefore leaves existing encoded data readable, while changing a Value
    /// does not.
    /// </summary>
    [ProtoEnum(Name = @"Leader", Value = 0)]
    Leader = 0,
}
namespace usercmd
{
    /// <summary>
    /// Numbering starts at 1, so default(BConnectRoomType) is 0, which names no member. A message
    /// field of this type that was never set holds that unnamed 0.
    /// </summary>
    [ProtoContract(Name = @"BConnectRoomType")]
    public enum BConnectRoomType
    {
        [ProtoEnum(Name = @"BConnectRoomType_BRT_RedTeam", Value = 1)]
        BConnectRoomType_BRT_RedTeam = 1,
        [ProtoEnum(Name = @"BConnectRoomType_BRT_Camp", Value = 2)]
        BConnectRoomType_BRT_Camp = 2,
    }
    /// <summary>
    /// Values run from 1 to 6 with no member at 0, so an unset RetType field reads as the unnamed 0
    /// and Enum.IsDefined returns false for it.
    /// </summary>
    [ProtoContract(Name = @"RetType")]
    public enum RetType
    {
        [ProtoEnum(Name = @"Invided", Value = 1)]
        Invided = 1,
        [ProtoEnum(Name = @"BeTicked", Value = 2)]
        BeTicked = 2,
        [ProtoEnum(Name = @"BeTicked_LeaderTransfer", Value = 3)]
        BeTicked_LeaderTransfer = 3,
        [ProtoEnum(Name = @"BeTiledLeader", Value = 4)]
        BeTiledLeader = 4,
        [ProtoEnum(Name = @"ExitCorp", Value = 5)]
        ExitCorp = 5,
        [ProtoEnum(Name = @"FireCorp", Value = 6)]
        FireCorp = 6,
    }
    /// <summary>
    /// Success is 0, so default(ErrorCode) already reads as Success. A field that was never
    /// assigned cannot be told apart from one set to Success on purpose.
    /// </summary>
    [ProtoContract(Name = @"ErrorCode")]
    public enum ErrorCode
    {
        [ProtoEnum(Name = @"Success", Value = 0)]
        Success = 0,
    }
    [ProtoContract(Name = @"CorpMemberType")]
    public enum CorpMemberType
    {
        [ProtoEnum(Name = @"Leader", Value = 0)]
        Leader = 0,
    }
    /// <summary>
    /// Values run without gaps from 1 to 19. A cast (CorpRoutineSubType)n names a member only for n
    /// in 1 to 19; for example, 20 casts without error but Enum.IsDefined rejects it, as it rejects
    /// 0.
    /// </summary>
    [ProtoContract(Name = @"CorpRoutineSubType")]
    public enum CorpRoutineSubType
    {
        [ProtoEnum(Name = @"ChangeLeader", Value = 1)]
        ChangeLeader = 1,
        [ProtoEnum(Name = @"ChengGong", Value = 2)]
        ChengGong = 2,
        [ProtoEnum(Name = @"ChengZhang", Value = 3)]
        ChengZhang = 3,
        [ProtoEnum(Name = @"ChuangJian", Value = 4)]
        ChuangJian = 4,
        [ProtoEnum(Name = @"DengJi", Value = 5)]
        DengJi = 5,
        [ProtoEnum(Name = @"GongHui", Value = 6)]
        GongHui = 6,
        [ProtoEnum(Name = @"JinRu", Value = 7)]
        JinRu = 7,
        [ProtoEnum(Name = @"JoinCorp", Value = 8)]
        JoinCorp = 8,
        [ProtoEnum(Name = @"KickMem", Value = 9)]
        KickMem = 9,
        [ProtoEnum(Name = @"QuanXian", Value = 10)]
        QuanXian = 10,
        [ProtoEnum(Name = @"ShiBai", Value = 11)]
        ShiBai = 11,
        [ProtoEnum(Name = @"ShiJi", Value = 12)]
        ShiJi = 12,
        [ProtoEnum(Name = @"TuiChu", Value = 13)]
        TuiChu = 13,
        [ProtoEnum(Name = @"TuiHui", Value = 14)]
        TuiHui = 14,
        [ProtoEnum(Name = @"XiuGai", Value = 15)]
        XiuGai = 15,
        [ProtoEnum(Name = @"XiuGai2", Value = 16)]
        XiuGai2 = 16,
        [ProtoEnum(Name = @"ZaiJi", Value = 17)]
        ZaiJi = 17,
        [ProtoEnum(Name = @"ZaiJi2", Value = 18)]
        ZaiJi2 = 18,
        [ProtoEnum(Name = @"ZiGe", Value = 19)]
        ZiGe = 19,
    }
    [ProtoContract(Name = @"CorpRoutineType")]
    public enum CorpRoutineType
    {
        [ProtoEnum(Name = @"Meeting", Value = 1)]
        Meeting = 1,
        [ProtoEnum(Name = @"WarInfo", Value = 2)]
        WarInfo = 2,
    }
    [ProtoContract(Name = @"CorporationStatus")]
    public enum CorporationStatus
    {
        [ProtoEnum(Name = @"COR_MEM", Value = 1)]
        COR_MEM = 1,
    }
    /// <summary>
    /// SINGLE_OFFLINE is 0, so it is also the value of any ENUM_OnlineState that was never set.
    /// </summary>
    [ProtoContract(Name = @"ENUM_OnlineState")]
    public enum ENUM_OnlineState
    {
        [ProtoEnum(Name = @"SINGLE_OFFLINE", Value = 0)]
        SINGLE_OFFLINE = 0,
    }
    [ProtoContract(Name = @"InterestType")]
    public enum InterestType
    {
        [ProtoEnum(Name = @"MINE_CITY", Value = 1)]
        MINE_CITY = 1,
    }
    /// <summary>
    /// eMemType_CREATOR is 0, so an unset MemType field reads as eMemType_CREATOR, not as
    /// eMemType_NORMAL.
    /// </summary>
    [ProtoContract(Name = @"MemType")]
    public enum MemType
    {
        [ProtoEnum(Name = @"eMemType_CREATOR", Value = 0)]
        eMemType_CREATOR = 0,
        [ProtoEnum(Name = @"eMemType_ADMIN", Value = 1)]
        eMemType_ADMIN = 1,
        [ProtoEnum(Name = @"eMemType_NORMAL", Value = 2)]
        eMemType_NORMAL = 2,
    }
    /// <summary>
    /// ShowInSeverNotice is 0, so an unset NoticeShowType falls into that case.
    /// </summary>
    [ProtoContract(Name = @"NoticeShowType")]
    public enum NoticeShowType
    {
        [ProtoEnum(Name = @"ShowInSeverNotice", Value = 0)]
        ShowInSeverNotice = 0,
        [ProtoEnum(Name = @"ShowInChatNotice", Value = 1)]
        ShowInChatNotice = 1,
    }
    // A row's state in the invite lists (InvidingItem), in PlayerGameState's numbers, where 1 is a free player online,
    // one to invite: Online is one playing in a match (FreePlaying), whose row has no check box; Invite is one invited
    // already (TeamInv).
    [ProtoContract(Name = @"OnlineState")]
    public enum OnlineState
    {
        [ProtoEnum(Name = @"Online", Value = 2)]
        Online = 2,
        [ProtoEnum(Name = @"Invite", Value = 5)]
        Invite = 5,
    }
    [ProtoContract(Name = @"PlayerState")]
    public enum PlayerState
    {
        [ProtoEnum(Name = @"SuperManEnd", Value = 1)]
        SuperManEnd = 1,
    }
    /// <summary>
    /// Its numbers 1 to 5 overlap those of PushMSGType. An integer cast to the wrong one of the two
    /// enums gets another member: 1 is Flower here but Message there.
    /// </summary>
    [ProtoContract(Name = @"PushCtype")]
    public enum PushCtype
    {
        [ProtoEnum(Name = @"Flower", Value = 1)]
        Flower = 1,
        [ProtoEnum(Name = @"Attention", Value = 2)]
        Attention = 2,
        [ProtoEnum(Name = @"LeaveMsg", Value = 3)]
        LeaveMsg = 3,
        [ProtoEnum(Name = @"StarPhone", Value = 4)]
        StarPhone = 4,
        [ProtoEnum(Name = @"LeaveMsgReply", Value = 5)]
        LeaveMsgReply = 5,
    }
    [ProtoContract(Name = @"PushMSGType")]
    public enum PushMSGType
    {
        [ProtoEnum(Name = @"Message", Value = 1)]
        Message = 1,
        [ProtoEnum(Name = @"Love", Value = 2)]
        Love = 2,
        [ProtoEnum(Name = @"FollowUser", Value = 3)]
        FollowUser = 3,
        [ProtoEnum(Name = @"OBoxMsg", Value = 4)]
        OBoxMsg = 4,
        [ProtoEnum(Name = @"RBoxMsg", Value = 5)]
        RBoxMsg = 5,
        [ProtoEnum(Name = @"FState", Value = 6)]
        FState = 6,
        [ProtoEnum(Name = @"FRoom", Value = 7)]
        FRoom = 7,
        /// <summary>
        /// NEWBIECOMM shares the value 2 with Love, so the two compare equal and a received 2
        /// matches both. ToString returns only one of the two names. A switch with case labels for
        /// both does not compile.
        /// </summary>
        [ProtoEnum(Name = @"NEWBIECOMM", Value = 2)]
        NEWBIECOMM = 2,
    }
    /// <summary>
    /// The only member sits at 4. The default 0 and the values 1 to 3 name nothing.
    /// </summary>
    [ProtoContract(Name = @"RelationType")]
    public enum RelationType
    {
        [ProtoEnum(Name = @"EN_REL_FRIEND", Value = 4)]
        EN_REL_FRIEND = 4,
    }
}
