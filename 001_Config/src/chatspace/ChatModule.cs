/*
 * Client-side chat layer that turns UI requests into protocol messages on the team connection and
 * routes the server's replies into ChatData and the open chat panels. Init must run first: it
 * caches the network manager and registers one static handler per reply command, keyed by the
 * command OR'd with either the plain chat or the room-forwarded channel flag. Request methods fill
 * a request object, store at most one pending completion callback per operation in a static field,
 * and send it; room-scoped requests go on the forward channel addressed by the numeric room id.
 * Replies invoke and clear those callbacks; for joins, kicks, renames and red envelopes, so do
 * system messages that arrive as talk. A failed send is reported as a lost team connection.
 */
using System;
using System.Collections.Generic;
using Config.ConfigObj;
using UnityEngine;
using Config;
using usercmd;
using UnityNetwork;

namespace chatspace
{

    public class ChatModule : Singleton<ChatModule>
    {
        #region 参数成员
        /// <summary>
        /// Message dispatcher of the team TCP connection; every reply handler is registered on it
        /// in Init.
        /// </summary>
        private UnityNetwork.MessageData mMessageData;
        /// <summary>
        /// Set in Init; both send helpers use it, so a request made before Init throws a
        /// NullReferenceException.
        /// </summary>
        private NetManager mNetManager;
        /// <summary>
        /// Pending completion for a create request. Each static slot here holds a single callback:
        /// a newer request replaces an older unfinished one, and the matching handler calls it and
        /// sets it back to null.
        /// </summary>
        private static Action ReqChatCreateAction;
        private static Action ReqChatGetRoomAction;
        /// <summary>
        /// Unlike the other slots, OnRetChatGetRoom calls this without clearing it, so it fires for
        /// every later room reply until the sync finish in OnRetChatSyn resets it or a new request
        /// replaces it.
        /// </summary>
        private static Action<string> ReqChatGetRoomActionStr;
        /// <summary>
        /// No Join reply handler is registered; this runs from OnRetChatTalk when a join system
        /// message (code 4) arrives for the current room.
        /// </summary>
        private static Action ReqChatJoinAction;
        /// <summary>
        /// Completed by a kick system message (code 2) for the current room in OnRetChatTalk.
        /// </summary>
        private static Action ReqChatKickAction;
        /// <summary>
        /// Completed by system message code 1 for the current room in OnRetChatTalk.
        /// </summary>
        private static Action ReqChatChangeNameAction;

        /// <summary>
        /// Completed by system message code 6 for the current room in OnRetChatTalk.
        /// </summary>
        private static Action ReqChatRedSendAction;
        /// <summary>
        /// There is no RedReceive handler; OnRetChatRedSee passes its reply to this slot as well.
        /// </summary>
        private static Action<RetChatRedSee> ReqChatRedReceiveAction;
        private static Action<RetChatRedSee> ReqChatRedSeeAction;

