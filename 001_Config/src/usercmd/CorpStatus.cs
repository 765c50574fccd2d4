/*
 * Corp status codes for protobuf-net, numbered 0 to 3 with matching ProtoEnum values;
 * CorpStatus_WaitLogo is zero, so it is the enum's default value.
 */
using ProtoBuf;
namespace usercmd {
    [global::ProtoBuf.ProtoContract(Name = @"CorpStatus")]
    public enum CorpStatus {
        [global::ProtoBuf.ProtoEnum(Name = @"CorpStatus_WaitLogo", Value = 0)]
        CorpStatus_WaitLogo = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"CorpStatus_Creating", Value = 1)]
        CorpStatus_Creating = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"CorpStatus_Normal", Value = 2)]
        CorpStatus_Normal = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"CorpStatus_Dismiss", Value = 3)]
        CorpStatus_Dismiss = 3,
    }
}
