/*
 * Declares protobuf-net message contracts in the usercmd namespace as plain data holders, and
 * turns off the documentation, obsolete-use, CLS-attribute and naming warnings that their member
 * names would otherwise raise throughout. The ProtoMember numbers fix the wire layout, not the
 * property names or the C# declaration order, so renumbering a member breaks compatibility with
 * whatever peer reads these bytes. No class holds shared state or calls another; the only links
 * are nesting, where KeyVal, Reward, GiftMushroom and MsgRedDetail travel as list elements inside
 * an outer message. Every list property starts empty and is filled by appending. Every class keeps
 * unknown fields in its own extension object, so a decode followed by an encode does not drop
 * them.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace usercmd
{

    /// <summary>
    /// Carries one required flag. Because IsRequired is true, field 1 is written even when Succ is
    /// false, so false goes out as the two bytes 08 00 and true as 08 01, never as an empty
    /// message.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetChatPower")]
    [global::System.Serializable]
    public class RetChatPower : global::ProtoBuf.IExtensible
    {
        private bool _Succ;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Succ", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Succ
        {
          get { return _Succ; }
          set { _Succ = value; }
        }
        /// <summary>
        /// Holds field numbers this contract does not declare. Extensible.GetExtensionObject
        /// creates it lazily, and only when createIfMissing is true, so a message with no unknown
        /// fields keeps this null. When unknown data is present, re-serializing passes it through
        /// unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation, so the extension object is reachable only
        /// through an IExtensible reference and not as a public member of the class.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Has five required members numbered 1 to 5 in declaration order. All five are written on
    /// every send, so a zero Nums or Total still costs a key byte plus a one-byte value.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqChatRedSend")]
    [global::System.Serializable]
    public class ReqChatRedSend : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts null, like every string here without an initializer, until it is assigned. On the
        /// wire a string is its key byte, a varint byte length, then UTF-8 bytes, so RoomId "abc"
        /// becomes 0A 03 61 62 63.
        /// </summary>
        private string _RoomId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RoomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string RoomId
        {
          get { return _RoomId; }
          set { _RoomId = value; }
        }
        private uint _TypeId;
        /// <summary>
        /// TwosComplement on a uint is a plain base-128 varint, so values under 128 take one byte.
        /// After the key byte 0x10 for field 2, the value 300 becomes AC 02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"TypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint TypeId
        {
          get { return _TypeId; }
          set { _TypeId = value; }
        }
        private uint _Nums;
        /// <summary>
        /// The key byte for field 3 is 0x18 (3 shifted left by 3, wire type 0). Any value up to
        /// uint.MaxValue fits in at most five varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Nums", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Nums
        {
          get { return _Nums; }
          set { _Nums = value; }
        }
        private uint _Total;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Total", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Total
        {
          get { return _Total; }
          set { _Total = value; }
        }
        private string _Text;
        /// <summary>
        /// Text is length-delimited like RoomId, so its wire size follows its UTF-8 byte count
        /// rather than its char count. A character outside ASCII takes two to four bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Text
        {
          get { return _Text; }
          set { _Text = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// In these contracts it appears only as the element type of RetChatRedSee.Receives, where each
    /// entry is written as its own nested length-delimited block.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MsgRedDetail")]
    [global::System.Serializable]
    public class MsgRedDetail : global::ProtoBuf.IExtensible
    {
        private ulong _UserId;
        /// <summary>
        /// A ulong written as a varint takes one to ten bytes. Ids at or above 2^63 need the full
        /// ten, and ids below 128 need one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong UserId
        {
          get { return _UserId; }
          set { _UserId = value; }
        }
        private uint _Loves;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Loves", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Loves
        {
          get { return _Loves; }
          set { _Loves = value; }
        }
        private uint _Time;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Time
        {
          get { return _Time; }
          set { _Time = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Has the same shape and field numbers as ReqChatRedSee but is a separate CLR type. Bytes that
    /// encode one decode cleanly as the other, so the bytes alone do not tell the two requests
    /// apart.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqChatRedReceive")]
    [global::System.Serializable]
    public class ReqChatRedReceive : global::ProtoBuf.IExtensible
    {
        private string _RoomId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RoomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string RoomId
        {
          get { return _RoomId; }
          set { _RoomId = value; }
        }
        /// <summary>
        /// TalkId is a ulong while RoomId is a string, and together they form the pair this request
        /// carries. TalkId sits at field 2 with key byte 0x10.
        /// </summary>
        private ulong _TalkId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"TalkId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong TalkId
        {
          get { return _TalkId; }
          set { _TalkId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Holds the same RoomId and TalkId pair as ReqChatRedReceive, at fields 1 and 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqChatRedSee")]
    [global::System.Serializable]
    public class ReqChatRedSee : global::ProtoBuf.IExtensible
    {
        private string _RoomId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RoomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string RoomId
        {
          get { return _RoomId; }
          set { _RoomId = value; }
        }
        private ulong _TalkId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"TalkId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong TalkId
        {
          get { return _TalkId; }
          set { _TalkId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Repeats RoomId and TalkId alongside Succ, so a reply can be matched to the ReqChatRedSee
    /// that named the same pair. They sit at fields 2 and 3 here, one higher than in the request,
    /// because Succ takes field 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetChatRedSee")]
    [global::System.Serializable]
    public class RetChatRedSee : global::ProtoBuf.IExtensible
    {
        private bool _Succ;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Succ", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Succ
        {
          get { return _Succ; }
          set { _Succ = value; }
        }
        private string _RoomId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"RoomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string RoomId
        {
          get { return _RoomId; }
          set { _RoomId = value; }
        }
        private ulong _TalkId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"TalkId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong TalkId
        {
          get { return _TalkId; }
          set { _TalkId = value; }
        }
        /// <summary>
        /// The list is readonly and created at construction, so Receives is never null. The
        /// property has no setter, so protobuf-net fills it by calling Add on this same list.
        /// Decoding into a fresh instance therefore yields exactly the received entries, while
        /// merging into an instance that already holds entries appends after them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::usercmd.MsgRedDetail> _Receives = new global::System.Collections.Generic.List<global::usercmd.MsgRedDetail>();
        /// <summary>
        /// Without IsRequired, an empty list writes nothing at all. A list of three entries writes
        /// three separate blocks, in list order, each starting with key byte 0x22 (field 4, wire
        /// type 2).
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"Receives", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::usercmd.MsgRedDetail> Receives
        {
          get { return _Receives; }
        }
  
        /// <summary>
        /// EndTime is field 5 even though it is declared after the list. The wire order follows
        /// field numbers, not the C# layout.
        /// </summary>
        private uint _EndTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint EndTime
        {
          get { return _EndTime; }
          set { _EndTime = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Pairs a numeric Cmd with an ordered list of string key/value entries. Because the pairs
    /// travel in a list rather than a dictionary, order is kept and a repeated Key stays as two
    /// separate entries instead of being merged.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqHttpArgData")]
    [global::System.Serializable]
    public class ReqHttpArgData : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Behaves like RetChatRedSee.Receives: never null, and filled by appending. When an
        /// instance is reused for another send, the earlier pairs are still in the list unless
        /// Clear is called first.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::usercmd.ReqHttpArgData.KeyVal> _Args = new global::System.Collections.Generic.List<global::usercmd.ReqHttpArgData.KeyVal>();
        [global::ProtoBuf.ProtoMember(1, Name=@"Args", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::usercmd.ReqHttpArgData.KeyVal> Args
        {
          get { return _Args; }
        }
  
        private uint _Cmd;
        /// <summary>
        /// Cmd is required, so Cmd 0 is still written, as 10 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Cmd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Cmd
        {
          get { return _Cmd; }
          set { _Cmd = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    
        /// <summary>
        /// Nested contract, referred to as ReqHttpArgData.KeyVal from outside. Both of its members
        /// are required strings that start null until set.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"KeyVal")]
        [global::System.Serializable]
        public class KeyVal : global::ProtoBuf.IExtensible
        {
            private string _Key;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Key", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Key
            {
              get { return _Key; }
              set { _Key = value; }
            }
            private string _Val;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Val", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Val
            {
              get { return _Val; }
              set { _Val = value; }
            }
            /// <summary>
            /// Each nested type has its own extension store, separate from the outer message's, so
            /// unknown fields found inside one pair stay with that pair.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
              => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
      
    }
  
    /// <summary>
    /// Mixes eight required members with three optional ones (fields 5, 6 and 11). The optional
    /// members are left off the wire whenever they equal their DefaultValue, so a receiver cannot
    /// tell an explicit zero or empty string from an absent field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ResGetOrder")]
    [global::System.Serializable]
    public class ResGetOrder : global::ProtoBuf.IExtensible
    {
        private string _Adapter;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Adapter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Adapter
        {
          get { return _Adapter; }
          set { _Adapter = value; }
        }
        private string _Channel_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Channel_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Channel_id
        {
          get { return _Channel_id; }
          set { _Channel_id = value; }
        }
        private uint _Amount;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Amount
        {
          get { return _Amount; }
          set { _Amount = value; }
        }
        private uint _Os_type;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Os_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Os_type
        {
          get { return _Os_type; }
          set { _Os_type = value; }
        }
        private uint _Product_id;
        /// <summary>
        /// With IsRequired false and DefaultValue 0, a Product_id of 0 is not written at all, while
        /// 7 is written as 28 07 (field 5 has key byte 0x28).
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Product_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Product_id
        {
          get { return _Product_id; }
          set { _Product_id = value; }
        }
        private uint _Product_name;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Product_name", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Product_name
        {
          get { return _Product_name; }
          set { _Product_name = value; }
        }
        private string _Device_type;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Device_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Device_type
        {
          get { return _Device_type; }
          set { _Device_type = value; }
        }
        private string _Device_udid;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Device_udid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Device_udid
        {
          get { return _Device_udid; }
          set { _Device_udid = value; }
        }
        /// <summary>
        /// Extra sits at field 9 here, while ReqGetOrder has its own Extra at field 2. The same
        /// member name does not mean the same field number across messages.
        /// </summary>
        private string _Extra;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"Extra", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Extra
        {
          get { return _Extra; }
          set { _Extra = value; }
        }
        private string _Os_version;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"Os_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Os_version
        {
          get { return _Os_version; }
          set { _Os_version = value; }
        }
        /// <summary>
        /// Initialised to string.Empty to match DefaultValue(""). A message without field 11
        /// therefore leaves this as an empty string rather than null, and an empty value is not
        /// written when sending.
        /// </summary>
        private string _Vendor_params = string.Empty;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Vendor_params", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Vendor_params
        {
          get { return _Vendor_params; }
          set { _Vendor_params = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Holds two required strings: OrderId at field 1 and Extra at field 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqGetOrder")]
    [global::System.Serializable]
    public class ReqGetOrder : global::ProtoBuf.IExtensible
    {
        private string _OrderId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"OrderId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string OrderId
        {
          get { return _OrderId; }
          set { _OrderId = value; }
        }
        private string _Extra;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Extra", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Extra
        {
          get { return _Extra; }
          set { _Extra = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// The member names are lower-case with underscores, and the Name values in the attributes
    /// match them. Only the numbers 1 to 3 reach the binary encoding; the names do not.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ResIOSPayResult")]
    [global::System.Serializable]
    public class ResIOSPayResult : global::ProtoBuf.IExtensible
    {
        private string _order_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"order_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string order_id
        {
          get { return _order_id; }
          set { _order_id = value; }
        }
        private string _receipt;
        /// <summary>
        /// The receipt string can be any length, and its varint length prefix grows by one byte for
        /// each 7 bits of size. A 200-byte receipt therefore gets the two-byte prefix C8 01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"receipt", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string receipt
        {
          get { return _receipt; }
          set { _receipt = value; }
        }
        private string _device_udid;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"device_udid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string device_udid
        {
          get { return _device_udid; }
          set { _device_udid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Code is a string here but a uint in RetGetResult. At field 1 the two use different wire
    /// types, so their key bytes differ: 0A here versus 08 there.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqIOSPayResult")]
    [global::System.Serializable]
    public class ReqIOSPayResult : global::ProtoBuf.IExtensible
    {
        private string _Code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Code
        {
          get { return _Code; }
          set { _Code = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Carries only an OrderId at field 1, in the same string field shape as the first member of
    /// ReqGetOrder.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ReqGetResult")]
    [global::System.Serializable]
    public class ReqGetResult : global::ProtoBuf.IExtensible
    {
        private string _OrderId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"OrderId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string OrderId
        {
          get { return _OrderId; }
          set { _OrderId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Code is required, so a zero Code is still written as 08 00. ProductId is a string at field
    /// 2, unlike the uint Product_id in ResGetOrder.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetGetResult")]
    [global::System.Serializable]
    public class RetGetResult : global::ProtoBuf.IExtensible
    {
        private uint _Code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Code
        {
          get { return _Code; }
          set { _Code = value; }
        }
        private string _ProductId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ProductId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ProductId
        {
          get { return _ProductId; }
          set { _ProductId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Holds only a list of nested Reward entries. With no rewards and no extension data, the
    /// message serializes to an empty byte array.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetRewardOpenCheck")]
    [global::System.Serializable]
    public class RetRewardOpenCheck : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::usercmd.RetRewardOpenCheck.Reward> _RewardList = new global::System.Collections.Generic.List<global::usercmd.RetRewardOpenCheck.Reward>();
        [global::ProtoBuf.ProtoMember(1, Name=@"RewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::usercmd.RetRewardOpenCheck.Reward> RewardList
        {
          get { return _RewardList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    
        /// <summary>
        /// This Reward is a different CLR type from RetRewardCheck.Reward despite the identical
        /// shape and contract name. Entries cannot be moved between the two lists without copying
        /// Type across into a new instance.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"Reward")]
        [global::System.Serializable]
        public class Reward : global::ProtoBuf.IExtensible
        {
            private string _Type;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Type
            {
              get { return _Type; }
              set { _Type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
              => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
      
    }
  
    /// <summary>
    /// Matches RetRewardOpenCheck field for field, so the two message bodies are byte-identical for
    /// the same entries.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetRewardCheck")]
    [global::System.Serializable]
    public class RetRewardCheck : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::usercmd.RetRewardCheck.Reward> _RewardList = new global::System.Collections.Generic.List<global::usercmd.RetRewardCheck.Reward>();
        [global::ProtoBuf.ProtoMember(1, Name=@"RewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::usercmd.RetRewardCheck.Reward> RewardList
        {
          get { return _RewardList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    
        [global::ProtoBuf.ProtoContract(Name=@"Reward")]
        [global::System.Serializable]
        public class Reward : global::ProtoBuf.IExtensible
        {
            private string _Type;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Type
            {
              get { return _Type; }
              set { _Type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
              => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
      
    }
  
    /// <summary>
    /// Only Err is required. The six other members are optional and are skipped whenever they equal
    /// their defaults, so a zero Err with nothing else set encodes to just 08 00.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetIntoFRoom")]
    [global::System.Serializable]
    public class RetIntoFRoom : global::ProtoBuf.IExtensible
    {
        private uint _Err;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Err", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Err
        {
          get { return _Err; }
          set { _Err = value; }
        }
        /// <summary>
        /// Starts as string.Empty to match DefaultValue(""), as Key does below. Reading Addr or Key
        /// on a message that omitted them gives an empty string rather than null.
        /// </summary>
        private string _Addr = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Addr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Addr
        {
          get { return _Addr; }
          set { _Addr = value; }
        }
        private string _Key = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Key
        {
          get { return _Key; }
          set { _Key = value; }
        }
        private ulong _UId;
        /// <summary>
        /// A UId of 0 is omitted on send and reads back as 0, so an explicit zero and an absent UId
        /// look the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"UId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong UId
        {
          get { return _UId; }
          set { _UId = value; }
        }
        private uint _Tips;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Tips", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Tips
        {
          get { return _Tips; }
          set { _Tips = value; }
        }
        private uint _RoomId;
        /// <summary>
        /// This RoomId is a uint varint, unlike the string RoomId in the chat messages. Values from
        /// one cannot be copied into the other without a conversion.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"RoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RoomId
        {
          get { return _RoomId; }
          set { _RoomId = value; }
        }
        private uint _Priv;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Priv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Priv
        {
          get { return _Priv; }
          set { _Priv = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Wraps a list of nested GiftMushroom entries. Each entry has six required fields, so every
    /// listed entry writes all six even when they are zero.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"RetGiftMushroom")]
    [global::System.Serializable]
    public class RetGiftMushroom : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::usercmd.RetGiftMushroom.GiftMushroom> _GiftList = new global::System.Collections.Generic.List<global::usercmd.RetGiftMushroom.GiftMushroom>();
        [global::ProtoBuf.ProtoMember(1, Name=@"GiftList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::usercmd.RetGiftMushroom.GiftMushroom> GiftList
        {
          get { return _GiftList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    
        [global::ProtoBuf.ProtoContract(Name=@"GiftMushroom")]
        [global::System.Serializable]
        public class GiftMushroom : global::ProtoBuf.IExtensible
        {
            private ulong _FromId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"FromId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public ulong FromId
            {
              get { return _FromId; }
              set { _FromId = value; }
            }
            private string _FromAcc;
            /// <summary>
            /// FromAcc is the only string in an entry, so it is the only part whose size varies
            /// with content. A null FromAcc stays null until assigned.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"FromAcc", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string FromAcc
            {
              get { return _FromAcc; }
              set { _FromAcc = value; }
            }
            private uint _GType;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"GType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint GType
            {
              get { return _GType; }
              set { _GType = value; }
            }
            private uint _Mushroom;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Mushroom", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Mushroom
            {
              get { return _Mushroom; }
              set { _Mushroom = value; }
            }
            /// <summary>
            /// OpenTime is a signed long encoded as TwosComplement rather than ZigZag. A negative
            /// value therefore always takes ten varint bytes: -1 becomes FF FF FF FF FF FF FF FF FF
            /// 01, while 1000 takes two bytes, E8 07.
            /// </summary>
            private long _OpenTime;
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"OpenTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long OpenTime
            {
              get { return _OpenTime; }
              set { _OpenTime = value; }
            }
            private ulong _Id;
            /// <summary>
            /// Id is field 6 (key byte 0x30). In this class the field numbers 1 to 6 follow the
            /// declaration order.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public ulong Id
            {
              get { return _Id; }
              set { _Id = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
              => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
      
    }
  
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