        private static Action ReqChatPersonalSetAction;
        /// <summary>
        /// Receives the Succ flag of the power reply.
        /// </summary>
        private static Action<bool> ReqChatPowerAction;
        #endregion
        #region 初始函数
        /// <summary>
        /// Registers each reply handler under its command id combined with a channel flag. Create,
        /// Syn, Close, Private, Set, Error, Power, PersonalSet and FansClose are expected on the
        /// plain chat channel, while GetRoom, Delete, Talk and RedSee are expected on the forward
        /// channel.
        /// </summary>
        public void Init()
        {
            mNetManager = NetManager.instanceTeam;
            mMessageData = mNetManager.getTcpMessageData;
            mMessageData.RegHandle<RetChatCreate>((int)ChatCmd.Create | NetManager.MsgType_Chat, OnRetChatCreate);
            mMessageData.RegHandle<RetChatSyn>((int)ChatCmd.Syn | NetManager.MsgType_Chat, OnRetChatSyn);

            mMessageData.RegHandle<RetChatGetRoom>((int)ChatCmd.GetRoom | NetManager.MsgType_ChatForward, OnRetChatGetRoom);
            mMessageData.RegHandle<RetChatDelete>((int)ChatCmd.Delete | NetManager.MsgType_ChatForward, OnRetChatDelete);
            mMessageData.RegHandle<RetChatClose>((int)ChatCmd.Close | NetManager.MsgType_Chat, OnRetChatClose);
            mMessageData.RegHandle<RetChatTalk>((int)ChatCmd.Talk | NetManager.MsgType_ChatForward, OnRetChatTalk);
            mMessageData.RegHandle<RetChatPrivate>((int)ChatCmd.Private | NetManager.MsgType_Chat, OnRetChatPrivate);
            mMessageData.RegHandle<RetChatSet>((int)ChatCmd.Set | NetManager.MsgType_Chat, OnRetChatSet);

            mMessageData.RegHandle<RetChatRedSee>((int)ChatCmd.RedSee | NetManager.MsgType_ChatForward, OnRetChatRedSee);

            mMessageData.RegHandle<RetChatError>((int)ChatCmd.Error | NetManager.MsgType_Chat, OnRetChatError);
            mMessageData.RegHandle<RetChatPower>((int)ChatCmd.Power | NetManager.MsgType_Chat, OnRetChatPower);
            mMessageData.RegHandle<RetChatPersonalSet>((int)ChatCmd.PersonalSet | NetManager.MsgType_Chat, OnChatPersonalSet);

            mMessageData.RegHandle<RetChatFansClose>((int)ChatCmd.FansClose | NetManager.MsgType_Chat, OnRetChatFansClose);
        }
        #endregion
        #region 个组建立
        /// <summary>
        /// Builds a create request with an empty OnlyStr and the given members and sends it on the
        /// plain channel. finish is stored and later run by OnRetChatCreate only for group and
        /// radar rooms (owner only) and for match-team and ZhanDui rooms; OnRetChatError drops it
        /// on code 317.
        /// </summary>
        public void ToReqChatCreate(int type, string name, uint lastTime, List<ulong> list, Action finish)
        {
            Debuger.Log("ToReqChatCreate" + type);
            ReqChatCreate req = new ReqChatCreate();
            req.Type = type;
            req.Name = name;
            req.LastTime = lastTime;
            req.OnlyStr = string.Empty;
            req.UserList.AddRange(list);
            ReqChatCreateAction = finish;
            SendChatMsg(ChatCmd.Create, req);
        }
        public void ToReqChatCreate(ChatType type, List<ulong> list, Action finish)
        {
            ToReqChatCreate((int)type, string.Empty, 0, list, finish);
        }
        /// <summary>
        /// Creates a temporary room only when at least two users are given; with zero or one
        /// nothing is sent and finish is never called. A list of 3 ids sends type TempRoom with an
        /// empty name and lastTime 0.
        /// </summary>
        public void ToReqChatCreate(List<ulong> list, Action finish = null)
        {
            if(list.Count>1)
            {
                ToReqChatCreate((int)ChatType.TempRoom, string.Empty, 0, list, finish);
            }

        }
        /// <summary>
        /// Wraps the reply in a ChatContact and reacts by room type. Temporary rooms are recorded,
        /// made current and popped up only outside a game; inside a game the contact is not stored
        /// here. Group and radar rooms are recorded only for their owner. Match-team and ZhanDui
        /// rooms are always recorded. Any other type only refreshes the contact panel, which
        /// happens in every case.
        /// </summary>
        public static void OnRetChatCreate(RetChatCreate Info)
        {
            Debuger.Log("OnRetChatCreate:" + Info.RoomId + "|" + Info.Type + "|" + Info.UserList.Count);
            ChatContact temp = new ChatContact(Info);
            switch (temp.mType)
            {
                case ChatType.TempRoom:
                case ChatType.TempTeam:
                    if (!UICenter.instance.CheckInGame())
                    {
                        ChatData.Instance.UpdateContact(temp);
                        ChatData.Instance.SetCurContact(temp.mType, temp.ContactID, 0);
                        ChatPopUIPanel.Show(temp);
                    }
                    break;
                case ChatType.Group:
                case ChatType.Radar:
                    // Members other than the owner skip this branch, so their pending create
                    // callback stays set.
                    if (Info.Owner == LocalDataManager.ID)
                    {
                        ChatData.Instance.UpdateContact(temp);
                        ChatData.Instance.SetCurContact(temp.mType, Info.RoomId, 0);
                        if (ReqChatCreateAction != null)
                        {
                            ReqChatCreateAction();
                            ReqChatCreateAction = null;
                        }
                        ChatWindowPanel.Refresh();
                    }
                    break;
                case ChatType.MatchTeam:
                case ChatType.ZhanDui:
                    {
                        ChatData.Instance.UpdateContact(temp);
                        if (ReqChatCreateAction != null)
                        {
                            ReqChatCreateAction();
                            ReqChatCreateAction = null;
                        }
                        break;

                    }
            }
            ChatContactPanel.Refresh();
        }
        #endregion
        #region 拉取房间信息
        /// <summary>
        /// Room-scoped: sent on the forward channel addressed by the room id, which must parse as a
        /// ulong.
        /// </summary>
        public void ToReqChatGetRoom(string roomid, Action finish)
        {
            Debuger.Log("ToReqChatGetRoom" + roomid);
            ReqChatGetRoomAction = finish;
            ReqChatGetRoom req = new ReqChatGetRoom();
            req.RoomId = roomid;
            SendRoomChatMsg(ChatCmd.GetRoom, req, roomid);
        }

