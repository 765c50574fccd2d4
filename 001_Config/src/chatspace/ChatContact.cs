using System;
using System.Collections.Generic;
using UnityEngine;

namespace chatspace
{
    [Serializable]
    public class ChatContact
    {
        /// <summary>
        /// 关联ID 明文
        /// </summary>
        public string ContactID;
        /// <summary>
        /// 联系人唯一ID
        /// </summary>
        public string UniqueID;
        /// <summary>
        /// 类型
        /// </summary>
        public ChatType mType;
        /// <summary>
        /// 未读消息
        /// </summary>
        public int NotRead;
        /// <summary>
        /// 置顶
        /// </summary>
        public bool IsZhiDing;
        /// <summary>
        /// 免打扰
        /// </summary>
        public bool IsMianDaRao;
        /// <summary>
        /// 备注名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 最新消息时间
        /// </summary>
        public uint LastTime;
        /// <summary>
        /// 临时会话持续时间
        /// </summary>
        public uint EndTime;
        /// <summary>
        /// 临时会话归属
        /// </summary>
        public string OnlyStr;
        /// <summary>
        /// 临时会话创建者
        /// </summary>
        public ulong Owner;
        /// <summary>
        /// 当前记录ID
        /// </summary>
        public UInt64 RecordID;
        /// <summary>
        /// 服务器返回 唯一值ID
        /// </summary>
        public UInt64 MsgID;
        /// <summary>
        /// 参与人员ID 仅用于临时会话
        /// </summary>
        public List<ulong> UserList = new List<ulong>();
        /// <summary>
        /// List 用于排序
        /// </summary>
        public List<ChatItem> ChatItems = new List<ChatItem>();

        [NonSerialized]
        private Dictionary<UInt64, ChatItem> ChatContentDic;
        [NonSerialized]
        private Dictionary<UInt64, ChatItem> PerChatContentDic;

        public ChatContact()
        {
        }

        public ChatContact(usercmd.RetChatCreate Info)
        {
            ContactID = Info.RoomId;
            mType = (ChatType)Info.Type;
            UniqueID = Info.RoomId + '@';
            Name = Info.Name;
            EndTime = Info.EndTime;
            OnlyStr = Info.OnlyStr;
            Owner = Info.Owner;
            LastTime = ChatUtils.GetTimeStamp();
            ChatContentDic = new Dictionary<ulong, ChatItem>();
            PerChatContentDic = new Dictionary<ulong, ChatItem>();
            foreach (var one in Info.UserList)
            {
                AddOneUser(DataConvert.UserDetailToChatUser(one));
            }
        }

        public ChatContact(usercmd.RetChatGetRoom Info)
        {
            ContactID = Info.RoomId;
            mType = (ChatType)Info.Type;
            UniqueID = Info.RoomId + '@';
            Name = Info.Name;
            EndTime = Info.EndTime;
            OnlyStr = Info.OnlyStr;
            Owner = Info.Owner;
            LastTime = ChatUtils.GetTimeStamp();
            ChatContentDic = new Dictionary<ulong, ChatItem>();
            PerChatContentDic = new Dictionary<ulong, ChatItem>();

            foreach (var one in Info.UserList)
            {
                AddOneUser(DataConvert.MsgChatUserToChatUser(one));
            }
        }

        /// <summary>
        /// 创建一个一对一的聊天
        /// </summary>
        public ChatContact(UInt64 touserid, System.Action finish, ChatType type = ChatType.None)
        {
            Debuger.Log("ChatContact:" + touserid);
            bool selfok = false;
            bool otherok = false;
            ContactID = touserid.ToString();
            if (touserid == 0)
            {
                mType = ChatType.System;
            }
            else if (type != ChatType.None)
            {
                mType = type;
            }
            else if (UINetData.Instance.CheckRelation(touserid) == 4)
            {
                mType = ChatType.Private;
            }
            else
            {
                mType = ChatType.Shortcut;
            }
            UniqueID = '@' + touserid.ToString();
            ChatContentDic = new Dictionary<ulong, ChatItem>();
            PerChatContentDic = new Dictionary<ulong, ChatItem>();
            AddOneUser(touserid);
            AddOneUser(LocalDataManager.ID);
            ChatUtils.GetChatUserInfo(touserid, delegate (ChatUser info)
            {
                otherok = true;
                if (touserid != 0)
                {
                    Singleton<ChatUserData>.Instance.UpdateUser(info);
                }
                Name = info.Account;
                if (selfok && otherok && finish != null)
                {
                    finish();
                }
            });
            ChatUtils.GetChatUserInfo(LocalDataManager.ID, delegate (ChatUser info)
            {
                selfok = true;
                Singleton<ChatUserData>.Instance.UpdateUser(info);
                if (selfok && otherok && finish != null)
                {
                    finish();
                }
            });
        }

