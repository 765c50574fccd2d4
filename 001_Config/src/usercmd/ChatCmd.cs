/*
 * Chat command numbers for protobuf-net. The attributes give each member the name and integer it
 * carries on the wire, so sender and receiver must agree on every pair. The values cover 1 to 21
 * without gaps.
 */
using ProtoBuf;
namespace usercmd {
    [global::ProtoBuf.ProtoContract(Name = @"ChatCmd")]
    public enum ChatCmd {
        /// <summary>
        /// Every Value in a ProtoEnum attribute matches the member's own constant; keep the two
        /// equal when adding or editing a command.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Create", Value = 1)]
        Create = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"Syn", Value = 2)]
        Syn = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"Report", Value = 3)]
        Report = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"Set", Value = 4)]
        Set = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"PersonalSet", Value = 5)]
        PersonalSet = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"Friend", Value = 6)]
        Friend = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"Private", Value = 7)]
        Private = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"Power", Value = 8)]
        Power = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"Close", Value = 9)]
        Close = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"Error", Value = 10)]
        Error = 10,
        /// <summary>
        /// FansClose is 21 yet sits before Delete at 11. Only values are encoded, so member order
        /// here does not matter, but renumbering one breaks messages from peers using the old
        /// number.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"FansClose", Value = 21)]
        FansClose = 21,
        [global::ProtoBuf.ProtoEnum(Name = @"Delete", Value = 11)]
        Delete = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"Join", Value = 12)]
        Join = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"Leave", Value = 13)]
        Leave = 13,
        [global::ProtoBuf.ProtoEnum(Name = @"Talk", Value = 14)]
        Talk = 14,
        [global::ProtoBuf.ProtoEnum(Name = @"Kick", Value = 15)]
        Kick = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"GetRoom", Value = 16)]
        GetRoom = 16,
        [global::ProtoBuf.ProtoEnum(Name = @"ChangeName", Value = 17)]
        ChangeName = 17,
        [global::ProtoBuf.ProtoEnum(Name = @"RedSend", Value = 18)]
        RedSend = 18,
        [global::ProtoBuf.ProtoEnum(Name = @"RedReceive", Value = 19)]
        RedReceive = 19,
        [global::ProtoBuf.ProtoEnum(Name = @"RedSee", Value = 20)]
        RedSee = 20
    }
}