        /// <summary>
        /// Same request, but the callback receives the contact's unique id, computed from the
        /// reply.
        /// </summary>
        public void ToReqChatGetRoom(string roomid, Action<string> finish)
        {
            Debuger.Log("ToReqChatGetRoom" + roomid);
            ReqChatGetRoomActionStr = finish;
            ReqChatGetRoom req = new ReqChatGetRoom();
            req.RoomId = roomid;
            SendRoomChatMsg(ChatCmd.GetRoom, req, roomid);
        }
        /// <summary>
        /// Returns before doing anything, callbacks included, while chat data is still loading, so
        /// pending callbacks stay set. On success the contact is stored for every type, and
        /// temporary rooms also become current and pop up outside a game. Both callback slots then
        /// run whether or not Succ was true.
        /// </summary>
        public static void OnRetChatGetRoom(RetChatGetRoom Info)
        {
            if (!ChatData.Instance.isLoadOk)
                return;

            Debuger.Log("OnRetChatGetRoom:" + Info.RoomId + "|" + Info.Type + "|" + Info.UserList.Count);
            if (Info.Succ)
            {
                ChatContact temp = new ChatContact(Info);
                ChatData.Instance.UpdateContact(temp);
                switch (temp.mType)
                {
                    case ChatType.TempRoom:
                    case ChatType.TempTeam:
                        if (!UICenter.instance.CheckInGame())
                        {
                            ChatData.Instance.SetCurContact(temp.mType, temp.ContactID, 0);
                            ChatPopUIPanel.Show(temp);
                        }
                        break;
                    case ChatType.Group:
                    case ChatType.MatchTeam:
                    case ChatType.ZhanDui:
                    case ChatType.Radar:
                        //这种类型任意消息都可以打开界面
                        break;
                }
            }
            if (ReqChatGetRoomAction != null)
            {
                ReqChatGetRoomAction();
                ReqChatGetRoomAction = null;
            }

            if (ReqChatGetRoomActionStr != null)
            {
                ReqChatGetRoomActionStr(ChatUtils.GetContactUniqueID(Info));
            }


        }
        #endregion
        #region 加入房间 （不需要用户给服务发送IN,OUT消息）
        /// <summary>
        /// No direct reply: the callback runs when the join system message for the current room
        /// comes through OnRetChatTalk.
        /// </summary>
        public void ToReqChatJoin(string roomid, List<ulong> userlist, Action finish)
        {
            Debuger.Log("ToReqChatJoin:" + roomid + "|" + userlist.Count);
            ReqChatJoinAction = finish;
            ReqChatJoin req = new ReqChatJoin();
            req.RoomId = roomid;
            req.UserList.AddRange(userlist);
            SendRoomChatMsg(ChatCmd.Join, req, roomid);
        }
        /// <summary>
        /// Sends on the forward channel with the room id as the routing target. ulong.Parse throws
        /// on an empty or non-numeric id before anything is sent. A false return from Send is
        /// treated as a lost team connection.
        /// </summary>
        void SendRoomChatMsg(ChatCmd cmd, object obj, string roomid)
        {
            if (!mNetManager.Send((int)cmd | NetManager.MsgType_ChatForward, obj, ulong.Parse(roomid)))
            {
                NetworkUpdater.OnLostTeamConnect();
            }
        }

