// Messages of the chat service.
using System.Collections.Generic;
using ProtoBuf;
#pragma warning disable CS1591, CS0612, IDE1006
namespace usercmd
{
    /// <summary>
    /// Two required bools, carried in RetChatSyn as its optional PersonalSet; each is written even
    /// when false, e.g. FriendTalk false as 08 00. [Serializable] lets the .NET serializers handle
    /// the class besides protobuf-net.
    /// </summary>
    [ProtoContract(Name = @"MsgChatPersonalSet")]
    [System.Serializable]
    public class MsgChatPersonalSet : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"FriendTalk", DataFormat = DataFormat.Default)]
        public bool FriendTalk { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"QuickTalk", DataFormat = DataFormat.Default)]
        public bool QuickTalk { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// One per-room settings entry inside RetChatSyn.Sets: two flags, the room id as a string, and
    /// a user id.
    /// </summary>
    [ProtoContract(Name = @"MsgChatSynSet")]
    [System.Serializable]
    public class MsgChatSynSet : IExtensible
    {
        /// <summary>
        /// Disturb and Top are required, so each room entry always carries both flags.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"Disturb", DataFormat = DataFormat.Default)]
        public bool Disturb { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"Top", DataFormat = DataFormat.Default)]
        public bool Top { get; set; }
        /// <summary>
        /// Declared int, where most user ids in this file are ulong; both are read and written as
        /// varints.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
        public int UserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Holds RoomId and UserId at the top level, and its messages as a repeated nested Talk list.
    /// </summary>
    [ProtoContract(Name = @"MsgChatTalk")]
    [System.Serializable]
    public class MsgChatTalk : IExtensible
    {
        /// <summary>
        /// Defaults to an empty string; being required, it is written even then.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        /// <summary>
        /// Each Talk is written as its own length-prefixed entry starting with key byte 12 (tag 2,
        /// length-delimited), and reading appends the entries in the order received.
        /// </summary>
        [ProtoMember(2, Name = @"Talks", DataFormat = DataFormat.Default)]
        public List<MsgChatTalk.Talk> Talks { get; } = new List<MsgChatTalk.Talk>();
        /// <summary>
        /// This top-level UserId is separate from each Talk's own UserId.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
        public ulong UserId { get; set; }
        /// <summary>
        /// Its four fields share names and types with RetChatTalk's, but sit at tags 1 to 4 rather
        /// than 2 to 5, so the two do not decode as each other.
        /// </summary>
        [ProtoContract(Name = @"Talk")]
        [System.Serializable]
        public class Talk : IExtensible
        {
            /// <summary>
            /// A TalkId of 300 is written as 08 AC 02: key byte for tag 1, then the two-byte
            /// varint.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"TalkId", DataFormat = DataFormat.TwosComplement)]
            public ulong TalkId { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
            public string Text { get; set; } = "";
            /// <summary>
            /// A uint as in ChatItem.Time, so it can be copied across without a cast.
            /// </summary>
            [ProtoMember(3, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
            public uint Time { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
            public ulong UserId { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Has the same seven fields, tags and formats as RetChatCreate.UserDetail, so either decodes
    /// the other's bytes.
    /// </summary>
    [ProtoContract(Name = @"MsgChatUser")]
    [System.Serializable]
    public class MsgChatUser : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        /// <summary>
        /// Icon, Sex, VipCard and VipLevel are unsigned varints, one byte each when under 128.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        /// <summary>
        /// A ulong, the same type as ChatItem.UserId.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        /// <summary>
        /// PassIcon is a string while Icon is a number; both are required, so an empty string and a
        /// zero are still sent.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        [ProtoMember(5, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public uint Sex { get; set; }
        [ProtoMember(6, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
        public uint VipCard { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint VipLevel { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Two required strings; an empty RoomId is sent as 0A 00 rather than left out.
    /// </summary>
    [ProtoContract(Name = @"ReqChatChangeName")]
    [System.Serializable]
    public class ReqChatChangeName : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RetChatCreate and RetChatGetRoom carry Name and OnlyStr at the same tags 2 and 3 as here;
    /// Type sits at tag 6 in RetChatCreate and tag 7 in RetChatGetRoom.
    /// </summary>
    [ProtoContract(Name = @"ReqChatCreate")]
    [System.Serializable]
    public class ReqChatCreate : IExtensible
    {
        /// <summary>
        /// A uint, the same type as ChatItem.Time.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"LastTime", DataFormat = DataFormat.TwosComplement)]
        public uint LastTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        /// <summary>
        /// Required, so an empty OnlyStr is still written as a zero-length field.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"OnlyStr", DataFormat = DataFormat.Default)]
        public string OnlyStr { get; set; } = "";
        /// <summary>
        /// A signed int here and in both room replies; a negative code costs ten bytes.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        /// <summary>
        /// Not packed: each id is written as its own tag-5 varint, so ids 1 and 2 encode as 28 01
        /// 28 02, and an empty list writes nothing.
        /// </summary>
        [ProtoMember(5, Name = @"UserList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> UserList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// A single required room id; RetChatDelete has the same layout, so the bytes of one decode as
    /// the other.
    /// </summary>
    [ProtoContract(Name = @"ReqChatDelete")]
    [System.Serializable]
    public class ReqChatDelete : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// A single ulong at tag 1; ReqChatFriend has the same layout.
    /// </summary>
    [ProtoContract(Name = @"ReqChatFansClose")]
    [System.Serializable]
    public class ReqChatFansClose : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ToUserId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToUserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"ReqChatFriend")]
    [System.Serializable]
    public class ReqChatFriend : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ToUserId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToUserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RoomId is a string, the same type as ChatItem.ReceiverID, which ChatData.UpdateContent
    /// passes to ChatModule.ToReqChatGetRoom for an unknown room.
    /// </summary>
    [ProtoContract(Name = @"ReqChatGetRoom")]
    [System.Serializable]
    public class ReqChatGetRoom : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// A room id plus user ids, each id written under its own tag 2 as in ReqChatCreate's list.
    /// </summary>
    [ProtoContract(Name = @"ReqChatJoin")]
    [System.Serializable]
    public class ReqChatJoin : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(2, Name = @"UserList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> UserList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Same layout as ReqChatJoin except that the list is named UserIdList; names do not reach the
    /// wire, so the two encode alike.
    /// </summary>
    [ProtoContract(Name = @"ReqChatKick")]
    [System.Serializable]
    public class ReqChatKick : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(2, Name = @"UserIdList", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> UserIdList { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// One required room id, the same layout as ReqChatGetRoom, ReqChatDelete, RetChatClose and
    /// RetChatDelete.
    /// </summary>
    [ProtoContract(Name = @"ReqChatLeave")]
    [System.Serializable]
    public class ReqChatLeave : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// A bool and an int code; RetChatPersonalSet carries no fields at all.
    /// </summary>
    [ProtoContract(Name = @"ReqChatPersonalSet")]
    [System.Serializable]
    public class ReqChatPersonalSet : IExtensible
    {
        /// <summary>
        /// IsOpen at tag 1 and Type at tag 2 are the same tags and formats as RetChatSet, so the
        /// bytes decode either way.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"IsOpen", DataFormat = DataFormat.Default)]
        public bool IsOpen { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ReqChatPower and ReqChatPrivate both carry ToUserId and TypeId, but at different tags (1-2
    /// against 2-3), so they do not decode as each other.
    /// </summary>
    [ProtoContract(Name = @"ReqChatPower")]
    [System.Serializable]
    public class ReqChatPower : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ToUserId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToUserId { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"TypeId", DataFormat = DataFormat.TwosComplement)]
        public uint TypeId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// TypeId is a uint like ChatItem.TypeId.
    /// </summary>
    [ProtoContract(Name = @"ReqChatPrivate")]
    [System.Serializable]
    public class ReqChatPrivate : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
        public string Text { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"ToUserId", DataFormat = DataFormat.TwosComplement)]
        public ulong ToUserId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"TypeId", DataFormat = DataFormat.TwosComplement)]
        public uint TypeId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Carries both a numeric Id and a string RoomId, together with IsOpen and Type. All four are
    /// required, so an Id of 0 or an empty RoomId is still sent.
    /// </summary>
    [ProtoContract(Name = @"ReqChatSet")]
    [System.Serializable]
    public class ReqChatSet : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"IsOpen", DataFormat = DataFormat.Default)]
        public bool IsOpen { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// No fields: an empty message encodes to zero bytes, and any unknown fields it receives go to
    /// extensionObject.
    /// </summary>
    [ProtoContract(Name = @"ReqChatSyn")]
    [System.Serializable]
    public class ReqChatSyn : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// RoomId and Text; RetChatTalk has the same two fields, at tags 1 and 3, alongside TalkId,
    /// Time and UserId.
    /// </summary>
    [ProtoContract(Name = @"ReqChatTalk")]
    [System.Serializable]
    public class ReqChatTalk : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
        public string Text { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetChatClose")]
    [System.Serializable]
    public class RetChatClose : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Tags 1 to 5 match RetChatGetRoom. There, Succ takes tag 6 and Type and UserList move to 7
    /// and 8, so the two differ from tag 6 on.
    /// </summary>
    [ProtoContract(Name = @"RetChatCreate")]
    [System.Serializable]
    public class RetChatCreate : IExtensible
    {
        /// <summary>
        /// An unsigned varint, also at tag 1 in RetChatGetRoom.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public uint EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"OnlyStr", DataFormat = DataFormat.Default)]
        public string OnlyStr { get; set; } = "";
        /// <summary>
        /// A ulong, the type user ids have in most other messages here.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"Owner", DataFormat = DataFormat.TwosComplement)]
        public ulong Owner { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(6, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        /// <summary>
        /// Each user is a length-prefixed nested message under tag 7, read into this list in order.
        /// </summary>
        [ProtoMember(7, Name = @"UserList", DataFormat = DataFormat.Default)]
        public List<RetChatCreate.UserDetail> UserList { get; } = new List<RetChatCreate.UserDetail>();
        [ProtoContract(Name = @"UserDetail")]
        [System.Serializable]
        public class UserDetail : IExtensible
        {
            [ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(2, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(3, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(4, IsRequired = true, Name = @"PassIcon", DataFormat = DataFormat.Default)]
            public string PassIcon { get; set; } = "";
            [ProtoMember(5, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(6, IsRequired = true, Name = @"VipCard", DataFormat = DataFormat.TwosComplement)]
            public uint VipCard { get; set; }
            [ProtoMember(7, IsRequired = true, Name = @"VipLevel", DataFormat = DataFormat.TwosComplement)]
            public uint VipLevel { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
              => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    [ProtoContract(Name = @"RetChatDelete")]
    [System.Serializable]
    public class RetChatDelete : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// A single unsigned code; RetErrorMsg also carries a uint RetCode, at tag 3.
    /// </summary>
    [ProtoContract(Name = @"RetChatError")]
    [System.Serializable]
    public class RetChatError : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// ToUserId is an int here and a ulong in ReqChatFansClose; both use the varint format at tag
    /// 1.
    /// </summary>
    [ProtoContract(Name = @"RetChatFansClose")]
    [System.Serializable]
    public class RetChatFansClose : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ToUserId", DataFormat = DataFormat.TwosComplement)]
        public int ToUserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// The longest of the room replies: eight fields, with UserList last at tag 8.
    /// </summary>
    [ProtoContract(Name = @"RetChatGetRoom")]
    [System.Serializable]
    public class RetChatGetRoom : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public uint EndTime { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"OnlyStr", DataFormat = DataFormat.Default)]
        public string OnlyStr { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"Owner", DataFormat = DataFormat.TwosComplement)]
        public ulong Owner { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        /// <summary>
        /// A required bool, so false is written rather than left out.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"Succ", DataFormat = DataFormat.Default)]
        public bool Succ { get; set; }
        [ProtoMember(7, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        /// <summary>
        /// Each MsgChatUser is its own length-prefixed entry under tag 8.
        /// </summary>
        [ProtoMember(8, Name = @"UserList", DataFormat = DataFormat.Default)]
        public List<MsgChatUser> UserList { get; } = new List<MsgChatUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// An empty contract: it decodes from zero bytes.
    /// </summary>
    [ProtoContract(Name = @"RetChatPersonalSet")]
    [System.Serializable]
    public class RetChatPersonalSet : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Its types line up with ChatItem: ulong ids, string text, uint time and uint type.
    /// </summary>
    [ProtoContract(Name = @"RetChatPrivate")]
    [System.Serializable]
    public class RetChatPrivate : IExtensible
    {
        /// <summary>
        /// A ulong varint, like the TalkId in MsgChatTalk.Talk and RetChatTalk.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"TalkId", DataFormat = DataFormat.TwosComplement)]
        public ulong TalkId { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
        public string Text { get; set; } = "";
        [ProtoMember(3, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
        public uint Time { get; set; }
        [ProtoMember(4, IsRequired = true, Name = @"TypeId", DataFormat = DataFormat.TwosComplement)]
        public uint TypeId { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
        public ulong UserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// IsOpen and Type are the same pair of values that ChatData.SetChatContact takes.
    /// </summary>
    [ProtoContract(Name = @"RetChatSet")]
    [System.Serializable]
    public class RetChatSet : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"IsOpen", DataFormat = DataFormat.Default)]
        public bool IsOpen { get; set; }
        [ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// Every list is get-only and starts empty, so a reply without rooms, settings or talks leaves
    /// them empty rather than null.
    /// </summary>
    [ProtoContract(Name = @"RetChatSyn")]
    [System.Serializable]
    public class RetChatSyn : IExtensible
    {
        /// <summary>
        /// Optional: null after a read when it was not sent.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"PersonalSet", DataFormat = DataFormat.Default)]
        public MsgChatPersonalSet PersonalSet { get; set; }
        /// <summary>
        /// Room ids as ulong, the element type ChatData.ContentSyn takes; ContentSyn drops room
        /// contacts whose numeric ContactID is not in its list.
        /// </summary>
        [ProtoMember(2, Name = @"Rooms", DataFormat = DataFormat.TwosComplement)]
        public List<ulong> Rooms { get; } = new List<ulong>();
        /// <summary>
        /// Per-room settings; their RoomId is a string while Rooms above holds numbers.
        /// </summary>
        [ProtoMember(3, Name = @"Sets", DataFormat = DataFormat.Default)]
        public List<MsgChatSynSet> Sets { get; } = new List<MsgChatSynSet>();
        /// <summary>
        /// Each MsgChatTalk brings its own nested Talks list.
        /// </summary>
        [ProtoMember(4, Name = @"Talks", DataFormat = DataFormat.Default)]
        public List<MsgChatTalk> Talks { get; } = new List<MsgChatTalk>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    /// <summary>
    /// All five fields are required, so a room message with empty Text still carries the field.
    /// </summary>
    [ProtoContract(Name = @"RetChatTalk")]
    [System.Serializable]
    public class RetChatTalk : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"RoomId", DataFormat = DataFormat.Default)]
        public string RoomId { get; set; } = "";
        [ProtoMember(2, IsRequired = true, Name = @"TalkId", DataFormat = DataFormat.TwosComplement)]
        public ulong TalkId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = @"Text", DataFormat = DataFormat.Default)]
        public string Text { get; set; } = "";
        [ProtoMember(4, IsRequired = true, Name = @"Time", DataFormat = DataFormat.TwosComplement)]
        public uint Time { get; set; }
        [ProtoMember(5, IsRequired = true, Name = @"UserId", DataFormat = DataFormat.TwosComplement)]
        public ulong UserId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
