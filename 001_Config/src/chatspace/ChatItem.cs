using System;

namespace chatspace
{
    // One chat message as the chat screens and the local record keep it.
    [Serializable]
    public class ChatItem
    {
        public ulong ChatID;
        public ulong RecordID;
        public ulong UserId;
        // The contact the message belongs to: a room id, or the other user's id.
        public string ReceiverID;
        public string Text;
        public uint Time;
        public uint TypeId;
        // The system message kind read from the "[sys=n]" prefix (ChatItemType); 0 for a plain one.
        public int SystemType;
        public bool isGroup;
        public bool isSystem;
        public bool isSuccess;
        public bool isListen;
    }
}