        public void Parse()
        {
            ChatContentDic = new Dictionary<ulong, ChatItem>();
            PerChatContentDic = new Dictionary<ulong, ChatItem>();
            foreach (var one in ChatItems)
            {
                string text = one.Text;
                ulong ClientMsgID;
                ulong userid;
                ChatUtils.AnalyticalMsgIDByText(text, out userid, out ClientMsgID);
                ChatContentDic[one.ChatID] = one;
                if (ClientMsgID != 0 && (userid == LocalDataManager.ID) && !one.isSuccess)
                {
                    PerChatContentDic[ClientMsgID] = one;
                }
            }
        }

        /// <summary>
        /// 设置置顶状态
        /// </summary>
        public void SetZhiDing(bool isopen)
        {
            IsZhiDing = isopen;
            Save();
        }

        /// <summary>
        /// 设置免打扰
        /// </summary>
        public void SetMianDaRao(bool isopen)
        {
            IsMianDaRao = isopen;
            Save();
        }

        /// <summary>
        /// 检查关联状态
        /// </summary>
        public void CheckShortcut()
        {
            if (mType == ChatType.Shortcut || mType == ChatType.Fans)
            {
                if (UINetData.Instance.CheckRelation(ulong.Parse(ContactID)) == 4)
                {
                    mType = ChatType.Private;
                    Save();
                }
            }
        }