        /// <summary>
        /// Plain-channel send with no routing id; a failed send is handled the same way as in
        /// SendRoomChatMsg.
        /// </summary>
        void SendChatMsg(ChatCmd cmd, object obj)
        {
            if (!mNetManager.Send((int)cmd | NetManager.MsgType_Chat, obj))
            {
                NetworkUpdater.OnLostTeamConnect();
            }
        }
        #endregion
        #region 离开房间 （需要用户给服务发送IN,OUT消息）
        /// <summary>
        /// No callback is kept, and no Leave reply handler is registered.
        /// </summary>
        public void ToReqChatLeave(string roomid)
        {
            Debuger.Log("ToReqChatLeave:" + roomid);
            ReqChatLeave req = new ReqChatLeave();
            req.RoomId = roomid;
            SendRoomChatMsg(ChatCmd.Leave, req, roomid);
        }
        /// <summary>
        /// The reply handler only logs the target user.
        /// </summary>
        public void ToReqChatFansClose(ulong userid)
        {
            Debuger.Log("ToReqChatFansClose:" + userid);
            ReqChatFansClose req = new ReqChatFansClose();
            req.ToUserId = userid;
            SendChatMsg(ChatCmd.FansClose, req);
        }
        public static void OnRetChatFansClose(RetChatFansClose Info)
        {
            Debuger.Log("OnRetChatFansClose:" + Info.ToUserId);
        }
        #endregion
        #region 踢人
        /// <summary>
        /// Completed by a kick system message in OnRetChatTalk, not by a dedicated reply.
        /// </summary>
        public void ToReqChatKick(string roomid, List<ulong> userids, Action finish)
        {
            Debuger.Log("ToReqChatKick:" + roomid + "|" + userids.Count);
            ReqChatKickAction = finish;
            ReqChatKick req = new ReqChatKick();
            req.RoomId = roomid;
            req.UserIdList.AddRange(userids);
            SendRoomChatMsg(ChatCmd.Kick, req, roomid);
        }
        #endregion
        #region 改变名称
        /// <summary>
        /// Completed by system message code 1 in OnRetChatTalk.
        /// </summary>
        public void ToReqChatChangeName(string roomid, string name, Action finish)
        {
            Debuger.Log("ToReqChatChangeName:" + roomid + "|" + name);
            ReqChatChangeNameAction = finish;
            ReqChatChangeName req = new ReqChatChangeName();
            req.RoomId = roomid;
            req.Name = name;
            SendRoomChatMsg(ChatCmd.ChangeName, req, roomid);
        }
        #endregion
        #region 删除房间
        public void ToReqChatDelete(string roomid)
        {
            Debuger.Log("ToReqChatDelete:" + roomid);
            ReqChatDelete req = new ReqChatDelete();
            req.RoomId = roomid;
            SendRoomChatMsg(ChatCmd.Delete, req, roomid);
        }
        /// <summary>
        /// Only logs the room id; no local state changes here.
        /// </summary>
        public static void OnRetChatDelete(RetChatDelete Info)
        {
            Debuger.Log("OnRetChatDelete:" + Info.RoomId);
        }
        #endregion
        #region 聊天内容
        public void ToReqChatTalk(string roomid, string text)
        {
            Debuger.Log("ToReqChatTalk:roomid:" + roomid + "text:" + text);
            ReqChatTalk req = new ReqChatTalk();
            req.RoomId = roomid;
            req.Text = text;
            SendRoomChatMsg(ChatCmd.Talk, req, roomid);
        }
        /// <summary>
        /// Converts the reply to a ChatItem and reads its system-message code with
        /// AnalyticalSysMsg. The UI steps are packed into an action and handed to
        /// ChatData.UpdateContent with the item, instead of running here.
        /// </summary>
        public static void OnRetChatTalk(RetChatTalk Info)
        {
            Debuger.Log("OnRetChatTalk:roomid:" + Info.RoomId + "text:" + Info.Text);
            ChatItem chat = DataConvert.RetChatTalkToChatItem(Info);
            string text = chat.Text;
            int sys = ChatUtils.AnalyticalSysMsg(ref text);

            Action action = () =>
            {
                // Pending request callbacks complete only when the message belongs to the current
                // room, so a kick message for another room leaves ReqChatKickAction set. Codes 1,
                // 2, 4 and 6 each run and clear one slot; code 7 and any other code do nothing
                // here.
                if (Info.RoomId == ChatData.Instance.curRoomID)
                {
                    switch (sys)
                    {
                        case 1: //脏名称
                            if (ReqChatChangeNameAction != null)
                            {
                                ReqChatChangeNameAction();
                            }
                            ReqChatChangeNameAction = null;
                            break;
                    case 2: //踢
                            if (ReqChatKickAction != null)
                            {
                                ReqChatKickAction();
                            }
                            ReqChatKickAction = null;
                            break;
                        case 4: //加入
                            if (ReqChatJoinAction != null)
                            {
                                ReqChatJoinAction();
                            }
                            ReqChatJoinAction = null;
                            break;
                        case 6: //红包
                            if (ReqChatRedSendAction != null)
                            {
                                ReqChatRedSendAction();
                            }
                            ReqChatRedSendAction = null;
                            break;
                    case 7:
                        break;
                    }
                }
                string contactid = ChatUtils.GetContactUniqueID(chat);
                if(ChatData.Instance.IsCurContact(contactid))
                {
                    // Code 3 messages reach the open chat window and popup only when the local
                    // player owns the current contact; messages with any other code are shown to
                    // anyone viewing that contact.
                    if (sys == 3)
                    {
                        if (ChatData.Instance.CurChatContact.Owner == LocalDataManager.ID)
                        {
                            if (ChatWindowPanel.IsExist)
                            {
                                ChatWindowPanel.Instance.OnReqChatTalk(chat);
                            }
                            if (ChatPopUIPanel.IsExist)
                            {
                                ChatPopUIPanel.Instance.OnReqChatTalk(chat);
                            }
                        }
                    }
                    else
                    {
                        if (ChatWindowPanel.IsExist)
                        {
                            ChatWindowPanel.Instance.OnReqChatTalk(chat);
                        }
                        if (ChatPopUIPanel.IsExist)
                        {
                            ChatPopUIPanel.Instance.OnReqChatTalk(chat);
                        }
                    }
                }
                // The contact list and the game center badge refresh for every message, whether or
                // not it belongs to the current contact.
                if (ChatContactPanel.IsExist)
                {
                    ChatContactPanel.Instance.OnReqChatTalk(chat);
                }

                if(GameCenterPanel.IsExist)
                {
                    GameCenterPanel.Instance.RefreshRed();
                }
                    
            };
            ChatData.Instance.UpdateContent(chat, action);
        }
        #endregion
        #region 私聊
        /// <summary>
        /// Sent on the plain channel to the user id; type defaults to 0.
        /// </summary>
        public void ToReqChatPrivate(ulong touserid, string text, uint type = 0)
        {
            Debuger.Log("ToReqChatPrivate:touserid:" + touserid + "text:" + text);
            ReqChatPrivate req = new ReqChatPrivate();
            req.ToUserId = touserid;
            req.Text = text;
            req.TypeId = type;
            SendChatMsg(ChatCmd.Private, req);
        }
        public static void OnRetChatPrivate(RetChatPrivate Info)
        {
            Debuger.Log("OnRetChatPrivate:userid:" + Info.UserId + "text:" + Info.Text);
            ChatItem chat = DataConvert.RetChatPrivateToChatItem(Info);
            OnRetChatItem(chat);
        }
        /// <summary>
        /// Feeds a system helper question into the same display path as a private message.
        /// </summary>
        public static void OnRetSystemQuestion(SystemHelperConfig.SysQuestionItem Info)
        {
            ChatItem chat = DataConvert.SysQuestionToChatItem(Info);
            OnRetChatItem(chat);
        }
        /// <summary>
        /// Shared display path. The chat window and popup update only if the item's contact is
        /// current; the contact list and badge always update. All of this is handed to
        /// UpdateContent with the item.
        /// </summary>
        public static void OnRetChatItem(ChatItem chat)
        {
            Action action = () =>
            {
                string contactid = ChatUtils.GetContactUniqueID(chat);
                if (ChatData.Instance.IsCurContact(contactid))
                {
                    if (ChatWindowPanel.IsExist)
                    {
                        ChatWindowPanel.Instance.OnReqChatTalk(chat);
                    }
                    if (ChatPopUIPanel.IsExist)
                    {
                        ChatPopUIPanel.Instance.OnReqChatTalk(chat);
                    }
                }
                if (ChatContactPanel.IsExist)
                {
                    ChatContactPanel.Instance.OnReqChatTalk(chat);
                }

                if (GameCenterPanel.IsExist)
                {
                    GameCenterPanel.Instance.RefreshRed();
                }

            };
            ChatData.Instance.UpdateContent(chat, action);
        }
        #endregion
        #region 关闭聊天
        /// <summary>
        /// Closes the popup for the room and removes its content under the key made of the room id
        /// followed by '@'. If that room was current, clears the current contact and refreshes both
        /// panels. For room 1001 the key is "1001@".
        /// </summary>
        static void OnRetChatClose(RetChatClose Info)
        {
            Debuger.Log("OnRetChatClose:" + Info.RoomId);
            ChatPopUIPanel.CloseRoom(Info);
            string uniqueId = Info.RoomId + '@';
            ChatData.Instance.RemoveContent(uniqueId);
            if (ChatData.Instance.IsCurContact(uniqueId))
            {
                ChatData.Instance.SetNullContact();
                ChatData.Instance.ResetCurContact();
                ChatContactPanel.Refresh();
                ChatWindowPanel.Refresh();
            }
        }
        #endregion
        #region 同步
        /// <summary>
        /// Asks for a full sync; OnRetChatSyn handles the reply.
        /// </summary>
        public void ToReqChatSyn()
        {
            Debuger.Log("ToReqChatSyn");
            ReqChatSyn req = new ReqChatSyn();

            SendChatMsg(ChatCmd.Syn, req);
        }
        /// <summary>
        /// Stores the personal settings and calls CreatNewContact. It then starts a
        /// ContactTaskMachine with one task per synced room that has no local contact yet. The
        /// finish action that applies settings and history is given to that machine as taskFinish
        /// rather than run here.
        /// </summary>
        static void OnRetChatSyn(RetChatSyn Info)
        {
            Debuger.Log("OnRetChatSyn:" + Info.Rooms.Count + "|" + Info.Talks.Count + "|" + Info.Sets.Count);
            UINetData.Instance.PersonalSet = Info.PersonalSet;
            ChatData.Instance.CreatNewContact();

            Action finish = () =>
            {
                try
                {
                    // Clears the string room callback, which OnRetChatGetRoom otherwise keeps
                    // calling.
                    ReqChatGetRoomActionStr = null;

                    // Applies do-not-disturb and pin flags only to contacts that exist; settings
                    // for unknown contacts are skipped.
                    foreach (MsgChatSynSet set in Info.Sets)
                    {
                        string setId = ChatUtils.GetContactUniqueID(set);
                        ChatContact contact = ChatData.Instance.GetContact(setId);
                        if (contact != null)
                        {
                            contact.SetMianDaRao(set.Disturb);
                            contact.SetZhiDing(set.Top);
                        }
                    }

                    for (int t = 0; t < Info.Talks.Count; t++)
                    {
                        MsgChatTalk talk = Info.Talks[t];
                        List<ChatItem> list = DataConvert.MsgChatTalkToChatItems(talk);
                        string uniqueid = ChatUtils.GetContactUniqueID(talk);
                        // Room talks whose room still has no contact are skipped; talks without a
                        // room id are kept.
                        if (!string.IsNullOrEmpty(talk.RoomId))
                        {
                            if (ChatData.Instance.GetContact(uniqueid) == null)
                            {
                                continue;
                            }
                        }
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Copy of i so each queued lambda reads its own item; all closures in
                            // a C# for loop share the loop variable itself.
                            int index = i;
                            // Each item update is queued through Loom.DataOnOneAction, and this
                            // talk's sort is queued after them.
                            Loom.DataOnOneAction(() =>
                            {
                                ChatData.Instance.UpdateContent(list[index], null);
                            });
                        }
                        Loom.DataOnOneAction(() =>
                        {
                            ChatContact temp = ChatData.Instance.GetContact(uniqueid);
                            if (temp != null)
                            {
                                temp.SortChatItems();
                            }
                        });
                    }

                    // Queued last, after every talk's updates and sort.
                    Loom.DataOnOneAction(() =>
                    {
                        ChatData.Instance.ContentSyn(Info.Rooms);
                    });
                }
                catch (Exception ex)
                {
                    Debuger.Log("<color=red>OnRetChatSyn Err:</color>" + ex.Message);
                }
            };

