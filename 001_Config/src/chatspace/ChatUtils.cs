/*
 * Static helpers that the chat screens use to encode and decode the bracketed tags inside chat
 * text, to build display names and contact keys, to format timestamps and to start network
 * requests for follow states, user details, invite links and notices. Message keys, system flags,
 * link types and media types are all stored as prefixes or suffixes in the text itself, so each
 * writer has a parser that strips exactly what it added. Contact keys mark groups with a trailing
 * '@' and private chats with a leading '@', and ParseContactUniqueID reverses that. Several
 * helpers return their results through callbacks after an HTTP reply or a coroutine yield, not as
 * return values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Config;
using ConfigObj = Config.ConfigObj;
using Config.ConfigObj;
using System;

namespace chatspace
{
    /// <summary>
    /// Stateless holder of static chat helpers; every member is static.
    /// </summary>
    public class ChatUtils
    {
        /// <summary>
        /// Loads the "Chat" prefab named name, adds a new T to it, and when a parent is given
        /// attaches it there with unit scale, zero rotation and zero local position so it sits at
        /// the parent's origin.
        /// </summary>
        public static T LoadItem<T>(GameObject parent, string name)where T:MonoBehaviour
        {
            T result = null;
            GameObject go = GameUtils.LoadRes<GameObject>("Chat", name);
            result = go.AddComponent<T>();
            if (go != null && parent != null)
            {
                go.transform.parent = parent.transform;

                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localPosition = Vector3.zero;
            }
            return result;
        }
        /// <summary>
        /// 获得好友的备注名，找不到就用呢称，还找不到就显示账号
        /// </summary>
        /// <param name="User"></param>
        /// <returns></returns>
        public static string GetChatName(ChatUser User)
        {
            // A null user gives an empty string; otherwise the friend remark is used if set, else
            // the account name.
            if (User == null)
                return string.Empty;
            string result = UINetData.Instance.GetRemark(User.Id);
            result = string.IsNullOrEmpty(result) ? User.Account : result;
            return result;
        }

        /// <summary>
        /// 准备好点赞状态
        /// </summary>
        /// <param name="list"></param>
        /// <param name="finish"></param>
        public static void PrepareFollow(List<ChatContact> list, System.Action<bool> finish)
        {
            // Builds a comma-separated list of private contact IDs, e.g. contacts 12 and 34 give
            // "12,34,"; other chat types are skipped and the trailing comma is trimmed by the
            // string overload.
            string attention = string.Empty;
            foreach (var item in list)
            {
                if (item.mType == ChatType.Private)
                {
                    attention = attention + item.ContactID.ToString() + ",";
                }
            }
            PrepareFollow(attention, finish);
                }

        /// <summary>
        /// Asks the server for follow states of the listed IDs, stores a non-null reply in
        /// UINetData.CheckFollows and reports success through finish; an empty list reports false
        /// at once without any request.
        /// </summary>
        public static void PrepareFollow(string attention, System.Action<bool> finish)
        {
            if (!string.IsNullOrEmpty(attention))
            {
                // NeedLoading is cleared before the request is sent.
                NetManager.instance.NeedLoading = false;

                attention = attention.TrimEnd(',');
                NetworkUpdater.instance.HttpCheckFollows((msg, err1) =>
                {
                    if (err1 == null)
                    {
                        if (msg != null)
                            UINetData.Instance.CheckFollows = msg;
                        finish(true);
                    }
                    else
                    {
                        finish(false);
                    }
                }, attention);
            }
            else
            {
                finish(false);
            }
        }

        

        /// <summary>
        /// Prefixes text with "[msgkey=sender|msg]"; e.g. sender 12 and message 34 turn "hi" into
        /// "[msgkey=12|34]hi" and return "12|34".
        /// </summary>
        public static string AddMsgKey(ref string text, ulong senderid, ulong msgid)
        {
            string keystr = senderid + "|" + msgid;
            text = string.Format("[msgkey={0}]", keystr) + text;
            return keystr;
        }
        public static string AddMsgKey(ref string text, string msgkey)
        {
            text = string.Format("[msgkey={0}]", msgkey) + text;
            return msgkey;
        }
        /// <summary>
        /// Looks only at the text up to and including the first ']'; if that prefix holds "msgkey",
        /// the value between its last '=' and the ']' is returned and the whole tag is removed from
        /// text. Without a key it returns an empty string and leaves text unchanged.
        /// </summary>
        public static string AnalyticalMsgKey(ref string text)
        {
            string msgskey = string.Empty;
            // When there is no ']', IndexOf gives -1, so temp becomes empty and no key is found.
            string temp = text.Substring(0, text.IndexOf(']') + 1);
            if (temp.Contains("msgkey"))
            {
                //解析key
                int sindex = temp.LastIndexOf('=') + 1;
                int lenth = temp.IndexOf(']');
                msgskey = temp.Substring(sindex, lenth - sindex);
                text = text.Replace(string.Format("[msgkey={0}]", msgskey), string.Empty);
            }
            return msgskey;
        }
        public static void AnalyticalMsgIDByText(string text,out ulong senderid, out ulong msgid)
        {
            string msgkey= AnalyticalMsgKey(ref text);
            AnalyticalMsgID(msgkey,out senderid, out msgid);
        }

        /// <summary>
        /// Splits a "sender|msg" key at its last '|'; e.g. "12|34" yields sender 12 and message 34.
        /// An empty key yields zeros, and a part that fails TryParse stays 0.
        /// </summary>
        public static void AnalyticalMsgID(string msgkey,out ulong senderid, out ulong msgid)
        {
            if (string.IsNullOrEmpty(msgkey))
            {
                senderid = 0;
                msgid = 0;
                return;
            }
                
            ulong id = 0;
            string resttemp = msgkey.Substring(msgkey.LastIndexOf('|') + 1);
            ulong.TryParse(resttemp, out id);
            msgid = id;

            resttemp = msgkey.Substring(0, msgkey.LastIndexOf('|'));
            id = 0;
            ulong.TryParse(resttemp, out id);
            senderid = id;
        }



        /// <summary>
        /// Reads a leading "[...sys=N]" tag, returns N and drops everything up to the first ']'
        /// from text; text without that tag returns 0 and stays unchanged.
        /// </summary>
        public static int AnalyticalSysMsg(ref string text)
        {
            int sys = 0;
            string temp = text.Substring(0, text.IndexOf(']') + 1);
            if (temp.Contains("sys="))
            {
                //解析sys
                int sindex = temp.LastIndexOf('=') + 1;
                int lenth = temp.IndexOf(']');

                sys = int.Parse(temp.Substring(sindex, lenth - sindex));
                text = text.Substring(text.IndexOf(']') + 1);

            }
            return sys;
        }
        /// <summary>
        /// 解析url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static int AnalyticalUrlMsg(ref string url)
        {
            int urltype = 0;    //如果没有类型就不可点击

            if (string.IsNullOrEmpty(url))
                return urltype;

            // The link type lives in a leading "(...urlType=N)" prefix; e.g. "(urlType=4)abc"
            // returns 4 and leaves url as "abc". Text without ')' gives an empty prefix and
            // returns 0.
            string temp = url.Substring(0, url.IndexOf(')') + 1);
            if (temp.Contains("urlType="))
            {
                //解析urlType
                int sindex = temp.LastIndexOf('=') + 1;

                int lenth = temp.IndexOf(')');
                urltype = int.Parse(temp.Substring(sindex, lenth-sindex));
                url = url.Substring(url.IndexOf(')')+1);
            }

            return urltype;
        }

        /// <summary>
        /// Values returned by AnalyticalUrlMsg.
        /// </summary>
        public const int OtherUrlType = 0; // no urlType: not clickable
        public const int OutUrlType = 1;
        public const int InUrlType = 2;
        public const int WebUrlType = 3;
        public const int NoticeType = 4;
        /// <summary>
        /// Values of the type argument used by WriteAudioString and ReadAudioString.
        /// </summary>
        public const int TextType = 0; // ReadAudioString types
        public const int AudioType = 1;

        /// <summary>
        /// 写语音字符串到聊天记录里
        /// </summary>
        /// <param name="text"></param>
        /// <param name="type"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string WriteAudioString(string text, int type, float time = 0)
        {
            // Appends a marker that ReadAudioString later strips: 0 text, 1 voice with its length
            // after '=', 2 expression, 3 team invite, 4 system question. Any other type leaves
            // text unchanged.
            switch (type)
            {
                case 0://文本
                    text = text + "[str]";
                    break;
                case 1://语音
                    text = text + "[audio]=" + time;
                    break;
                case 2://表情
                    text = text + "[expression]";
                    break;
                case 3://邀请入队
                    text = text + "[invite]";
                    break;
                case 4://系统题目
                    text = text + "[question]";
                    break;
            }
            return text;
        }
        /// <summary>
        /// 解析请求字符串
        /// </summary>
        /// <param name="text"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static float ReadAudioString(ref string text, ref int type)
        {
            // Markers are tested in a fixed order and only the first match is removed, so text
            // carrying two markers keeps the second. The default type 0 applies when no marker is
            // found.
            type = 0;
            if (text.Contains("[str]"))
            {
                text = text.Replace("[str]", string.Empty);
                type = 0;
            }
            else if(text.Contains("[question]"))
            {
                text = text.Replace("[question]", string.Empty);
                type = 4;
            }
            else if (text.Contains("[invite]"))
            {
                text = text.Replace("[invite]", string.Empty);
                type = 3;
            }
            else if (text.Contains("[expression]"))
            {
                text = text.Replace("[expression]", string.Empty);
                type = 2;
            }
            else if (text.Contains("[audio]"))
            {
                // The voice length is everything after the last '='; e.g. "hi[audio]=3.5" gives rt
                // "3.5", leaves text "hi" and returns 3.5.
                string rt = text.Substring(text.LastIndexOf('=') + 1);
                text = text.Replace("[audio]=" + rt, string.Empty);
                type = 1;

                return float.Parse(rt);
            }
            return 0f;
        }
        /// <summary>
        /// A cached user is handed to finish through Loom.DataOnOneAction; otherwise the details
        /// are requested over HTTP and converted. Setting finish to null after the call makes each
        /// closure deliver at most once, and a failed request never calls finish.
        /// </summary>
        public static void GetChatUserInfo(ulong userid,Action<ChatUser> finish)
        {
            ChatUser user = Singleton<ChatUserData>.Instance.GetUser(userid);
            if (user != null)
            {
                Loom.DataOnOneAction(() =>
                {
                    if (finish != null)
                    {
                        finish(user);
                        finish = null;
                    }
                });
            }
            else
            {
                NetworkUpdater.instance.HttpReqDetailInfo((cmd, Err) =>
                {
                    if (cmd != null && Err== null)  
                    {
                        if (finish != null)
                        {
                            finish(DataConvert.RetDetailInfoToChatUser(cmd));
                            finish = null;
                        }
                    }
                }, userid);
            }
        }

        /// <summary>
        /// 生成邀请链接
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <param name="account"></param>
        /// <param name="context"></param>
        /// <param name="qrcode"></param>
        /// <returns></returns>
        public static string GetTeamInviteUrl(int type, ulong id, string account,string context,string qrcode)
        {
            // Builds "id=5&Account=a%20b&1=ctx&QRCode=q" for type 1; the account is URL-escaped
            // and the type number is used as the key of the third pair, which ParseTeamInviteUrl
            // reads back.
            string qrtext = string.Format("id={0}&Account={1}&{2}={3}&QRCode={4}",
                id,
                Uri.EscapeDataString(account),
                type, context, qrcode);

            return qrtext;
        }

        /// <summary>
        /// 解析链接
        /// </summary>
        /// <param name="text"></param>
        public static bool ParseTeamInviteUrl(string text)
        {
            // Success depends on the second pair being "Account=..."; the id, the type/context
            // pair and QRCode are optional. Parse errors are caught and logged, so the method
            // never throws.
            bool issucc = false;
            try
            {
                if (!string.IsNullOrEmpty(text)&& text.Contains("&"))
                {
                    string[] sp = text.Split('&');
                    GameQRInfo info = new GameQRInfo();
                        if (sp.Length > 1)
                        {
                            string[] id = sp[0].Split('=');
                            if (id.Length == 2 && id[0].Contains("id"))
                                info.id = ulong.Parse(id[1]);

                            id = sp[1].Split('=');
                            if (id.Length == 2 && id[0].Equals("Account"))
                            {
                                info.Account = Uri.UnescapeDataString(id[1]);
                                issucc = true;
                            }

                            if (sp.Length > 2)
                            {
                                id = sp[2].Split('=');
                                if (id.Length == 2)
                                {
                                    info.Context = id[1];
                                    // The key of the third pair is the numeric type written by
                                    // GetTeamInviteUrl and its value is the context.
                                    info.Type = int.Parse(id[0]);
                                }

                                if (sp.Length > 3)
                                {
                                    id = sp[3].Split('=');
                                    if (id.Length == 2 && id[0].Equals("QRCode"))
                                    {
                                        info.QRCode = id[1];
                                    }
                                }  
                            }
                                

                            // HandleQRInfo runs only after a valid Account pair has been parsed.
                            if (issucc)
                                HandleQRInfo(info);
                        }
                    
                }
            }
            catch (Exception e)
            {
                Debuger.Log(e.Message);
            }
        
            return issucc;
        }

        public static void ParseNoticeAwardUrl(string text)
        {
            // Sends the notice text with Driver.VERSION and shows message 4163 when the reply's
            // RetCode is 0.
            NetworkUpdater.instance.HttpReqGetNoticeAward((err) =>
            {
                if (err.RetCode == 0)
                    PopMessageUIItem.Show(4163);
            }, text, Driver.VERSION);
        }

        public static void HandleQRInfo(GameQRInfo info)
        {
            // Type 0 opens the follow popup, 1 sends a team invite and opens the invite panel when
            // it completes, 2 joins a chat room; other types do nothing.
            switch (info.Type)
            {
                case 0://加关注
                        AddFollowPopPanel.Show(info.id);

                    break;
                case 1:     //组队邀请  
                    NetworkUpdater.instance.ReqDoInvite(info.id, false, () =>
                    {
                        PlayerManager.instance.OverRoom();
                        BeInvidePanel.curInvideType = InvideType.Team;
                        UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
                    }, 1, 6, info.QRCode);
                    break;
                case 2:     //加入聊天室
                    // With a non-empty context, the join waits for text typed into the input box,
                    // which is then passed to JoinCreateRoom.
                    if (string.IsNullOrEmpty(info.Context))
                    {
                        NetworkUpdater.instance.JoinCreateRoom(info.id, string.Empty,info.QRCode);
                    }
                    else
                    {
                        InputBoxPopPanel.Show(1, (text) => { NetworkUpdater.instance.JoinCreateRoom(info.id, text, info.QRCode); });
                    }    
                    break;
            }
        }

        /// <summary>
        /// 获当数据库中的联接ID
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public static string GetContactID(ChatItem Item)
        {
            string receiverid;
            // If the local user sent the item, the contact is the receiver; otherwise a group item
            // maps to its room (ReceiverID) and a private item maps to the sender.
            if (Item.UserId == LocalDataManager.ID)
            {
                receiverid = Item.ReceiverID;
            }
            else
            {
                if (Item.isGroup)
                    receiverid = Item.ReceiverID.ToString();
                else
                    receiverid = Item.UserId.ToString();
            
            }
            return receiverid;
        }

        /// <summary>
        /// 获得联接的唯一标致
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public static string GetContactUniqueID(usercmd.MsgChatSynSet Item)
        {
            string receiverid;
            // Room keys end with '@' and user keys start with it, so a room and a user with the
            // same number get different keys, e.g. "7@" and "@7".
            if (!string.IsNullOrEmpty(Item.RoomId))
            {
                //群聊
                receiverid = Item.RoomId + '@';
            }
            else
            {
                receiverid = '@' + Item.UserId.ToString();
            }
            return receiverid;
        }
        public static string GetContactUniqueID(usercmd.MsgChatTalk Item)
        {
            string receiverid;
            if (!string.IsNullOrEmpty(Item.RoomId))
            {
                //群聊
                receiverid = Item.RoomId + '@';
            }
            else
            {
                receiverid = '@' + Item.UserId.ToString();
            }
            return receiverid;
        }
        public static string GetContactUniqueID(ulong roomid)
        {
            // Same room format as the message overloads, built from a numeric room id.
            return roomid.ToString()+'@';
        }
        public static string GetContactUniqueID(usercmd.RetChatGetRoom room)
        {
            return room.RoomId + '@';
        }
        public static string GetContactUniqueID(ChatItem Item)
        {
            string receiverid ;
            if (Item.isGroup)
            {
                receiverid = GetContactID(Item) + '@';
            }
            else
            {
                receiverid = '@' + GetContactID(Item);
            }           
            return receiverid;
        }

        public static void ParseContactUniqueID(string UniqueID,ref bool isgrop,ref string id)
        {
            // A '@' anywhere but the first position marks a group; e.g. "123@" gives group "123"
            // and "@456" gives user "456".
            isgrop = UniqueID.IndexOf('@') > 0;
            if (isgrop)
            {
                id = UniqueID.Split('@')[0];
            }
            else
            {
                id = UniqueID.Split('@')[1];
            }
        }

        public static string GetContactName(ChatContact Info, bool iswindow = false)
        {
            string contactnmae = string.Empty;
            if (Info == null)
                return contactnmae;
            // Contacts without a stored name get one built from their type and member count, or
            // for a temp team from the owner's account.
            if (string.IsNullOrEmpty(Info.Name))
            {
                switch (Info.mType)
                {
                    case ChatType.TempRoom:
                        contactnmae = LanguageManager.GetLanguage(4306, Info.UserList.Count);
                        break;
                    case ChatType.TempTeam:
                        ChatUser owner = Singleton<ChatUserData>.Instance.GetUser(Info.Owner, true);
                        contactnmae = LanguageManager.GetLanguage(713, owner.Account);
                        break;
                    case ChatType.Group:
                        if (iswindow)
                        {
                            contactnmae = LanguageManager.GetLanguage(4308, Info.UserList.Count);
                        }
                        else
                        {
                            string remark = string.Empty;
                            // Outside a window, a group is named after at most its first three
                            // members, each by remark or account, joined with '、'.
                            int maxnum = Mathf.Clamp(Info.UserList.Count, 0, 3);
                            for (int i = 0; i < maxnum; i++)
                            {
                                ChatUser user = Singleton<ChatUserData>.Instance.GetUser(Info.UserList[i], true);
                                if (user != null)
                                {
                                    remark = UINetData.Instance.GetRemark(user.Id);
                                    contactnmae += string.IsNullOrEmpty(remark) ? user.Account : remark;
                                    if (i != maxnum - 1)
                                    {
                                        contactnmae += '、';
                                    }
                                }
                            }
                        }
                        break;
                    case ChatType.ZhanDui:
                        contactnmae = LanguageManager.GetLanguage(4308, Info.UserList.Count);
                        break;
                    case ChatType.MatchTeam:
                        contactnmae = LanguageManager.GetLanguage(4307, Info.UserList.Count);
                        break;
                    case ChatType.Radar:
                        contactnmae = LanguageManager.GetLanguage(7877, Info.UserList.Count);
                        break;
                }
            }
            else
            {
                switch (Info.mType)
                {
                    case ChatType.Shortcut:
                    case ChatType.Private:
                        // Private and shortcut contacts prefer the local remark, looked up by
                        // ContactID parsed as a number, over the stored name.
                        string remark = UINetData.Instance.GetRemark(ulong.Parse(Info.ContactID));
                        contactnmae = string.IsNullOrEmpty(remark) ? Info.Name : remark;
                        break;
                    default:
                        contactnmae = Info.Name;
                        break;
                }
            }
            return contactnmae;
        }

        /// <summary>
        /// 获得时间戳
        /// </summary>
        /// <returns></returns>
        public static uint GetTimeStamp()
        {
            // Current server time as a Unix-style integer stamp, used as the send time of locally
            // built items.
            return UINetData.SeverTime.ConvertDateTimeInt();
        }

        public static string GetTimeWeek(DateTime time)
        {
            string week = string.Empty;
            switch (time.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    week = LanguageManager.GetLanguage(7883);
                    break;
                case DayOfWeek.Tuesday:
                    week = LanguageManager.GetLanguage(7884);
                    break;
                case DayOfWeek.Wednesday:
                    week = LanguageManager.GetLanguage(7885);
                    break;
                case DayOfWeek.Thursday:
                    week = LanguageManager.GetLanguage(7886);
                    break;
                case DayOfWeek.Friday:
                    week = LanguageManager.GetLanguage(7887);
                    break;
                case DayOfWeek.Saturday:
                    week = LanguageManager.GetLanguage(7888);
                    break;
                case DayOfWeek.Sunday:
                    week = LanguageManager.GetLanguage(7889);
                    break;
            }
            return week;
        }
         
        /// <summary>
        /// 获得短短的日期
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static string GetOldTimer(uint timeStamp)
        {
            System.DateTime time = timeStamp.ConvertTime();
            // Days are counted between calendar dates, not elapsed hours; e.g. 23:50 yesterday
            // against 00:10 today gives 1. Results are 0 for time only, 1 for the yesterday label,
            // 2–7 for a weekday name, and any other count, including future dates, for the full
            // date.
            int days = (UINetData.SeverTime.Date - time.Date).Days;
            if (days == 0)
                return time.ToString("HH:mm");

            if (days == 1)
                return LanguageManager.GetLanguage(7866) + time.ToString("HH:mm");

            if (days > 1 && days <= 7)
                return GetTimeWeek(time) + " " + time.ToString("HH:mm");

            return string.Format(LanguageManager.GetLanguage(4633, time.Year, time.Month, time.Day)) + " " + time.ToString("HH:mm");
        }
        #region 私人方法
        /// <summary>
        /// 获得红包时间格式
        /// </summary>
        /// <returns></returns>
        public static string GetRedBagText(string Text)
        {
            // Fields are split on ';' and those from index 3 onward are joined without separators;
            // e.g. "a;b;c;d;e" returns "de", and fewer than four fields return an empty string.
            string[] texts = Text.Split(new char[] { ';' });
            string Result = string.Empty;
            for (int i = 3; i < texts.Length; i++)
            {
                Result += texts[i];
            }
            return Result;
        }
        
        public static string ProcessContent(UILabel label, string text, int length)
        {
            string content = string.Empty;
            Font font = label.trueTypeFont;
            // Glyphs must be requested into the font texture at this size and style before
            // GetCharacterInfo can report their widths.
            font.RequestCharactersInTexture(text, label.fontSize, label.fontStyle);
            CharacterInfo charInfo;
            float stringLength = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // Each character is appended before its width is measured, so the result keeps the
                // character that crossed the pixel limit, followed by "...".
                content += text[i];
                font.GetCharacterInfo(text[i], out charInfo, label.fontSize);
                stringLength += charInfo.width;
                if (stringLength > length)
                {
                    content += "...";
                    break;
                }
            }
            return content;
        }
        #endregion
        public static void ChatValueClone(ChatItem to, ChatItem from)
        {
            // Copies only the fields listed here; any other fields of to keep their values.
            to.Time = from.Time;
            to.isGroup = from.isGroup;
            to.isSystem = from.isSystem;
            to.SystemType = from.SystemType;
            to.UserId = from.UserId;
            to.ReceiverID = from.ReceiverID;
            to.Text = from.Text;
            to.ChatID = from.ChatID;
            to.isSuccess = from.isSuccess;
            to.isListen = from.isListen;
        }




        /// <summary>
        /// 加载系统公告
        /// </summary>
        /// <returns></returns>
        public static IEnumerator LoadingSysNotice(string TextVer, Action<bool, string> finish = null)
        {
            string url = string.Empty;
            // Milliseconds since 1970 are appended as a query string so each request URL differs.
            string nowTime = DateTime.Now.Subtract(DateTime.Parse("1970-1-1")).TotalMilliseconds.ToString();
            if (ConfigObj.GameConfig.Get("NoticeUrl_ANDROID") != null)
            {
                url = ConfigObj.GameConfig.Get("NoticeUrl_ANDROID").Key + "/System/" + TextVer + "_" + LanguageManager.currLanguage.ToString() + ".xml?" + nowTime;
            }
            if (string.IsNullOrEmpty(url))
            {
                if (finish != null)
                    finish(false, string.Empty);
                yield break;
            }
            Debuger.Log(url);
            // The notice path is the configured base URL plus "/System/", the version, '_', the
            // current language and ".xml"; with no config entry, finish gets false and the
            // coroutine ends before any request.
            WWW www = new WWW(url);

            yield return www;

            if (finish != null)
            {
                if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
                {
                    finish(true, www.text);
                }
                else
                {
                    finish(false, string.Empty);
                }
            }
            // The WWW object is disposed only after finish has read its text.
            www.Dispose();
        }
    }
}
