/*
 * Caches chat participants' profiles on disk as one serialized LocalChatUser file under the data
 * root. LocalDataInit must run before any lookup, since it sets the path, wipes the stored data
 * when the configured CleanChatVersion is newer, and loads the file. LocalChatUser keeps a
 * serialized list plus an id dictionary that Parse rebuilds from it, and writes the whole list
 * back after changes. For unknown ids, GetUser answers at once and fetches the profile over HTTP.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace chatspace
{
    public class ChatUserData : Singleton<ChatUserData>
    {
        public const string LOCAL_USER_NAME = " LocalChatUser.txt";

        /// <summary>
        /// isInit makes path setup, the version wipe and loading run once per instance, while
        /// CleanChatVersion is reread on every call.
        /// </summary>
        bool isInit = false;
        public static string ChatUserDataPath;

        LocalChatUser LocalUser;
        int CleanChatVersion;

        public void LocalDataInit()
        {
            Config.ConfigObj.GameConfig gameConfig = Config.ConfigObj.GameConfig.Get("CleanChatVersion");
            // A missing config entry counts as version 0. int.Parse throws if the Key isn't
            // numeric.
            CleanChatVersion = (gameConfig != null ? int.Parse(gameConfig.Key) : 0);

            if (!isInit)
            {
                ChatUserDataPath = GameDefine.PATH_DATA_ROOT + "UserData/";
                // When the stored version is older, the whole UserData directory is deleted and
                // the version is raised. The load below then finds no file and starts from an
                // empty store.
                if (LocalDataManager.ChatVersion < CleanChatVersion)
                {
                    ClearAllData();
                    LocalDataManager.ChatVersion = CleanChatVersion;
                }

                isInit = true;
                // Recreates the directory in case the wipe above removed it.
                CommonUtil.CheckHaveDirectory(ChatUserDataPath);

                LoadRecordFromLocal();
            }
        }

        public void OnReLogin()
        {

        }

        public void ResetData()
        {
            LocalUser = new LocalChatUser();
            LocalUser.Parse();
        }

        private void LoadRecordFromLocal()
        {
            string filepath = ChatUserDataPath + LOCAL_USER_NAME;

            if (File.Exists(filepath))
            {
                try
                {
                    System.IO.FileInfo fileInfo = new FileInfo(filepath);
                    // Any failure opening or deserializing the file falls back to an empty store.
                    // Parse is needed after every load or reset to rebuild the id index from
                    // UserList.
                    LocalUser = CommonUtil.FileStreamTo<LocalChatUser>(fileInfo.Open(FileMode.Open)); 
                    LocalUser.Parse();
                }
                catch (Exception)
                {
                    LocalUser = new LocalChatUser();
                    LocalUser.Parse();
                }
            }
            else
            {
                LocalUser = new LocalChatUser();
                LocalUser.Parse();
            }
        }

        /// <summary>
        /// A cached user is returned directly. Otherwise, when forceinfo is set, a placeholder with
        /// only Id set is returned immediately. The HTTP reply later builds a separate object and
        /// stores it through UpdateUser, so reassigning info inside the callback does not change
        /// the placeholder already returned.
        /// </summary>
        public ChatUser GetUser(ulong userid, bool forceinfo = true)
        {
            ChatUser info = LocalUser.GetUser(userid);
            if (info == null && forceinfo)
            {
                info = new ChatUser();
                info.Id = userid;
                NetworkUpdater.instance.HttpReqDetailInfo((usercmd.RetDetailInfo ret, usercmd.RetErrorMsg err) =>
                {
                    if (ret != null && err == null)
                    {
                        info = DataConvert.RetDetailInfoToChatUser(ret);
                        UpdateUser(info);
                    }
                },userid);
            }
            return info;
        }

        /// <summary>
        /// onlyupdate true refreshes only users already stored. save false skips writing the file.
        /// </summary>
        public void UpdateUser(ChatUser Info, bool onlyupdate = false,bool save = true)
        {
            if(LocalUser==null||Info==null)
            {
                return;
            }

            LocalUser.UpdateUser(Info, onlyupdate, save);
        }

        public void SaveUserData()
        {
            if (LocalUser == null)
            {
                return;
            }

            LocalUser.Save();
        }

        public void RemoveUser(ulong id)
        {
            LocalUser.RemoveUser(id);
        }

        public void ClearAllData()
        {
            // Recursively deletes everything under the UserData directory, then replaces the
            // in-memory store with an empty one.
            DirectoryInfo userSpriteDir = new DirectoryInfo(ChatUserDataPath);
            if (userSpriteDir.Exists)
            {
                userSpriteDir.Delete(true);
            }

            ResetData();
        }
    }

    [Serializable]
    public class LocalChatUser
    {
        Dictionary<ulong, ChatUser> ChatUserDic;
        public List<ChatUser> UserList = new List<ChatUser>();

        /// <summary>
        /// If UserList holds the same Id twice, the later entry wins in the index while both stay
        /// in the list.
        /// </summary>
        public void Parse()
        {
            ChatUserDic = new Dictionary<ulong, ChatUser>();
            foreach (ChatUser user in UserList)
            {
                ChatUserDic[user.Id] = user;
            }
        }

        /// <summary>
        /// An unknown user is added unless onlyupdate is set. For a known user, profile fields are
        /// copied onto the existing object, so references held elsewhere see the new values.
        /// </summary>
        public void UpdateUser(ChatUser user, bool onlyupdate = false,bool save = true)
        {
            if (!ChatUserDic.ContainsKey(user.Id))
            {
                if(!onlyupdate)
                {
                    UserList.Add(user);
                    ChatUserDic.Add(user.Id, user);        
                    if(save)Save();
                }
                return;
            }

            ChatUser oldUser = ChatUserDic[user.Id];
            oldUser.Account = user.Account;
            oldUser.Icon = user.Icon;
            oldUser.PassIcon = user.PassIcon;
            oldUser.Sex = user.Sex;
            oldUser.NickName = user.NickName;
            oldUser.VIPCard = user.VIPCard;
            oldUser.VIPLevel = user.VIPLevel;

            if(save) Save();
        }

        public void RemoveUser(ulong id)
        {
            if (ChatUserDic.ContainsKey(id))
            {
                UserList.Remove(ChatUserDic[id]);
                ChatUserDic.Remove(id);
            }

            // Writes the file even when the id was not present.
            Save();
        }

        public ChatUser GetUser(ulong id)
        {
            if (ChatUserDic.ContainsKey(id))
                return ChatUserDic[id];
            else
            {
                // An uncached id 0 yields a new system user on every call, with icon 8, sex 0 and
                // a localized account name.
                if(id==0)
                {
                    ChatUser localinfo = new ChatUser();
                    localinfo.Icon = 8;
                    localinfo.Sex = 0;
                    localinfo.Account = LanguageManager.GetLanguage(4983);
                    return localinfo;
                }

                Debuger.Log("not find key:" + id);
                return null;
            }
        }

        /// <summary>
        /// Write errors are only logged, and the in-memory data stays as it is.
        /// </summary>
        public void Save()
        {
            try
            {
                CommonUtil.CheckHaveDirectory(ChatUserData.ChatUserDataPath);
                string filepath = ChatUserData.ChatUserDataPath + ChatUserData.LOCAL_USER_NAME;
                CommonUtil.SaveToLocal<LocalChatUser>(this, filepath);
            }
            catch (Exception e)
            {
                Debuger.Log(e.Message);
            }
        }

        public void Clear()
        {
        }
    }

    [Serializable]
    public class ChatUser
    {
	    public ulong Id;
        public string Account;
        public uint Sex;
        public string PassIcon;
        public uint Icon;
        public string NickName;
        public uint VIPLevel;
        public uint VIPCard;

        public ChatUser()
        {

        }

        /// <summary>
        /// Parses pipe-separated fields in the order Id, Account, Sex, PassIcon, Icon, then
        /// optional VIPLevel and VIPCard. For example, "7|abc|1|p|3" leaves both VIP values at 0.
        /// Fewer than five fields, or a non-numeric numeric field, throws.
        /// </summary>
        public ChatUser(string str)
        {
            string[] strlist = str.Split(new char[] { '|' });
            Id = ulong.Parse(strlist[0]);
            Account = strlist[1];
            Sex = uint.Parse(strlist[2]);
            PassIcon = strlist[3];
            Icon = uint.Parse(strlist[4]);
            if(strlist.Length>5)
            {
                VIPLevel = uint.Parse(strlist[5]);
            }
            if (strlist.Length > 6)
            {
                VIPCard = uint.Parse(strlist[6]);
            }
        }
    }
}