            ContactTaskMachine tm = new ContactTaskMachine();
            tm.taskFinish = finish;

            foreach (ulong room in Info.Rooms)
            {
                string uniqueid = ChatUtils.GetContactUniqueID(room);
                ChatContact temp = ChatData.Instance.GetContact(uniqueid);
                if (temp == null)
                {
                    tm.AddTask(room);
                }
            }
            tm.StartTask();
        }
        #endregion
        #region 设置（停止接收，删除会话）
        /// <summary>
        /// Settings change on the plain channel. The reply updates contact settings by Info.Type
        /// and refreshes the info, window and contact panels.
        /// </summary>
        public void ToReqChatSet(int type, string roomid, ulong userid, bool isopen)
        {
            Debuger.Log("ToReqChatSet:" + roomid + "|" + userid);
            ReqChatSet req = new ReqChatSet();
            req.RoomId = roomid;
            req.Id = userid;
            req.Type = type;
            req.IsOpen = isopen;
            SendChatMsg(ChatCmd.Set, req);
        }
        public static void OnRetChatSet(RetChatSet Info)
        {
            Debuger.Log("OnRetChatSet:" + Info.IsOpen);
            ChatData.Instance.SetChatContact(Info.Type, Info.IsOpen);
            ChatInfoUIPanel.RefreshSetUI();
            ChatWindowPanel.RefreshSetUI();
            ChatContactPanel.Refresh();
        }
        #endregion
        #region 请求好友列表
        /// <summary>
        /// No reply handler is registered for the friend command.
        /// </summary>
        public void ToReqChatFriend(ulong ToUserId)
        {
            Debuger.Log("ToReqChatFriend");
            ReqChatFriend req = new ReqChatFriend();
            req.ToUserId = ToUserId;
            SendChatMsg(ChatCmd.Friend, req);
        }
        #endregion
        #region 发红包
        /// <summary>
        /// Completed by system message code 6 arriving for the current room in OnRetChatTalk.
        /// </summary>
        public void ToReqChatRedSend(uint type, string roomid, uint nums, uint total, string text, Action finish)
        {
            Debuger.Log("ToReqChatRedSend:" + roomid + "|" + total);
            ReqChatRedSendAction = finish;
            ReqChatRedSend req = new ReqChatRedSend();
            req.RoomId = roomid;
            req.TypeId = type;
            req.Nums = nums;
            req.Total = total;
            req.Text = text;
            SendRoomChatMsg(ChatCmd.RedSend, req, roomid);
        }
        /// <summary>
        /// Its callback is served by the RedSee reply handler.
        /// </summary>
        public void ToReqChatRedReceive(string roomid, ulong talkid, Action<RetChatRedSee> finish)
        {
            Debuger.Log("ToReqChatRedReceive:" + roomid + "|" + talkid);
            ReqChatRedReceiveAction = finish;
            ReqChatRedReceive req = new ReqChatRedReceive();
            req.RoomId = roomid;
            req.TalkId = talkid;
            SendRoomChatMsg(ChatCmd.RedReceive, req, roomid);
        }
        public void ToReqChatRedSee(string roomid, ulong talkid, Action<RetChatRedSee> finish)
        {
            Debuger.Log("ToReqChatRedSee:" + roomid + "|" + talkid);
            ReqChatRedSeeAction = finish;
            ReqChatRedSee req = new ReqChatRedSee();
            req.RoomId = roomid;
            req.TalkId = talkid;
            SendRoomChatMsg(ChatCmd.RedSee, req, roomid);
        }
        /// <summary>
        /// Every RedSee reply runs and clears both the see and the receive callbacks with the same
        /// Info, so two overlapping requests both finish on the first reply.
        /// </summary>
        public static void OnRetChatRedSee(RetChatRedSee Info)
        {
            Debuger.Log("OnRetChatRedSee");
            if (ReqChatRedSeeAction != null)
            {
                ReqChatRedSeeAction(Info);
            }
            ReqChatRedSeeAction = null;

            if (ReqChatRedReceiveAction != null)
            {
                ReqChatRedReceiveAction(Info);
            }
            ReqChatRedReceiveAction = null;
        }



