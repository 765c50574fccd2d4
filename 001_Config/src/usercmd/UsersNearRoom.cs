/*
 * Carries the sender's longitude and latitude as required fields 1 and 2, with a list of RetRoom
 * entries as repeated field 3. Fields whose tags this contract does not declare are held in the
 * extension object, so they survive a read followed by a rewrite.
 */
#pragma warning disable CS1591, CS0612

namespace usercmd
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "UsersNearRoom")]
    public class UsersNearRoom : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// There is no setter and the field is readonly, so protobuf-net adds decoded RetRoom
        /// entries into this same list instance. The getter never returns null, and an empty list
        /// writes nothing for tag 3.
        /// </summary>
        private readonly global::System.Collections.Generic.List<RetRoom> _Rooms = new System.Collections.Generic.List<RetRoom>();

        private double _MyLongi;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "MyLongi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double MyLongi
        {
            get { return _MyLongi; }
            set { _MyLongi = value; }
        }
        private double _MyLati;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "MyLati", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double MyLati
        {
            get { return _MyLati; }
            set { _MyLati = value; }
        }
        [global::ProtoBuf.ProtoMember(3, Name = "Rooms", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<RetRoom> Rooms
        {
            get { return _Rooms; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
