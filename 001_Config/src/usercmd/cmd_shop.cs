// Messages of the shop, boxes, tickets, VIP, sign-in and money.
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    /// <summary>
    /// Carries a single string under field 1. Because the member is marked required, protobuf-net
    /// writes it even when it equals the default, so an empty Code still goes out as tag 0x0A
    /// followed by length byte 0x00 rather than being omitted. The "" initializer keeps the
    /// property non-null on a freshly constructed instance.
    /// </summary>
    [ProtoContract(Name = @"PbeCode")]
    [System.Serializable]
    public class PbeCode : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Code", DataFormat = DataFormat.Default)]
        public string Code { get; set; } = "";
        /// <summary>
        /// Holds any fields the reader did not recognise while decoding this message, so that
        /// serializing the same object again writes them back out unchanged. It stays null until
        /// protobuf-net first asks for it with createIfMissing set.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// With createIfMissing false this returns the current store, which may be null; with true
        /// the helper allocates a store on first use and assigns it through the ref, so later calls
        /// return that same instance.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Same wire layout as RetAddSignins below: a single repeated ObjNode under field 1. Bytes
    /// produced by either class decode cleanly as the other, so only the type the receiver passes
    /// to the deserializer tells them apart.
    /// </summary>
    [ProtoContract(Name = @"RetAddSignin")]
    [System.Serializable]
    public class RetAddSignin : IExtensible
    {
        /// <summary>
        /// The list has a getter only. protobuf-net appends decoded elements to the existing
        /// instance instead of assigning a new list. A payload with no field 1 therefore leaves an
        /// empty list, never null. Merging into an object that already holds items adds to them
        /// rather than replacing them. An empty list writes no bytes at all.
        /// </summary>
        [ProtoMember(1, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Identical in shape to RetAddSignin; the two contracts differ only in their type name.
    /// </summary>
    [ProtoContract(Name = @"RetAddSignins")]
    [System.Serializable]
    public class RetAddSignins : IExtensible
    {
        [ProtoMember(1, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetBlackShopList")]
    [System.Serializable]
    public class RetBlackShopList : IExtensible
    {
        /// <summary>
        /// Int encoded as a varint under tag 0x08: a value of 5 is written as 08 05. A negative
        /// value is sign-extended to 64 bits, so -1 costs the tag plus ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"BuyStoneNum", DataFormat = DataFormat.TwosComplement)]
        public int BuyStoneNum { get; set; }
        /// <summary>
        /// Required, so a zero is still emitted as 10 00 (field 2, varint) rather than skipped.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"ZhenBoxSt", DataFormat = DataFormat.TwosComplement)]
        public int ZhenBoxSt { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetBuyEMoneyInfo")]
    [System.Serializable]
    public class RetBuyEMoneyInfo : IExtensible
    {
        /// <summary>
        /// A double is always an 8-byte little-endian IEEE value on the wire. Here it follows tag
        /// 0x09 (field 1, wire type 1). FixedSize is the only encoding protobuf allows for double,
        /// so the attribute restates that fact.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Cd", DataFormat = DataFormat.FixedSize)]
        public double Cd { get; set; }
        /// <summary>
        /// Field 2 varint, tag 0x10. Zero is still written because the member is required.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
        public int EMoney { get; set; }
        /// <summary>
        /// Field 3, tag 0x18. The int type means a negative amount costs ten value bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Mushroom", DataFormat = DataFormat.TwosComplement)]
        public int Mushroom { get; set; }
        /// <summary>
        /// Field 4, tag 0x20. The meaning of each Type value lies with the code that reads it.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetBuyStoneBox")]
    [System.Serializable]
    public class RetBuyStoneBox : IExtensible
    {
        /// <summary>
        /// Unsigned varint under tag 0x08. The value 300 becomes AC 02: the low seven bits 0x2C
        /// gain the continuation bit, and the remaining bits give 0x02.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ObjId", DataFormat = DataFormat.TwosComplement)]
        public uint ObjId { get; set; }
        /// <summary>
        /// Repeated nested message under field 2 (tag 0x12). Each element is length-prefixed, and
        /// elements are decoded in the order they were written.
        /// </summary>
        [ProtoMember(2, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetCheckRedEnvelope")]
    [System.Serializable]
    public class RetCheckRedEnvelope : IExtensible
    {
        /// <summary>
        /// A bool is a varint of 0 or 1. Being required, false is still sent as 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"HaveEnv", DataFormat = DataFormat.Default)]
        public bool HaveEnv { get; set; }
        /// <summary>
        /// Field 2 int, tag 0x10. Written even when zero.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"UNum", DataFormat = DataFormat.TwosComplement)]
        public int UNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetClrNewBoxCd")]
    [System.Serializable]
    public class RetClrNewBoxCd : IExtensible
    {
        /// <summary>
        /// Getter-only repeated field like the other Objs lists. If no elements arrive it stays an
        /// empty list.
        /// </summary>
        [ProtoMember(1, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Mixes unsigned varints with a 4-byte float. The two uint fields can never carry a negative
    /// value, unlike the int amounts in neighbouring messages.
    /// </summary>
    [ProtoContract(Name = @"RetEMoneyState")]
    [System.Serializable]
    public class RetEMoneyState : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
        public uint EMoney { get; set; }
        /// <summary>
        /// A float goes out as fixed32 after tag 0x15 (field 2, wire type 5). It keeps only about
        /// seven significant decimal digits, so large values lose their low digits. For example,
        /// 16777217 is read back as 16777216.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"ETime", DataFormat = DataFormat.FixedSize)]
        public float ETime { get; set; }
        /// <summary>
        /// Field 3 unsigned varint, tag 0x18. A State of 0 is still written.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetGetGamePond")]
    [System.Serializable]
    public class RetGetGamePond : IExtensible
    {
        /// <summary>
        /// The sole field is a required int. Even a zero Num produces the two bytes 08 00, so the
        /// message is never empty on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public int Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetGetRedEnvelope")]
    [System.Serializable]
    public class RetGetRedEnvelope : IExtensible
    {
        /// <summary>
        /// Single required int under tag 0x08. A negative value takes eleven bytes in total.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
        public int EMoney { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetNewBoxList")]
    [System.Serializable]
    public class RetNewBoxList : IExtensible
    {
        /// <summary>
        /// A long is also a two's-complement varint. Positive values up to 127 take one byte, while
        /// any negative value takes the full ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ClrCoe", DataFormat = DataFormat.TwosComplement)]
        public long ClrCoe { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IsOpen", DataFormat = DataFormat.Default)]
        public bool IsOpen { get; set; }
        /// <summary>
        /// Repeated nested BoxSlot under field 3 (tag 0x1A). Slot order on the wire is preserved in
        /// the list.
        /// </summary>
        [ProtoMember(3, Name = @"Slots", DataFormat = DataFormat.Default)]
        public List<RetNewBoxList.BoxSlot> Slots { get; } = new List<RetNewBoxList.BoxSlot>();
        /// <summary>
        /// Field numbers inside this nested contract are scoped to it, so its 1–5 do not clash with
        /// the outer message's 1–3. All five members are required, so every slot costs at least ten
        /// bytes inside its length prefix: five one-byte tags plus at least one value byte each.
        /// </summary>
        [ProtoContract(Name = @"BoxSlot")]
        [System.Serializable]
        public class BoxSlot : IExtensible
        {
            /// <summary>
            /// An int here, whereas several other messages carry their Cd as double. Changing
            /// either type would change the wire type and break decoding by peers that use the
            /// other form.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Cd", DataFormat = DataFormat.TwosComplement)]
            public int Cd { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public uint Id { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Index", DataFormat = DataFormat.TwosComplement)]
            public uint Index { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public int State { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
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
    /// Only a repeated ObjNode under field 1. A response carrying no objects serializes to zero
    /// bytes.
    /// </summary>
    [ProtoContract(Name = @"RetOpenBox")]
    [System.Serializable]
    public class RetOpenBox : IExtensible
    {
        [ProtoMember(1, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Declares no fields, so an instance serializes to zero bytes. Any fields that do arrive land
    /// in the extension store rather than being dropped.
    /// </summary>
    [ProtoContract(Name = @"RetOpenVip")]
    [System.Serializable]
    public class RetOpenVip : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Same numbering and types as RetBuyStoneBox: a uint under 1 and ObjNode elements under 2. The
    /// two messages are byte-compatible.
    /// </summary>
    [ProtoContract(Name = @"RetOpenZhenBox")]
    [System.Serializable]
    public class RetOpenZhenBox : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ObjId", DataFormat = DataFormat.TwosComplement)]
        public uint ObjId { get; set; }
        [ProtoMember(2, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetQuickTicket")]
    [System.Serializable]
    public class RetQuickTicket : IExtensible
    {
        /// <summary>
        /// OpenTime is an int varint under tag 0x08, written even when zero.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"OpenTime", DataFormat = DataFormat.TwosComplement)]
        public int OpenTime { get; set; }
        /// <summary>
        /// Field 2 bool, tag 0x10. False is sent explicitly.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Playing", DataFormat = DataFormat.Default)]
        public bool Playing { get; set; }
        /// <summary>
        /// Field 3, tag 0x18. Because the member is required, a result code of 0 still appears on
        /// the wire, so a reader sees it whether or not it was meant as success.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public int RetCode { get; set; }
        /// <summary>
        /// Field 4, tag 0x20.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"TicketNum", DataFormat = DataFormat.TwosComplement)]
        public int TicketNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetRecallList")]
    [System.Serializable]
    public class RetRecallList : IExtensible
    {
        /// <summary>
        /// Fields 1 and 3 are both repeated, but of different nested types. protobuf-net routes
        /// each element by its field number, so even if the writer interleaves them, Calleds and
        /// Users each receive only their own entries.
        /// </summary>
        [ProtoMember(1, Name = @"Calleds", DataFormat = DataFormat.Default)]
        public List<RetRecallList.RecalledUser> Calleds { get; } = new List<RetRecallList.RecalledUser>();
        /// <summary>
        /// Field 2 double, tag 0x11, always eight value bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.FixedSize)]
        public double EndTime { get; set; }
        [ProtoMember(3, Name = @"Users", DataFormat = DataFormat.Default)]
        public List<RetRecallList.RecallUser> Users { get; } = new List<RetRecallList.RecallUser>();
        /// <summary>
        /// A single required int. An element in Users with CallType 1 is encoded as 1A 02 08 01:
        /// the outer tag, a length of 2, then the inner field.
        /// </summary>
        [ProtoContract(Name = @"RecallUser")]
        [System.Serializable]
        public class RecallUser : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"CallType", DataFormat = DataFormat.TwosComplement)]
            public int CallType { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        [ProtoContract(Name = @"RecalledUser")]
        [System.Serializable]
        public class RecalledUser : IExtensible
        {
            /// <summary>
            /// Strings are UTF-8 and length-prefixed. The prefix counts bytes, not characters, so
            /// non-ASCII text makes the prefix larger than the string's Length.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public int Icon { get; set; }
            /// <summary>
            /// A ulong varint. Values of 2^63 and above need the maximum ten bytes.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// Required string defaulting to "". An unset PassIcon still emits its tag 0x22 and a
            /// zero length.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(5, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// No fields. Both directions carry only what the extension store holds.
    /// </summary>
    [ProtoContract(Name = @"RetRecallReward")]
    [System.Serializable]
    public class RetRecallReward : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetRecvNewBox")]
    [System.Serializable]
    public class RetRecvNewBox : IExtensible
    {
        /// <summary>
        /// Repeated ObjNode under tag 0x0A. The list is never null after construction or decoding.
        /// </summary>
        [ProtoMember(1, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Another field-less contract that encodes to an empty payload.
    /// </summary>
    [ProtoContract(Name = @"RetRecvSReward")]
    [System.Serializable]
    public class RetRecvSReward : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetRecvVipBox")]
    [System.Serializable]
    public class RetRecvVipBox : IExtensible
    {
        /// <summary>
        /// Same single-list layout as RetOpenBox and RetRecvNewBox, so their bytes are
        /// interchangeable.
        /// </summary>
        [ProtoMember(1, Name = @"Objs", DataFormat = DataFormat.Default)]
        public List<ObjNode> Objs { get; } = new List<ObjNode>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetRedEnvelopeList")]
    [System.Serializable]
    public class RetRedEnvelopeList : IExtensible
    {
        /// <summary>
        /// Field 1 bool, tag 0x08. A false value is still written.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"CanSendEnv", DataFormat = DataFormat.Default)]
        public bool CanSendEnv { get; set; }
        /// <summary>
        /// Unsigned count under tag 0x10.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"OpenNum", DataFormat = DataFormat.TwosComplement)]
        public uint OpenNum { get; set; }
        /// <summary>
        /// Repeated RedEnvNode under field 3 (tag 0x1A). Each node is length-delimited, so a reader
        /// skips whole nodes it cannot parse by length.
        /// </summary>
        [ProtoMember(3, Name = @"RedEnvs", DataFormat = DataFormat.Default)]
        public List<RetRedEnvelopeList.RedEnvNode> RedEnvs { get; } = new List<RetRedEnvelopeList.RedEnvNode>();
        /// <summary>
        /// Ten required fields. Id (field 6) is a string while FromId (field 4) is a ulong, so the
        /// two use different wire types: 2 and 0. Changing the C# type of either one breaks
        /// decoding by peers built against the current layout.
        /// </summary>
        [ProtoContract(Name = @"RedEnvNode")]
        [System.Serializable]
        public class RedEnvNode : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
            public int EMoney { get; set; }
            /// <summary>
            /// Field 3 int, tag 0x18. Its value set is defined by the reader, not here.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"FState", DataFormat = DataFormat.TwosComplement)]
            public int FState { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"FromId", DataFormat = DataFormat.TwosComplement)]
            public ulong FromId { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public int Icon { get; set; }
            /// <summary>
            /// A length-delimited string under tag 0x32. An empty Id is sent as 32 00.
            /// </summary>
            [ProtoMember(6, IsRequired = true, Name = @"Id", DataFormat = DataFormat.Default)]
            public string Id { get; set; } = "";
            [ProtoMember(7, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(8, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public int State { get; set; }
            /// <summary>
            /// Field 9 string, tag 0x4A. The tag still fits in one byte, as all tags do up to field
            /// 15.
            /// </summary>
            [ProtoMember(9, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
            public string Text { get; set; } = "";
            /// <summary>
            /// Field 10 varint, tag 0x50.
            /// </summary>
            [ProtoMember(10, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
            public int Type { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetTeamBoxInfo")]
    [System.Serializable]
    public class RetTeamBoxInfo : IExtensible
    {
        /// <summary>
        /// Repeated TBoxUser under tag 0x0A. An empty team list encodes to nothing.
        /// </summary>
        [ProtoMember(1, Name = @"TUsers", DataFormat = DataFormat.Default)]
        public List<RetTeamBoxInfo.TBoxUser> TUsers { get; } = new List<RetTeamBoxInfo.TBoxUser>();
        [ProtoContract(Name = @"TBoxUser")]
        [System.Serializable]
        public class TBoxUser : IExtensible
        {
            /// <summary>
            /// Account is UTF-8 and required, so "" is written as 0A 00.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// Field 2 int, tag 0x10.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"BState", DataFormat = DataFormat.TwosComplement)]
            public int BState { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public int Icon { get; set; }
            /// <summary>
            /// Field 4 ulong, tag 0x20.
            /// </summary>
            [ProtoMember(4, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(5, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(6, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public int Sex { get; set; }
            /// <summary>
            /// Field 7 unsigned varint, tag 0x38.
            /// </summary>
            [ProtoMember(7, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            /// <summary>
            /// Field 8 unsigned varint, tag 0x40. Eight required fields means every user carries at
            /// least sixteen bytes inside its length prefix.
            /// </summary>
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
    [ProtoContract(Name = @"RetTicketList")]
    [System.Serializable]
    public class RetTicketList : IExtensible
    {
        /// <summary>
        /// Three required int totals precede the list. Each is written even when zero, for example
        /// 08 00 for ECoupon.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ECoupon", DataFormat = DataFormat.TwosComplement)]
        public int ECoupon { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
        public int EMoney { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"TicketNum", DataFormat = DataFormat.TwosComplement)]
        public int TicketNum { get; set; }
        /// <summary>
        /// Repeated TicketNode under field 4 (tag 0x22).
        /// </summary>
        [ProtoMember(4, Name = @"Tickets", DataFormat = DataFormat.Default)]
        public List<RetTicketList.TicketNode> Tickets { get; } = new List<RetTicketList.TicketNode>();
        [ProtoContract(Name = @"TicketNode")]
        [System.Serializable]
        public class TicketNode : IExtensible
        {
            /// <summary>
            /// A long varint. Ids from 0 to 127 take one byte, while any negative id takes ten.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public long Id { get; set; }
            /// <summary>
            /// Field 2 int, tag 0x10.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
            public int Num { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetVipInfo")]
    [System.Serializable]
    public class RetVipInfo : IExtensible
    {
        /// <summary>
        /// The only member in this file marked not required, and it has no initializer. When Info
        /// is null nothing is written. A payload lacking field 1 leaves Info null after decoding,
        /// so readers must check it before use. When present it is a nested message under tag 0x0A.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Info", DataFormat = DataFormat.Default)]
        public VipInfo Info { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetWidgetShop")]
    [System.Serializable]
    public class RetWidgetShop : IExtensible
    {
        /// <summary>
        /// The uint amounts can only hold 0 through 4294967295, and each is written even when zero.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"DEMoney", DataFormat = DataFormat.TwosComplement)]
        public uint DEMoney { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"EMoney", DataFormat = DataFormat.TwosComplement)]
        public uint EMoney { get; set; }
        /// <summary>
        /// Field 3 float, tag 0x1D, four bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Exp", DataFormat = DataFormat.FixedSize)]
        public float Exp { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"HEMoney", DataFormat = DataFormat.TwosComplement)]
        public uint HEMoney { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        /// <summary>
        /// Field 6 float, tag 0x35. It shares the same seven-digit precision limit as Exp.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"MaxExp", DataFormat = DataFormat.FixedSize)]
        public float MaxExp { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Money", DataFormat = DataFormat.TwosComplement)]
        public uint Money { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"Mushroom", DataFormat = DataFormat.TwosComplement)]
        public uint Mushroom { get; set; }
        /// <summary>
        /// Repeated WidNode under field 9 (tag 0x4A). It sits between required scalar fields 8 and
        /// 10, but protobuf-net accepts fields in any wire order.
        /// </summary>
        [ProtoMember(9, Name = @"Objects", DataFormat = DataFormat.Default)]
        public List<RetWidgetShop.WidNode> Objects { get; } = new List<RetWidgetShop.WidNode>();
        /// <summary>
        /// Field 10 uint, tag 0x50. This is a count, unlike the nested Tickets list in
        /// RetTicketList, which has the same name but a different type.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"Tickets", DataFormat = DataFormat.TwosComplement)]
        public uint Tickets { get; set; }
        [ProtoContract(Name = @"WidNode")]
        [System.Serializable]
        public class WidNode : IExtensible
        {
            /// <summary>
            /// Here Cd is a double (tag 0x09), unlike the int Cd in BoxSlot.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Cd", DataFormat = DataFormat.FixedSize)]
            public double Cd { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public uint Id { get; set; }
            /// <summary>
            /// Num is unsigned, while RNum below is a signed int. The two are encoded differently
            /// only for negative values, which Num cannot hold.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
            public uint Num { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"RNum", DataFormat = DataFormat.TwosComplement)]
            public int RNum { get; set; }
            /// <summary>
            /// Field 5 int, tag 0x28.
            /// </summary>
            [ProtoMember(5, IsRequired = true, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public int State { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"SigninInfo")]
    [System.Serializable]
    public class SigninInfo : IExtensible
    {
        /// <summary>
        /// A repeated int without packing: each element carries its own tag. For example, [1, 2, 3]
        /// goes out as 08 01 08 02 08 03, and a negative day costs eleven bytes. protobuf-net reads
        /// both packed and unpacked forms into the list.
        /// </summary>
        [ProtoMember(1, Name = @"CurDays", DataFormat = DataFormat.TwosComplement)]
        public List<int> CurDays { get; } = new List<int>();
        /// <summary>
        /// Fields 2, 3 and 4 are assigned in alphabetical order rather than day order. Only the
        /// numbers identify fields on the wire, so the declarations can be reordered freely, but
        /// renumbering breaks existing peers.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Day14Award", DataFormat = DataFormat.Default)]
        public bool Day14Award { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Day28Award", DataFormat = DataFormat.Default)]
        public bool Day28Award { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"Day7Award", DataFormat = DataFormat.Default)]
        public bool Day7Award { get; set; }
        /// <summary>
        /// Field 5 int, tag 0x28.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"FirstTime", DataFormat = DataFormat.TwosComplement)]
        public int FirstTime { get; set; }
        /// <summary>
        /// Field 6 int, tag 0x30.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"LeakNum", DataFormat = DataFormat.TwosComplement)]
        public int LeakNum { get; set; }
        /// <summary>
        /// Field 7 int, tag 0x38. Like the others it is written even when zero.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"SigninNum", DataFormat = DataFormat.TwosComplement)]
        public int SigninNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"UserPbeRight")]
    [System.Serializable]
    public class UserPbeRight : IExtensible
    {
        /// <summary>
        /// A single unsigned varint, so this message is never shorter than two bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Right", DataFormat = DataFormat.TwosComplement)]
        public uint Right { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// The element type shared by every Objs list in this file. All three members are required, so
    /// the smallest encoding is six bytes. For example, Id 1, Money 0, Num 2 gives 08 01 10 00 18
    /// 02, which inside RetOpenBox becomes 0A 06 08 01 10 00 18 02.
    /// </summary>
    [ProtoContract(Name = @"ObjNode")]
    [System.Serializable]
    public class ObjNode : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public uint Id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Money", DataFormat = DataFormat.TwosComplement)]
        public uint Money { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Num", DataFormat = DataFormat.TwosComplement)]
        public uint Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"VipInfo")]
    [System.Serializable]
    public class VipInfo : IExtensible
    {
        /// <summary>
        /// Field 1 string, tag 0x0A, written even when "".
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// Icon is unsigned here, whereas RecalledUser and TBoxUser carry their Icon as a signed
        /// int. Both encode the same for non-negative values.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        /// <summary>
        /// Field 4 float, tag 0x25, four bytes.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"VipBoxCd", DataFormat = DataFormat.FixedSize)]
        public float VipBoxCd { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"VipExp", DataFormat = DataFormat.TwosComplement)]
        public uint VipExp { get; set; }
        /// <summary>
        /// A signed int, unlike the other Vip numbers. A negative VipId costs ten value bytes,
        /// which a uint could not carry at all.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"VipId", DataFormat = DataFormat.TwosComplement)]
        public int VipId { get; set; }
        [ProtoMember(8, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        /// <summary>
        /// Field 9 double, tag 0x49, eight bytes. It keeps far more digits than the float VipBoxCd
        /// above.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"VipTime", DataFormat = DataFormat.FixedSize)]
        public double VipTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"WeekLoveInfo")]
    [System.Serializable]
    public class WeekLoveInfo : IExtensible
    {
        /// <summary>
        /// Its one required int means even a zero LoveNum is sent as 08 00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"LoveNum", DataFormat = DataFormat.TwosComplement)]
        public int LoveNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
