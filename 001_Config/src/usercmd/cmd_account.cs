// Messages of the account server (login, errors, account and phone binding).
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    /// <summary>
    /// Each class below is a protobuf-net contract. ProtoContract names the message, and each
    /// ProtoMember binds a property to a numbered field. Only the numbers reach the binary form, so
    /// renaming a property keeps compatibility but renumbering does not.
    /// </summary>
    [ProtoContract(Name = @"CheckAccountRet")]
    [System.Serializable]
    public class CheckAccountRet : IExtensible
    {
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it holds its default, so a false
        /// Exist is still sent as two bytes, 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Exist", DataFormat = DataFormat.Default)]
        public bool Exist { get; set; }
        /// <summary>
        /// Repeated field with a getter only. protobuf-net adds into this list on read, so it is
        /// never null and is empty when no names came.
        /// </summary>
        [ProtoMember(2, Name = @"Name", DataFormat = DataFormat.Default)]
        public List<string> Name { get; } = new List<string>();
        /// <summary>
        /// Holds fields whose tags this class does not declare, so they survive a read-and-write
        /// round trip. It is created only when GetExtensionObject is called with createIfMissing
        /// true. Every message class here repeats this pair.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Pairs a signed code with an unsigned count; both are required, so zeros are still sent.
    /// </summary>
    [ProtoContract(Name = @"RetAskChangeAcc")]
    [System.Serializable]
    public class RetAskChangeAcc : IExtensible
    {
        /// <summary>
        /// TwosComplement is a plain varint: a negative int is sign-extended and takes ten bytes,
        /// while small positive values take one or two.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ErrorCode", DataFormat = DataFormat.TwosComplement)]
        public int ErrorCode { get; set; }
        /// <summary>
        /// A uint varint takes at most five bytes, e.g. 300 becomes AC 02.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"RemainTime", DataFormat = DataFormat.TwosComplement)]
        public uint RemainTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Has the same nine tags and formats as RetLoginMsg.SReward, and RetCorpSeason has the same
    /// eight as RetLoginMsg.SCorpSeason, so the bytes of one decode as the other.
    /// </summary>
    [ProtoContract(Name = @"RetCheckSeason")]
    [System.Serializable]
    public class RetCheckSeason : IExtensible
    {
        /// <summary>
        /// An optional message field: after a read it stays null when the sender left it out, so
        /// check it before use.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"CorpSeason", DataFormat = DataFormat.Default)]
        public RetCorpSeason CorpSeason { get; set; }
        /// <summary>
        /// EMoney through OldSeason are required, so each is written even when zero, at two bytes
        /// minimum (key plus value).
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
        public int EMoney { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"IconBox", DataFormat = DataFormat.TwosComplement)]
        public int IconBox { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Medal", DataFormat = DataFormat.TwosComplement)]
        public int Medal { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"NewLevel", DataFormat = DataFormat.TwosComplement)]
        public int NewLevel { get; set; }
        /// <summary>
        /// A FixedSize float is always four bytes, while OldScores below is an int varint; the two
        /// are read into different types.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"NewScores", DataFormat = DataFormat.FixedSize)]
        public float NewScores { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"OldLevel", DataFormat = DataFormat.TwosComplement)]
        public int OldLevel { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"OldScores", DataFormat = DataFormat.TwosComplement)]
        public int OldScores { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"OldSeason", DataFormat = DataFormat.TwosComplement)]
        public int OldSeason { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Reached only through RetCheckSeason.CorpSeason in this file.
    /// </summary>
    [ProtoContract(Name = @"RetCorpSeason")]
    [System.Serializable]
    public class RetCorpSeason : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
        public int CorpId { get; set; }
        /// <summary>
        /// Spelled Emoney here but EMoney in SCorpSeason. Only tag 2 reaches the binary form, so
        /// the encodings still match.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Emoney", DataFormat = DataFormat.TwosComplement)]
        public int Emoney { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"MushroomNum", DataFormat = DataFormat.TwosComplement)]
        public int MushroomNum { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"NewCup", DataFormat = DataFormat.TwosComplement)]
        public int NewCup { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"NewLevel", DataFormat = DataFormat.TwosComplement)]
        public int NewLevel { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"OldCup", DataFormat = DataFormat.TwosComplement)]
        public int OldCup { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"OldLevel", DataFormat = DataFormat.TwosComplement)]
        public int OldLevel { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"OldSeason", DataFormat = DataFormat.TwosComplement)]
        public int OldSeason { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetErrorMsg")]
    [System.Serializable]
    public class RetErrorMsg : IExtensible
    {
        /// <summary>
        /// Initialised to an empty string so it is never null; being required, it is written even
        /// when empty, as 0A 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"JsonParam", DataFormat = DataFormat.Default)]
        public string JsonParam { get; set; } = "";
        /// <summary>
        /// Params and RetCode are unsigned varints, holding 0 to uint.MaxValue.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Params", DataFormat = DataFormat.TwosComplement)]
        public uint Params { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// The nested SReward and SCorpSeason are contracts of their own, with tag numbering restarting
    /// at 1; they are reached through Reward and then its CorpSeason.
    /// </summary>
    [ProtoContract(Name = @"RetLoginMsg")]
    [System.Serializable]
    public class RetLoginMsg : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// An id up to 127 takes one byte, and each further 7 bits adds another.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"IsNewbie", DataFormat = DataFormat.Default)]
        public bool IsNewbie { get; set; }
        /// <summary>
        /// Not required, so Reward is null after a read when the sender omitted it.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"Reward", DataFormat = DataFormat.Default)]
        public RetLoginMsg.SReward Reward { get; set; }
        /// <summary>
        /// A signed long varint; like the ints here, a negative value takes ten bytes.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"TimeNow", DataFormat = DataFormat.TwosComplement)]
        public long TimeNow { get; set; }
        [ProtoContract(Name = @"SReward")]
        [System.Serializable]
        public class SReward : IExtensible
        {
            /// <summary>
            /// Same shape as RetCheckSeason.CorpSeason: null after a read when absent.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"CorpSeason", DataFormat = DataFormat.Default)]
            public RetLoginMsg.SCorpSeason CorpSeason { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
            public int EMoney { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"IconBox", DataFormat = DataFormat.TwosComplement)]
            public int IconBox { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Medal", DataFormat = DataFormat.TwosComplement)]
            public int Medal { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"NewLevel", DataFormat = DataFormat.TwosComplement)]
            public int NewLevel { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"NewScores", DataFormat = DataFormat.FixedSize)]
            public float NewScores { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"OldLevel", DataFormat = DataFormat.TwosComplement)]
            public int OldLevel { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"OldScores", DataFormat = DataFormat.TwosComplement)]
            public int OldScores { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"OldSeason", DataFormat = DataFormat.TwosComplement)]
            public int OldSeason { get; set; }
            /// <summary>
            /// Each nested class keeps its own unknown fields, apart from the outer message's.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// Reached through SReward.CorpSeason; it holds eight required signed varints.
        /// </summary>
        [ProtoContract(Name = @"SCorpSeason")]
        [System.Serializable]
        public class SCorpSeason : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"CorpId", DataFormat = DataFormat.TwosComplement)]
            public int CorpId { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
            public int EMoney { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"MushroomNum", DataFormat = DataFormat.TwosComplement)]
            public int MushroomNum { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"NewCup", DataFormat = DataFormat.TwosComplement)]
            public int NewCup { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"NewLevel", DataFormat = DataFormat.TwosComplement)]
            public int NewLevel { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"OldCup", DataFormat = DataFormat.TwosComplement)]
            public int OldCup { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"OldLevel", DataFormat = DataFormat.TwosComplement)]
            public int OldLevel { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"OldSeason", DataFormat = DataFormat.TwosComplement)]
            public int OldSeason { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// RetLoginMsg's own store of unknown fields, separate from those of Reward and its
        /// CorpSeason.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetResetPassword")]
    [System.Serializable]
    public class RetResetPassword : IExtensible
    {
        /// <summary>
        /// Required, so an empty Account is sent as a zero-length field.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Each required bool is one byte after its key, so a false IsReportMsg is still sent.
    /// </summary>
    [ProtoContract(Name = @"SnsUserInfo")]
    [System.Serializable]
    public class SnsUserInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IsReportMsg", DataFormat = DataFormat.Default)]
        public bool IsReportMsg { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"SoundId", DataFormat = DataFormat.TwosComplement)]
        public uint SoundId { get; set; }
        /// <summary>
        /// Uid is a ulong, as user ids are in most chat messages.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Uid", DataFormat = DataFormat.TwosComplement)]
        public ulong Uid { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Two unsigned varints, both written even when zero because they are required.
    /// </summary>
    [ProtoContract(Name = @"SubType")]
    [System.Serializable]
    public class SubType : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Game", DataFormat = DataFormat.TwosComplement)]
        public uint Game { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Login", DataFormat = DataFormat.TwosComplement)]
        public uint Login { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"UserTel")]
    [System.Serializable]
    public class UserTel : IExtensible
    {
        /// <summary>
        /// A single required string, written even when empty.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Tel", DataFormat = DataFormat.Default)]
        public string Tel { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
