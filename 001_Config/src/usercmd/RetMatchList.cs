/*
 * Defines a match result list in which RetMatchList carries repeated tag 1, made of nested
 * MatchData records. Each record holds eight required numeric and text members plus two optional
 * strings. protobuf-net writes the required members on every entry and omits the optional strings
 * when they are empty. Each class keeps undeclared tags in its own extension object, so both
 * levels round-trip data the contract does not name.
 */
#pragma warning disable CS1591, CS0612

namespace usercmd
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "RetMatchList")]
    public class RetMatchList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Created once and never replaced. protobuf-net appends each decoded MatchData in wire
        /// order, so a message with no entries reads as an empty list rather than null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MatchData> _Datas = new System.Collections.Generic.List<MatchData>();

        [global::ProtoBuf.ProtoMember(1, Name = "Datas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MatchData> Datas
        {
            get { return _Datas; }
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "MatchData")]
        public class MatchData : global::ProtoBuf.IExtensible
        {
            private uint _Icon;
            /// <summary>
            /// NickName has no initializer, so a freshly constructed MatchData holds null here
            /// until it is set or read. This differs from the two optional strings below, which
            /// start empty.
            /// </summary>
            private string _NickName;
            private uint _Time;
            private uint _Rank;
            private uint _EatNum;
            /// <summary>
            /// Weight is the only 64-bit number in the entry. As a varint it takes one byte for
            /// values up to 127 and at most ten bytes.
            /// </summary>
            private ulong _Weight;
            private uint _LiveTime;
            private uint _Money;
            /// <summary>
            /// Both optional strings start empty to match DefaultValue(""). An absent field
            /// therefore reads as empty, and an empty value is left off the wire.
            /// </summary>
            private string _PassIcon = string.Empty;
            private string _OnlyStr = string.Empty;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "Icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Icon
            {
                get { return _Icon; }
                set { _Icon = value; }
            }

            /// <summary>
            /// Strings go out length-prefixed, so a five-character ASCII nickname costs one key
            /// byte (0x12), one length byte and five data bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "NickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string NickName
            {
                get { return _NickName; }
                set { _NickName = value; }
            }

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Time
            {
                get { return _Time; }
                set { _Time = value; }
            }

            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Rank
            {
                get { return _Rank; }
                set { _Rank = value; }
            }

            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = "EatNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint EatNum
            {
                get { return _EatNum; }
                set { _EatNum = value; }
            }

            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = "Weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public ulong Weight
            {
                get { return _Weight; }
                set { _Weight = value; }
            }

            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = "LiveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint LiveTime
            {
                get { return _LiveTime; }
                set { _LiveTime = value; }
            }

            [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = "Money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint Money
            {
                get { return _Money; }
                set { _Money = value; }
            }

            [global::System.ComponentModel.DefaultValue("")]
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string PassIcon
            {
                get { return _PassIcon; }
                set { _PassIcon = value; }
            }

            [global::System.ComponentModel.DefaultValue("")]
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "OnlyStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string OnlyStr
            {
                get { return _OnlyStr; }
                set { _OnlyStr = value; }
            }
            /// <summary>
            /// Holds tags this contract does not declare. It is created only when protobuf-net asks
            /// with createIfMissing, and its contents are written back on serialization.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
