// Messages of the team server (teams, custom rooms, battles, invitations).
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    /// <summary>
    /// OpenTeamBox declares no ProtoMember fields, so an instance serializes to zero bytes unless
    /// its extension store holds unknown fields. The Name on ProtoContract only labels the message
    /// in generated schemas and is never written to the wire. System.Serializable is for .NET's own
    /// serializers and does not change the protobuf encoding. The type is also reused as the
    /// optional OBox field of RetPushMsgCmd. There a non-null instance still writes key 0x22 and
    /// length 0x00, two bytes in all, so a reader can tell it was set.
    /// </summary>
    [ProtoContract(Name = @"OpenTeamBox")]
    [System.Serializable]
    public class OpenTeamBox : IExtensible
    {
        /// <summary>
        /// Holds any fields read from the stream that match no ProtoMember of this class.
        /// protobuf-net writes them back out on the next serialize, so fields from a peer with a
        /// wider schema survive a read-then-write pass. It stays null until the library asks for it
        /// with createIfMissing set. Every class in this file keeps its own store of this kind.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Implemented explicitly, so the member is only visible through IExtensible and not on the
        /// class itself. Extensible.GetExtensionObject fills the field through the ref argument the
        /// first time createIfMissing is true. When the flag is false and nothing is stored yet, it
        /// returns null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RecvTeamBox carries one string. It doubles as the optional RBox field of RetPushMsgCmd, so
    /// any change to its members changes both the standalone message and that nested payload.
    /// </summary>
    [ProtoContract(Name = @"RecvTeamBox")]
    [System.Serializable]
    public class RecvTeamBox : IExtensible
    {
        /// <summary>
        /// Only the number 1 goes on the wire; the Name is a schema label. Renaming the property is
        /// therefore wire-compatible, while renumbering breaks every peer. IsRequired makes
        /// protobuf-net write the field even when it holds its default, so an empty Account still
        /// costs two bytes: key 0x0A, then length 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqBChgName, ReqChangeName and ReqRChgName have the same shape: one required string at field
    /// 1. For equal Name values their encoded payloads are byte-for-byte identical, and nothing
    /// inside the bytes tells the three apart.
    /// </summary>
    [ProtoContract(Name = @"ReqBChgName")]
    [System.Serializable]
    public class ReqBChgName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqBattleInvite carries only a list of 64-bit ids. ReqRoomInvite has the identical field
    /// layout and encodes the same bytes for the same ids.
    /// </summary>
    [ProtoContract(Name = @"ReqBattleInvite")]
    [System.Serializable]
    public class ReqBattleInvite : IExtensible
    {
        /// <summary>
        /// The field has no IsRequired and no IsPacked, so each id is written as its own entry: key
        /// 0x08 followed by a varint. For example, id 300 becomes 0x08 0xAC 0x02. An empty list
        /// writes nothing at all, so the whole message is then zero bytes long.
        /// </summary>
        [ProtoMember(1, Name = @"Ids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> Ids { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqBattleMemList has no fields and encodes to an empty payload, so only its type
    /// distinguishes it from the other field-less messages in this file.
    /// </summary>
    [ProtoContract(Name = @"ReqBattleMemList")]
    [System.Serializable]
    public class ReqBattleMemList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Same single-string layout as ReqBChgName and ReqRChgName; see the note on ReqBChgName.
    /// </summary>
    [ProtoContract(Name = @"ReqChangeName")]
    [System.Serializable]
    public class ReqChangeName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqChangeTeam carries two team ids, and both are always written. RetChangeTeam uses the same
    /// two field numbers but declares the properties as int and adds UId at field 3.
    /// </summary>
    [ProtoContract(Name = @"ReqChangeTeam")]
    [System.Serializable]
    public class ReqChangeTeam : IExtensible
    {
        /// <summary>
        /// NewTId is a required unsigned varint, so 0 is written explicitly as key 0x08 then 0x00
        /// instead of being dropped. The int fields with the same numbers in RetChangeTeam decode
        /// these bytes to the same number for any value up to int.MaxValue.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"NewTId", DataFormat = DataFormat.TwosComplement)]
        public uint NewTId { get; set; }
        /// <summary>
        /// Field 2 is a varint, so its key byte is (2 &lt;&lt; 3) | 0 = 0x10. Values below 128 then
        /// take one more byte; for example, OldTId 3 is written as 0x10 0x03.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"OldTId", DataFormat = DataFormat.TwosComplement)]
        public uint OldTId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqCheckTeam carries a single double.
    /// </summary>
    [ProtoContract(Name = @"ReqCheckTeam")]
    [System.Serializable]
    public class ReqCheckTeam : IExtensible
    {
        /// <summary>
        /// A double is written as wire type 1: key 0x09 followed by exactly eight little-endian
        /// bytes of the IEEE 754 value. OpenTime therefore always costs nine bytes, whether it is 0
        /// or a large number, and is carried without rounding.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"OpenTime", DataFormat = DataFormat.FixedSize)]
        public double OpenTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqCreateBattle has no fields. Its reply type, RetCreateBattle, carries only a RetCode.
    /// </summary>
    [ProtoContract(Name = @"ReqCreateBattle")]
    [System.Serializable]
    public class ReqCreateBattle : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqCreateRoom sends two signed ints and a string. The room-setting messages further down use
    /// different types and numbering for similar names: Model is field 1 here, field 4 in
    /// ReqSetRoomData and field 5 in RetRoomTeamList.
    /// </summary>
    [ProtoContract(Name = @"ReqCreateRoom")]
    [System.Serializable]
    public class ReqCreateRoom : IExtensible
    {
        /// <summary>
        /// Model is a signed int written as a plain varint, without ZigZag. The value 5 takes one
        /// byte after the key, but any negative value, such as -1, is sign-extended to 64 bits and
        /// takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Model", DataFormat = DataFormat.TwosComplement)]
        public int Model { get; set; }
        /// <summary>
        /// The string is written as a length-prefixed UTF-8 string, and the length counts bytes,
        /// not characters. "ab" becomes 0x12 0x02 0x61 0x62. A name longer than 127 bytes needs a
        /// two-byte length varint.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        /// <summary>
        /// Priv is an int here, and in UserData, RetSetRoomData and RetRoomTeamList. ReqSetRoomData
        /// and ReqSetTMemPriv declare a field of the same name as uint, which decodes the same
        /// bytes to the same number only for values from 0 to int.MaxValue.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public int Priv { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqDissBattle, like ReqDissRoom beside it, is field-less. Its whole encoded form is empty
    /// unless the extension store holds unknown fields.
    /// </summary>
    [ProtoContract(Name = @"ReqDissBattle")]
    [System.Serializable]
    public class ReqDissBattle : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"ReqDissRoom")]
    [System.Serializable]
    public class ReqDissRoom : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqDoBattleInvite and ReqDoRoomInvite share one layout: LeaderId at field 1 and Options at
    /// field 2. ReqDoInvite uses the same property names under different numbers.
    /// </summary>
    [ProtoContract(Name = @"ReqDoBattleInvite")]
    [System.Serializable]
    public class ReqDoBattleInvite : IExtensible
    {
        /// <summary>
        /// Every ulong id in this file is written as an unsigned varint. Small ids are short on the
        /// wire, while an id with its top bit set takes the full ten bytes. Because the field is
        /// required, an id of 0 is still sent.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        /// <summary>
        /// Options is an unsigned varint at field 2. In ReqDoInvite the property of the same name
        /// sits at field 4, so the two messages cannot be parsed as one another.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Options", DataFormat = DataFormat.TwosComplement)]
        public uint Options { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqDoInvite holds the LeaderId and Options of ReqDoBattleInvite plus InvType, IsNewbie and
    /// QrCode. LeaderId moves to field 3 and Options to field 4 here, so copying values between the
    /// messages is fine, but copying field numbers is not.
    /// </summary>
    [ProtoContract(Name = @"ReqDoInvite")]
    [System.Serializable]
    public class ReqDoInvite : IExtensible
    {
        /// <summary>
        /// InvType is a uint at field 1 here and at field 2 of ReqTeamInvite. RetTeamInvite
        /// declares it as int at field 9. The bytes decode the same in both directions for values
        /// from 0 to int.MaxValue.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"InvType", DataFormat = DataFormat.TwosComplement)]
        public uint InvType { get; set; }
        /// <summary>
        /// A bool is a one-byte varint, 0 or 1. Because the field is required, false is still
        /// written, as 0x10 0x00.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"IsNewbie", DataFormat = DataFormat.Default)]
        public bool IsNewbie { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Options", DataFormat = DataFormat.TwosComplement)]
        public uint Options { get; set; }
        /// <summary>
        /// A string at field 5 has key (5 &lt;&lt; 3) | 2 = 0x2A. An empty QrCode is still sent as
        /// 0x2A 0x00 because the field is required.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"QrCode", DataFormat = DataFormat.Default)]
        public string QrCode { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// The layout matches ReqDoBattleInvite field for field, so equal values produce identical
    /// bytes.
    /// </summary>
    [ProtoContract(Name = @"ReqDoRoomInvite")]
    [System.Serializable]
    public class ReqDoRoomInvite : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Options", DataFormat = DataFormat.TwosComplement)]
        public uint Options { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqHeartBeat is field-less and encodes to zero bytes.
    /// </summary>
    [ProtoContract(Name = @"ReqHeartBeat")]
    [System.Serializable]
    public class ReqHeartBeat : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqJoinTRoom sends two strings and an id. protobuf-net writes them in ascending field order:
    /// Passwd, then QrCode, then UserId, whatever order the properties are set in.
    /// </summary>
    [ProtoContract(Name = @"ReqJoinTRoom")]
    [System.Serializable]
    public class ReqJoinTRoom : IExtensible
    {
        /// <summary>
        /// The serializer applies no transformation beyond UTF-8 and a length prefix, so the bytes
        /// hold the string exactly as assigned.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Passwd", DataFormat = DataFormat.Default)]
        public string Passwd { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"QrCode", DataFormat = DataFormat.Default)]
        public string QrCode { get; set; } = "";
        /// <summary>
        /// UserId is field 3, a varint, so its key byte is 0x18.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
        public ulong UserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqJoinTeamGame carries one room id.
    /// </summary>
    [ProtoContract(Name = @"ReqJoinTeamGame")]
    [System.Serializable]
    public class ReqJoinTeamGame : IExtensible
    {
        /// <summary>
        /// RoomId is an unsigned varint. Values 0 through 127 take one byte, 128 through 16383 take
        /// two, and so on up to five bytes for the largest uint.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public uint RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqNewbieList and ReqOnlineFriendList are both field-less. Their replies, RetNewbieList and
    /// RetOnlineFriendList, each carry a repeated Players field at number 1, but with different
    /// element types.
    /// </summary>
    [ProtoContract(Name = @"ReqNewbieList")]
    [System.Serializable]
    public class ReqNewbieList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"ReqOnlineFriendList")]
    [System.Serializable]
    public class ReqOnlineFriendList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// This is another single-string message. Its reply, RetRChgName, carries Name at field 1 and
    /// adds UId at field 2, whereas RetBChgName carries no fields at all.
    /// </summary>
    [ProtoContract(Name = @"ReqRChgName")]
    [System.Serializable]
    public class ReqRChgName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqRandomUserNum carries one unsigned value. RetBReConnect also has a uint named RType, but
    /// at field 2 rather than 1.
    /// </summary>
    [ProtoContract(Name = @"ReqRandomUserNum")]
    [System.Serializable]
    public class ReqRandomUserNum : IExtensible
    {
        /// <summary>
        /// Required, so RType 0 is written as 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"RType", DataFormat = DataFormat.TwosComplement)]
        public uint RType { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqRoomInvite has the same layout as ReqBattleInvite: an unpacked repeated ulong at field 1,
    /// with zero bytes for an empty list.
    /// </summary>
    [ProtoContract(Name = @"ReqRoomInvite")]
    [System.Serializable]
    public class ReqRoomInvite : IExtensible
    {
        [ProtoMember(1, Name = @"Ids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> Ids { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqRoomTeamList is field-less; only its type distinguishes it.
    /// </summary>
    [ProtoContract(Name = @"ReqRoomTeamList")]
    [System.Serializable]
    public class ReqRoomTeamList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqSetRoomData has eight required fields. RetSetRoomData mirrors them without Passwd and
    /// with int in place of uint. From Passwd onward the numbers diverge: Priv is 7 here but 6
    /// there, and TeamNum is 8 here but 7 there. Tags must never be copied between the two classes.
    /// </summary>
    [ProtoContract(Name = @"ReqSetRoomData")]
    [System.Serializable]
    public class ReqSetRoomData : IExtensible
    {
        /// <summary>
        /// A required bool at field 1: false is written as 0x08 0x00 and true as 0x08 0x01.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CanJoin", DataFormat = DataFormat.Default)]
        public bool CanJoin { get; set; }
        /// <summary>
        /// GTime is uint here but int in RetSetRoomData and RetRoomTeamList, under the same or a
        /// shifted field number. Values above int.MaxValue do not survive the int side unchanged.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"GTime", DataFormat = DataFormat.TwosComplement)]
        public uint GTime { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"MemNum", DataFormat = DataFormat.TwosComplement)]
        public uint MemNum { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Model", DataFormat = DataFormat.TwosComplement)]
        public uint Model { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        /// <summary>
        /// Field 6 is a string here. In RetSetRoomData, field 6 is the varint Priv, so bytes from
        /// this class must never be read as that one.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"Passwd", DataFormat = DataFormat.Default)]
        public string Passwd { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public uint Priv { get; set; }
        /// <summary>
        /// TeamNum is the last field, at number 8, with key byte 0x40.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"TeamNum", DataFormat = DataFormat.TwosComplement)]
        public uint TeamNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqSetTMemPriv pairs an unsigned Priv with a user id. RetSetTMemPriv keeps the numbers 1 and
    /// 2 but declares Priv as int.
    /// </summary>
    [ProtoContract(Name = @"ReqSetTMemPriv")]
    [System.Serializable]
    public class ReqSetTMemPriv : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public uint Priv { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqSetTeamName and RetSetTeamName share field numbers: TName at 1 and TeamId at 2. TeamId is
    /// uint in the request and int in the reply.
    /// </summary>
    [ProtoContract(Name = @"ReqSetTeamName")]
    [System.Serializable]
    public class ReqSetTeamName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"TName", DataFormat = DataFormat.Default)]
        public string TName { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"TeamId", DataFormat = DataFormat.TwosComplement)]
        public uint TeamId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqStartBGame carries one unsigned Type. ReqStartGame and ReqStartRGame beside it carry no
    /// fields.
    /// </summary>
    [ProtoContract(Name = @"ReqStartBGame")]
    [System.Serializable]
    public class ReqStartBGame : IExtensible
    {
        /// <summary>
        /// Required, so Type 0 is still written, as 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public uint Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"ReqStartGame")]
    [System.Serializable]
    public class ReqStartGame : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"ReqStartRGame")]
    [System.Serializable]
    public class ReqStartRGame : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqTKickUser and ReqTeamKickUser both hold one ulong at field 1. The property names differ,
    /// UId and Id, but the bytes are the same. RetTeamKickUser has that layout as well, while
    /// RetTKickUser is empty.
    /// </summary>
    [ProtoContract(Name = @"ReqTKickUser")]
    [System.Serializable]
    public class ReqTKickUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqTeamInvite writes its repeated Ids before InvType because protobuf-net emits members in
    /// ascending field order. For example, Ids {5, 7} with InvType 1 encode as 08 05 08 07 10 01.
    /// </summary>
    [ProtoContract(Name = @"ReqTeamInvite")]
    [System.Serializable]
    public class ReqTeamInvite : IExtensible
    {
        /// <summary>
        /// The field is unpacked, like the other repeated id lists here, so each element costs one
        /// key byte plus its varint.
        /// </summary>
        [ProtoMember(1, Name = @"Ids", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> Ids { get; } = new List<ulong>();
        [ProtoMember(2, IsRequired = true, Name = @"InvType", DataFormat = DataFormat.TwosComplement)]
        public uint InvType { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqTeamInviteList is field-less. Its reply, RetTeamInviteList, returns member records plus a
    /// QrCode.
    /// </summary>
    [ProtoContract(Name = @"ReqTeamInviteList")]
    [System.Serializable]
    public class ReqTeamInviteList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// The shape matches ReqTKickUser; only the property name differs.
    /// </summary>
    [ProtoContract(Name = @"ReqTeamKickUser")]
    [System.Serializable]
    public class ReqTeamKickUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqTeamLogin sends three required strings in field order: ClientVer, Key, Name. Each is sent
    /// even when empty, so the smallest payload is six bytes, three keys each followed by a zero
    /// length.
    /// </summary>
    [ProtoContract(Name = @"ReqTeamLogin")]
    [System.Serializable]
    public class ReqTeamLogin : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ClientVer", DataFormat = DataFormat.Default)]
        public string ClientVer { get; set; } = "";
        /// <summary>
        /// Key is a string at field 2, with key byte 0x12, and is written exactly as assigned.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Key", DataFormat = DataFormat.Default)]
        public string Key { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetBChgName carries no fields, unlike RetRChgName, which echoes Name and UId.
    /// </summary>
    [ProtoContract(Name = @"RetBChgName")]
    [System.Serializable]
    public class RetBChgName : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetBReConnect and RetTReConnect both start with an int EndTime at field 1. After that they
    /// diverge: field 2 is RType (uint) here but Model (int) there.
    /// </summary>
    [ProtoContract(Name = @"RetBReConnect")]
    [System.Serializable]
    public class RetBReConnect : IExtensible
    {
        /// <summary>
        /// EndTime is a signed int varint without ZigZag. A negative EndTime takes ten bytes, while
        /// 0 takes one byte after the key.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public int EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"RType", DataFormat = DataFormat.TwosComplement)]
        public uint RType { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetBattleInvite and RetRoomInvite have the same nine fields with the same numbers.
    /// RetTeamInvite shares the first eight, then places InvType at 9, IsNewbie at 10 and LeaderId
    /// at 11, so LeaderId's number differs between them.
    /// </summary>
    [ProtoContract(Name = @"RetBattleInvite")]
    [System.Serializable]
    public class RetBattleInvite : IExtensible
    {
        /// <summary>
        /// IVipCard and IVipLevel are uint at numbers 1 and 2. The records NewbieData, FriendData,
        /// MemberData and UserData also carry VipCard and VipLevel, each at its own pair of
        /// numbers.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"IVipCard", DataFormat = DataFormat.TwosComplement)]
        public uint IVipCard { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IVipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint IVipLevel { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"InvIcon", DataFormat = DataFormat.TwosComplement)]
        public uint InvIcon { get; set; }
        /// <summary>
        /// InvId is an unsigned 64-bit varint at field 4, with key byte 0x20.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"InvId", DataFormat = DataFormat.TwosComplement)]
        public ulong InvId { get; set; }
        /// <summary>
        /// InvLevel is signed. A negative level is sign-extended and takes ten bytes, while a value
        /// from 0 to 127 takes one.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"InvLevel", DataFormat = DataFormat.TwosComplement)]
        public int InvLevel { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"InvName", DataFormat = DataFormat.Default)]
        public string InvName { get; set; } = "";
        /// <summary>
        /// InvPassIcon is a string, unlike the numeric InvIcon at field 3. Both are required and
        /// always written.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"InvPassIcon", DataFormat = DataFormat.Default)]
        public string InvPassIcon { get; set; } = "";
        /// <summary>
        /// InvScores is a signed int varint, like InvLevel, so negative scores cost ten bytes each.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"InvScores", DataFormat = DataFormat.TwosComplement)]
        public int InvScores { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetBattleMemList reuses RetTeamInviteList.MemberData for its member records. Adding,
    /// removing or renumbering a MemberData field changes this message too.
    /// </summary>
    [ProtoContract(Name = @"RetBattleMemList")]
    [System.Serializable]
    public class RetBattleMemList : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        /// <summary>
        /// Each member is written as key 0x12, a length varint, then the MemberData's own fields.
        /// Nothing is written for an empty list, so a reader then gets an empty Mems and still
        /// receives LeaderId, because that field is required.
        /// </summary>
        [ProtoMember(2, Name = @"Mems", DataFormat = DataFormat.Default)]
        public List<RetTeamInviteList.MemberData> Mems { get; } = new List<RetTeamInviteList.MemberData>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetChangeName carries only an unsigned RetCode. RetDoInvite declares its RetCode as int, and
    /// RetErrorCmd puts RetCode at field 2 instead of 1.
    /// </summary>
    [ProtoContract(Name = @"RetChangeName")]
    [System.Serializable]
    public class RetChangeName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetChangeTeam")]
    [System.Serializable]
    public class RetChangeTeam : IExtensible
    {
        /// <summary>
        /// NewTId is int, while the request's NewTId is uint. Both are written as varints, so for
        /// values up to int.MaxValue the same bytes mean the same number.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"NewTId", DataFormat = DataFormat.TwosComplement)]
        public int NewTId { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"OldTId", DataFormat = DataFormat.TwosComplement)]
        public int OldTId { get; set; }
        /// <summary>
        /// UId is field 3 with key byte 0x18. It is the only member this reply adds beyond the
        /// request's two ids.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetCreateBattle carries a single unsigned RetCode.
    /// </summary>
    [ProtoContract(Name = @"RetCreateBattle")]
    [System.Serializable]
    public class RetCreateBattle : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetCreateTeam is field-less, as are RetDissBattle, RetDissRoom and RetDissolveTeam after it.
    /// </summary>
    [ProtoContract(Name = @"RetCreateTeam")]
    [System.Serializable]
    public class RetCreateTeam : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetDissBattle")]
    [System.Serializable]
    public class RetDissBattle : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetDissRoom")]
    [System.Serializable]
    public class RetDissRoom : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetDissolveTeam")]
    [System.Serializable]
    public class RetDissolveTeam : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetDoBattleInvite and RetDoRoomInvite both hold an unsigned RetCode at field 1. RetDoInvite
    /// holds a signed one.
    /// </summary>
    [ProtoContract(Name = @"RetDoBattleInvite")]
    [System.Serializable]
    public class RetDoBattleInvite : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetDoInvite")]
    [System.Serializable]
    public class RetDoInvite : IExtensible
    {
        /// <summary>
        /// A negative RetCode is sign-extended to ten bytes. A uint field reading these bytes does
        /// not get back the same negative number.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public int RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetDoRoomInvite")]
    [System.Serializable]
    public class RetDoRoomInvite : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetErrorCmd writes Params at field 1 before RetCode at field 2, since protobuf-net emits
    /// members in ascending field order.
    /// </summary>
    [ProtoContract(Name = @"RetErrorCmd")]
    [System.Serializable]
    public class RetErrorCmd : IExtensible
    {
        /// <summary>
        /// Params is a single unsigned value, not a list. Required, so 0 is written as 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Params", DataFormat = DataFormat.TwosComplement)]
        public uint Params { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetExitRoom and RetIntoRoom both start with an int TeamId at field 1. At field 2,
    /// RetExitRoom holds a bare UId, while RetIntoRoom holds a nested UserData.
    /// </summary>
    [ProtoContract(Name = @"RetExitRoom")]
    [System.Serializable]
    public class RetExitRoom : IExtensible
    {
        /// <summary>
        /// TeamId is signed here. The request-side TeamId and TId fields are declared uint.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"TeamId", DataFormat = DataFormat.TwosComplement)]
        public int TeamId { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetIntoRoom is the only message here with an optional nested record next to a required
    /// field.
    /// </summary>
    [ProtoContract(Name = @"RetIntoRoom")]
    [System.Serializable]
    public class RetIntoRoom : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"TeamId", DataFormat = DataFormat.TwosComplement)]
        public int TeamId { get; set; }
        /// <summary>
        /// Optional and a reference type, so a null UData writes nothing for field 2. After
        /// deserialization it stays null when the sender omitted it, and readers must check it
        /// before use.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"UData", DataFormat = DataFormat.Default)]
        public UserData UData { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetNewbieList carries a repeated list of NewbieData records at field 1 and nothing else.
    /// </summary>
    [ProtoContract(Name = @"RetNewbieList")]
    [System.Serializable]
    public class RetNewbieList : IExtensible
    {
        /// <summary>
        /// An empty Players list writes no bytes, so an empty RetNewbieList encodes to zero bytes.
        /// </summary>
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetNewbieList.NewbieData> Players { get; } = new List<RetNewbieList.NewbieData>();
        /// <summary>
        /// The nested type's field numbers start again at 1 and are independent of the outer
        /// message's numbers.
        /// </summary>
        [ProtoContract(Name = @"NewbieData")]
        [System.Serializable]
        public class NewbieData : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            /// <summary>
            /// Id is field 3 here. The records FriendData, TeamMem and MemberData also keep Id at
            /// field 3.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// Location is an unsigned varint at field 4.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"Location", DataFormat = DataFormat.TwosComplement)]
            public uint Location { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// Sex is signed in NewbieData, FriendData, TeamMem, FollowUser and UserData, but
            /// unsigned in MemberData.
            /// </summary>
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
    /// RetOnlineFriendList.FriendData and RetPreTeamMemList.TeamMem have the same ten fields,
    /// numbers and types. Their bytes are interchangeable, but the classes are distinct and cannot
    /// be assigned to one another in code.
    /// </summary>
    [ProtoContract(Name = @"RetOnlineFriendList")]
    [System.Serializable]
    public class RetOnlineFriendList : IExtensible
    {
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetOnlineFriendList.FriendData> Players { get; } = new List<RetOnlineFriendList.FriendData>();
        [ProtoContract(Name = @"FriendData")]
        [System.Serializable]
        public class FriendData : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// Level is signed, so a negative value costs ten bytes.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public int Scores { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            /// <summary>
            /// State is an unsigned varint at field 8, with key byte 0x40.
            /// </summary>
            [ProtoMember(8, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
            [ProtoMember(9, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            /// <summary>
            /// Field 10 still fits a one-byte key, (10 &lt;&lt; 3) | 0 = 0x50, because every number
            /// from 1 to 15 does. Nothing in this file goes above field 11.
            /// </summary>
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
    /// RetPreTeamMemList holds a repeated TeamMem list at field 1. See the note on FriendData
    /// above.
    /// </summary>
    [ProtoContract(Name = @"RetPreTeamMemList")]
    [System.Serializable]
    public class RetPreTeamMemList : IExtensible
    {
        /// <summary>
        /// As with the other repeated records, each TeamMem is written as key 0x0A, a length and
        /// its own fields. An empty list contributes nothing.
        /// </summary>
        [ProtoMember(1, Name = @"TeamMems", DataFormat = DataFormat.Default)]
        public List<RetPreTeamMemList.TeamMem> TeamMems { get; } = new List<RetPreTeamMemList.TeamMem>();
        [ProtoContract(Name = @"TeamMem")]
        [System.Serializable]
        public class TeamMem : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public int Scores { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(8, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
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
    /// RetPushMsgCmd always writes MsgType, while the four nested records are written only when
    /// non-null. A message with just MsgType 3 encodes as 0x10 0x03. Setting OBox adds 0x22 0x00,
    /// because OpenTeamBox has no fields.
    /// </summary>
    [ProtoContract(Name = @"RetPushMsgCmd")]
    [System.Serializable]
    public class RetPushMsgCmd : IExtensible
    {
        /// <summary>
        /// FUser is optional. A null value writes nothing, and a reader gets null back, so it must
        /// check before dereferencing.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"FUser", DataFormat = DataFormat.Default)]
        public RetPushMsgCmd.FollowUser FUser { get; set; }
        /// <summary>
        /// MsgType is the only required member of this message, so it is present in every encoded
        /// RetPushMsgCmd.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"MsgType", DataFormat = DataFormat.TwosComplement)]
        public uint MsgType { get; set; }
        /// <summary>
        /// NComm is an optional nested NewbieComm, left out when null.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"NComm", DataFormat = DataFormat.Default)]
        public RetPushMsgCmd.NewbieComm NComm { get; set; }
        /// <summary>
        /// OBox at field 4 reuses the top-level OpenTeamBox type, so the nested form and the
        /// standalone message share one definition.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"OBox", DataFormat = DataFormat.Default)]
        public OpenTeamBox OBox { get; set; }
        /// <summary>
        /// RBox at field 5 reuses RecvTeamBox; its Account string is written only when RBox itself
        /// is non-null.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"RBox", DataFormat = DataFormat.Default)]
        public RecvTeamBox RBox { get; set; }
        /// <summary>
        /// FollowUser declares Icon as int, whereas the other records here declare it uint. Its id
        /// property is spelled UID, at field 5.
        /// </summary>
        [ProtoContract(Name = @"FollowUser")]
        [System.Serializable]
        public class FollowUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public int Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(4, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"UID", DataFormat = DataFormat.TwosComplement)]
            public ulong UID { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        [ProtoContract(Name = @"NewbieComm")]
        [System.Serializable]
        public class NewbieComm : IExtensible
        {
            /// <summary>
            /// CType is a signed 64-bit varint. Positive values take as many bytes as they need,
            /// and any negative value takes ten.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"CType", DataFormat = DataFormat.TwosComplement)]
            public long CType { get; set; }
            /// <summary>
            /// Flowers is signed, so negative values cost ten bytes.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"Flowers", DataFormat = DataFormat.TwosComplement)]
            public int Flowers { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetRChgName echoes the Name at field 1 together with a UId at field 2.
    /// </summary>
    [ProtoContract(Name = @"RetRChgName")]
    [System.Serializable]
    public class RetRChgName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetRoomInvite has the same layout as RetBattleInvite, so for equal values the bytes match
    /// exactly.
    /// </summary>
    [ProtoContract(Name = @"RetRoomInvite")]
    [System.Serializable]
    public class RetRoomInvite : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IVipCard", DataFormat = DataFormat.TwosComplement)]
        public uint IVipCard { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IVipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint IVipLevel { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"InvIcon", DataFormat = DataFormat.TwosComplement)]
        public uint InvIcon { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"InvId", DataFormat = DataFormat.TwosComplement)]
        public ulong InvId { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"InvLevel", DataFormat = DataFormat.TwosComplement)]
        public int InvLevel { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"InvName", DataFormat = DataFormat.Default)]
        public string InvName { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"InvPassIcon", DataFormat = DataFormat.Default)]
        public string InvPassIcon { get; set; } = "";
        [ProtoMember(8, IsRequired = true, Name = @"InvScores", DataFormat = DataFormat.TwosComplement)]
        public int InvScores { get; set; }
        [ProtoMember(9, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetRoomTeamList mixes room settings with a team list. Against RetSetRoomData it adds
    /// LeaderId at 3 and QrCode at 8, which shifts the numbers around them: MemNum is 4 here but 3
    /// there, and TeamNum 9 versus 7.
    /// </summary>
    [ProtoContract(Name = @"RetRoomTeamList")]
    [System.Serializable]
    public class RetRoomTeamList : IExtensible
    {
        /// <summary>
        /// CanJoin keeps field 1 in all three room-setting messages.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CanJoin", DataFormat = DataFormat.Default)]
        public bool CanJoin { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"GTime", DataFormat = DataFormat.TwosComplement)]
        public int GTime { get; set; }
        /// <summary>
        /// LeaderId at field 3 pushes MemNum, Model, Name and Priv one number later than in
        /// RetSetRoomData.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"MemNum", DataFormat = DataFormat.TwosComplement)]
        public int MemNum { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Model", DataFormat = DataFormat.TwosComplement)]
        public int Model { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public int Priv { get; set; }
        /// <summary>
        /// QrCode is a required string at field 8, so an empty code is still sent as 0x42 0x00.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"QrCode", DataFormat = DataFormat.Default)]
        public string QrCode { get; set; } = "";
        [ProtoMember(9, IsRequired = true, Name = @"TeamNum", DataFormat = DataFormat.TwosComplement)]
        public int TeamNum { get; set; }
        /// <summary>
        /// Teams is field 10, with key byte (10 &lt;&lt; 3) | 2 = 0x52. Each TeamData is written as
        /// 0x52, a length and its members. An empty list writes nothing.
        /// </summary>
        [ProtoMember(10, Name = @"Teams", DataFormat = DataFormat.Default)]
        public List<RetRoomTeamList.TeamData> Teams { get; } = new List<RetRoomTeamList.TeamData>();
        /// <summary>
        /// TeamData writes its repeated UserData members first, then Name at field 2, then an
        /// unsigned TId at field 3.
        /// </summary>
        [ProtoContract(Name = @"TeamData")]
        [System.Serializable]
        public class TeamData : IExtensible
        {
            /// <summary>
            /// Each UserData inside a TeamData is itself length-prefixed. A team with no members
            /// contributes only its Name and TId.
            /// </summary>
            [ProtoMember(1, Name = @"Mems", DataFormat = DataFormat.Default)]
            public List<UserData> Mems { get; } = new List<UserData>();
            [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            [ProtoMember(3, IsRequired = true, Name = @"TId", DataFormat = DataFormat.TwosComplement)]
            public uint TId { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetSendNotice and RetStopNotice both carry MsgType and NoticeId, but at 2 and 3 here and at
    /// 1 and 2 there. Their bytes cannot be parsed as one another.
    /// </summary>
    [ProtoContract(Name = @"RetSendNotice")]
    [System.Serializable]
    public class RetSendNotice : IExtensible
    {
        /// <summary>
        /// LastTm is a double of wire type 1: key 0x09 followed by eight little-endian bytes,
        /// always nine bytes in total.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"LastTm", DataFormat = DataFormat.FixedSize)]
        public double LastTm { get; set; }
        /// <summary>
        /// MsgType is an enum, written as a varint of its numeric value. Only the number travels on
        /// the wire, so reordering the enum's values changes what peers read.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"MsgType", DataFormat = DataFormat.Default)]
        public NoticeShowType MsgType { get; set; }
        /// <summary>
        /// NoticeId is an unsigned 64-bit varint at field 3, with key byte 0x18.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"NoticeId", DataFormat = DataFormat.TwosComplement)]
        public ulong NoticeId { get; set; }
        /// <summary>
        /// TextVer is a signed int varint, so a negative version costs ten bytes.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"TextVer", DataFormat = DataFormat.TwosComplement)]
        public int TextVer { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetSetRoomData omits Passwd, so Priv and TeamNum sit one number lower than in
    /// ReqSetRoomData. Its numeric fields are int, not uint.
    /// </summary>
    [ProtoContract(Name = @"RetSetRoomData")]
    [System.Serializable]
    public class RetSetRoomData : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"CanJoin", DataFormat = DataFormat.Default)]
        public bool CanJoin { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"GTime", DataFormat = DataFormat.TwosComplement)]
        public int GTime { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"MemNum", DataFormat = DataFormat.TwosComplement)]
        public int MemNum { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Model", DataFormat = DataFormat.TwosComplement)]
        public int Model { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(6, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public int Priv { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"TeamNum", DataFormat = DataFormat.TwosComplement)]
        public int TeamNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetSetTMemPriv keeps the request's numbering, Priv at 1 and UId at 2, but declares Priv as
    /// int.
    /// </summary>
    [ProtoContract(Name = @"RetSetTMemPriv")]
    [System.Serializable]
    public class RetSetTMemPriv : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public int Priv { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetSetTeamName keeps the request's numbering, TName at 1 and TeamId at 2, with TeamId as
    /// int.
    /// </summary>
    [ProtoContract(Name = @"RetSetTeamName")]
    [System.Serializable]
    public class RetSetTeamName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"TName", DataFormat = DataFormat.Default)]
        public string TName { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"TeamId", DataFormat = DataFormat.TwosComplement)]
        public int TeamId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetStartBGame writes its Corps list at field 1 before the required int LTime at field 2.
    /// When Corps is empty, only LTime is sent.
    /// </summary>
    [ProtoContract(Name = @"RetStartBGame")]
    [System.Serializable]
    public class RetStartBGame : IExtensible
    {
        /// <summary>
        /// Each CorpInfo is written as key 0x0A, a length and its six required fields.
        /// </summary>
        [ProtoMember(1, Name = @"Corps", DataFormat = DataFormat.Default)]
        public List<RetStartBGame.CorpInfo> Corps { get; } = new List<RetStartBGame.CorpInfo>();
        [ProtoMember(2, IsRequired = true, Name = @"LTime", DataFormat = DataFormat.TwosComplement)]
        public int LTime { get; set; }
        /// <summary>
        /// CorpInfo has both an int ClassicLogo at field 1 and a string Logo at field 5. They are
        /// independent fields, and both are always written.
        /// </summary>
        [ProtoContract(Name = @"CorpInfo")]
        [System.Serializable]
        public class CorpInfo : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"ClassicLogo", DataFormat = DataFormat.TwosComplement)]
            public int ClassicLogo { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"CupNum", DataFormat = DataFormat.TwosComplement)]
            public int CupNum { get; set; }
            /// <summary>
            /// Id is an unsigned 64-bit varint at field 3.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public int Level { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Logo", DataFormat = DataFormat.Default)]
            public string Logo { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetStartGame and RetTeamAddr share one layout: Address at 1 and Key at 2, both strings.
    /// Their bytes are interchangeable.
    /// </summary>
    [ProtoContract(Name = @"RetStartGame")]
    [System.Serializable]
    public class RetStartGame : IExtensible
    {
        /// <summary>
        /// Address is written as given, as UTF-8 with a length prefix. The serializer does not
        /// parse or check it.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Address", DataFormat = DataFormat.Default)]
        public string Address { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Key", DataFormat = DataFormat.Default)]
        public string Key { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetStopNotice carries MsgType at field 1 and NoticeId at field 2, without the LastTm and
    /// TextVer of RetSendNotice.
    /// </summary>
    [ProtoContract(Name = @"RetStopNotice")]
    [System.Serializable]
    public class RetStopNotice : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"MsgType", DataFormat = DataFormat.Default)]
        public NoticeShowType MsgType { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"NoticeId", DataFormat = DataFormat.TwosComplement)]
        public ulong NoticeId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetTKickUser is field-less.
    /// </summary>
    [ProtoContract(Name = @"RetTKickUser")]
    [System.Serializable]
    public class RetTKickUser : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetTReConnect writes EndTime, Model, RoomName and UserNum in that field order. All four are
    /// required, so an all-default instance still encodes to eight bytes.
    /// </summary>
    [ProtoContract(Name = @"RetTReConnect")]
    [System.Serializable]
    public class RetTReConnect : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public int EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Model", DataFormat = DataFormat.TwosComplement)]
        public int Model { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"RoomName", DataFormat = DataFormat.Default)]
        public string RoomName { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"UserNum", DataFormat = DataFormat.TwosComplement)]
        public int UserNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetTeamAddr has the same layout as RetStartGame; see the note there.
    /// </summary>
    [ProtoContract(Name = @"RetTeamAddr")]
    [System.Serializable]
    public class RetTeamAddr : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Address", DataFormat = DataFormat.Default)]
        public string Address { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Key", DataFormat = DataFormat.Default)]
        public string Key { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetTeamInvite extends the shared invite layout with InvType at 9 and IsNewbie at 10, which
    /// moves LeaderId to 11.
    /// </summary>
    [ProtoContract(Name = @"RetTeamInvite")]
    [System.Serializable]
    public class RetTeamInvite : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IVipCard", DataFormat = DataFormat.TwosComplement)]
        public uint IVipCard { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IVipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint IVipLevel { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"InvIcon", DataFormat = DataFormat.TwosComplement)]
        public uint InvIcon { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"InvId", DataFormat = DataFormat.TwosComplement)]
        public ulong InvId { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"InvLevel", DataFormat = DataFormat.TwosComplement)]
        public int InvLevel { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"InvName", DataFormat = DataFormat.Default)]
        public string InvName { get; set; } = "";
        [ProtoMember(7, IsRequired = true, Name = @"InvPassIcon", DataFormat = DataFormat.Default)]
        public string InvPassIcon { get; set; } = "";
        [ProtoMember(8, IsRequired = true, Name = @"InvScores", DataFormat = DataFormat.TwosComplement)]
        public int InvScores { get; set; }
        /// <summary>
        /// InvType is int here, but uint at field 1 of ReqDoInvite and at field 2 of ReqTeamInvite.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"InvType", DataFormat = DataFormat.TwosComplement)]
        public int InvType { get; set; }
        /// <summary>
        /// IsNewbie is a required bool, so false is still written, as 0x50 0x00.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"IsNewbie", DataFormat = DataFormat.Default)]
        public bool IsNewbie { get; set; }
        /// <summary>
        /// LeaderId is field 11, with key byte 0x58. It is the highest field number in this file.
        /// </summary>
        [ProtoMember(11, IsRequired = true, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetTeamInviteList returns member records at field 1 and a required QrCode at field 2.
    /// MemberData is also the element type of RetBattleMemList.Mems.
    /// </summary>
    [ProtoContract(Name = @"RetTeamInviteList")]
    [System.Serializable]
    public class RetTeamInviteList : IExtensible
    {
        /// <summary>
        /// Players is a repeated nested record. An empty list writes nothing, and QrCode is still
        /// sent.
        /// </summary>
        [ProtoMember(1, Name = @"Players", DataFormat = DataFormat.Default)]
        public List<RetTeamInviteList.MemberData> Players { get; } = new List<RetTeamInviteList.MemberData>();
        [ProtoMember(2, IsRequired = true, Name = @"QrCode", DataFormat = DataFormat.Default)]
        public string QrCode { get; set; } = "";
        /// <summary>
        /// MemberData is shared by two messages, so adding, removing or renumbering a field affects
        /// both RetTeamInviteList and RetBattleMemList.
        /// </summary>
        [ProtoContract(Name = @"MemberData")]
        [System.Serializable]
        public class MemberData : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// IsLeader and IsNewbie are required bools at 4 and 5, each written as a key plus a 0
            /// or 1 byte.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"IsLeader", DataFormat = DataFormat.Default)]
            public bool IsLeader { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"IsNewbie", DataFormat = DataFormat.Default)]
            public bool IsNewbie { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            /// <summary>
            /// Sex is uint here but int in UserData and the other records. A value above
            /// int.MaxValue does not map back to the same int.
            /// </summary>
            [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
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
    [ProtoContract(Name = @"RetTeamKickUser")]
    [System.Serializable]
    public class RetTeamKickUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetTeamLogin carries only a float.
    /// </summary>
    [ProtoContract(Name = @"RetTeamLogin")]
    [System.Serializable]
    public class RetTeamLogin : IExtensible
    {
        /// <summary>
        /// A float is written as wire type 5: key 0x0D followed by four little-endian bytes. Its
        /// 24-bit mantissa rounds large values; for example, 16777217 is sent as 16777216.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"RemTime", DataFormat = DataFormat.FixedSize)]
        public float RemTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// UserData is the element of RetRoomTeamList.TeamData.Mems and the optional UData of
    /// RetIntoRoom. Changing its fields changes both messages.
    /// </summary>
    [ProtoContract(Name = @"UserData")]
    [System.Serializable]
    public class UserData : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public int Level { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        /// <summary>
        /// Priv is a signed int at field 6, placed between the PassIcon string and the Scores int.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        public int Priv { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public int Scores { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public int Sex { get; set; }
        /// <summary>
        /// UId is field 9. FollowUser spells its id UID, and the other records call it Id at field
        /// 3.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        public ulong UId { get; set; }
        [ProtoMember(10, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        /// <summary>
        /// VipLevel at field 11 is the last member. Its key byte is (11 &lt;&lt; 3) | 0 = 0x58,
        /// still a single byte.
        /// </summary>
        [ProtoMember(11, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