        #endregion
        #region 错误
        /// <summary>
        /// For code 317 the tip is shown only when a create request is pending, and that callback
        /// is discarded without being called; with none pending the error is silent. Every other
        /// code shows its tip.
        /// </summary>
        public static void OnRetChatError(RetChatError err)
        {
            Debuger.Log("OnRetChatError:" + err.RetCode);
            if (err.RetCode == 317)
            {
                if (ReqChatCreateAction != null)
                {
                    NetworkUpdater.ErrCodeTips(err.RetCode);
                    ReqChatCreateAction = null;
                }

            }
            else
            {
                NetworkUpdater.ErrCodeTips(err.RetCode);
            }

        }

        public void LisstenUnFollow(RetErrorMsg msg, ulong Id)
        {
            if (msg.RetCode != 0)
                return;

            string uniqueId = '@' + Id.ToString();
            ChatData.Instance.RemoveContent(uniqueId);

        }
        /// <summary>
        /// Updates the user only when info is present and no error object was given; both flags
        /// passed here are true.
        /// </summary>
        public void LisstenUpdateUser(RetDetailInfo Info, RetErrorMsg Err)
        {
            if(Info != null && Err == null)
            {
                ChatUserData.Instance.UpdateUser(DataConvert.RetDetailInfoToChatUser(Info),true,true);
            }
        }

