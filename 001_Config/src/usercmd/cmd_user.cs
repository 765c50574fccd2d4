/*
 * Defines user profile messages. IconBoxInfo pairs an id with a level, RetUserSumInfo is a short
 * summary keyed by a 64-bit Id, and RetDetailInfo is the full profile, which embeds IconBoxInfo
 * both as a single optional member and as a repeated list. Each class is a property bag that
 * protobuf-net reads and writes by tag number. Required members are emitted regardless of value,
 * optional ones are skipped when they equal their DefaultValue, and unknown tags are kept in each
 * object's extension field so they are written out again.
 */
#pragma warning disable CS1591, CS0612

namespace usercmd
{

    /// <summary>
    /// The Serializable attribute also allows .NET binary serialization of the object, which is
    /// independent of the protobuf tags.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "IconBoxInfo")]
    public class IconBoxInfo : global::ProtoBuf.IExtensible
    {
        private uint _Id;

        private uint _Level;

        /// <summary>
        /// Both members are required, so even an IconBoxInfo with Id 0 and Level 0 encodes as the
        /// four bytes 0x08 0x00 0x10 0x00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation, so GetExtensionObject is reachable only
        /// through an IExtensible reference. The extension store is allocated only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Only Id is required, and the three counters are optional with a default of zero. A summary
    /// with all counters at zero therefore serializes to just the Id field; for example, Id 5
    /// becomes the two bytes 0x08 0x05.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "RetUserSumInfo")]
    public class RetUserSumInfo : global::ProtoBuf.IExtensible
    {

        private ulong _Id;

        private uint _MushRoom;

        private uint _EMoney;

