/*
 * Defines a protobuf-net message with three fields: a required flag NeedConn at tag 1 and optional
 * unsigned Model and ETime at tags 2 and 3, encoded as plain varints.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace usercmd
{

    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"RetCheckConnect")]
    public class RetCheckConnect : global::ProtoBuf.IExtensible
    {
        public RetCheckConnect() { }

        private bool _NeedConn;
        /// <summary>
        /// Because it is required, NeedConn is written on every serialization, even when false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"NeedConn", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool NeedConn { get => _NeedConn; set => _NeedConn = value; }

        private uint _Model = default;
        /// <summary>
        /// With a zero default and IsRequired false, a zero Model is omitted when written and an
        /// absent one reads back as zero; ETime follows the same rule.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Model", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Model { get => _Model; set => _Model = value; }

        private uint _ETime = default;
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ETime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ETime { get => _ETime; set => _ETime = value; }
        /// <summary>
        /// Holds fields that have no matching member, created only when protobuf-net asks with
        /// createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