        /// <summary>
        /// Same rule for a friend list: each player is converted and updated with a false last
        /// flag, and the user data is saved once after the loop.
        /// </summary>
        public void LisstenUpdateUser(RetFriendList Info, RetErrorMsg Err)
        {
            if (Info != null && Err == null)
            {
                foreach (var v in Info.Players)
                {
                    ChatUserData.Instance.UpdateUser(DataConvert.RelationUserToChatUser(v), true, false);
                }
                ChatUserData.Instance.SaveUserData();
            }

        }
        #endregion
        #region 开关聊天
        /// <summary>
        /// finish runs when the PersonalSet reply arrives.
        /// </summary>
        public void ToReqChatPersonalSet(int type, bool isOpen, Action finish = null)
        {
            ReqChatPersonalSetAction = finish;
            ReqChatPersonalSet req = new ReqChatPersonalSet();
            req.Type = type;
            req.IsOpen = isOpen;
            SendChatMsg(ChatCmd.PersonalSet, req);
        }
        public static void OnChatPersonalSet(RetChatPersonalSet Info)
        {
            Debuger.Log("OnChatPersonalSet");
            if (ReqChatPersonalSetAction != null)
            {
                ReqChatPersonalSetAction();
            }
            ReqChatPersonalSetAction = null;
        }
        #endregion
        #region 查看指定游戏中臭名昭著的脏话
        /// <summary>
        /// The callback receives Succ from the power reply, which is sent on the plain channel.
        /// </summary>
        public void ToReqChatPower(uint type, ulong userid, Action<bool> finish)
        {

            Debuger.Log("ToReqChatPower" + type + "|" + userid);
            ReqChatPowerAction = finish;
            ReqChatPower req = new ReqChatPower();
            req.TypeId = type;
            req.ToUserId = userid;
            SendChatMsg(ChatCmd.Power, req);
        }
        public static void OnRetChatPower(RetChatPower Info)
        {
            Debuger.Log("OnRetChatPower");
            if (ReqChatPowerAction != null)
            {
                ReqChatPowerAction(Info.Succ);
            }
            ReqChatPowerAction = null;

        }
        #endregion

    }
}
