// Messages of the room server (the arena: players, balls, moves, results, watchers).
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    /// <summary>
    /// The single UID is required, so protobuf-net writes it even when it is 0 and a receiver
    /// always finds the tag. TwosComplement encodes the ulong as a plain varint: one byte for
    /// values up to 127, and up to ten bytes for the largest values.
    /// </summary>
    [ProtoContract(Name = @"AddBanUser")]
    [System.Serializable]
    public class AddBanUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
        public ulong UID { get; set; }
        /// <summary>
        /// Stores fields read from the wire whose numbers this class does not declare, so a message
        /// read and then written again keeps them. It stays null until something asks for it with
        /// createIfMissing set. Every class in this file repeats this field and method pair
        /// unchanged.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Implemented explicitly, so it can only be called through an IExtensible reference.
        /// Extensible.GetExtensionObject creates the store on first call only when createIfMissing
        /// is true. With false and nothing stored yet, it returns null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Declares no members, so an instance holding no unknown fields serializes to zero bytes. The
    /// message carries nothing beyond the fact that it was sent.
    /// </summary>
    [ProtoContract(Name = @"Anchor")]
    [System.Serializable]
    public class Anchor : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Field numbers here and in every class of this file follow the ASCII order of the names,
    /// uppercase before lowercase (id, nx, ny, x, y). Only the number identifies a field on the
    /// wire. Moving or renaming a property keeps encoded data readable, but changing a number
    /// breaks reading by any peer built with the old one.
    /// </summary>
    [ProtoContract(Name = @"BallMove")]
    [System.Serializable]
    public class BallMove : IExtensible
    {
        /// <summary>
        /// TwosComplement on an int writes negative values as ten-byte varints: nx = -1 costs ten
        /// bytes where nx = 1 costs one. Switching to ZigZag would shorten that but changes the
        /// bytes, so both ends would have to change together.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public uint id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"nx", DataFormat = DataFormat.TwosComplement)]
        public int nx { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"ny", DataFormat = DataFormat.TwosComplement)]
        public int ny { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"x", DataFormat = DataFormat.TwosComplement)]
        public int x { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"y", DataFormat = DataFormat.TwosComplement)]
        public int y { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Content starts as "" rather than null, so a Barrage built without setting it still writes
    /// its required field 1 as an empty string.
    /// </summary>
    [ProtoContract(Name = @"Barrage")]
    [System.Serializable]
    public class Barrage : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
        public string Content { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        /// <summary>
        /// Optional: when null, field 3 is not written, and a received Barrage without it leaves
        /// Watcher null. Readers have to check for null before using it.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"Watcher", DataFormat = DataFormat.Default)]
        public Watcher Watcher { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Empty like Anchor, so each heartbeat has an empty serialized body unless unknown fields were
    /// kept in its extension store.
    /// </summary>
    [ProtoContract(Name = @"ClientHeartBeat")]
    [System.Serializable]
    public class ClientHeartBeat : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Shares FromAcc, ToAcc and ToId with ReqBroadGiveGift but under different numbers: ToAcc is 3
    /// here and 2 there, and ToId is 4 here and 3 there. The bytes of one message cannot be read as
    /// the other.
    /// </summary>
    [ProtoContract(Name = @"GiftInfo")]
    [System.Serializable]
    public class GiftInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"FromAcc", DataFormat = DataFormat.Default)]
        public string FromAcc { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"ToAcc", DataFormat = DataFormat.Default)]
        public string ToAcc { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"ToId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToId { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Each entry pairs a string Account with a uint LoveCnt and a ulong UID. All three are
    /// required, so an entry always carries three tags even when the values are empty or 0.
    /// </summary>
    [ProtoContract(Name = @"LoveUser")]
    [System.Serializable]
    public class LoveUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"LoveCnt", DataFormat = DataFormat.TwosComplement)]
        public uint LoveCnt { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
        public ulong UID { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Both lists are get-only and created with the object, so protobuf-net adds decoded items to
    /// the existing list. Merging data into an instance that already holds items appends to them
    /// rather than replacing them. TotalCnt is a separate field, and nothing in this class ties it
    /// to either list's Count.
    /// </summary>
    [ProtoContract(Name = @"Lovers")]
    [System.Serializable]
    public class Lovers : IExtensible
    {
        /// <summary>
        /// Without IsPacked, each LoveUser is written as its own length-delimited entry under tag
        /// 1. An empty list writes nothing and reads back as an empty list, never null.
        /// </summary>
        [ProtoMember(1, Name = @"LoveInterval", DataFormat = DataFormat.Default)]
        public List<LoveUser> LoveInterval { get; } = new List<LoveUser>();
        [ProtoMember(2, Name = @"LoveUsers", DataFormat = DataFormat.Default)]
        public List<LoveUser> LoveUsers { get; } = new List<LoveUser>();
        [ProtoMember(3, IsRequired = true, Name = @"TotalCnt", DataFormat = DataFormat.TwosComplement)]
        public int TotalCnt { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// The player field is optional, so a MsgAddPlayer decoded without field 1 has player null.
    /// </summary>
    [ProtoContract(Name = @"MsgAddPlayer")]
    [System.Serializable]
    public class MsgAddPlayer : IExtensible
    {
        [ProtoMember(1, IsRequired = false, Name = @"player", DataFormat = DataFormat.Default)]
        public MsgPlayer player { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// All nine fields are required, so every ball writes nine tags even when values are 0. The
    /// identifiers and score are unsigned, while the four coordinates nx, ny, x and y are signed
    /// ints that take ten bytes each when negative.
    /// </summary>
    [ProtoContract(Name = @"MsgBall")]
    [System.Serializable]
    public class MsgBall : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"color", DataFormat = DataFormat.TwosComplement)]
        public uint color { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public uint id { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"nx", DataFormat = DataFormat.TwosComplement)]
        public int nx { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"ny", DataFormat = DataFormat.TwosComplement)]
        public int ny { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"own", DataFormat = DataFormat.TwosComplement)]
        public ulong own { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"score", DataFormat = DataFormat.TwosComplement)]
        public uint score { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"x", DataFormat = DataFormat.TwosComplement)]
        public int x { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"y", DataFormat = DataFormat.TwosComplement)]
        public int y { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// BeBreak is a required int, so a MsgBreak always carries field 1, and a negative value costs
    /// ten bytes.
    /// </summary>
    [ProtoContract(Name = @"MsgBreak")]
    [System.Serializable]
    public class MsgBreak : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"BeBreak", DataFormat = DataFormat.TwosComplement)]
        public int BeBreak { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// killName defaults to "" and is written even when empty. maxScore is a ulong, as is
    /// EndPlayer.Score.
    /// </summary>
    [ProtoContract(Name = @"MsgDeath")]
    [System.Serializable]
    public class MsgDeath : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"killName", DataFormat = DataFormat.Default)]
        public string killName { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"killNum", DataFormat = DataFormat.TwosComplement)]
        public int killNum { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"liveTime", DataFormat = DataFormat.TwosComplement)]
        public uint liveTime { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"maxScore", DataFormat = DataFormat.TwosComplement)]
        public ulong maxScore { get; set; }
        /// <summary>
        /// Optional, unlike the other five fields: a death message without field 5 leaves slevel
        /// null.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"slevel", DataFormat = DataFormat.Default)]
        public SLevelInfo slevel { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"top", DataFormat = DataFormat.TwosComplement)]
        public int top { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Sends several values in old and new pairs: OldLevel and Level, OldScores and Scores, plus
    /// OldCupNum and CupNum, and OldFloor and Floor in the nested nodes. Both halves of each pair
    /// arrive, so a change can be computed from one message.
    /// </summary>
    [ProtoContract(Name = @"MsgEndRoom")]
    [System.Serializable]
    public class MsgEndRoom : IExtensible
    {
        /// <summary>
        /// BLevel and LLevel are independent optional submessages. A message may carry either, both
        /// or neither, and an absent one decodes as null.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"BLevel", DataFormat = DataFormat.Default)]
        public MsgEndRoom.BLevelNode BLevel { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Flowers", DataFormat = DataFormat.TwosComplement)]
        public int Flowers { get; set; }
        [ProtoMember(3, IsRequired = false, Name = @"LLevel", DataFormat = DataFormat.Default)]
        public MsgEndRoom.LLevelNode LLevel { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        [ProtoMember(5, IsRequired = false, Name = @"NBInfo", DataFormat = DataFormat.Default)]
        public NewBoxInfo NBInfo { get; set; }
        /// <summary>
        /// OldLevel, Level, OldScores and Scores are uint. Subtracting them as uint wraps when the
        /// new value is smaller: Scores 100 minus OldScores 120 gives 4294967276. A difference that
        /// can be negative needs a conversion to a signed type before subtracting.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"OldLevel", DataFormat = DataFormat.TwosComplement)]
        public uint OldLevel { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"OldScores", DataFormat = DataFormat.TwosComplement)]
        public uint OldScores { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public uint Scores { get; set; }
        /// <summary>
        /// Unpacked, so each ulong is written under its own tag 9: three team ids produce three
        /// separate varint entries.
        /// </summary>
        [ProtoMember(9, Name = @"TeamIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> TeamIdList { get; } = new List<ulong>();
        /// <summary>
        /// UserSelf and players both use EndPlayer. The contract does not say whether UserSelf is
        /// also one of the entries in players.
        /// </summary>
        [ProtoMember(10, IsRequired = false, Name = @"UserSelf", DataFormat = DataFormat.Default)]
        public EndPlayer UserSelf { get; set; }
        [ProtoMember(11, Name = @"players", DataFormat = DataFormat.Default)]
        public List<EndPlayer> players { get; } = new List<EndPlayer>();
        /// <summary>
        /// Nested only for naming. It is still encoded as an ordinary submessage inside field 1,
        /// and its contract Name appears only in a generated schema. CupNum and OldCupNum are int,
        /// so OldCupNum 30 with CupNum 25 gives -5 without wrapping. Teams holds
        /// BLevelInfo.BattleNode entries appended as they are read.
        /// </summary>
        [ProtoContract(Name = @"BLevelNode")]
        [System.Serializable]
        public class BLevelNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"CupNum", DataFormat = DataFormat.TwosComplement)]
            public int CupNum { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"OldCupNum", DataFormat = DataFormat.TwosComplement)]
            public int OldCupNum { get; set; }
            [ProtoMember(3, Name = @"Teams", DataFormat = DataFormat.Default)]
            public List<BLevelInfo.BattleNode> Teams { get; } = new List<BLevelInfo.BattleNode>();
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// Floor and OldFloor are uint, so Floor minus OldFloor wraps the same way as Scores minus
        /// OldScores when the floor went down.
        /// </summary>
        [ProtoContract(Name = @"LLevelNode")]
        [System.Serializable]
        public class LLevelNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Floor", DataFormat = DataFormat.TwosComplement)]
            public uint Floor { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"OldFloor", DataFormat = DataFormat.TwosComplement)]
            public uint OldFloor { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// No declared fields, so its body is empty apart from any unknown fields kept in the extension
    /// store.
    /// </summary>
    [ProtoContract(Name = @"MsgFeed")]
    [System.Serializable]
    public class MsgFeed : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// IsUdp is required, so it is always written as a varint 0 or 1, even when false. key and name
    /// start as "" and are written as empty strings when unset.
    /// </summary>
    [ProtoContract(Name = @"MsgLogin")]
    [System.Serializable]
    public class MsgLogin : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IsUdp", DataFormat = DataFormat.Default)]
        public bool IsUdp { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"key", DataFormat = DataFormat.Default)]
        public string key { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Holds the player's own state in the top-level fields and the scene in the lists: balls as
    /// MsgBall and others as MsgPlayer. Corp is the only optional field. A login result without it
    /// decodes with Corp null, while each list reads back as an empty list when absent.
    /// </summary>
    [ProtoContract(Name = @"MsgLoginResult")]
    [System.Serializable]
    public class MsgLoginResult : IExtensible
    {
        [ProtoMember(1, IsRequired = false, Name = @"Corp", DataFormat = DataFormat.Default)]
        public MsgCorp Corp { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IsSpeaked", DataFormat = DataFormat.Default)]
        public bool IsSpeaked { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"LifeNum", DataFormat = DataFormat.TwosComplement)]
        public int LifeNum { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Local", DataFormat = DataFormat.TwosComplement)]
        public uint Local { get; set; }
        /// <summary>
        /// Unpacked repeated uint: each element is written with its own tag 5.
        /// </summary>
        [ProtoMember(5, Name = @"Objects", DataFormat = DataFormat.TwosComplement)]
        public List<uint> Objects { get; } = new List<uint>();
        [ProtoMember(6, IsRequired = true, Name = @"RoomName", DataFormat = DataFormat.Default)]
        public string RoomName { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"SoundId", DataFormat = DataFormat.TwosComplement)]
        public int SoundId { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"UnCoop", DataFormat = DataFormat.TwosComplement)]
        public uint UnCoop { get; set; }
        [ProtoMember(9, Name = @"balls", DataFormat = DataFormat.Default)]
        public List<MsgBall> balls { get; } = new List<MsgBall>();
        [ProtoMember(10, IsRequired = true, Name = @"frame", DataFormat = DataFormat.TwosComplement)]
        public uint frame { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id { get; set; }
        [ProtoMember(12, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name { get; set; } = "";
        [ProtoMember(13, IsRequired = true, Name = @"ok", DataFormat = DataFormat.Default)]
        public bool ok { get; set; }
        [ProtoMember(14, Name = @"others", DataFormat = DataFormat.Default)]
        public List<MsgPlayer> others { get; } = new List<MsgPlayer>();
        /// <summary>
        /// A float is always encoded as four fixed bytes, so time costs five bytes with its tag
        /// whatever its value. FixedSize here only states that encoding.
        /// </summary>
        [ProtoMember(15, IsRequired = true, Name = @"time", DataFormat = DataFormat.FixedSize)]
        public float time { get; set; }
        [ProtoMember(16, IsRequired = true, Name = @"tname", DataFormat = DataFormat.TwosComplement)]
        public uint tname { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// power and way are signed ints, unlike MsgUdpMove.power, which is a uint.
    /// </summary>
    [ProtoContract(Name = @"MsgMove")]
    [System.Serializable]
    public class MsgMove : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"power", DataFormat = DataFormat.TwosComplement)]
        public int power { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"way", DataFormat = DataFormat.TwosComplement)]
        public int way { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Shares Corp, LifeNum, Objects, id, name and tname with MsgLoginResult, but under other
    /// numbers: id is 5 here and 11 there. A player's fields cannot be read from a login result's
    /// bytes. Its local is spelled Local in MsgLoginResult.
    /// </summary>
    [ProtoContract(Name = @"MsgPlayer")]
    [System.Serializable]
    public class MsgPlayer : IExtensible
    {
        [ProtoMember(1, IsRequired = false, Name = @"Corp", DataFormat = DataFormat.Default)]
        public MsgCorp Corp { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"LifeNum", DataFormat = DataFormat.TwosComplement)]
        public int LifeNum { get; set; }
        /// <summary>
        /// Unpacked like MsgLoginResult.Objects. The list appends on read, so it reads back empty,
        /// not null, when the field is absent.
        /// </summary>
        [ProtoMember(3, Name = @"Objects", DataFormat = DataFormat.TwosComplement)]
        public List<uint> Objects { get; } = new List<uint>();
        [ProtoMember(4, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public int VipCard { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"local", DataFormat = DataFormat.TwosComplement)]
        public uint local { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name { get; set; } = "";
        [ProtoMember(8, IsRequired = true, Name = @"tname", DataFormat = DataFormat.TwosComplement)]
        public uint tname { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// frame and time use the same types and encodings as in MsgLoginResult: a uint varint and a
    /// four-byte float. name starts as "".
    /// </summary>
    [ProtoContract(Name = @"MsgRelife")]
    [System.Serializable]
    public class MsgRelife : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"NameSkin", DataFormat = DataFormat.TwosComplement)]
        public uint NameSkin { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"frame", DataFormat = DataFormat.TwosComplement)]
        public uint frame { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"time", DataFormat = DataFormat.FixedSize)]
        public float time { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Carries only a ulong id, the same type as MsgPlayer.id.
    /// </summary>
    [ProtoContract(Name = @"MsgRemovePlayer")]
    [System.Serializable]
    public class MsgRemovePlayer : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Pairs a ulong id with the new name. Both are required, so an empty name is still sent as
    /// field 2.
    /// </summary>
    [ProtoContract(Name = @"MsgRename")]
    [System.Serializable]
    public class MsgRename : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Each of the five lists keeps its element order on the wire, and protobuf-net writes them in
    /// field-number order: adds, eats, moves, removes, score. Nothing in the message orders entries
    /// across different lists. Any list may be empty and then reads back empty.
    /// </summary>
    [ProtoContract(Name = @"MsgScene")]
    [System.Serializable]
    public class MsgScene : IExtensible
    {
        [ProtoMember(1, Name = @"adds", DataFormat = DataFormat.Default)]
        public List<MsgBall> adds { get; } = new List<MsgBall>();
        [ProtoMember(2, Name = @"eats", DataFormat = DataFormat.Default)]
        public List<BallEat> eats { get; } = new List<BallEat>();
        [ProtoMember(3, Name = @"moves", DataFormat = DataFormat.Default)]
        public List<BallMove> moves { get; } = new List<BallMove>();
        /// <summary>
        /// Holds plain uint values, the same type as the id in MsgBall, BallMove and BallScore and
        /// the source and target in BallEat. Unpacked, so each value gets its own tag 4.
        /// </summary>
        [ProtoMember(4, Name = @"removes", DataFormat = DataFormat.TwosComplement)]
        public List<uint> removes { get; } = new List<uint>();
        [ProtoMember(5, Name = @"score", DataFormat = DataFormat.Default)]
        public List<BallScore> score { get; } = new List<BallScore>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Each ballsNode pairs a uint id with a single signed pos. A negative pos costs ten bytes
    /// under TwosComplement.
    /// </summary>
    [ProtoContract(Name = @"MsgSceneUdpMove")]
    [System.Serializable]
    public class MsgSceneUdpMove : IExtensible
    {
        [ProtoMember(1, Name = @"balls", DataFormat = DataFormat.Default)]
        public List<MsgSceneUdpMove.ballsNode> balls { get; } = new List<MsgSceneUdpMove.ballsNode>();
        /// <summary>
        /// Nested only for naming. It is encoded as an ordinary submessage under field 1 of the
        /// outer message.
        /// </summary>
        [ProtoContract(Name = @"ballsNode")]
        [System.Serializable]
        public class ballsNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
            public uint id { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"pos", DataFormat = DataFormat.TwosComplement)]
            public int pos { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// EndTime, Rank and WatchNum are required uints, written even when 0. players repeats
    /// MsgPlayer entries in order under tag 4.
    /// </summary>
    [ProtoContract(Name = @"MsgTop")]
    [System.Serializable]
    public class MsgTop : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public uint EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public uint Rank { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"WatchNum", DataFormat = DataFormat.TwosComplement)]
        public uint WatchNum { get; set; }
        [ProtoMember(4, Name = @"players", DataFormat = DataFormat.Default)]
        public List<MsgPlayer> players { get; } = new List<MsgPlayer>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Carries only the ulong id, written even when 0.
    /// </summary>
    [ProtoContract(Name = @"MsgUdpLogin")]
    [System.Serializable]
    public class MsgUdpLogin : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// power here is a uint while MsgMove.power is an int. For values from 0 to int.MaxValue, both
    /// produce the same varint bytes.
    /// </summary>
    [ProtoContract(Name = @"MsgUdpMove")]
    [System.Serializable]
    public class MsgUdpMove : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public ulong id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"power", DataFormat = DataFormat.TwosComplement)]
        public uint power { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Four of the six fields are long. Under TwosComplement, a negative value takes ten bytes,
    /// while a small positive one such as a TTL of 60 takes one.
    /// </summary>
    [ProtoContract(Name = @"OpenBoxTime")]
    [System.Serializable]
    public class OpenBoxTime : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"BoxIndex", DataFormat = DataFormat.TwosComplement)]
        public long BoxIndex { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"BoxMltiple", DataFormat = DataFormat.TwosComplement)]
        public int BoxMltiple { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"FinishSeconds", DataFormat = DataFormat.TwosComplement)]
        public long FinishSeconds { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"TTL", DataFormat = DataFormat.TwosComplement)]
        public long TTL { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"ToIcon", DataFormat = DataFormat.TwosComplement)]
        public int ToIcon { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"ToPassIcon", DataFormat = DataFormat.TwosComplement)]
        public int ToPassIcon { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Player holds the nested User entries in order. Each User carries a required Account, UID and
    /// WNum, so every entry writes three tags.
    /// </summary>
    [ProtoContract(Name = @"PlayerInRoom")]
    [System.Serializable]
    public class PlayerInRoom : IExtensible
    {
        [ProtoMember(1, Name = @"Player", DataFormat = DataFormat.Default)]
        public List<PlayerInRoom.User> Player { get; } = new List<PlayerInRoom.User>();
        [ProtoContract(Name = @"User")]
        [System.Serializable]
        public class User : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
            public ulong UID { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"WNum", DataFormat = DataFormat.TwosComplement)]
            public int WNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Shares three fields with GiftInfo but numbers them 1 to 3 in its own order, so the two
    /// messages do not decode as each other.
    /// </summary>
    [ProtoContract(Name = @"ReqBroadGiveGift")]
    [System.Serializable]
    public class ReqBroadGiveGift : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"FromAcc", DataFormat = DataFormat.Default)]
        public string FromAcc { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"ToAcc", DataFormat = DataFormat.Default)]
        public string ToAcc { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"ToId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Empty request, so its serialized body is zero bytes.
    /// </summary>
    [ProtoContract(Name = @"ReqEndQRoom")]
    [System.Serializable]
    public class ReqEndQRoom : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// State is a uint. RetPlayerState repeats it as field 3 next to Id and LTime, so the number
    /// differs from the 1 used here.
    /// </summary>
    [ProtoContract(Name = @"ReqPlayerState")]
    [System.Serializable]
    public class ReqPlayerState : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Empty request with a zero-byte body.
    /// </summary>
    [ProtoContract(Name = @"ReqToSpeak")]
    [System.Serializable]
    public class ReqToSpeak : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Empty, so its body is zero bytes.
    /// </summary>
    [ProtoContract(Name = @"RetAddComment")]
    [System.Serializable]
    public class RetAddComment : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Id, Name and Num are all required. Name starts as "" and is written even when empty.
    /// </summary>
    [ProtoContract(Name = @"RetAddWatcher")]
    [System.Serializable]
    public class RetAddWatcher : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Pairs a required Account string with a ulong Id.
    /// </summary>
    [ProtoContract(Name = @"RetBeJoined")]
    [System.Serializable]
    public class RetBeJoined : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Shares IsCustomRoom, LifeNum, Rank and slevel with RetQuickDeath, but at different numbers:
    /// slevel is 7 here and 6 there. NBInfo and slevel are optional and decode as null when absent.
    /// </summary>
    [ProtoContract(Name = @"RetEndQRoom")]
    [System.Serializable]
    public class RetEndQRoom : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IsCustomRoom", DataFormat = DataFormat.Default)]
        public bool IsCustomRoom { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"LifeNum", DataFormat = DataFormat.TwosComplement)]
        public int LifeNum { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"LifeTime", DataFormat = DataFormat.TwosComplement)]
        public uint LifeTime { get; set; }
        [ProtoMember(4, IsRequired = false, Name = @"NBInfo", DataFormat = DataFormat.Default)]
        public NewBoxInfo NBInfo { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public uint Rank { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"Reward", DataFormat = DataFormat.TwosComplement)]
        public int Reward { get; set; }
        [ProtoMember(7, IsRequired = false, Name = @"slevel", DataFormat = DataFormat.Default)]
        public SLevelInfo slevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetPlayerState")]
    [System.Serializable]
    public class RetPlayerState : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        /// <summary>
        /// A float, so always four fixed bytes, like time in MsgLoginResult.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"LTime", DataFormat = DataFormat.FixedSize)]
        public float LTime { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RelifeCd is a uint. KillName starts as "" and is written even when empty. slevel is the only
    /// optional field.
    /// </summary>
    [ProtoContract(Name = @"RetQuickDeath")]
    [System.Serializable]
    public class RetQuickDeath : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IsCustomRoom", DataFormat = DataFormat.Default)]
        public bool IsCustomRoom { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"KillName", DataFormat = DataFormat.Default)]
        public string KillName { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"LifeNum", DataFormat = DataFormat.TwosComplement)]
        public int LifeNum { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public uint Rank { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"RelifeCd", DataFormat = DataFormat.TwosComplement)]
        public uint RelifeCd { get; set; }
        [ProtoMember(6, IsRequired = false, Name = @"slevel", DataFormat = DataFormat.Default)]
        public SLevelInfo slevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Users holds QuickRank entries in the order they were written. EndTime, LifeNum and WatchNum
    /// travel alongside the list at fields 1, 2 and 4.
    /// </summary>
    [ProtoContract(Name = @"RetQuickRankList")]
    [System.Serializable]
    public class RetQuickRankList : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public uint EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"LifeNum", DataFormat = DataFormat.TwosComplement)]
        public int LifeNum { get; set; }
        [ProtoMember(3, Name = @"Users", DataFormat = DataFormat.Default)]
        public List<RetQuickRankList.QuickRank> Users { get; } = new List<RetQuickRankList.QuickRank>();
        [ProtoMember(4, IsRequired = true, Name = @"WatchNum", DataFormat = DataFormat.TwosComplement)]
        public uint WatchNum { get; set; }
        /// <summary>
        /// Nested only for naming. Each QuickRank has four required fields, so every entry carries
        /// four tags.
        /// </summary>
        [ProtoContract(Name = @"QuickRank")]
        [System.Serializable]
        public class QuickRank : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            [ProtoMember(3, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
            public int Num { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public int VipCard { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// IsBaned is a uint, not a bool, so it decodes values other than 0 and 1 as they are. A test
    /// against 1 and a test against nonzero disagree on 2.
    /// </summary>
    [ProtoContract(Name = @"RetSpeakUser")]
    [System.Serializable]
    public class RetSpeakUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IsBaned", DataFormat = DataFormat.TwosComplement)]
        public uint IsBaned { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"NeedTm", DataFormat = DataFormat.TwosComplement)]
        public uint NeedTm { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"TotalTm", DataFormat = DataFormat.TwosComplement)]
        public uint TotalTm { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Mems lists nested entries, each holding a ulong Id and signed X and Y. A negative coordinate
    /// takes ten bytes.
    /// </summary>
    [ProtoContract(Name = @"RetTeamMemPos")]
    [System.Serializable]
    public class RetTeamMemPos : IExtensible
    {
        [ProtoMember(1, Name = @"Mems", DataFormat = DataFormat.Default)]
        public List<RetTeamMemPos.MemsNode> Mems { get; } = new List<RetTeamMemPos.MemsNode>();
        [ProtoContract(Name = @"MemsNode")]
        [System.Serializable]
        public class MemsNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"X", DataFormat = DataFormat.TwosComplement)]
            public int X { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Y", DataFormat = DataFormat.TwosComplement)]
            public int Y { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Teams holds TeamRank entries in the order they were written. Each entry has a CorpName
    /// string, an int Num and a uint Tname, all required.
    /// </summary>
    [ProtoContract(Name = @"RetTeamRankList")]
    [System.Serializable]
    public class RetTeamRankList : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public uint EndTime { get; set; }
        [ProtoMember(2, Name = @"Teams", DataFormat = DataFormat.Default)]
        public List<RetTeamRankList.TeamRank> Teams { get; } = new List<RetTeamRankList.TeamRank>();
        [ProtoMember(3, IsRequired = true, Name = @"WatchNum", DataFormat = DataFormat.TwosComplement)]
        public uint WatchNum { get; set; }
        [ProtoContract(Name = @"TeamRank")]
        [System.Serializable]
        public class TeamRank : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"CorpName", DataFormat = DataFormat.Default)]
            public string CorpName { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
            public int Num { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Tname", DataFormat = DataFormat.TwosComplement)]
            public uint Tname { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Money is a signed int, while RetCode and Time are uint. All three are written even when 0.
    /// </summary>
    [ProtoContract(Name = @"RetToSpeak")]
    [System.Serializable]
    public class RetToSpeak : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Money", DataFormat = DataFormat.TwosComplement)]
        public int Money { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
        public uint Time { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Address starts as "" and RoomId as 0. Both are required, so they are written even when
    /// unset.
    /// </summary>
    [ProtoContract(Name = @"RetVoiceInfo")]
    [System.Serializable]
    public class RetVoiceInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Address", DataFormat = DataFormat.Default)]
        public string Address { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public uint RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Used as the optional slevel field of MsgDeath, RetEndQRoom and RetQuickDeath. All five
    /// members are int, so NewLevel minus OldLevel or NewExp minus OldExp can go negative without
    /// wrapping: OldLevel 5 and NewLevel 4 give -1.
    /// </summary>
    [ProtoContract(Name = @"SLevelInfo")]
    [System.Serializable]
    public class SLevelInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.TwosComplement)]
        public int Exp { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"NewExp", DataFormat = DataFormat.TwosComplement)]
        public int NewExp { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"NewLevel", DataFormat = DataFormat.TwosComplement)]
        public int NewLevel { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"OldExp", DataFormat = DataFormat.TwosComplement)]
        public int OldExp { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"OldLevel", DataFormat = DataFormat.TwosComplement)]
        public int OldLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Used as the optional Watcher field of Barrage. Its five members are required, so a present
    /// Watcher always carries all five tags.
    /// </summary>
    [ProtoContract(Name = @"Watcher")]
    [System.Serializable]
    public class Watcher : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"NickName", DataFormat = DataFormat.Default)]
        public string NickName { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
        public ulong UID { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public int VipCard { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public int VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// source and target are uints of the same type as MsgBall.id. MsgScene.eats repeats this
    /// message under tag 2.
    /// </summary>
    [ProtoContract(Name = @"BallEat")]
    [System.Serializable]
    public class BallEat : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"source", DataFormat = DataFormat.TwosComplement)]
        public uint source { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"target", DataFormat = DataFormat.TwosComplement)]
        public uint target { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// MsgScene.score repeats this message under tag 5. Its score is a uint like MsgBall.score.
    /// </summary>
    [ProtoContract(Name = @"BallScore")]
    [System.Serializable]
    public class BallScore : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public uint id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"score", DataFormat = DataFormat.TwosComplement)]
        public uint score { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Fills MsgEndRoom.UserSelf and each entry of MsgEndRoom.players. Every field except Corp is
    /// required, so an entry writes at least fifteen tags. Icon is a uint while PassIcon is a
    /// string, and Score is a ulong like MsgDeath.maxScore.
    /// </summary>
    [ProtoContract(Name = @"EndPlayer")]
    [System.Serializable]
    public class EndPlayer : IExtensible
    {
        [ProtoMember(1, IsRequired = false, Name = @"Corp", DataFormat = DataFormat.Default)]
        public MsgCorp Corp { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"IsMvp", DataFormat = DataFormat.Default)]
        public bool IsMvp { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"KillNum", DataFormat = DataFormat.TwosComplement)]
        public uint KillNum { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"Location", DataFormat = DataFormat.TwosComplement)]
        public uint Location { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Money", DataFormat = DataFormat.TwosComplement)]
        public uint Money { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(9, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        [ProtoMember(10, IsRequired = true, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public uint Rank { get; set; }
        [ProtoMember(11, IsRequired = true, Name = @"Score", DataFormat = DataFormat.TwosComplement)]
        public ulong Score { get; set; }
        [ProtoMember(12, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public uint Sex { get; set; }
        [ProtoMember(13, IsRequired = true, Name = @"TName", DataFormat = DataFormat.TwosComplement)]
        public uint TName { get; set; }
        [ProtoMember(14, IsRequired = true, Name = @"UName", DataFormat = DataFormat.Default)]
        public string UName { get; set; } = "";
        [ProtoMember(15, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(16, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Appears as the optional NBInfo of MsgEndRoom and RetEndQRoom and is null there when absent.
    /// Once present, all three fields are written, IsAdded as a varint 0 or 1.
    /// </summary>
    [ProtoContract(Name = @"NewBoxInfo")]
    [System.Serializable]
    public class NewBoxInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
        public uint Index { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IsAdded", DataFormat = DataFormat.Default)]
        public bool IsAdded { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"ObjId", DataFormat = DataFormat.TwosComplement)]
        public int ObjId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