        private uint _Money;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// On read, an absent MushRoom leaves the backing field at its initial zero, which equals
        /// the declared default. A zero that was sent and one that was omitted decode the same way.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "MushRoom", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MushRoom
        {
            get { return _MushRoom; }
            set { _MushRoom = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "EMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint EMoney
        {
            get { return _EMoney; }
            set { _EMoney = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "Money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Tags run from 1 to 64 with no gaps and form the wire contract with the peer, so renumbering
    /// or reusing one breaks decoding on the other side. The declaration order of the backing
    /// fields does not affect the bytes, because protobuf-net writes members in tag order.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "RetDetailInfo")]
    public class RetDetailInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Strings behind optional members start empty so that an absent field reads as "" and
        /// matches DefaultValue(""). The required strings Account, Password and Sign have no
        /// initializer and stay null until set or read.
        /// </summary>
        private string _Email = string.Empty;
        /// <summary>
        /// Backs repeated tag 29, which is written without packing. Each element carries its own
        /// two-byte key (0xE8 0x01), so three small values such as 1, 2 and 3 cost nine bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _IBoxList = new System.Collections.Generic.List<uint>();
        private string _NewIcon = string.Empty;
        private string _PassIcon = string.Empty;
        private string _AudienceUrl = string.Empty;
        private string _Remark = string.Empty;
        private string _Position = string.Empty;
        /// <summary>
        /// Every Corp member in this class is optional. Leaving CorpId, CorpName, CorpLogo,
        /// CorpLevel, CorpMemType, CorpCLogo and CorpStatus at zero or empty keeps all of them off
        /// the wire.
        /// </summary>
        private string _CorpName = string.Empty;
        private string _CorpLogo = string.Empty;
        /// <summary>
        /// List of embedded IconBoxInfo records for tag 59. Like IBoxList it is created once and
        /// never replaced. protobuf-net appends decoded items, so reading into an object that
        /// already has entries adds to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<IconBoxInfo> _BInfoList = new System.Collections.Generic.List<IconBoxInfo>();
        /// <summary>
        /// The fields from here through _CanModify back tags 1 to 16, the required members.
        /// protobuf-net writes these on every message regardless of value.
        /// </summary>
        private ulong _Id;

        private string _Account;

        private string _Password;

        private uint _Icon;

        private uint _Location;

        private uint _Money;

        private string _Sign;

        private uint _Sex;

        /// <summary>
        /// Weight and MaxWeight are ulong while most counters are uint, so they can exceed
        /// 4294967295. As varints they still take only one byte for values under 128.
        /// </summary>
        private ulong _Weight;

        private uint _PlayNum;

        private uint _EatNum;

        private uint _FirstNum;

        private ulong _MaxWeight;

        private uint _KillNum;

        /// <summary>
        /// Bools go out as varint 0 or 1. IsFollow and CanModify are required and are therefore
        /// written even when false, while ShowPos, IsBind and IsBanList are omitted when false.
        /// </summary>
        private bool _IsFollow;

        private bool _CanModify;

        private uint _FollowNum;

        private uint _FansNum;

        private uint _StarNum;

        private bool _ShowPos;

        private uint _Age;

        private uint _Level;

        private uint _Scores;

        private bool _IsBind;

        private uint _MaxLevel;

        private uint _MaxScores;

        private uint _IconBox;

        private uint _AudienceNum;

        private uint _LoveUseNum;

        private uint _LoveNum;

        private uint _OLState;

        private uint _AudienceTime;

        private uint _BanListNum;

        private bool _IsBanList;

        private uint _Flowers;

        private ulong _CorpId;

        private uint _MvpNum;

        private uint _NewLocation;

        private uint _Floor;

        private uint _MaxFloor;

        private uint _FState;

        /// <summary>
        /// Although it is named like a flag, this member travels as a uint varint, so any value is
        /// carried through, not just 0 and 1.
        /// </summary>
        private uint _IsForceFollow;

        private uint _CorpLevel;

        private uint _CorpMemType;

        private uint _CorpCLogo;

        private uint _CorpStatus;

        private uint _SeasonId;

        private uint _BFloor;

        /// <summary>
        /// Starts null and is declared DefaultValue(null), so no tag 58 is written until an
        /// IconBoxInfo is assigned. On read, an absent BoxInfo stays null, so callers must check
        /// for null before reading Id or Level.
        /// </summary>
        private IconBoxInfo _BoxInfo;

        private uint _VipLevel;

        private uint _VipExp;

        private uint _VipCard;

        private uint _Medals;
        private uint _PushType;

        /// <summary>
        /// Tag 1 is written as a plain unsigned varint. For example, an Id of 300 becomes 0xAC 0x02
        /// after the key byte 0x08.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "Account", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "Password", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "Icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = "Location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = "Money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Money
        {
            get { return _Money; }
            set { _Money = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = "Sign", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Sign
        {
            get { return _Sign; }
            set { _Sign = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = "Sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Sex
        {
            get { return _Sex; }
            set { _Sex = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = "Weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = "PlayNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint PlayNum
        {
            get { return _PlayNum; }
            set { _PlayNum = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = "EatNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint EatNum
        {
            get { return _EatNum; }
            set { _EatNum = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = "FirstNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FirstNum
        {
            get { return _FirstNum; }
            set { _FirstNum = value; }
        }

        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = "MaxWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong MaxWeight
        {
            get { return _MaxWeight; }
            set { _MaxWeight = value; }
        }

        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = "KillNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint KillNum
        {
            get { return _KillNum; }
            set { _KillNum = value; }
        }

        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = "IsFollow", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsFollow
        {
            get { return _IsFollow; }
            set { _IsFollow = value; }
        }

        /// <summary>
        /// Tag 15 is the last tag whose key fits in one byte. From tag 16 onward every key takes
        /// two bytes; for tag 16 the key is 0x80 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = "CanModify", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CanModify
        {
            get { return _CanModify; }
            set { _CanModify = value; }
        }

        /// <summary>
        /// This is the first optional member. From here on, a member equal to its DefaultValue is
        /// left off the wire, and a reader that sees no tag keeps the zero, false or empty value
        /// set at construction.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = "FollowNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FollowNum
        {
            get { return _FollowNum; }
            set { _FollowNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = "FansNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FansNum
        {
            get { return _FansNum; }
            set { _FansNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = "StarNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint StarNum
        {
            get { return _StarNum; }
            set { _StarNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = "ShowPos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ShowPos
        {
            get { return _ShowPos; }
            set { _ShowPos = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = "Email", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = "Age", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Age
        {
            get { return _Age; }
            set { _Age = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = "Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = "Scores", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Scores
        {
            get { return _Scores; }
            set { _Scores = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = "IsBind", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsBind
        {
            get { return _IsBind; }
            set { _IsBind = value; }
        }

        /// <summary>
        /// MaxLevel, MaxScores, MaxWeight and MaxFloor sit beside their counterparts, but the class
        /// enforces no ordering between them. A reader receives whatever pair the sender set, even
        /// a maximum below the current value.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = "MaxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MaxLevel
        {
            get { return _MaxLevel; }
            set { _MaxLevel = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = "MaxScores", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MaxScores
        {
            get { return _MaxScores; }
            set { _MaxScores = value; }
        }

        /// <summary>
        /// IconBox is a bare uint at tag 28, while BoxInfo (tag 58) and BInfoList (tag 59) carry
        /// full IconBoxInfo records. Nothing in this class links these three fields to each other.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = "IconBox", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint IconBox
        {
            get { return _IconBox; }
            set { _IconBox = value; }
        }

        /// <summary>
        /// The DataFormat here applies to each element, so every uint is encoded as an unsigned
        /// varint rather than a fixed four bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(29, Name = "IBoxList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> IBoxList
        {
            get { return _IBoxList; }
        }

        /// <summary>
        /// Icon is a required number, while NewIcon and PassIcon are optional strings. All three
        /// travel independently, and none is derived from another here.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = "NewIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string NewIcon
        {
            get { return _NewIcon; }
            set { _NewIcon = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = "PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string PassIcon
        {
            get { return _PassIcon; }
            set { _PassIcon = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name = "AudienceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint AudienceNum
        {
            get { return _AudienceNum; }
            set { _AudienceNum = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name = "AudienceUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AudienceUrl
        {
            get { return _AudienceUrl; }
            set { _AudienceUrl = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name = "LoveUseNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint LoveUseNum
        {
            get { return _LoveUseNum; }
            set { _LoveUseNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name = "LoveNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint LoveNum
        {
            get { return _LoveNum; }
            set { _LoveNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name = "OLState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint OLState
        {
            get { return _OLState; }
            set { _OLState = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name = "AudienceTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint AudienceTime
        {
            get { return _AudienceTime; }
            set { _AudienceTime = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name = "Remark", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name = "BanListNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BanListNum
        {
            get { return _BanListNum; }
            set { _BanListNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(bool))]
        [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name = "IsBanList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsBanList
        {
            get { return _IsBanList; }
            set { _IsBanList = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name = "Flowers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Flowers
        {
            get { return _Flowers; }
            set { _Flowers = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name = "Position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Position
        {
            get { return _Position; }
            set { _Position = value; }
        }

        /// <summary>
        /// CorpId is the only optional 64-bit member. Because zero is its default, a zero CorpId
        /// cannot be told apart on the wire from one that was never set.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name = "CorpId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong CorpId
        {
            get { return _CorpId; }
            set { _CorpId = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name = "CorpName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string CorpName
        {
            get { return _CorpName; }
            set { _CorpName = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name = "MvpNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MvpNum
        {
            get { return _MvpNum; }
            set { _MvpNum = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name = "NewLocation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint NewLocation
        {
            get { return _NewLocation; }
            set { _NewLocation = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name = "Floor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Floor
        {
            get { return _Floor; }
            set { _Floor = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name = "MaxFloor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint MaxFloor
        {
            get { return _MaxFloor; }
            set { _MaxFloor = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name = "FState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FState
        {
            get { return _FState; }
            set { _FState = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name = "IsForceFollow", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint IsForceFollow
        {
            get { return _IsForceFollow; }
            set { _IsForceFollow = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name = "CorpLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CorpLevel
        {
            get { return _CorpLevel; }
            set { _CorpLevel = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name = "CorpMemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CorpMemType
        {
            get { return _CorpMemType; }
            set { _CorpMemType = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name = "CorpCLogo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CorpCLogo
        {
            get { return _CorpCLogo; }
            set { _CorpCLogo = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name = "CorpLogo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string CorpLogo
        {
            get { return _CorpLogo; }
            set { _CorpLogo = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name = "CorpStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint CorpStatus
        {
            get { return _CorpStatus; }
            set { _CorpStatus = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name = "SeasonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint SeasonId
        {
            get { return _SeasonId; }
            set { _SeasonId = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name = "BFloor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BFloor
        {
            get { return _BFloor; }
            set { _BFloor = value; }
        }

        /// <summary>
        /// Written as tag 58 with a length prefix followed by the IconBoxInfo bytes. For example,
        /// Id 1 and Level 2 give 0xD2 0x03 0x04 0x08 0x01 0x10 0x02.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name = "BoxInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public IconBoxInfo BoxInfo
        {
            get { return _BoxInfo; }
            set { _BoxInfo = value; }
        }

        /// <summary>
        /// Each entry is a separate tag 59 record with its own length prefix, and protobuf-net adds
        /// the entries to the list in wire order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(59, Name = "BInfoList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<IconBoxInfo> BInfoList
        {
            get { return _BInfoList; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name = "VipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint VipLevel
        {
            get { return _VipLevel; }
            set { _VipLevel = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name = "VipExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint VipExp
        {
            get { return _VipExp; }
            set { _VipExp = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name = "VipCard", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint VipCard
        {
            get { return _VipCard; }
            set { _VipCard = value; }
        }

        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name = "Medals", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Medals
        {
            get { return _Medals; }
            set { _Medals = value; }
        }

        /// <summary>
        /// This is the highest tag in the message, and its key needs two bytes, 0x80 0x04. A new
        /// member needs an unused number; older readers will place that unknown tag in the
        /// extension object and still decode the rest.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name = "PushType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint PushType
        {
            get { return _PushType; }
            set { _PushType = value; }
        }
        /// <summary>
        /// Holds tags this contract does not declare. Extensible.GetExtensionObject creates the
        /// store only when createIfMissing is true, so a message with no unknown fields allocates
        /// nothing extra.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
