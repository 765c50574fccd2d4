// Messages of the social server (relations, ranks, messages, photos, nearby users, watching).
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    [ProtoContract(Name = @"BatchAddFollowRet")]
    [System.Serializable]
    public class BatchAddFollowRet : IExtensible
    {
        /// <summary>
        /// Repeated field 1, declared without IsPacked, so each node goes out as its own
        /// length-delimited entry under key 0x0A ((1 &lt;&lt; 3) | 2). An empty list writes
        /// nothing. On read, an absent field leaves the list empty rather than null, because the
        /// list is created together with the object.
        /// </summary>
        [ProtoMember(1, Name = @"RetFollow", DataFormat = DataFormat.Default)]
        public List<BatchAddFollowRet.RetFollowNode> RetFollow { get; } = new List<BatchAddFollowRet.RetFollowNode>();
        /// <summary>
        /// Nested only as a C# scope, so code names it BatchAddFollowRet.RetFollowNode. On the wire
        /// each node is simply the payload of one length-delimited RetFollow entry, with no extra
        /// level of nesting.
        /// </summary>
        [ProtoContract(Name = @"RetFollowNode")]
        [System.Serializable]
        public class RetFollowNode : IExtensible
        {
            /// <summary>
            /// IsRequired makes protobuf-net write the field even when it holds its default, so a
            /// RelType of 0 still costs two bytes, key 0x08 plus varint 0x00. TwosComplement is a
            /// plain varint, so a negative int is sign-extended to 64 bits and always takes ten
            /// bytes; -1, for example, becomes nine 0xFF bytes followed by 0x01.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public int RelType { get; set; }
            /// <summary>
            /// Unsigned varint: each byte carries seven bits, low group first. A UID of 300 is
            /// therefore 0xAC 0x02, and any value at or above 2^63 needs the full ten bytes.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
            public ulong UID { get; set; }
            /// <summary>
            /// Holds fields whose tag numbers this class does not declare. It stays null until
            /// protobuf-net asks for it with createIfMissing true, so decoding and re-encoding a
            /// message carries unknown data through instead of dropping it.
            /// </summary>
            private IExtension extensionObject;
            /// <summary>
            /// Explicit interface implementation, so it is reachable only through an IExtensible
            /// reference. The protobuf-net helper creates the store on demand when createIfMissing
            /// is true; otherwise it returns whatever exists, which may be null.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// Separate from the store inside each RetFollowNode, because every message level keeps its
        /// own unknown fields. Data under an unknown tag inside a node stays with that node.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message with a single required flag, the smallest contract in this namespace.
    /// </summary>
    [ProtoContract(Name = @"IsReportMsg")]
    [System.Serializable]
    public class IsReportMsg : IExtensible
    {
        /// <summary>
        /// A bool travels as a one-byte varint, 0 or 1. Because the field is required, false is
        /// still emitted as the two bytes 0x08 0x00 rather than being left out.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Ret", DataFormat = DataFormat.Default)]
        public bool Ret { get; set; }
        /// <summary>
        /// Same per-instance unknown-field store as every contract here. [System.Serializable] on
        /// the class concerns .NET runtime serialization and has no effect on the protobuf
        /// encoding.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Flat record of eleven required scalar fields and the element type of
    /// RetLadderInfoList.Users. Every instance therefore serializes every field, whatever its
    /// value.
    /// </summary>
    [ProtoContract(Name = @"RLadderInfo")]
    [System.Serializable]
    public class RLadderInfo : IExtensible
    {
        /// <summary>
        /// Strings are length-delimited UTF-8 with wire type 2. The "" initializer means a freshly
        /// built record never holds null here, and an empty Account is still written as 0x0A 0x00
        /// because the field is required.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// A uint under TwosComplement is an ordinary unsigned varint. Values below 128 take one
        /// byte, and the largest uint takes five.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"FState", DataFormat = DataFormat.TwosComplement)]
        public uint FState { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Floor", DataFormat = DataFormat.TwosComplement)]
        public uint Floor { get; set; }
        /// <summary>
        /// GuardBar is the only signed integer in this record. Any negative value costs ten bytes
        /// on the wire, whereas the uint fields around it never exceed five.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"GuardBar", DataFormat = DataFormat.TwosComplement)]
        public int GuardBar { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        /// <summary>
        /// Id is the ulong field of the record, and a consumer that needs to tell entries apart
        /// would use it rather than Account. Nothing here keeps Ids unique across the list.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"MaxFloor", DataFormat = DataFormat.TwosComplement)]
        public uint MaxFloor { get; set; }
        /// <summary>
        /// PassIcon is a string while Icon at tag 5 is a number. Both are required, so both are
        /// always sent even when only one is set.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        /// <summary>
        /// Tags 1 to 11 all fit in a one-byte key because field numbers up to 15 do. For Scores the
        /// key is (10 &lt;&lt; 3) | 0 = 0x50.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public uint Scores { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public uint Sex { get; set; }
        /// <summary>
        /// Unknown tags sent to this record are kept here. Adding a new field later with an unused
        /// tag number therefore stays readable by both old and new code.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Shared element type for the lists in RetGetTopMessages, RetMyMessageReplies, RetNewMessages
    /// and RetRecentMessages. Any change to a tag or type here changes the wire format of all four
    /// messages at once.
    /// </summary>
    [ProtoContract(Name = @"RecentMessage")]
    [System.Serializable]
    public class RecentMessage : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// Required bool, always written as key 0x10 and one byte 0 or 1.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"CanStar", DataFormat = DataFormat.Default)]
        public bool CanStar { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        /// <summary>
        /// MId and RMId at tags 4 and 7 are strings, not numbers. They travel as length-delimited
        /// text and must be compared as strings.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"MId", DataFormat = DataFormat.Default)]
        public string MId { get; set; } = "";
        [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        /// <summary>
        /// RAcc, RMId and RText form a second set of account, id and text fields beside Account,
        /// MId and Text. Each is a separate required string and is sent even when empty.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"RAcc", DataFormat = DataFormat.Default)]
        public string RAcc { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"RMId", DataFormat = DataFormat.Default)]
        public string RMId { get; set; } = "";
        [ProtoMember(8, IsRequired = true, Name = @"RText", DataFormat = DataFormat.Default)]
        public string RText { get; set; } = "";
        /// <summary>
        /// Sex is a signed int in this record, while RelationUser and others declare it uint. For
        /// values from 0 to int.MaxValue both types encode to the same varint bytes, so readers of
        /// either type agree on them.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        /// <summary>
        /// Stars is signed, so a negative count would take ten bytes.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"Stars", DataFormat = DataFormat.TwosComplement)]
        public int Stars { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
        public string Text { get; set; } = "";
        /// <summary>
        /// Time is an unsigned varint. Values at or above 2^28 need five bytes, which is also the
        /// most a uint can take.
        /// </summary>
        [ProtoMember(12, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
        public uint Time { get; set; }
        /// <summary>
        /// ToId and UId at tags 13 and 14 are both ulong varints, with the same size rule as other
        /// ids: one byte below 128, ten bytes at or above 2^63.
        /// </summary>
        [ProtoMember(13, IsRequired = true, Name = @"ToId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToId { get; set; }
        [ProtoMember(14, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        /// <summary>
        /// VipCard at tag 15 is the last field whose key fits one byte: (15 &lt;&lt; 3) | 0 = 120,
        /// or 0x78.
        /// </summary>
        [ProtoMember(15, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        /// <summary>
        /// Tag 16 is the first to need a two-byte key, because (16 &lt;&lt; 3) = 128 is itself
        /// written as the varint 0x80 0x01. This costs one extra byte per message.
        /// </summary>
        [ProtoMember(16, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Shared element type for RetFollowList.Players and RetFriendList.Players, so both lists carry
    /// exactly these eighteen required fields per user.
    /// </summary>
    [ProtoContract(Name = @"RelationUser")]
    [System.Serializable]
    public class RelationUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// AudienceTime is an unsigned varint and AudienceUrl at tag 3 a string. They are
        /// independent fields, and nothing here requires one to be set when the other is.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"AudienceTime", DataFormat = DataFormat.TwosComplement)]
        public uint AudienceTime { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"AudienceUrl", DataFormat = DataFormat.Default)]
        public string AudienceUrl { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        /// <summary>
        /// IsNew is an integer, not a bool, so any uint value can arrive. Code reading it should
        /// not assume only 0 or 1.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"IsNew", DataFormat = DataFormat.TwosComplement)]
        public uint IsNew { get; set; }
        /// <summary>
        /// FixedSize stores a double as eight little-endian IEEE 754 bytes with wire type 1. The
        /// key is (7 &lt;&lt; 3) | 1 = 0x39, so each coordinate costs nine bytes whatever its
        /// value, including 0.0, because the field is required.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"Latitude", DataFormat = DataFormat.FixedSize)]
        public double Latitude { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        /// <summary>
        /// Longitude uses the same fixed encoding under key (9 &lt;&lt; 3) | 1 = 73, or 0x49.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"Longitude", DataFormat = DataFormat.FixedSize)]
        public double Longitude { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"Msg", DataFormat = DataFormat.Default)]
        public string Msg { get; set; } = "";
        [ProtoMember(11, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        /// <summary>
        /// RelType is uint here but int in BatchAddFollowRet.RetFollowNode, RetLoveList.LoveUser,
        /// RetRelationList.RelationNode, RetUser and RetUserBaseInfo. Non-negative values encode
        /// identically in both forms.
        /// </summary>
        [ProtoMember(12, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
        public uint RelType { get; set; }
        [ProtoMember(13, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public uint Scores { get; set; }
        [ProtoMember(14, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public uint Sex { get; set; }
        [ProtoMember(15, IsRequired = true, Name = @"Sign", DataFormat = DataFormat.Default)]
        public string Sign { get; set; } = "";
        [ProtoMember(16, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
        /// <summary>
        /// Tags 16, 17 and 18 each need two-byte keys. VipCard at 17 is written as 0x88 0x01,
        /// because (17 &lt;&lt; 3) = 136.
        /// </summary>
        [ProtoMember(17, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        /// <summary>
        /// VipLevel at tag 18 uses key 0x90 0x01, from (18 &lt;&lt; 3) = 144. Moving these three
        /// fields to lower tags would change the wire format.
        /// </summary>
        [ProtoMember(18, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of ban records. Each record is a nested BanInfoMsg with nine required
    /// fields.
    /// </summary>
    [ProtoContract(Name = @"RetBanInfoList")]
    [System.Serializable]
    public class RetBanInfoList : IExtensible
    {
        /// <summary>
        /// The repeated field is named Data. Like the other lists it is get-only, is created empty
        /// and grows by Add during decoding.
        /// </summary>
        [ProtoMember(1, Name = @"Data", DataFormat = DataFormat.Default)]
        public List<RetBanInfoList.BanInfoMsg> Data { get; } = new List<RetBanInfoList.BanInfoMsg>();
        [ProtoContract(Name = @"BanInfoMsg")]
        [System.Serializable]
        public class BanInfoMsg : IExtensible
        {
            /// <summary>
            /// BanInfoMsg carries no ulong Id of its own, only ToId at tag 7. A consumer has only
            /// ToId and Account to tell records apart.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(4, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            /// <summary>
            /// State and Time are plain unsigned varints, and each is written even when zero.
            /// </summary>
            [ProtoMember(5, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
            public uint Time { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"ToId", DataFormat = DataFormat.TwosComplement)]
            public ulong ToId { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of BlackUser records. The property keeps the lowercase name players,
    /// which the IDE1006 suppression at the top leaves without a warning.
    /// </summary>
    [ProtoContract(Name = @"RetBlackList")]
    [System.Serializable]
    public class RetBlackList : IExtensible
    {
        /// <summary>
        /// Renaming this C# property is safe for the wire, because tag 1 identifies the field, but
        /// the Name string also names it in schema output. Keep the tag number fixed.
        /// </summary>
        [ProtoMember(1, Name = @"players", DataFormat = DataFormat.Default)]
        public List<RetBlackList.BlackUser> players { get; } = new List<RetBlackList.BlackUser>();
        [ProtoContract(Name = @"BlackUser")]
        [System.Serializable]
        public class BlackUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// BeEatNum is the only signed count in BlackUser, so a negative value takes ten bytes
            /// where the unsigned fields take at most five.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"BeEatNum", DataFormat = DataFormat.TwosComplement)]
            public int BeEatNum { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// IsNew and RelType are uint values, not enums, so any number that arrives is accepted
            /// as is.
            /// </summary>
            [ProtoMember(5, IsRequired = true, Name = @"IsNew", DataFormat = DataFormat.TwosComplement)]
            public uint IsNew { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(7, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public uint RelType { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"Sign", DataFormat = DataFormat.Default)]
            public string Sign { get; set; } = "";
            [ProtoMember(10, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
            [ProtoMember(11, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(12, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of follow flags, each pairing an Id with an FType and a bool
    /// IsFollow.
    /// </summary>
    [ProtoContract(Name = @"RetCheckFollows")]
    [System.Serializable]
    public class RetCheckFollows : IExtensible
    {
        /// <summary>
        /// Entries are read in wire order. Nothing here prevents two flags with the same Id, so
        /// code that looks up by Id must choose which entry wins.
        /// </summary>
        [ProtoMember(1, Name = @"Follows", DataFormat = DataFormat.Default)]
        public List<RetCheckFollows.FollowFlag> Follows { get; } = new List<RetCheckFollows.FollowFlag>();
        [ProtoContract(Name = @"FollowFlag")]
        [System.Serializable]
        public class FollowFlag : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"FType", DataFormat = DataFormat.TwosComplement)]
            public uint FType { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// IsFollow at tag 3 is a required bool, so false is transmitted explicitly as 0x18
            /// 0x00.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"IsFollow", DataFormat = DataFormat.Default)]
            public bool IsFollow { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of pairs, each an Id and an unsigned LoveUseNum.
    /// </summary>
    [ProtoContract(Name = @"RetCheckLoveList")]
    [System.Serializable]
    public class RetCheckLoveList : IExtensible
    {
        [ProtoMember(1, Name = @"Loves", DataFormat = DataFormat.Default)]
        public List<RetCheckLoveList.LoveFlag> Loves { get; } = new List<RetCheckLoveList.LoveFlag>();
        [ProtoContract(Name = @"LoveFlag")]
        [System.Serializable]
        public class LoveFlag : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// LoveUseNum is unsigned, so it cannot represent a negative value. A wire varint above
            /// uint.MaxValue would not fit this type.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"LoveUseNum", DataFormat = DataFormat.TwosComplement)]
            public uint LoveUseNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message whose EatUser entries carry running totals, increments and a signed rank
    /// movement.
    /// </summary>
    [ProtoContract(Name = @"RetEatNumRankList")]
    [System.Serializable]
    public class RetEatNumRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetEatNumRankList.EatUser> Players { get; } = new List<RetEatNumRankList.EatUser>();
        [ProtoContract(Name = @"EatUser")]
        [System.Serializable]
        public class EatUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// AllEatNum and IncEatNum at tags 2 and 5 are separate unsigned fields. This class
            /// computes neither one from the other.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"AllEatNum", DataFormat = DataFormat.TwosComplement)]
            public uint AllEatNum { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"IncEatNum", DataFormat = DataFormat.TwosComplement)]
            public uint IncEatNum { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// RankChange is signed and uses plain varint rather than ZigZag, so a one-place drop
            /// of -1 costs ten bytes while +1 costs one.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"RankChange", DataFormat = DataFormat.TwosComplement)]
            public int RankChange { get; set; }
            /// <summary>
            /// Sex is int here, as in the other ranking records, while relation records use uint.
            /// </summary>
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of FanUser records. Each record carries both its own Fans and Follows
    /// counts and its own MyLati and MyLongi coordinates.
    /// </summary>
    [ProtoContract(Name = @"RetFansList")]
    [System.Serializable]
    public class RetFansList : IExtensible
    {
        [ProtoMember(1, Name = @"players", DataFormat = DataFormat.Default)]
        public List<RetFansList.FanUser> players { get; } = new List<RetFansList.FanUser>();
        [ProtoContract(Name = @"FanUser")]
        [System.Serializable]
        public class FanUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// Fans and Follows are signed ints here. In RetRelationStat the comparable counters
            /// are also int, but ranking totals such as AllFanNum are uint.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"Fans", DataFormat = DataFormat.TwosComplement)]
            public int Fans { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Follows", DataFormat = DataFormat.TwosComplement)]
            public int Follows { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"IsNew", DataFormat = DataFormat.TwosComplement)]
            public uint IsNew { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            /// <summary>
            /// Per-element coordinates, eight fixed bytes each. Unlike RetFollowList, this list has
            /// no top-level coordinate pair.
            /// </summary>
            [ProtoMember(8, IsRequired = true, Name = @"MyLati", DataFormat = DataFormat.FixedSize)]
            public double MyLati { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"MyLongi", DataFormat = DataFormat.FixedSize)]
            public double MyLongi { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// RelType at tag 11 is a uint varint.
            /// </summary>
            [ProtoMember(11, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public uint RelType { get; set; }
            [ProtoMember(12, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
            [ProtoMember(13, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(14, IsRequired = true, Name = @"Sign", DataFormat = DataFormat.Default)]
            public string Sign { get; set; } = "";
            [ProtoMember(15, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
            /// <summary>
            /// Tags 16 and 17 again need two-byte keys, 0x80 0x01 and 0x88 0x01.
            /// </summary>
            [ProtoMember(16, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(17, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message whose FansUser entries have the same shape as EatUser, except that the
    /// counts are AllFanNum and IncFanNum.
    /// </summary>
    [ProtoContract(Name = @"RetFansNumRankList")]
    [System.Serializable]
    public class RetFansNumRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetFansNumRankList.FansUser> Players { get; } = new List<RetFansNumRankList.FansUser>();
        [ProtoContract(Name = @"FansUser")]
        [System.Serializable]
        public class FansUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// Unsigned total. The matching increment at tag 5 is also unsigned, so only RankChange
            /// can go negative.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"AllFanNum", DataFormat = DataFormat.TwosComplement)]
            public uint AllFanNum { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"IncFanNum", DataFormat = DataFormat.TwosComplement)]
            public uint IncFanNum { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// Signed rank movement, encoded as a ten-byte varint when negative.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"RankChange", DataFormat = DataFormat.TwosComplement)]
            public int RankChange { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message whose FlowerUser entries have no RankChange field, so tags 7 to 9 here hold
    /// Sex, VipCard and VipLevel rather than the tags 8 to 10 used in EatUser.
    /// </summary>
    [ProtoContract(Name = @"RetFlowersRankList")]
    [System.Serializable]
    public class RetFlowersRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetFlowersRankList.FlowerUser> Players { get; } = new List<RetFlowersRankList.FlowerUser>();
        [ProtoContract(Name = @"FlowerUser")]
        [System.Serializable]
        public class FlowerUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// AllFlowers and IncFlowers are unsigned totals, sent even when zero.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"AllFlowers", DataFormat = DataFormat.TwosComplement)]
            public uint AllFlowers { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"IncFlowers", DataFormat = DataFormat.TwosComplement)]
            public uint IncFlowers { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// Sex sits at tag 7 in this record. Code that copies fields between ranking records
            /// must follow names, not tag positions.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message pairing the receiver's own coordinates with a list of RelationUser entries. The
    /// top-level doubles are required and the list is repeated.
    /// </summary>
    [ProtoContract(Name = @"RetFollowList")]
    [System.Serializable]
    public class RetFollowList : IExtensible
    {
        /// <summary>
        /// Eight fixed bytes under key 0x09. Protobuf readers accept fields in any order, so this
        /// pair and the list can arrive interleaved.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"MyLati", DataFormat = DataFormat.FixedSize)]
        public double MyLati { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"MyLongi", DataFormat = DataFormat.FixedSize)]
        public double MyLongi { get; set; }
        /// <summary>
        /// Uses the shared RelationUser type, so a change there reshapes this list and
        /// RetFriendList together.
        /// </summary>
        [ProtoMember(3, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RelationUser> Players { get; } = new List<RelationUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a bare list of ulong ids with no per-entry record.
    /// </summary>
    [ProtoContract(Name = @"RetFriendIdList")]
    [System.Serializable]
    public class RetFriendIdList : IExtensible
    {
        /// <summary>
        /// Not packed, so each id is its own key 0x08 plus a varint. An id of 300 costs three bytes
        /// in total: 0x08, 0xAC, 0x02.
        /// </summary>
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> Players { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of full RelationUser records. Unlike RetFollowList it carries no
    /// top-level coordinates.
    /// </summary>
    [ProtoContract(Name = @"RetFriendList")]
    [System.Serializable]
    public class RetFriendList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RelationUser> Players { get; } = new List<RelationUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message whose LevelUser entries carry Level, Location and Stars as unsigned values.
    /// </summary>
    [ProtoContract(Name = @"RetGLevelRankList")]
    [System.Serializable]
    public class RetGLevelRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetGLevelRankList.LevelUser> Players { get; } = new List<RetGLevelRankList.LevelUser>();
        [ProtoContract(Name = @"LevelUser")]
        [System.Serializable]
        public class LevelUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            /// <summary>
            /// Location is an unsigned number, not text; RetUserBaseInfo has a separate string
            /// Position beside its own Location.
            /// </summary>
            [ProtoMember(5, IsRequired = true, Name = @"Location", DataFormat = DataFormat.TwosComplement)]
            public uint Location { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(7, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            /// <summary>
            /// Stars is uint here but int in RecentMessage.
            /// </summary>
            [ProtoMember(8, IsRequired = true, Name = @"Stars", DataFormat = DataFormat.TwosComplement)]
            public uint Stars { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of ForceFollowUser records, each a small profile plus a signed Type.
    /// </summary>
    [ProtoContract(Name = @"RetGetForceFollow")]
    [System.Serializable]
    public class RetGetForceFollow : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetGetForceFollow.ForceFollowUser> Players { get; } = new List<RetGetForceFollow.ForceFollowUser>();
        [ProtoContract(Name = @"ForceFollowUser")]
        [System.Serializable]
        public class ForceFollowUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(5, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            /// <summary>
            /// Type is signed, so a negative value travels as ten bytes. Nothing here limits it to
            /// any set of values.
            /// </summary>
            [ProtoMember(6, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
            public int Type { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding Id and Remark pairs as a list of nested RemarkNode entries.
    /// </summary>
    [ProtoContract(Name = @"RetGetRemarkList")]
    [System.Serializable]
    public class RetGetRemarkList : IExtensible
    {
        /// <summary>
        /// A List, not a map, so nothing in this class keeps Ids unique. A consumer building a
        /// dictionary from it must decide what a repeated Id means.
        /// </summary>
        [ProtoMember(1, Name = @"Remarks", DataFormat = DataFormat.Default)]
        public List<RetGetRemarkList.RemarkNode> Remarks { get; } = new List<RetGetRemarkList.RemarkNode>();
        [ProtoContract(Name = @"RemarkNode")]
        [System.Serializable]
        public class RemarkNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// Remark is a required string initialised to "", and an empty remark is still sent.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"Remark", DataFormat = DataFormat.Default)]
            public string Remark { get; set; } = "";
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message pairing a list of RecentMessage entries with a signed MsgNum count.
    /// </summary>
    [ProtoContract(Name = @"RetGetTopMessages")]
    [System.Serializable]
    public class RetGetTopMessages : IExtensible
    {
        [ProtoMember(1, Name = @"Datas", DataFormat = DataFormat.Default)]
        public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
        /// <summary>
        /// MsgNum is a separate field and is not derived from Datas.Count. The two can differ, and
        /// code should not assume they match.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"MsgNum", DataFormat = DataFormat.TwosComplement)]
        public int MsgNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message that declares a nested GiftNode type but no member of its own. Every field that
    /// arrives for this message is therefore kept only in its unknown-field store.
    /// </summary>
    [ProtoContract(Name = @"RetGiftList")]
    [System.Serializable]
    public class RetGiftList : IExtensible
    {
        /// <summary>
        /// GiftNode is a complete contract with four required fields, so it can be serialized or
        /// deserialized on its own through this nested type.
        /// </summary>
        [ProtoContract(Name = @"GiftNode")]
        [System.Serializable]
        public class GiftNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
            public uint Time { get; set; }
            /// <summary>
            /// WidgetId is a signed int, unlike most other ids in this namespace, which are ulong.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"WidgetId", DataFormat = DataFormat.TwosComplement)]
            public int WidgetId { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Contract with no fields. Serializing a new instance yields zero bytes, and decoding one
    /// keeps every incoming field as unknown data.
    /// </summary>
    [ProtoContract(Name = @"RetGiftSum")]
    [System.Serializable]
    public class RetGiftSum : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of HonorUser records, each with five unsigned counters and no account
    /// or id field.
    /// </summary>
    [ProtoContract(Name = @"RetHonorList")]
    [System.Serializable]
    public class RetHonorList : IExtensible
    {
        [ProtoMember(1, Name = @"Honors", DataFormat = DataFormat.Default)]
        public List<RetHonorList.HonorUser> Honors { get; } = new List<RetHonorList.HonorUser>();
        [ProtoContract(Name = @"HonorUser")]
        [System.Serializable]
        public class HonorUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Medal", DataFormat = DataFormat.TwosComplement)]
            public uint Medal { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
            public uint Rank { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
            /// <summary>
            /// Season is the last field, at tag 5, and like the others here it is sent even when
            /// zero.
            /// </summary>
            [ProtoMember(5, IsRequired = true, Name = @"Season", DataFormat = DataFormat.TwosComplement)]
            public uint Season { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of InterestUser records with social counts and a Type and TypeValue
    /// pair.
    /// </summary>
    [ProtoContract(Name = @"RetInterestList")]
    [System.Serializable]
    public class RetInterestList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetInterestList.InterestUser> Players { get; } = new List<RetInterestList.InterestUser>();
        [ProtoContract(Name = @"InterestUser")]
        [System.Serializable]
        public class InterestUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Fans", DataFormat = DataFormat.TwosComplement)]
            public int Fans { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Follows", DataFormat = DataFormat.TwosComplement)]
            public int Follows { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// Level and Scores are signed ints here but uint in RelationUser and FanUser.
            /// Non-negative values encode the same in both.
            /// </summary>
            [ProtoMember(6, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(8, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public int Scores { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            /// <summary>
            /// Type is unsigned while TypeValue beside it is signed, so only TypeValue can carry a
            /// negative number.
            /// </summary>
            [ProtoMember(10, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
            public uint Type { get; set; }
            [ProtoMember(11, IsRequired = true, Name = @"TypeValue", DataFormat = DataFormat.TwosComplement)]
            public int TypeValue { get; set; }
            [ProtoMember(12, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(13, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of RLadderInfo records, the only list in this namespace built from
    /// that type.
    /// </summary>
    [ProtoContract(Name = @"RetLadderInfoList")]
    [System.Serializable]
    public class RetLadderInfoList : IExtensible
    {
        [ProtoMember(1, Name = @"Users", DataFormat = DataFormat.Default)]
        public List<RLadderInfo> Users { get; } = new List<RLadderInfo>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Another contract with no fields. All of its content, if any arrives, lives in the
    /// unknown-field store.
    /// </summary>
    [ProtoContract(Name = @"RetLevelTotalNum")]
    [System.Serializable]
    public class RetLevelTotalNum : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Paged list: a repeated LoveUser field plus required PageNum and RowCount, both written even
    /// when zero.
    /// </summary>
    [ProtoContract(Name = @"RetLoveList")]
    [System.Serializable]
    public class RetLoveList : IExtensible
    {
        [ProtoMember(1, Name = @"Data", DataFormat = DataFormat.Default)]
        public List<RetLoveList.LoveUser> Data { get; } = new List<RetLoveList.LoveUser>();
        /// <summary>
        /// PageNum and RowCount are signed and independent of Data.Count. This class does not check
        /// that the list length matches RowCount.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"PageNum", DataFormat = DataFormat.TwosComplement)]
        public int PageNum { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"RowCount", DataFormat = DataFormat.TwosComplement)]
        public int RowCount { get; set; }
        /// <summary>
        /// Shares its simple name with RetLoveNumRankList.LoveUser but is a different type with
        /// different fields. Code must qualify it with the outer class to pick the right one.
        /// </summary>
        [ProtoContract(Name = @"LoveUser")]
        [System.Serializable]
        public class LoveUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// GiftPlane and GiftRocket are signed counters, as are LoveNum, Money and WLoveNum
            /// further down.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"GiftPlane", DataFormat = DataFormat.TwosComplement)]
            public int GiftPlane { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"GiftRocket", DataFormat = DataFormat.TwosComplement)]
            public int GiftRocket { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"LoveNum", DataFormat = DataFormat.TwosComplement)]
            public int LoveNum { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"Money", DataFormat = DataFormat.TwosComplement)]
            public int Money { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(9, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public int RelType { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(11, IsRequired = true, Name = @"Sign", DataFormat = DataFormat.Default)]
            public string Sign { get; set; } = "";
            [ProtoMember(12, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public int State { get; set; }
            /// <summary>
            /// WLoveNum at tag 13 is a separate signed field beside LoveNum at tag 6.
            /// </summary>
            [ProtoMember(13, IsRequired = true, Name = @"WLoveNum", DataFormat = DataFormat.TwosComplement)]
            public int WLoveNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message whose LoveUser entries hold unsigned AddLoveNum and AllLoveNum plus a
    /// Location.
    /// </summary>
    [ProtoContract(Name = @"RetLoveNumRankList")]
    [System.Serializable]
    public class RetLoveNumRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetLoveNumRankList.LoveUser> Players { get; } = new List<RetLoveNumRankList.LoveUser>();
        [ProtoContract(Name = @"LoveUser")]
        [System.Serializable]
        public class LoveUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// Both love counts are unsigned, in contrast to the signed LoveNum in
            /// RetLoveList.LoveUser.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"AddLoveNum", DataFormat = DataFormat.TwosComplement)]
            public uint AddLoveNum { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"AllLoveNum", DataFormat = DataFormat.TwosComplement)]
            public uint AllLoveNum { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"Location", DataFormat = DataFormat.TwosComplement)]
            public uint Location { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message whose MRankUser entries are held in a field named Users rather than Players.
    /// </summary>
    [ProtoContract(Name = @"RetMedalRankList")]
    [System.Serializable]
    public class RetMedalRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Users", DataFormat = DataFormat.Default)]
        public List<RetMedalRankList.MRankUser> Users { get; } = new List<RetMedalRankList.MRankUser>();
        [ProtoContract(Name = @"MRankUser")]
        [System.Serializable]
        public class MRankUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// Medals is an unsigned total and carries no increment or rank-change field.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"Medals", DataFormat = DataFormat.TwosComplement)]
            public uint Medals { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Ranking message with the same layout as EatUser and FansUser, counting Mvp totals and
    /// increments.
    /// </summary>
    [ProtoContract(Name = @"RetMvpNumRankList")]
    [System.Serializable]
    public class RetMvpNumRankList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetMvpNumRankList.MvpUser> Players { get; } = new List<RetMvpNumRankList.MvpUser>();
        [ProtoContract(Name = @"MvpUser")]
        [System.Serializable]
        public class MvpUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"AllMvpNum", DataFormat = DataFormat.TwosComplement)]
            public uint AllMvpNum { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"IncMvpNum", DataFormat = DataFormat.TwosComplement)]
            public uint IncMvpNum { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// Signed RankChange again, so negative values take ten bytes.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"RankChange", DataFormat = DataFormat.TwosComplement)]
            public int RankChange { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Same shape as RetRecentMessages, except that MsgNum is uint. Values from 0 to int.MaxValue
    /// encode identically either way.
    /// </summary>
    [ProtoContract(Name = @"RetMyMessageReplies")]
    [System.Serializable]
    public class RetMyMessageReplies : IExtensible
    {
        [ProtoMember(1, Name = @"Datas", DataFormat = DataFormat.Default)]
        public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
        /// <summary>
        /// Because this MsgNum is unsigned, a negative count sent under the signed layout of the
        /// sibling messages would not fit this type.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"MsgNum", DataFormat = DataFormat.TwosComplement)]
        public uint MsgNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Same layout as RetRecentMessages and RetGetTopMessages: a RecentMessage list plus a signed
    /// MsgNum.
    /// </summary>
    [ProtoContract(Name = @"RetNewMessages")]
    [System.Serializable]
    public class RetNewMessages : IExtensible
    {
        [ProtoMember(1, Name = @"Datas", DataFormat = DataFormat.Default)]
        public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
        [ProtoMember(2, IsRequired = true, Name = @"MsgNum", DataFormat = DataFormat.TwosComplement)]
        public int MsgNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a single signed Num, required and so always present on the wire.
    /// </summary>
    [ProtoContract(Name = @"RetNewMsgRepliesFlag")]
    [System.Serializable]
    public class RetNewMsgRepliesFlag : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of PhotoInfo records. Each photo is identified by a string Id, not a
    /// number.
    /// </summary>
    [ProtoContract(Name = @"RetPhotoList")]
    [System.Serializable]
    public class RetPhotoList : IExtensible
    {
        [ProtoMember(1, Name = @"Data", DataFormat = DataFormat.Default)]
        public List<RetPhotoList.PhotoInfo> Data { get; } = new List<RetPhotoList.PhotoInfo>();
        [ProtoContract(Name = @"PhotoInfo")]
        [System.Serializable]
        public class PhotoInfo : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.Default)]
            public string Id { get; set; } = "";
            /// <summary>
            /// IsPraise and IsShow are required bools, each sent as a key byte plus 0 or 1.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"IsPraise", DataFormat = DataFormat.Default)]
            public bool IsPraise { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"IsShow", DataFormat = DataFormat.Default)]
            public bool IsShow { get; set; }
            /// <summary>
            /// LaudNum and ShowNum are signed counters, independent of the two flags above.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"LaudNum", DataFormat = DataFormat.TwosComplement)]
            public int LaudNum { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"ShowNum", DataFormat = DataFormat.TwosComplement)]
            public int ShowNum { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public int State { get; set; }
            /// <summary>
            /// Thumb198 and UploadUrl are separate strings. Either may be empty, and both are still
            /// transmitted.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"Thumb198", DataFormat = DataFormat.Default)]
            public string Thumb198 { get; set; } = "";
            [ProtoMember(8, IsRequired = true, Name = @"UploadUrl", DataFormat = DataFormat.Default)]
            public string UploadUrl { get; set; } = "";
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of RecentMessage entries and a signed MsgNum.
    /// </summary>
    [ProtoContract(Name = @"RetRecentMessages")]
    [System.Serializable]
    public class RetRecentMessages : IExtensible
    {
        [ProtoMember(1, Name = @"Datas", DataFormat = DataFormat.Default)]
        public List<RecentMessage> Datas { get; } = new List<RecentMessage>();
        [ProtoMember(2, IsRequired = true, Name = @"MsgNum", DataFormat = DataFormat.TwosComplement)]
        public int MsgNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of RelationNode records in a field named Users. Each record adds a
    /// Name string not found in RelationUser.
    /// </summary>
    [ProtoContract(Name = @"RetRelationList")]
    [System.Serializable]
    public class RetRelationList : IExtensible
    {
        [ProtoMember(1, Name = @"Users", DataFormat = DataFormat.Default)]
        public List<RetRelationList.RelationNode> Users { get; } = new List<RetRelationList.RelationNode>();
        [ProtoContract(Name = @"RelationNode")]
        [System.Serializable]
        public class RelationNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// RelType is signed in this record.
            /// </summary>
            [ProtoMember(6, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public int RelType { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message of signed counters plus two optional nested messages. It is the only contract here
    /// with fields marked IsRequired false.
    /// </summary>
    [ProtoContract(Name = @"RetRelationStat")]
    [System.Serializable]
    public class RetRelationStat : IExtensible
    {
        /// <summary>
        /// Each counter is required and so written even at zero. A negative counter would cost ten
        /// bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"BansAddNum", DataFormat = DataFormat.TwosComplement)]
        public int BansAddNum { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"BlackAddNum", DataFormat = DataFormat.TwosComplement)]
        public int BlackAddNum { get; set; }
        /// <summary>
        /// An optional reference is null until set or received. protobuf-net leaves it out when it
        /// is null, so readers must null-check CorpMsg before using it.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"CorpMsg", DataFormat = DataFormat.Default)]
        public RetRelationStat.CorpMsgNode CorpMsg { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"FansAddNum", DataFormat = DataFormat.TwosComplement)]
        public int FansAddNum { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"FansNum", DataFormat = DataFormat.TwosComplement)]
        public int FansNum { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"FollowAddNum", DataFormat = DataFormat.TwosComplement)]
        public int FollowAddNum { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"MsgAddNum", DataFormat = DataFormat.TwosComplement)]
        public int MsgAddNum { get; set; }
        /// <summary>
        /// SnsMsg follows the same rule: absent on the wire means null here, never an empty node.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name = @"SnsMsg", DataFormat = DataFormat.Default)]
        public RetRelationStat.SnsMsgNode SnsMsg { get; set; }
        /// <summary>
        /// CorpMsgNode wraps a single required signed count. When present it is written
        /// length-prefixed inside field 3.
        /// </summary>
        [ProtoContract(Name = @"CorpMsgNode")]
        [System.Serializable]
        public class CorpMsgNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"CorpInvitNum", DataFormat = DataFormat.TwosComplement)]
            public int CorpInvitNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// SnsMsgNode groups five signed counters. These are not checked against the top-level
        /// counters, and this class enforces no relation between them.
        /// </summary>
        [ProtoContract(Name = @"SnsMsgNode")]
        [System.Serializable]
        public class SnsMsgNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"FollowNum", DataFormat = DataFormat.TwosComplement)]
            public int FollowNum { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"LeaveMsgNum", DataFormat = DataFormat.TwosComplement)]
            public int LeaveMsgNum { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"LoveNum", DataFormat = DataFormat.TwosComplement)]
            public int LoveNum { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"MsgReplyNum", DataFormat = DataFormat.TwosComplement)]
            public int MsgReplyNum { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"StarPhoneNum", DataFormat = DataFormat.TwosComplement)]
            public int StarPhoneNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of ReportMsg entries, each carrying one signed RClass value.
    /// </summary>
    [ProtoContract(Name = @"RetReportMsgList")]
    [System.Serializable]
    public class RetReportMsgList : IExtensible
    {
        [ProtoMember(1, Name = @"Data", DataFormat = DataFormat.Default)]
        public List<RetReportMsgList.ReportMsg> Data { get; } = new List<RetReportMsgList.ReportMsg>();
        [ProtoContract(Name = @"ReportMsg")]
        [System.Serializable]
        public class ReportMsg : IExtensible
        {
            /// <summary>
            /// RClass is the only field of ReportMsg, so each entry costs a key, a length and about
            /// two bytes when the value is small and non-negative.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"RClass", DataFormat = DataFormat.TwosComplement)]
            public int RClass { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message holding a list of RoomMatchData records in a field named Datas.
    /// </summary>
    [ProtoContract(Name = @"RetRoomMatchList")]
    [System.Serializable]
    public class RetRoomMatchList : IExtensible
    {
        [ProtoMember(1, Name = @"Datas", DataFormat = DataFormat.Default)]
        public List<RetRoomMatchList.RoomMatchData> Datas { get; } = new List<RetRoomMatchList.RoomMatchData>();
        [ProtoContract(Name = @"RoomMatchData")]
        [System.Serializable]
        public class RoomMatchData : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"EatNum", DataFormat = DataFormat.TwosComplement)]
            public int EatNum { get; set; }
            /// <summary>
            /// Icon is a signed int here, while every other Icon in this namespace is uint.
            /// Non-negative values encode the same either way.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public int Icon { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"NickName", DataFormat = DataFormat.Default)]
            public string NickName { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// Rank, Sex and Weight are signed counters, each always written.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
            public int Rank { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"Weight", DataFormat = DataFormat.TwosComplement)]
            public int Weight { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Contract with no fields. Any incoming data is kept only in the unknown-field store.
    /// </summary>
    [ProtoContract(Name = @"RetStarsNumRankList")]
    [System.Serializable]
    public class RetStarsNumRankList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Element type of UsersNearby.Users: a profile with its own fixed-size Latitude and Longitude.
    /// </summary>
    [ProtoContract(Name = @"RetUser")]
    [System.Serializable]
    public class RetUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        /// <summary>
        /// Latitude and Longitude at tags 4 and 6 are eight-byte doubles with keys 0x21 and 0x31.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Latitude", DataFormat = DataFormat.FixedSize)]
        public double Latitude { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"Longitude", DataFormat = DataFormat.FixedSize)]
        public double Longitude { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        [ProtoMember(8, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
        public int RelType { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public int Scores { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
        [ProtoMember(12, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(13, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        /// <summary>
        /// YaoPlay is a signed int, distinct from YaoJoinGame.State.
        /// </summary>
        [ProtoMember(14, IsRequired = true, Name = @"YaoPlay", DataFormat = DataFormat.TwosComplement)]
        public int YaoPlay { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Single-user profile message, a flat set of thirteen required fields with a string Position.
    /// </summary>
    [ProtoContract(Name = @"RetUserBaseInfo")]
    [System.Serializable]
    public class RetUserBaseInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// Age is signed, so a negative value costs ten bytes on the wire.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Age", DataFormat = DataFormat.TwosComplement)]
        public int Age { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"Location", DataFormat = DataFormat.TwosComplement)]
        public uint Location { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        /// <summary>
        /// Position is a string and Location at tag 6 an unsigned number. Both are always sent.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"Position", DataFormat = DataFormat.Default)]
        public string Position { get; set; } = "";
        [ProtoMember(9, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
        public int RelType { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public int Scores { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        [ProtoMember(12, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(13, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Element type shared by AncherPlayerList, HotGameRoom and WatchedPlayerList. A change here
    /// reshapes all three.
    /// </summary>
    [ProtoContract(Name = @"WatchedPlayer")]
    [System.Serializable]
    public class WatchedPlayer : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// CorpId is a signed int, not a ulong like most ids here.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
        public int CorpId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        [ProtoMember(6, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public int Scores { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        /// <summary>
        /// UID at tag 8 is a ulong varint.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
        public ulong UID { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        /// <summary>
        /// WatchNum is a signed count.
        /// </summary>
        [ProtoMember(11, IsRequired = true, Name = @"WatchNum", DataFormat = DataFormat.TwosComplement)]
        public int WatchNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Has the same tags and types as HotGameRoom and WatchedPlayerList, so the bytes of one decode
    /// cleanly as either of the others. The C# types are still distinct and cannot be assigned to
    /// one another.
    /// </summary>
    [ProtoContract(Name = @"AncherPlayerList")]
    [System.Serializable]
    public class AncherPlayerList : IExtensible
    {
        [ProtoMember(1, Name = @"PlayerList", DataFormat = DataFormat.Default)]
        public List<WatchedPlayer> PlayerList { get; } = new List<WatchedPlayer>();
        /// <summary>
        /// RoomId is a required ulong, so a RoomId of 0 is still sent as 0x10 0x00.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public ulong RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"HotGameRoom")]
    [System.Serializable]
    public class HotGameRoom : IExtensible
    {
        /// <summary>
        /// A PlayerList built from WatchedPlayer, filled by Add during decoding.
        /// </summary>
        [ProtoMember(1, Name = @"PlayerList", DataFormat = DataFormat.Default)]
        public List<WatchedPlayer> PlayerList { get; } = new List<WatchedPlayer>();
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public ulong RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Room record with its own coordinates, member counts and owner id.
    /// </summary>
    [ProtoContract(Name = @"RetRoom")]
    [System.Serializable]
    public class RetRoom : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Latitude", DataFormat = DataFormat.FixedSize)]
        public double Latitude { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Longitude", DataFormat = DataFormat.FixedSize)]
        public double Longitude { get; set; }
        /// <summary>
        /// MemNum and NowNum are two separate signed counts. This class does not check one against
        /// the other.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"MemNum", DataFormat = DataFormat.TwosComplement)]
        public int MemNum { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(6, IsRequired = true, Name = @"NowNum", DataFormat = DataFormat.TwosComplement)]
        public int NowNum { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public int Priv { get; set; }
        /// <summary>
        /// RType and Priv are signed ints with no range enforced here.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"RType", DataFormat = DataFormat.TwosComplement)]
        public int RType { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        /// <summary>
        /// UserId is the ulong id of this record.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
        public ulong UserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Message pairing the receiver's coordinates with a list of RetUser entries that carry
    /// coordinates of their own.
    /// </summary>
    [ProtoContract(Name = @"UsersNearby")]
    [System.Serializable]
    public class UsersNearby : IExtensible
    {
        /// <summary>
        /// The top-level pair is eight fixed bytes each, under keys 0x09 and 0x11.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"MyLati", DataFormat = DataFormat.FixedSize)]
        public double MyLati { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"MyLongi", DataFormat = DataFormat.FixedSize)]
        public double MyLongi { get; set; }
        [ProtoMember(3, Name = @"Users", DataFormat = DataFormat.Default)]
        public List<RetUser> Users { get; } = new List<RetUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"WatchedPlayerList")]
    [System.Serializable]
    public class WatchedPlayerList : IExtensible
    {
        /// <summary>
        /// Same layout as AncherPlayerList and HotGameRoom: a repeated WatchedPlayer field at tag 1
        /// and a RoomId at tag 2.
        /// </summary>
        [ProtoMember(1, Name = @"PlayerList", DataFormat = DataFormat.Default)]
        public List<WatchedPlayer> PlayerList { get; } = new List<WatchedPlayer>();
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public ulong RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Two-field message with a ulong LeaderId and a signed State, both required.
    /// </summary>
    [ProtoContract(Name = @"YaoJoinGame")]
    [System.Serializable]
    public class YaoJoinGame : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        /// <summary>
        /// State is signed, so a negative state would take ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public int State { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
