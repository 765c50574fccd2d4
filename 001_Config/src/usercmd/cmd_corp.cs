// Messages of corps (teams of players with fans, cups and routines).
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    /// <summary>
    /// CorpCupsHistory carries no scalar fields of its own, only the repeated Cups list under tag
    /// 1. An empty history therefore serializes to no bytes, apart from any unknown fields it has
    /// retained.
    /// </summary>
    [ProtoContract(Name = @"CorpCupsHistory")]
    [System.Serializable]
    public class CorpCupsHistory : IExtensible
    {
        /// <summary>
        /// The list is getter-only and created with the object, so it is never null. protobuf-net
        /// adds decoded items into this existing list, so merging into an object that already holds
        /// cups appends to them; call Clear first if you want to replace them. An empty list writes
        /// nothing, and a repeated member is never marked required.
        /// </summary>
        [ProtoMember(1, Name = @"Cups", DataFormat = DataFormat.Default)]
        public List<CorpCupsHistory.Cup> Cups { get; } = new List<CorpCupsHistory.Cup>();
        /// <summary>
        /// Tag numbers inside Cup belong to Cup alone. Cup.CupNum at tag 1 and the outer Cups list
        /// at tag 1 do not collide, because each contract numbers its own fields.
        /// </summary>
        [ProtoContract(Name = @"Cup")]
        [System.Serializable]
        public class Cup : IExtensible
        {
            /// <summary>
            /// IsRequired makes protobuf-net write the field even when it equals its default, so a
            /// CupNum of 0 still appears on the wire. TwosComplement is a plain varint: 3 becomes
            /// one byte, while -1 is sign-extended to 64 bits and takes ten bytes.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"CupNum", DataFormat = DataFormat.TwosComplement)]
            public int CupNum { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
            public int Rank { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Season", DataFormat = DataFormat.TwosComplement)]
            public int Season { get; set; }
            /// <summary>
            /// Holds fields read from the wire whose tag numbers this class does not declare.
            /// protobuf-net writes them back on serialize, so a message carrying extra fields
            /// survives a read-then-write round trip. It starts null.
            /// </summary>
            private IExtension extensionObject;
            /// <summary>
            /// This is an explicit IExtensible implementation. Extensible.GetExtensionObject
            /// returns the stored extension. Only when createIfMissing is true and the field is
            /// still null does it create one and store it through the ref parameter.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// This is the outer object's own store. Unknown fields found at the CorpCupsHistory level
        /// land here, while those found inside a Cup land in that Cup's field.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpInfo holds 22 scalar fields plus one repeated list at tag 3. Tags run in alphabetical
    /// order of the property names. A new field needs a fresh, unused tag rather than a slot in
    /// that order, because existing tag numbers must stay fixed for data already exchanged.
    /// CorpInfo is the element type of both CorpList and CorpRecommendInfo.
    /// </summary>
    [ProtoContract(Name = @"CorpInfo")]
    [System.Serializable]
    public class CorpInfo : IExtensible
    {
        /// <summary>
        /// ClassicLogo (int, tag 1) and Logo (string, tag 12) are stored and written independently.
        /// Nothing in this class picks one over the other.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ClassicLogo", DataFormat = DataFormat.TwosComplement)]
        public int ClassicLogo { get; set; }
        /// <summary>
        /// A ulong with TwosComplement is the standard unsigned varint. Ids up to 127 take one
        /// byte, each further 7 bits adds a byte, and values of 2^63 or more take ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
        public ulong CorpId { get; set; }
        /// <summary>
        /// Despite its name, this property holds CorpInfo.CorpUserNode items (Icon, Id, PassIcon),
        /// not instances of the top-level CorpUser class. The two contracts have different fields
        /// and tag numbers.
        /// </summary>
        [ProtoMember(3, Name = @"CorpUser", DataFormat = DataFormat.Default)]
        public List<CorpInfo.CorpUserNode> CorpUser { get; } = new List<CorpInfo.CorpUserNode>();
        /// <summary>
        /// CupNum is a uint here, but an int in Cup, InvitingItem and PlayCorpInfo. For
        /// non-negative values both types encode as the same varint; 12, for example, is the single
        /// byte 0x0C either way. Copying between them in C# still needs a cast.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"CupNum", DataFormat = DataFormat.TwosComplement)]
        public uint CupNum { get; set; }
        /// <summary>
        /// Required strings start as "" so that a freshly built object has a value to write for
        /// each of them. Strings are written length-delimited as UTF-8, so an empty one costs a tag
        /// byte plus a zero length byte.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"Desc", DataFormat = DataFormat.Default)]
        public string Desc { get; set; } = "";
        [ProtoMember(6, IsRequired = true, Name = @"FansNum", DataFormat = DataFormat.TwosComplement)]
        public uint FansNum { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Grade", DataFormat = DataFormat.TwosComplement)]
        public int Grade { get; set; }
        /// <summary>
        /// IsFans is a uint varint, not a bool, so any unsigned value is accepted. The class
        /// attaches no meaning to particular values.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"IsFans", DataFormat = DataFormat.TwosComplement)]
        public uint IsFans { get; set; }
        /// <summary>
        /// Leader (a ulong) and LeaderAcc (a string, tag 10) are independent fields. Nothing here
        /// keeps them consistent, so whoever fills one should fill the other.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"Leader", DataFormat = DataFormat.TwosComplement)]
        public ulong Leader { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"LeaderAcc", DataFormat = DataFormat.Default)]
        public string LeaderAcc { get; set; } = "";
        [ProtoMember(11, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        [ProtoMember(12, IsRequired = true, Name = @"Logo", DataFormat = DataFormat.Default)]
        public string Logo { get; set; } = "";
        /// <summary>
        /// MaxCups, MaxFans, MaxLevel and MaxMemCnt sit beside the current values TotalCups,
        /// FansNum, Level and MemCnt. This class only carries them and enforces no relation between
        /// them. Their signedness is mixed (Level and FansNum are uint, MaxLevel and MemCnt are
        /// int), so comparisons in C# need casts.
        /// </summary>
        [ProtoMember(13, IsRequired = true, Name = @"MaxCups", DataFormat = DataFormat.TwosComplement)]
        public int MaxCups { get; set; }
        [ProtoMember(14, IsRequired = true, Name = @"MaxFans", DataFormat = DataFormat.TwosComplement)]
        public uint MaxFans { get; set; }
        [ProtoMember(15, IsRequired = true, Name = @"MaxLevel", DataFormat = DataFormat.TwosComplement)]
        public int MaxLevel { get; set; }
        [ProtoMember(16, IsRequired = true, Name = @"MaxMemCnt", DataFormat = DataFormat.TwosComplement)]
        public int MaxMemCnt { get; set; }
        [ProtoMember(17, IsRequired = true, Name = @"MemCnt", DataFormat = DataFormat.TwosComplement)]
        public int MemCnt { get; set; }
        [ProtoMember(18, IsRequired = true, Name = @"MemType", DataFormat = DataFormat.TwosComplement)]
        public uint MemType { get; set; }
        [ProtoMember(19, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(20, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public int Rank { get; set; }
        /// <summary>
        /// RankChange is a signed int and may be negative. Under TwosComplement a negative value
        /// takes ten bytes on the wire, so -2 costs ten bytes while 2 costs one.
        /// </summary>
        [ProtoMember(21, IsRequired = true, Name = @"RankChange", DataFormat = DataFormat.TwosComplement)]
        public int RankChange { get; set; }
        [ProtoMember(22, IsRequired = true, Name = @"Status", DataFormat = DataFormat.TwosComplement)]
        public int Status { get; set; }
        [ProtoMember(23, IsRequired = true, Name = @"TotalCups", DataFormat = DataFormat.TwosComplement)]
        public int TotalCups { get; set; }
        /// <summary>
        /// CorpUserNode carries only Icon, Id and PassIcon. Its Icon is an int, whereas the
        /// top-level CorpUser.Icon is a uint; the same non-negative value encodes identically in
        /// both.
        /// </summary>
        [ProtoContract(Name = @"CorpUserNode")]
        [System.Serializable]
        public class CorpUserNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public int Icon { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// This is the per-instance store for unknown fields found inside one CorpUserNode. It
            /// works like the extension field in every other contract here.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// This is the outer CorpInfo's own unknown-field store, separate from the one in each
        /// CorpUserNode in the list.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpUser numbers its 15 fields in alphabetical order, starting with Account at tag 1. It is
    /// the element type of RetCorpMembersList.Players and CorpRecommendInfo.CorpUser.
    /// </summary>
    [ProtoContract(Name = @"CorpUser")]
    [System.Serializable]
    public class CorpUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"CorpScores", DataFormat = DataFormat.TwosComplement)]
        public int CorpScores { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        /// <summary>
        /// Id is tag 4 here but tag 5 in AskJoinCorpList.User, and Icon is tag 3 here but tag 4
        /// there. Bytes written from one of these contracts therefore cannot be read as the other,
        /// even though the field names match.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"MemType", DataFormat = DataFormat.TwosComplement)]
        public int MemType { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        [ProtoMember(8, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
        public uint RelType { get; set; }
        /// <summary>
        /// Scores, CorpScores and WeekScores are three separate signed ints. The class computes
        /// none of them from the others.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public int Scores { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
        /// <summary>
        /// ValidUser is required, so false is still written: a tag byte followed by a varint 0.
        /// </summary>
        [ProtoMember(12, IsRequired = true, Name = @"ValidUser", DataFormat = DataFormat.Default)]
        public bool ValidUser { get; set; }
        [ProtoMember(13, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(14, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        [ProtoMember(15, IsRequired = true, Name = @"WeekScores", DataFormat = DataFormat.TwosComplement)]
        public int WeekScores { get; set; }
        /// <summary>
        /// This is the per-instance store for unknown fields in a CorpUser, re-emitted when the
        /// object is serialized.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// InvitingItem repeats several corp attributes under its own numbering. For example, CorpId is
    /// tag 3 here but tag 2 in CorpInfo, and CupNum and FansNum are signed ints here rather than
    /// uint.
    /// </summary>
    [ProtoContract(Name = @"InvitingItem")]
    [System.Serializable]
    public class InvitingItem : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"ClassicLogo", DataFormat = DataFormat.TwosComplement)]
        public int ClassicLogo { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
        public ulong CorpId { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"CorpName", DataFormat = DataFormat.Default)]
        public string CorpName { get; set; } = "";
        [ProtoMember(5, IsRequired = true, Name = @"CupNum", DataFormat = DataFormat.TwosComplement)]
        public int CupNum { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"Desc", DataFormat = DataFormat.Default)]
        public string Desc { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"FansNum", DataFormat = DataFormat.TwosComplement)]
        public int FansNum { get; set; }
        /// <summary>
        /// InviteType is a plain int, not an enum, so any value is accepted. This class gives no
        /// meaning to particular values.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"InviteType", DataFormat = DataFormat.TwosComplement)]
        public int InviteType { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"Logo", DataFormat = DataFormat.Default)]
        public string Logo { get; set; } = "";
        [ProtoMember(11, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public int Rank { get; set; }
        /// <summary>
        /// This is the per-instance store for unknown fields in an InvitingItem.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// PlayCorpInfo is a smaller corp record than CorpInfo. It adds a repeated list of player ids
    /// and the WNum count, and it is the element type of PlayerCorpList.CorpList.
    /// </summary>
    [ProtoContract(Name = @"PlayCorpInfo")]
    [System.Serializable]
    public class PlayCorpInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ClassicLogo", DataFormat = DataFormat.TwosComplement)]
        public int ClassicLogo { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"CupNum", DataFormat = DataFormat.TwosComplement)]
        public int CupNum { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Logo", DataFormat = DataFormat.Default)]
        public string Logo { get; set; } = "";
        [ProtoMember(5, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        /// <summary>
        /// PlayerList is a repeated ulong with IsPacked not set. protobuf-net therefore writes each
        /// id with its own tag header: three ids produce three tag-plus-varint pairs. An empty list
        /// writes nothing.
        /// </summary>
        [ProtoMember(6, Name = @"PlayerList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> PlayerList { get; } = new List<ulong>();
        [ProtoMember(7, IsRequired = true, Name = @"WNum", DataFormat = DataFormat.TwosComplement)]
        public int WNum { get; set; }
        /// <summary>
        /// CorpId uses tag 8 instead of an alphabetical position. Existing tags keep their numbers,
        /// so any new field should likewise take the next unused tag.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
        public ulong CorpId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetCorpInfo pairs a numeric Type with a free-form string Param. The class interprets
    /// neither, so the format of Param has to be agreed by whoever sets Type.
    /// </summary>
    [ProtoContract(Name = @"RetCorpInfo")]
    [System.Serializable]
    public class RetCorpInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ClassicLogo", DataFormat = DataFormat.TwosComplement)]
        public int ClassicLogo { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
        public ulong CorpId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"CorpName", DataFormat = DataFormat.Default)]
        public string CorpName { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"Logo", DataFormat = DataFormat.Default)]
        public string Logo { get; set; } = "";
        [ProtoMember(5, IsRequired = true, Name = @"Param", DataFormat = DataFormat.Default)]
        public string Param { get; set; } = "";
        [ProtoMember(6, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public uint Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetCorpMembersList wraps a list of full top-level CorpUser records. This differs from
    /// CorpInfo.CorpUser, which holds the smaller CorpUserNode entries.
    /// </summary>
    [ProtoContract(Name = @"RetCorpMembersList")]
    [System.Serializable]
    public class RetCorpMembersList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<CorpUser> Players { get; } = new List<CorpUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// AskJoinCorpList carries only a repeated list of its nested User entries under tag 1. When
    /// empty, it serializes to nothing beyond retained unknown fields.
    /// </summary>
    [ProtoContract(Name = @"AskJoinCorpList")]
    [System.Serializable]
    public class AskJoinCorpList : IExtensible
    {
        [ProtoMember(1, Name = @"UserList", DataFormat = DataFormat.Default)]
        public List<AskJoinCorpList.User> UserList { get; } = new List<AskJoinCorpList.User>();
        [ProtoContract(Name = @"User")]
        [System.Serializable]
        public class User : IExtensible
        {
            /// <summary>
            /// User overlaps with the top-level CorpUser but is a separate contract with its own
            /// tag order. It adds AskId and FromAcc and drops fields such as CorpScores and State.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"AskId", DataFormat = DataFormat.TwosComplement)]
            public ulong AskId { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"FromAcc", DataFormat = DataFormat.Default)]
            public string FromAcc { get; set; } = "";
            [ProtoMember(4, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(8, IsRequired = true, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public uint RelType { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public int Scores { get; set; }
            [ProtoMember(10, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(11, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(12, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            /// <summary>
            /// This is the per-instance store for unknown fields in one User entry.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// AskJoinCorpUserCnt holds one required int. Even when Num is 0 it is written as two bytes:
    /// the field-1 varint tag 0x08 followed by 0x00.
    /// </summary>
    [ProtoContract(Name = @"AskJoinCorpUserCnt")]
    [System.Serializable]
    public class AskJoinCorpUserCnt : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// BLevelInfo declares no ProtoMember of its own, so an instance writes only whatever unknown
    /// fields it has retained. BattleNode is nested here for naming only; BLevelInfo holds no field
    /// of that type, and BattleNode can be serialized as a message on its own.
    /// </summary>
    [ProtoContract(Name = @"BLevelInfo")]
    [System.Serializable]
    public class BLevelInfo : IExtensible
    {
        [ProtoContract(Name = @"BattleNode")]
        [System.Serializable]
        public class BattleNode : IExtensible
        {
            /// <summary>
            /// BattleNode carries ClassicLogo, Id, Level, Logo, Name and Scores, tagged 1 to 6 in
            /// alphabetical order.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"ClassicLogo", DataFormat = DataFormat.TwosComplement)]
            public int ClassicLogo { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Logo", DataFormat = DataFormat.Default)]
            public string Logo { get; set; } = "";
            [ProtoMember(5, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public int Scores { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// This is the unknown-field store for BLevelInfo itself, and the only state the class
        /// holds.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpInviting wraps a repeated list of InvitingItem entries at tag 1. Merging into an
    /// existing instance appends to that list.
    /// </summary>
    [ProtoContract(Name = @"CorpInviting")]
    [System.Serializable]
    public class CorpInviting : IExtensible
    {
        [ProtoMember(1, Name = @"Inviting", DataFormat = DataFormat.Default)]
        public List<InvitingItem> Inviting { get; } = new List<InvitingItem>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpList wraps a repeated list of CorpInfo records. Each record carries its own nested
    /// member list and its own unknown-field store.
    /// </summary>
    [ProtoContract(Name = @"CorpList")]
    [System.Serializable]
    public class CorpList : IExtensible
    {
        [ProtoMember(1, Name = @"CorpInfoList", DataFormat = DataFormat.Default)]
        public List<CorpInfo> CorpInfoList { get; } = new List<CorpInfo>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpRecommendInfo holds two independent lists, CorpInfo records at tag 1 and CorpUser
    /// records at tag 2. Nothing here pairs index i of one list with index i of the other, so the
    /// two counts may differ.
    /// </summary>
    [ProtoContract(Name = @"CorpRecommendInfo")]
    [System.Serializable]
    public class CorpRecommendInfo : IExtensible
    {
        /// <summary>
        /// The property name CorpInfo matches its element type, and the same holds for CorpUser
        /// below. Code outside this class still reaches the types as usercmd.CorpInfo and
        /// usercmd.CorpUser.
        /// </summary>
        [ProtoMember(1, Name = @"CorpInfo", DataFormat = DataFormat.Default)]
        public List<CorpInfo> CorpInfo { get; } = new List<CorpInfo>();
        [ProtoMember(2, Name = @"CorpUser", DataFormat = DataFormat.Default)]
        public List<CorpUser> CorpUser { get; } = new List<CorpUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpRoutine carries StartTime, NowTime and EndTime as plain signed ints, with tags in
    /// alphabetical order. This class does not check that StartTime is no later than EndTime, or
    /// that NowTime falls between them.
    /// </summary>
    [ProtoContract(Name = @"CorpRoutine")]
    [System.Serializable]
    public class CorpRoutine : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public int EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Flag", DataFormat = DataFormat.TwosComplement)]
        public int Flag { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"NowTime", DataFormat = DataFormat.TwosComplement)]
        public int NowTime { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Param", DataFormat = DataFormat.Default)]
        public string Param { get; set; } = "";
        /// <summary>
        /// The id and type fields differ in width: RoutineId is a ulong, RoutineType a uint and
        /// SubType a ulong. Moving values between them in C# needs casts, although on the wire all
        /// three are unsigned varints.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"RoutineId", DataFormat = DataFormat.TwosComplement)]
        public ulong RoutineId { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"RoutineType", DataFormat = DataFormat.TwosComplement)]
        public uint RoutineType { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"StartTime", DataFormat = DataFormat.TwosComplement)]
        public int StartTime { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public int State { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"SubType", DataFormat = DataFormat.TwosComplement)]
        public ulong SubType { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpRoutineList wraps a repeated list of CorpRoutine entries. The property shares its name
    /// with the element type.
    /// </summary>
    [ProtoContract(Name = @"CorpRoutineList")]
    [System.Serializable]
    public class CorpRoutineList : IExtensible
    {
        [ProtoMember(1, Name = @"CorpRoutine", DataFormat = DataFormat.Default)]
        public List<CorpRoutine> CorpRoutine { get; } = new List<CorpRoutine>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpRoutineNum holds one required count. Because it is required, a value of 0 is still
    /// written.
    /// </summary>
    [ProtoContract(Name = @"CorpRoutineNum")]
    [System.Serializable]
    public class CorpRoutineNum : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// CorpWeekTargetReward carries NeedScore, NowScore and NowWeek as signed ints, alongside two
    /// lists and StepBoxNum. The class computes no progress from them; any comparison is left to
    /// the code that reads it.
    /// </summary>
    [ProtoContract(Name = @"CorpWeekTargetReward")]
    [System.Serializable]
    public class CorpWeekTargetReward : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"NeedScore", DataFormat = DataFormat.TwosComplement)]
        public int NeedScore { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"NowScore", DataFormat = DataFormat.TwosComplement)]
        public int NowScore { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"NowWeek", DataFormat = DataFormat.TwosComplement)]
        public int NowWeek { get; set; }
        /// <summary>
        /// Rewarded and Rewards are separate repeated lists whose nodes each carry a single
        /// WeekCnt. RewardedNode.WeekCnt is an int and RewardsNode.WeekCnt a uint, so matching
        /// entries across the two lists in C# needs a cast, though a value like 3 encodes
        /// identically in both.
        /// </summary>
        [ProtoMember(4, Name = @"Rewarded", DataFormat = DataFormat.Default)]
        public List<CorpWeekTargetReward.RewardedNode> Rewarded { get; } = new List<CorpWeekTargetReward.RewardedNode>();
        [ProtoMember(5, Name = @"Rewards", DataFormat = DataFormat.Default)]
        public List<CorpWeekTargetReward.RewardsNode> Rewards { get; } = new List<CorpWeekTargetReward.RewardsNode>();
        /// <summary>
        /// StepBoxNum is an unsigned varint, required, so it is written even when 0.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"StepBoxNum", DataFormat = DataFormat.TwosComplement)]
        public uint StepBoxNum { get; set; }
        [ProtoContract(Name = @"RewardedNode")]
        [System.Serializable]
        public class RewardedNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"WeekCnt", DataFormat = DataFormat.TwosComplement)]
            public int WeekCnt { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        [ProtoContract(Name = @"RewardsNode")]
        [System.Serializable]
        public class RewardsNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"WeekCnt", DataFormat = DataFormat.TwosComplement)]
            public uint WeekCnt { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// This is the outer object's unknown-field store, separate from those in each RewardedNode
        /// and RewardsNode.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// PlayerCorpList pairs a list of PlayCorpInfo entries with a required RoomId. RoomId is
    /// written even when the list is empty or the id is 0.
    /// </summary>
    [ProtoContract(Name = @"PlayerCorpList")]
    [System.Serializable]
    public class PlayerCorpList : IExtensible
    {
        [ProtoMember(1, Name = @"CorpList", DataFormat = DataFormat.Default)]
        public List<PlayCorpInfo> CorpList { get; } = new List<PlayCorpInfo>();
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public ulong RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// UserCorpInfo carries three required signed ints: DayNeed, DayNow and ScoreNeed. It computes
    /// nothing from them.
    /// </summary>
    [ProtoContract(Name = @"UserCorpInfo")]
    [System.Serializable]
    public class UserCorpInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"DayNeed", DataFormat = DataFormat.TwosComplement)]
        public int DayNeed { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"DayNow", DataFormat = DataFormat.TwosComplement)]
        public int DayNow { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"ScoreNeed", DataFormat = DataFormat.TwosComplement)]
        public int ScoreNeed { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// UserCorpTips wraps a repeated list of TipItem entries. Each entry is an enum-typed TipType
    /// plus a free-form Param string.
    /// </summary>
    [ProtoContract(Name = @"UserCorpTips")]
    [System.Serializable]
    public class UserCorpTips : IExtensible
    {
        [ProtoMember(1, Name = @"Tips", DataFormat = DataFormat.Default)]
        public List<UserCorpTips.TipItem> Tips { get; } = new List<UserCorpTips.TipItem>();
        [ProtoContract(Name = @"TipItem")]
        [System.Serializable]
        public class TipItem : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Param", DataFormat = DataFormat.Default)]
            public string Param { get; set; } = "";
            /// <summary>
            /// TipType is written as the varint of its numeric enum value. A fresh TipItem holds
            /// default(TipsType), which is 0, and none of the named members use 0, so set TipType
            /// before sending.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"TipType", DataFormat = DataFormat.Default)]
            public TipsType TipType { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// Members are declared in the order 2, 1, 3, 4. Declaration order has no effect: each
        /// ProtoEnum Value equals the C# constant, and that number is what crosses the wire, so
        /// changing either breaks existing data.
        /// </summary>
        [ProtoContract(Name = @"TipsType")]
        public enum TipsType
        {
            /// <summary>
            /// RequestJoinCorp is value 2. The member names are kept exactly as written, since the
            /// Name in ProtoEnum uses the same spelling.
            /// </summary>
            [ProtoEnum(Name = @"RequestJoinCorp", Value = 2)]
            RequestJoinCorp = 2,
            [ProtoEnum(Name = @"ZhanduiCreated", Value = 1)]
            ZhanduiCreated = 1,
            [ProtoEnum(Name = @"ZhanduiPassJoin", Value = 3)]
            ZhanduiPassJoin = 3,
            [ProtoEnum(Name = @"ZhanduiUpgrade", Value = 4)]
            ZhanduiUpgrade = 4,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// MsgCorp holds a single required CorpName string. It starts as "" so a fresh instance has a
    /// value to write.
    /// </summary>
    [ProtoContract(Name = @"MsgCorp")]
    [System.Serializable]
    public class MsgCorp : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"CorpName", DataFormat = DataFormat.Default)]
        public string CorpName { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