        /// <summary>
        /// 更新消息
        /// </summary>
        public void UpdateChatItem(ChatItem chat)
        {
            try
            {
                if (chat == null)
                {
                    return;
                }
                LastTime = chat.Time;
                string content = chat.Text;
                int chattype = ChatUtils.AnalyticalSysMsg(ref content);
                if (chattype == (int)ChatItemType.Leave)
                {
                    if (Owner == LocalDataManager.ID)
                    {
                        UpdateOneChat(chat);
                    }
                }
                else
                {
                    UpdateOneChat(chat);
                }

                chat.SystemType = chattype;
                switch ((ChatItemType)chattype)
                {
                    case ChatItemType.Rename:
                        {
                            Name = content;
                            ChatUser user = Singleton<ChatUserData>.Instance.GetUser(chat.UserId);
                            chat.Text = LanguageManager.GetLanguage(4487, ReplaceAccount(user), '"' + content + '"');
                        }
                        break;
                    case ChatItemType.Kick:
                        {
                            string[] kickArray = content.Split(';');
                            content = string.Empty;
                            for (int i = 0; i < kickArray.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(kickArray[i]))
                                {
                                    ChatUser user = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(kickArray[i]));
                                    if (user == null)
                                        continue;
                                    RemoveOneUser(user.Id);
                                    content += ReplaceAccount(user);
                                    if (i != kickArray.Length - 1)
                                        content += '、';
                                }
                            }
                            chat.Text = LanguageManager.GetLanguage(4488, content);
                        }
                        break;
                    case ChatItemType.GiveIn:
                        {
                            ChatUser user = Singleton<ChatUserData>.Instance.GetUser(chat.UserId);
                            chat.Text = LanguageManager.GetLanguage(4489, user.Account);
                            RemoveOneUser(chat.UserId);
                            Owner = ulong.Parse(content);
                        }
                        break;
                    case ChatItemType.AddUser:
                        {
                            string[] kickArray = content.Split(';');
                            content = string.Empty;
                            string parme;
                            for (int i = 0; i < kickArray.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(kickArray[i]))
                                {
                                    ChatUser user = new ChatUser(kickArray[i]);
                                    AddOneUser(user);
                                    parme = user.Account;
                                    content += parme;
                                    if (i != kickArray.Length - 1)
                                        content += '、';
                                }
                            }
                            ChatUser user2 = Singleton<ChatUserData>.Instance.GetUser(chat.UserId);
                            chat.Text = LanguageManager.GetLanguage(7812, ReplaceAccount(user2), content);
                        }
                        break;
                    case ChatItemType.MiniAdvertising:
                        {
                            chat.Text = LanguageManager.GetLanguage(content);
                            if (mType == ChatType.Shortcut || mType == ChatType.Fans)
                            {
                                mType = ChatType.Private;
                            }
                        }
                        break;
                    case ChatItemType.BecomeFriendBase:
                        {
                            chat.Text = content;
                        }
                        break;
                    case ChatItemType.BecomeFriendAdd:
                        {
                            string[] array = content.Split(';');
                            ChatUser user = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(array[0]));
                            ChatUser user2 = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(array[1]));
                            chat.Text = LanguageManager.GetLanguage(4877, ReplaceAccount(user2), ReplaceAccount(user));
                        }
                        break;
                    case ChatItemType.AddNewView:
                        {
                            string[] kickArray = content.Split(';');
                            content = string.Empty;
                            string parme;
                            for (int i = 0; i < kickArray.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(kickArray[i]))
                                {
                                    ChatUser user = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(kickArray[i]));
                                    if (user == null)
                                        continue;
                                    parme = user.Account;
                                    content += parme;
                                    if (i != kickArray.Length - 1)
                                        content += '、';
                                }
                            }
                            chat.Text = LanguageManager.GetLanguage(4918, content);
                        }
                        break;
                    case ChatItemType.NewView:
                        { //增加了角色观察
                            string[] kickArray = content.Split(';');
                            content = string.Empty;
                            string parme;
                            for (int i = 0; i < kickArray.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(kickArray[i]))
                                {
                                    ChatUser user = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(kickArray[i]));
                                    if (user == null)
                                        continue;
                                    parme = user.Account;
                                    content += parme;
                                    if (i != kickArray.Length - 1)
                                        content += '、';
                                }
                            }
                            chat.Text = LanguageManager.GetLanguage(7812, LanguageManager.GetLanguage(7813), content);
                        }
                        break;
                    case ChatItemType.ViewGrade:
                        { //角色观察升级
                            string[] kickArray = content.Split(';');
                            content = string.Empty;
                            string parme;
                            for (int i = 0; i < kickArray.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(kickArray[i]))
                                {
                                    ChatUser user = Singleton<ChatUserData>.Instance.GetUser(ulong.Parse(kickArray[i]));
                                    if (user == null || user.Id == LocalDataManager.ID)
                                        continue;
                                    parme = user.Account;
                                    content += parme;
                                    if (i != kickArray.Length - 1)
                                        content += '、';
                                }
                            }
                            ChatUser user2 = Singleton<ChatUserData>.Instance.GetUser(chat.UserId);
                            chat.Text = LanguageManager.GetLanguage(7870, LanguageManager.GetLanguage(user2),  content);
                        }
                        break;
                    case ChatItemType.Cake:
                    case ChatItemType.SendJYLG:
                        { //系统发放蛋糕奖励
                            chat.Text = LanguageManager.GetLanguage(content);
                        }
                        break;
                    default:
                        {
                            chat.Text = LanguageManager.GetLanguage(content);
                        }
                        break;
                }
                if (ChatItems.Count >= 100)
                {
                    RemoveChatItem(ChatItems[0], false);
                }
                switch (mType)
                {
                    case ChatType.TempRoom:
                    case ChatType.TempTeam:
                        {

                        }
                        break;
                    default:
                        {
                            if (!Singleton<ChatData>.Instance.IsCurContact(UniqueID))
                            {
                                if (chattype == (int)ChatItemType.Leave)
                                {
                                    if (Owner == LocalDataManager.ID)
                                    {
                                        NotRead++;
                                    }
                                }
                                else
                                {
                                    NotRead++;
                                }

                            }
                            if (UserList.Contains(LocalDataManager.ID))
                            {
                                Save();
                            }
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Debuger.Log("<color=red>UpdateChatItem Err:</color>" + ex.Message);
            }
        }

        private string ReplaceAccount(ChatUser user)
        {
            return user.Id == LocalDataManager.ID ? LanguageManager.GetLanguage(7813) : user.Account;
        }

        #region 操作list


        private void UpdateOneChat(ChatItem chat)
        {
            string content = chat.Text;
            ulong ClientMsgID;
            ulong userid;
            ChatUtils.AnalyticalMsgIDByText(content, out userid, out ClientMsgID);
            if (userid == LocalDataManager.ID)
            {
                if (!chat.isSuccess)       //是进行中
                {
                    if (!PerChatContentDic.ContainsKey(ClientMsgID))
                    {
                        MsgID++;
                        RecordID++;
                        chat.Time = QQMath.ConvertDateTimeInt(UINetData.SeverTime);
                        ChatItems.Add(chat);
                        PerChatContentDic[ClientMsgID] = chat;
                    }
                    else
                    {
                        PerChatContentDic[ClientMsgID].Text = chat.Text;
                    }
                }
                else                      //是完成
                {
                    if (!PerChatContentDic.ContainsKey(ClientMsgID))
                    {
                        RecordID++;
                        ChatItems.Add(chat);
                    }
                    else
                    {
                        ChatUtils.ChatValueClone(PerChatContentDic[ClientMsgID], chat);
                        PerChatContentDic.Remove(ClientMsgID);
                    }
                    ChatContentDic[chat.ChatID] = chat;
                }
            }
            else
            {
                RecordID++;
                ChatItems.Add(chat);
                ChatContentDic[chat.ChatID] = chat;
            }
            chat.RecordID = RecordID;
        }

        /// <summary>
        /// 排序List时间
        /// </summary>
        public void SortChatItems()
        {
            ChatItems.Sort(TimeCompare);
        }

        private int TimeCompare(ChatItem a, ChatItem b)
        {
            return (int)(a.Time - b.Time);
        }

        public int GetChatIndex(UInt64 RecordID)
        {
            int n = ChatItems.Count;
            for (int i = 0; i < n; i++)
            {
                if (ChatItems[i].RecordID == RecordID)
                {
                    return i;
                }
            }
            return n;
        }

        public int GetChatIndex(ChatItem Info)
        {
            return ChatItems.IndexOf(Info);
        }

        public bool NeedShowTime(ChatItem Info)
        {
            if (ChatItems.Count == 0)
            {
                return false;
            }
            int index = GetChatIndex(Info);
            int span;
            if (index == -1)
            {
                span = (int)(Info.Time - ChatItems[ChatItems.Count - 1].Time);
                return span > 120;
            }
            if (index == 0)
            {
                return true;
            }
            span = (int)(Info.Time - ChatItems[index - 1].Time);
            return span > 120;
        }

        public List<ChatItem> GetChatList(ChatItem Info, bool isnew = true, int num = 10)
        {
            int index = GetChatIndex(Info);
            if (index == -1)
            {
                return new List<ChatItem>();
            }
            return GetChatList(index, isnew, num);
        }

        public List<ChatItem> GetChatList(int index, bool isnew = true, int num = 10)
        {
            List<ChatItem> temp = new List<ChatItem>();
            if (ChatItems.Count == 0)
            {
                return temp;
            }
            if (isnew)
            {
                if (index + 1 >= ChatItems.Count)
                {
                    return temp;
                }
                int tend = index + 1 + num;
                if (tend > ChatItems.Count)
                {
                    tend = ChatItems.Count;
                }
                temp = ChatItems.GetRange(index + 1, tend - index - 1);
            }
            else
            {
                if (index - 1 < 0)
                {
                    return temp;
                }
                int tstart = index - num;
                if (index > ChatItems.Count)
                {
                    index = ChatItems.Count;
                }
                if (tstart < 0)
                {
                    tstart = 0;
                }
                temp = ChatItems.GetRange(tstart, index - tstart);
                temp.Reverse();
            }
            return temp;
        }
        #endregion

        #region 操作人员
        public void AddOneUser(ulong id)
        {
            if (!UserList.Contains(id))
            {
                UserList.Add(id);
            }
        }

        public void AddOneUser(ChatUser user)
        {
            AddOneUser(user.Id);
            Singleton<ChatUserData>.Instance.UpdateUser(user);
        }

        public void RemoveOneUser(ulong id)
        {
            if (UserList.Contains(id))
            {
                UserList.Remove(id);
            }
            if (id == LocalDataManager.ID)
            {
                Singleton<ChatData>.Instance.RemoveContent(UniqueID);
            }
        }
        #endregion

        #region 删除操作
        public void RemoveChatItem(ChatItem chat, bool save = true)
        {
            if (chat == null)
            {
                return;
            }
            if (ChatItems.Contains(chat))
            {
                ChatItems.Remove(chat);
            }
            if (ChatContentDic.ContainsKey(chat.ChatID))
            {
                ChatContentDic.Remove(chat.ChatID);
            }
            string content = chat.Text;
            ulong ClientMsgID;
            ulong userid;
            ChatUtils.AnalyticalMsgIDByText(content, out userid, out ClientMsgID);
            if (userid == LocalDataManager.ID)
            {
                if (PerChatContentDic.ContainsKey(ClientMsgID))
                {
                    PerChatContentDic.Remove(ClientMsgID);
                }
            }
            if (save)
            {
                Save();
            }
        }

        public void RemoveChatItem(ulong chatid, bool save = true)
        {
            ChatItem chat = GetChatItem(chatid);
            RemoveChatItem(chat, save);
        }

        public void DeleteChatItem(string key, bool save = true)
        {
            ulong ClientMsgID;
            ulong userid;
            ChatUtils.AnalyticalMsgID(key, out userid, out ClientMsgID);
            if (userid == LocalDataManager.ID)
            {
                if (PerChatContentDic.ContainsKey(ClientMsgID))
                {
                    if (ChatItems.Contains(PerChatContentDic[ClientMsgID]))
                    {
                        ChatItems.Remove(PerChatContentDic[ClientMsgID]);
                    }
                    PerChatContentDic.Remove(ClientMsgID);
                    if (save)
                    {
                        Save();
                    }
                }
            }
        }
        #endregion

        #region 基础操作
        public ChatItem GetChatItem(UInt64 id)
        {
            if (ChatContentDic.ContainsKey(id))
            {
                return ChatContentDic[id];
            }
            Debuger.Log("not find ket:" + id);
            return null;
        }

        /// <summary>
        /// 设置聊天声音已经播放
        /// </summary>
        public void SetChatListen(UInt64 id)
        {
            Debuger.Log("SetChatListen:" + id);
            ChatItem tempinfo = GetChatItem(id);
            if (tempinfo != null)
            {
                if (tempinfo.isListen)
                {
                    return;
                }
                else
                {
                    tempinfo.isListen = true;
                    switch (mType)
                    {
                        case ChatType.TempRoom:
                        case ChatType.TempTeam:
                            {
                            }
                            break;
                        default:
                            Save();
                            break;
                    }
                }
            }
        }

        #endregion

        #region 存储操作
        public void Save()
        {
            try
            {
                switch (mType)
                {
                    case ChatType.TempRoom:
                    case ChatType.TempTeam:
                        {

                        }
                        break;
                    default:
                        {
                            CommonUtil.CheckHaveDirectory(ChatData.ChatLocalDataPath, true);
                            string localFileName = ChatData.ChatLocalDataPath + UniqueID + ".txt";
                            CommonUtil.SaveToLocal(this, localFileName);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Debuger.Log(ex.Message);
            }
        }

        public void Clear()
        {
            NotRead = 0;
            ChatItems.Clear();
            ChatContentDic.Clear();
            Save();
        }
        #endregion
    }

}
