/*
 * Six protobuf-net enum codes, Killed through Play, numbered 1 to 6 with each ProtoEnum Value
 * equal to its constant; with no zero member, default(MFollowType) matches none of them.
 */
using ProtoBuf;
namespace usercmd {
    [global::ProtoBuf.ProtoContract(Name = @"MFollowType")]
    public enum MFollowType {
        [global::ProtoBuf.ProtoEnum(Name = @"Killed", Value = 1)]
        Killed = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"InTopList", Value = 2)]
        InTopList = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"EatMuch", Value = 3)]
        EatMuch = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"BeEat", Value = 4)]
        BeEat = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"MaxWeight", Value = 5)]
        MaxWeight = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"Play", Value = 6)]
        Play = 6,
    }
}
