/*
 * Converts server messages and config entries into the client's ChatItem and ChatUser models. For
 * private chats the ReceiverID is derived from who sent the message: a message from the local user
 * points at ChatData's current user, and anything else points at the local user. Room messages use
 * the room id and set isGroup instead. System items are built with sender 0, a ChatUtils timestamp
 * and text tagged through ChatUtils, so the same parsers can read them back.
 */
using usercmd;
using System;
using Config.ConfigObj;
using System.Collections.Generic;
namespace chatspace
{
    /// <summary>
    /// Stateless static converters; each call builds and returns a new object.
    /// </summary>
    public class DataConvert
    {
        /// <summary>
        /// 聊天结构转换(组)
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public static ChatItem RetChatTalkToChatItem(RetChatTalk Item)
        {
            ChatItem Result = new ChatItem();

            // An empty RoomId marks a private message; a sender of 0 or another user means the
            // local user received it, and a message from the local user is filed under ChatData's
            // curUserID.
            if (string.IsNullOrEmpty(Item.RoomId))
            {
                Result.isGroup = false;
                if (Item.UserId == 0)
                    Result.ReceiverID = LocalDataManager.ID.ToString();
                else if (Item.UserId == LocalDataManager.ID)
                {
                    Result.ReceiverID = Singleton<ChatData>.Instance.curUserID.ToString();
                }
                else
                {
                    Result.ReceiverID = LocalDataManager.ID.ToString();
                }
            }
            else
            {
                Result.isGroup = true;
                Result.ReceiverID = Item.RoomId;
            }
            Result.UserId = Item.UserId;
            Result.Time = Item.Time;
            Result.ChatID = Item.TalkId;
            Result.Text = Item.Text;
            Result.isSuccess = true;
            return Result;
        }
        /// <summary>
        /// 聊天结构转换(私聊)
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public static ChatItem RetChatPrivateToChatItem(RetChatPrivate Item)
        {
            ChatItem Result = new ChatItem();
            Result.isGroup = false;
            // Same receiver rule as RetChatTalkToChatItem, and TypeId is copied as well.
            if (Item.UserId == 0)
                Result.ReceiverID = LocalDataManager.ID.ToString();
            else if (Item.UserId == LocalDataManager.ID)
            {
                Result.ReceiverID = Singleton<ChatData>.Instance.curUserID.ToString();
            }
            else
            {
                Result.ReceiverID = LocalDataManager.ID.ToString();
            }
            Result.TypeId = Item.TypeId;
            Result.UserId = Item.UserId;
            Result.Time = Item.Time;
            Result.ChatID = Item.TalkId;
            Result.Text = Item.Text;
            Result.isSuccess = true;
            return Result;
        }

        public static List<ChatItem> MsgChatTalkToChatItems(MsgChatTalk Talk)
        {
            List<ChatItem> Result = new List<ChatItem>();
            ChatItem CItem;
            MsgChatTalk.Talk CTalk;
            // Room and receiver are decided from the outer message for every entry, while sender,
            // time, id and text come from each inner talk; an empty Talks list returns an empty
            // list.
            for (int i = 0; i < Talk.Talks.Count; i++)
            {
                CItem = new ChatItem();
                CTalk = Talk.Talks[i];
                if (string.IsNullOrEmpty(Talk.RoomId))
                {
                    CItem.isGroup = false;
                    if (Talk.UserId == 0)
                        CItem.ReceiverID = LocalDataManager.ID.ToString();
                    else if (Talk.UserId == LocalDataManager.ID)
                    {
                        CItem.ReceiverID = Singleton<ChatData>.Instance.curUserID.ToString();
                    }
                    else
                    {
                        CItem.ReceiverID = LocalDataManager.ID.ToString();
                    }
                }
                else
                {
                    CItem.isGroup = true;
                    CItem.ReceiverID = Talk.RoomId;
                }
                CItem.UserId = CTalk.UserId;
                CItem.Time = CTalk.Time;
                CItem.ChatID = CTalk.TalkId;
                CItem.Text = CTalk.Text;
                CItem.isSuccess = true;
                Result.Add(CItem);
            }
            return Result;
        }

