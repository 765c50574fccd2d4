/*
 * Holds the protobuf reply that carries the money received from a conversion; the extension object
 * keeps any fields this contract does not declare.
 */
namespace usercmd
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="RetChangeIntoMoney")]
    public class RetChangeIntoMoney : IExtensible
    {
        private uint _Money;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Field 1 is required, so deserializing a reply without it fails; it is written as a plain
        /// varint.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="Money", DataFormat=DataFormat.TwosComplement)]
        public uint Money
        {
            get
            {
                return this._Money;
            }
            set
            {
                this._Money = value;
            }
        }
    }
}
