/*
 * Holds one account's chat contacts in memory and in files, and tracks the contact open in the
 * chat window. LocalDataInit runs after login and reads each saved file into contactDic. OnReLogin
 * empties everything, so the next LocalDataInit reads the new account's folder. Each change goes
 * into contactDic, and then SortContacts rebuilds ChatContacList from it. Unique ids are "@" plus
 * a user id for a person, and a room id plus "@" for a room.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace chatspace
{
    // The chat contacts of the logged-in account and the one open in the chat window. Each
    // contact with its messages is kept in its own file under ChatLocalDataPath (ChatContact.Save).
    public class ChatData : Singleton<ChatData>
    {
        /// <summary>
        /// Static, so it keeps the last account's folder after OnReLogin until LocalDataInit sets
        /// it again.
        /// </summary>
        public static string ChatLocalDataPath;

        // Pinned contacts first, then the newest message first.
        public List<ChatContact> ChatContacList = new List<ChatContact>();
        /// <summary>
        /// The store that lookups read. ChatContacList is only a sorted copy of its values, rebuilt
        /// after each change.
        /// </summary>
        private readonly Dictionary<string, ChatContact> contactDic = new Dictionary<string, ChatContact>();

        /// <summary>
        /// May stay null while the three fields below are set, when SetCurContact opens a room that
        /// has no contact yet.
        /// </summary>
        public ChatContact CurChatContact;
        public ChatType curChatType = ChatType.None;
        public string curRoomID = string.Empty;
        public ulong curUserID;

        public bool isInit;
        public bool isLoadOk;

        // Loads the account's saved contacts once per login.
        public void LocalDataInit()
        {
            if (isInit)
            {
                return;
            }
            // One folder per account, ending in "/" so file names can be appended: an id of 42
            // gives PATH_DATA_Chat + "42/".
            ChatLocalDataPath = GameDefine.PATH_DATA_Chat + LocalDataManager.ID + "/";
            CommonUtil.CheckHaveDirectory(ChatLocalDataPath, true);
            foreach (string file in Directory.GetFiles(ChatLocalDataPath, "*.txt"))
            {
                try
                {
                    ChatContact contact = CommonUtil.FileStreamTo<ChatContact>(new FileStream(file, FileMode.Open, FileAccess.Read));
                    contact.Parse();
                    // Indexer assignment, so two files with the same UniqueID keep the later one
                    // instead of throwing.
                    contactDic[contact.UniqueID] = contact;
                }
                catch (Exception ex)
                {
                    // An unreadable file is logged and skipped, so the rest still load.
                    Debuger.Log("ChatData: cannot read " + file + ": " + ex.Message);
                }
            }
            SortContacts();
            isInit = true;
            isLoadOk = true;
        }

        /// <summary>
        /// Clears memory only; the files stay on disk for the next LocalDataInit.
        /// </summary>
        public void OnReLogin()
        {
            contactDic.Clear();
            ChatContacList.Clear();
            SetNullContact();
            isInit = false;
            isLoadOk = false;
        }

        // Makes sure the system contact ("@0") exists before a sync fills the contacts.
        public void CreatNewContact()
        {
            if (GetContact("@0") == null)
            {
                UpdateContact(new ChatContact(0, null));
            }
        }

        // Drops the group contacts of rooms the server no longer lists for the player.
        public void ContentSyn(List<ulong> rooms)
        {
            // Ids are gathered first because RemoveContent removes from ChatContacList, and
            // changing a list inside its own foreach throws.
            List<string> stale = new List<string>();
            foreach (ChatContact contact in ChatContacList)
            {
                ulong room;
                // A room contact "123@" with ContactID "123" is dropped when rooms lacks 123; a
                // ContactID that does not parse is kept.
                if (contact.UniqueID.EndsWith("@") && ulong.TryParse(contact.ContactID, out room) && !rooms.Contains(room))
                {
                    stale.Add(contact.UniqueID);
                }
            }
            foreach (string id in stale)
            {
                RemoveContent(id);
            }
        }

        public ChatContact GetContact(string uniqueID)
        {
            ChatContact contact;
            // A null id gives null here, since TryGetValue throws on a null key.
            return uniqueID != null && contactDic.TryGetValue(uniqueID, out contact) ? contact : null;
        }

        public bool IsCurContact(string uniqueID)
        {
            return CurChatContact != null && CurChatContact.UniqueID == uniqueID;
        }

        /// <summary>
        /// The unread count, pin and mute always come from the old copy, and its messages too when
        /// the new one has none. CurChatContact moves to the new object so the window does not keep
        /// the replaced one.
        /// </summary>
        public void UpdateContact(ChatContact contact)
        {
            ChatContact old = GetContact(contact.UniqueID);
            if (old != null)
            {
                contact.NotRead = old.NotRead;
                contact.IsZhiDing = old.IsZhiDing;
                contact.IsMianDaRao = old.IsMianDaRao;
                if (contact.ChatItems.Count == 0)
                {
                    contact.ChatItems = old.ChatItems;
                }
                if (CurChatContact == old)
                {
                    CurChatContact = contact;
                }
            }
            contact.Parse();
            contactDic[contact.UniqueID] = contact;
            contact.Save();
            SortContacts();
        }

        // Files a message under its contact (creating a one-to-one contact, or asking the server
        // for an unknown room first), then calls finish.
        public void UpdateContent(ChatItem chat, Action finish)
        {
            string uniqueID = ChatUtils.GetContactUniqueID(chat);
            ChatContact contact = GetContact(uniqueID);
            if (contact == null)
            {
                if (chat.isGroup)
                {
                    // The reply handler retries only if the room's contact exists by then;
                    // otherwise finish is never called.
                    ChatModule.Instance.ToReqChatGetRoom(chat.ReceiverID, () =>
                    {
                        if (GetContact(uniqueID) != null)
                        {
                            UpdateContent(chat, finish);
                        }
                    });
                    return;
                }
                // ulong.Parse throws FormatException on a non-numeric contact id.
                contact = new ChatContact(ulong.Parse(ChatUtils.GetContactID(chat)), null);
                UpdateContact(contact);
            }
            contact.UpdateChatItem(chat);
            SortContacts();
            if (finish != null)
            {
                finish();
            }
        }

        public void RemoveContent(string uniqueID)
        {
            ChatContact contact = GetContact(uniqueID);
            if (contact == null)
            {
                return;
            }
            contactDic.Remove(uniqueID);
            ChatContacList.Remove(contact);
            // For example "@42.txt" for user 42.
            string file = ChatLocalDataPath + uniqueID + ".txt";
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public void ClearContactChat(string uniqueID)
        {
            ChatContact contact = GetContact(uniqueID);
            if (contact != null)
            {
                contact.Clear();
            }
        }

        // The reply to a chat setting of the open contact: type 1 pins it, type 2 mutes it.
        public void SetChatContact(int type, bool isOpen)
        {
            if (CurChatContact == null)
            {
                return;
            }
            if (type == 1)
            {
                CurChatContact.SetZhiDing(isOpen);
            }
            else if (type == 2)
            {
                CurChatContact.SetMianDaRao(isOpen);
            }
            SortContacts();
        }

        // Opens a contact in the chat window: a room by its id, or a user by theirs (created when
        // new; finish then runs once both users' details are known).
        public void SetCurContact(ChatType type, string roomID, ulong userID, Action finish = null)
        {
            curChatType = type;
            curRoomID = roomID ?? string.Empty;
            curUserID = userID;
            // Room "77" gives "77@"; no room with user 42 gives "@42".
            string uniqueID = string.IsNullOrEmpty(roomID) ? "@" + userID : roomID + "@";
            ChatContact contact = GetContact(uniqueID);
            if (contact == null && string.IsNullOrEmpty(roomID))
            {
                contact = new ChatContact(userID, finish, type);
                UpdateContact(contact);
                // finish went to the new contact's constructor, so it is cleared to avoid a second
                // call below.
                finish = null;
            }
            CurChatContact = contact;
            // Opening a contact clears its unread count and saves it.
            if (contact != null && contact.NotRead > 0)
            {
                contact.NotRead = 0;
                contact.Save();
            }
            if (finish != null)
            {
                finish();
            }
        }

        public void SetNullContact()
        {
            CurChatContact = null;
            curChatType = ChatType.None;
            curRoomID = string.Empty;
            curUserID = 0;
        }

        // Opens the first contact when none is open.
        public void ResetCurContact()
        {
            if (CurChatContact != null || ChatContacList.Count == 0)
            {
                return;
            }
            ChatContact first = ChatContacList[0];
            // A person's ContactID is parsed into the user id; a room's is passed as the room id.
            if (first.UniqueID.StartsWith("@"))
            {
                SetCurContact(first.mType, string.Empty, ulong.Parse(first.ContactID));
            }
            else
            {
                SetCurContact(first.mType, first.ContactID, 0);
            }
        }

        private void SortContacts()
        {
            ChatContacList.Clear();
            ChatContacList.AddRange(contactDic.Values);
            // Pinned contacts come first, then LastTime descending: unpinned contacts at 100 and
            // 200 sort as 200, 100. List.Sort is not stable, so full ties may swap.
            ChatContacList.Sort((a, b) => a.IsZhiDing != b.IsZhiDing ? (a.IsZhiDing ? -1 : 1) : b.LastTime.CompareTo(a.LastTime));
        }
    }
}