        /// <summary>
        /// 系统聊天结构转换
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public static ChatItem RetSendNoticeToChatItem(RetSendNotice Item,string Text)
        {
            ChatItem Result = new ChatItem();
            Result.ReceiverID = LocalDataManager.ID.ToString();
            Result.UserId = 0;

            // GetStringUrl returns null when there is no "[url=" tag, which AnalyticalUrlMsg
            // treats as type 0.
            string temp = GetStringUrl(Text);
            int urltype=ChatUtils.AnalyticalUrlMsg(ref temp);

            Result.isSystem = true;
            Result.Time = ChatUtils.GetTimeStamp();
            Result.ChatID = Item.NoticeId;

            Result.isSuccess = true;
            // Types 0–3 keep the text as it is; values outside 0–4 set no text.
            switch (urltype)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    Result.Text = Text;
                    break;
                case 4:
                    // A notice link gets the notice id filled into its {0} placeholder.
                    Result.Text = string.Format(Text, Item.NoticeId);
                    break;
            }
            return Result;
        }
        /// <summary>
        /// 转换系统自动问题
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public static ChatItem SysQuestionToChatItem(SystemHelperConfig.SysQuestionItem Item)
        {
            ChatItem Result = new ChatItem();
            Result.isGroup = false;
            Result.ReceiverID = LocalDataManager.ID.ToString();
            Result.UserId = 0;
            Result.Time = ChatUtils.GetTimeStamp();
            Result.ChatID = 0;
            // Question and answer are joined with "[&&]" and then marked with "[question]", so
            // ReadAudioString later reports type 4.
            string text = LanguageManager.GetLanguage(Item.Question) + "[&&]" + LanguageManager.GetLanguage(Item.Answer);
            Result.Text = ChatUtils.WriteAudioString(text, 4);   
            Result.isSuccess = true;
            return Result;
        }
        /// <summary>
        /// 生成问题解决成功消息
        /// </summary>
        /// <returns></returns>
        public static ChatItem QuestionSuccToChatItem()
        {
            ChatItem Result = new ChatItem();
            Result.isGroup = false;
            Result.ReceiverID = LocalDataManager.ID.ToString();
            Result.UserId = 0;
            Result.Time = ChatUtils.GetTimeStamp();
            Result.ChatID = 0;
            Result.Text = LanguageManager.GetLanguage(8007);
            Result.isSuccess = true;
            return Result;
        }

        /// <summary>
        /// 获得Url中间的字符串
        /// </summary>
        /// <param name="mText"></param>
        /// <returns></returns>
        public static string GetStringUrl(string mText)
        {
            // Returns the text between the last "[url=" and the next ']'; e.g.
            // "[url=(urlType=1)x]go[/url]" gives "(urlType=1)x". Without either marker it returns
            // null.
            int startIndex = mText.LastIndexOf("[url=");
            if (startIndex == -1)
            {
                return null;
            }
            // 加上"[url="长度:5
            startIndex += 5;
            int endIndex = mText.IndexOf("]", startIndex);
            if (endIndex == -1)
            {  
                return null;
            }
            int endurlIndex = mText.IndexOf("[/url]", endIndex);
            if (endurlIndex == -1 || startIndex <= endurlIndex)
            {
                return mText.Substring(startIndex, endIndex - startIndex);
            }
            return null;
        }

        public static ChatUser UserDetailToChatUser(RetChatCreate.UserDetail Item)
        {
            // Every ChatUser converter copies the same fields and leaves NickName empty.
            return new ChatUser
            {
                Id = Item.Id,
                Account = Item.Account,
                Sex = Item.Sex,
                PassIcon = Item.PassIcon,
                Icon = Item.Icon,
                NickName = string.Empty,
                VIPCard=Item.VipCard,
                VIPLevel=Item.VipLevel
            };
        }

        public static ChatUser MsgChatUserToChatUser(MsgChatUser Item)
        {
            return new ChatUser
            {
                Id = Item.Id,
                Account = Item.Account,
                Sex = Item.Sex,
                PassIcon = Item.PassIcon,
                Icon = Item.Icon,
                NickName = string.Empty,
                VIPCard = Item.VipCard,
                VIPLevel = Item.VipLevel
            };
        }

        public static ChatUser RetDetailInfoToChatUser(RetDetailInfo Item)
        {
            return new ChatUser
            {
                Id = Item.Id,
                Account = Item.Account,
                Sex = Item.Sex,
                PassIcon = Item.PassIcon,
                Icon = Item.Icon,
                NickName = string.Empty,
                VIPCard = Item.VipCard,
                VIPLevel = Item.VipLevel
            };
        }
        public static ChatUser RelationUserToChatUser(RelationUser Item)
        {
            return new ChatUser
            {
                Id = Item.Id,
                Account = Item.Account,
                Sex = Item.Sex,
                PassIcon = Item.PassIcon,
                Icon = Item.Icon,
                NickName = string.Empty,
                VIPCard = Item.VipCard,
                VIPLevel = Item.VipLevel
            };
        }
    }
}
