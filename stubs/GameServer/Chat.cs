// Stand-in for the game's chat server on the team connection: chat rooms, private messages and chat red bags.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using usercmd;

namespace GameServer
{
    // A message reaches the other members at once when they are connected, else it waits for their next Syn. It
    // also comes back to its sender: the screen files a sent message as waiting under its "[msgkey=..]" and marks it
    // sent when the server's copy arrives (ChatContact.UpdateOneChat). Leaving is told to the others only. A system
    // message is "[sys=n]" and its content, as ChatContact.UpdateChatItem reads it.
    public partial class GameServers
    {
        class ChatRoom
        {
            public ulong Id, Owner;
            public int Type;
            public string Name = string.Empty, OnlyStr = string.Empty;
            public readonly List<ulong> Users = new List<ulong>();
            public readonly Dictionary<ulong, ChatRedBag> RedBags = new Dictionary<ulong, ChatRedBag>();
        }

        class ChatRedBag
        {
            public uint Type, EndTime;
            public readonly List<uint> Shares = new List<uint>();
            public readonly List<MsgRedDetail> Receives = new List<MsgRedDetail>();
        }

        class ChatSettings
        {
            public MsgChatPersonalSet Personal = new MsgChatPersonalSet { QuickTalk = true };
            public readonly Dictionary<string, MsgChatSynSet> Contacts = new Dictionary<string, MsgChatSynSet>();
            public readonly List<MsgChatTalk> Waiting = new List<MsgChatTalk>(); // for the next Syn
        }

        readonly Dictionary<ulong, ChatRoom> chatRooms = new Dictionary<ulong, ChatRoom>();
        readonly Dictionary<ulong, ChatSettings> chatSettings = new Dictionary<ulong, ChatSettings>();
        readonly Random redRandom = new Random();
        ulong nextChatRoom = 1, nextTalk = 1;

        // A private message from one account to another (what ReqChatPrivate asks for).
        public void ChatPrivate(ulong from, ulong to, string text, uint type = 0)
        {
            lock (sync)
            {
                if (!accounts.ContainsKey(to))
                {
                    return;
                }
                var msg = new RetChatPrivate { TalkId = nextTalk++, Text = text, Time = ChatTime, TypeId = type, UserId = from };
                if (!Team.Push(to, (int)ChatCmd.Private | NetManager.MsgType_Chat, msg))
                {
                    Wait(to, string.Empty, from, msg.TalkId, text, msg.Time, from);
                }
                Team.Push(from, (int)ChatCmd.Private | NetManager.MsgType_Chat, msg);
            }
        }

        uint ChatTime
        {
            get { return (uint)Now.ToUnixTimeSeconds(); }
        }

        ChatSettings SettingsOf(ulong id)
        {
            ChatSettings s;
            if (!chatSettings.TryGetValue(id, out s))
            {
                chatSettings[id] = s = new ChatSettings();
            }
            return s;
        }

        // Files a message for an account's next Syn, under its room or the other user of a private chat.
        void Wait(ulong to, string room, ulong contact, ulong talkId, string text, uint time, ulong from)
        {
            List<MsgChatTalk> waiting = SettingsOf(to).Waiting;
            MsgChatTalk group = waiting.FirstOrDefault(t => t.RoomId == room && t.UserId == contact);
            if (group == null)
            {
                waiting.Add(group = new MsgChatTalk { RoomId = room, UserId = contact });
            }
            group.Talks.Add(new MsgChatTalk.Talk { TalkId = talkId, Text = text, Time = time, UserId = from });
        }

        // A room message to its members (but the sender, unless told), or kept for those not connected.
        ulong Talk(ChatRoom room, ulong from, string text, bool toSender)
        {
            var msg = new RetChatTalk { RoomId = room.Id.ToString(), TalkId = nextTalk++, Text = text, Time = ChatTime, UserId = from };
            foreach (ulong user in room.Users.Where(u => toSender || u != from))
            {
                if (!Team.Push(user, (int)ChatCmd.Talk | NetManager.MsgType_ChatForward, msg, (long)room.Id))
                {
                    Wait(user, msg.RoomId, 0, msg.TalkId, text, msg.Time, from);
                }
            }
            return msg.TalkId;
        }

        string ChatUserText(ulong id)
        {
            return id + "|" + accounts[id].Name + "|0||0";
        }

        RetChatGetRoom RoomInfo(ChatRoom room)
        {
            var info = new RetChatGetRoom { Succ = true, RoomId = room.Id.ToString(), Type = room.Type, Name = room.Name, OnlyStr = room.OnlyStr, Owner = room.Owner };
            info.UserList.AddRange(room.Users.Select(u => new MsgChatUser { Id = u, Account = accounts[u].Name }));
            return info;
        }

        RetChatSyn Syn(ulong id)
        {
            ChatSettings s = SettingsOf(id);
            var syn = new RetChatSyn { PersonalSet = s.Personal };
            syn.Rooms.AddRange(chatRooms.Values.Where(r => r.Users.Contains(id)).Select(r => r.Id));
            syn.Sets.AddRange(s.Contacts.Values);
            syn.Talks.AddRange(s.Waiting);
            s.Waiting.Clear();
            return syn;
        }

        bool ChatCommand(Account player, int cmd, long roomId, MemoryStream body)
        {
            const int Chat = NetManager.MsgType_Chat, Forward = NetManager.MsgType_ChatForward;
            if ((cmd & (Chat | Forward)) == 0)
            {
                return false;
            }
            var c = (ChatCmd)(cmd & ~(Chat | Forward));
            Type type = typeof(ReqChatSyn).Assembly.GetType("usercmd.ReqChat" + c);
            object req = type == null ? null : ProtoBuf.Serializer.NonGeneric.Deserialize(type, body);
            ulong me = player.Id;
            lock (sync)
            {
                ChatRoom room = null;
                if ((cmd & Forward) != 0)
                {
                    chatRooms.TryGetValue((ulong)roomId, out room);
                    if (room != null && !room.Users.Contains(me))
                    {
                        room = null;
                    }
                }
                switch (c)
                {
                    case ChatCmd.Create:
                        var create = (ReqChatCreate)req;
                        room = new ChatRoom { Id = nextChatRoom++, Type = create.Type, Name = create.Name, OnlyStr = create.OnlyStr, Owner = me };
                        room.Users.AddRange(new[] { me }.Concat(create.UserList).Where(accounts.ContainsKey).Distinct());
                        chatRooms[room.Id] = room;
                        var created = new RetChatCreate { RoomId = room.Id.ToString(), Type = room.Type, Name = room.Name, OnlyStr = room.OnlyStr, Owner = me };
                        created.UserList.AddRange(room.Users.Select(u => new RetChatCreate.UserDetail { Id = u, Account = accounts[u].Name }));
                        room.Users.ForEach(u => Team.Push(u, cmd, created));
                        break;
                    case ChatCmd.Syn:
                        Team.Push(me, cmd, Syn(me));
                        break;
                    case ChatCmd.GetRoom:
                        Team.Push(me, cmd, room == null ? new RetChatGetRoom { RoomId = ((ReqChatGetRoom)req).RoomId } : RoomInfo(room), roomId);
                        break;
                    case ChatCmd.Join:
                        List<ulong> joined = room == null ? new List<ulong>() : ((ReqChatJoin)req).UserList.Where(u => accounts.ContainsKey(u) && !room.Users.Contains(u)).Distinct().ToList();
                        if (joined.Count > 0)
                        {
                            room.Users.AddRange(joined);
                            Talk(room, me, "[sys=4]" + string.Join(";", joined.Select(ChatUserText)), true);
                        }
                        break;
                    case ChatCmd.Kick:
                        List<ulong> kicked = room == null || room.Owner != me ? new List<ulong>() : ((ReqChatKick)req).UserIdList.Where(u => u != me && room.Users.Contains(u)).ToList();
                        if (kicked.Count > 0)
                        {
                            Talk(room, me, "[sys=2]" + string.Join(";", kicked), true);
                            room.Users.RemoveAll(kicked.Contains);
                            kicked.ForEach(u => Team.Push(u, (int)ChatCmd.Close | Chat, new RetChatClose { RoomId = room.Id.ToString() }));
                        }
                        break;
                    case ChatCmd.Leave:
                        if (room != null)
                        {
                            if (room.Users.Count > 1)
                            {
                                // The owner hands the room to the next member (GiveIn), anyone else just leaves.
                                bool owner = room.Owner == me;
                                room.Owner = owner ? room.Users.First(u => u != me) : room.Owner;
                                Talk(room, me, owner ? "[sys=5]" + room.Owner : "[sys=3]" + player.Name, false);
                            }
                            room.Users.Remove(me);
                            if (room.Users.Count == 0)
                            {
                                chatRooms.Remove(room.Id);
                            }
                        }
                        break;
                    case ChatCmd.ChangeName:
                        if (room != null)
                        {
                            room.Name = ((ReqChatChangeName)req).Name;
                            Talk(room, me, "[sys=1]" + room.Name, true);
                        }
                        break;
                    case ChatCmd.Delete:
                        if (room != null && room.Owner == me)
                        {
                            chatRooms.Remove(room.Id);
                            room.Users.Where(u => u != me).ToList().ForEach(u => Team.Push(u, (int)ChatCmd.Close | Chat, new RetChatClose { RoomId = room.Id.ToString() }));
                            Team.Push(me, cmd, new RetChatDelete { RoomId = room.Id.ToString() }, roomId);
                        }
                        break;
                    case ChatCmd.Talk:
                        if (room != null)
                        {
                            Talk(room, me, ((ReqChatTalk)req).Text, true);
                        }
                        break;
                    case ChatCmd.Private:
                        var p = (ReqChatPrivate)req;
                        ChatPrivate(me, p.ToUserId, p.Text, p.TypeId);
                        break;
                    case ChatCmd.Set:
                        var set = (ReqChatSet)req;
                        string key = string.IsNullOrEmpty(set.RoomId) ? "@" + set.Id : set.RoomId + "@";
                        MsgChatSynSet saved;
                        if (!SettingsOf(me).Contacts.TryGetValue(key, out saved))
                        {
                            SettingsOf(me).Contacts[key] = saved = new MsgChatSynSet { RoomId = set.RoomId ?? string.Empty, UserId = (int)set.Id };
                        }
                        if (set.Type == 1)
                        {
                            saved.Top = set.IsOpen;
                        }
                        else
                        {
                            saved.Disturb = set.IsOpen;
                        }
                        Team.Push(me, cmd, new RetChatSet { Type = set.Type, IsOpen = set.IsOpen });
                        break;
                    case ChatCmd.PersonalSet:
                        var personal = (ReqChatPersonalSet)req;
                        if (personal.Type == 0)
                        {
                            SettingsOf(me).Personal.FriendTalk = personal.IsOpen;
                        }
                        else
                        {
                            SettingsOf(me).Personal.QuickTalk = personal.IsOpen;
                        }
                        Team.Push(me, cmd, new RetChatPersonalSet());
                        break;
                    case ChatCmd.Power:
                        // Someone who lets friends alone talk to them (FriendTalk) can be talked to by friends only.
                        Account to;
                        accounts.TryGetValue(((ReqChatPower)req).ToUserId, out to);
                        bool friends = to != null && to.Follows.Contains(me) && player.Follows.Contains(to.Id);
                        Team.Push(me, cmd, new RetChatPower { Succ = to != null && (!SettingsOf(to.Id).Personal.FriendTalk || friends) });
                        break;
                    case ChatCmd.FansClose:
                        var close = (ReqChatFansClose)req;
                        SettingsOf(me).Waiting.RemoveAll(t => t.RoomId.Length == 0 && t.UserId == close.ToUserId);
                        Team.Push(me, cmd, new RetChatFansClose { ToUserId = (int)close.ToUserId });
                        break;
                    case ChatCmd.RedSend:
                        var send = (ReqChatRedSend)req;
                        if (room == null || send.Nums == 0 || send.Total < send.Nums)
                        {
                            break;
                        }
                        ref uint wallet = ref Wallet(PurseOf(me), (int)send.TypeId);
                        if (wallet < send.Total)
                        {
                            Team.Push(me, (int)ChatCmd.Error | Chat, new RetChatError { RetCode = NoMoney });
                            break;
                        }
                        wallet -= send.Total;
                        var bag = new ChatRedBag { Type = send.TypeId, EndTime = ChatTime + 24 * 3600 };
                        // Random shares of the total, each at least one and at most twice the mean of what is left.
                        uint left = send.Total;
                        for (uint n = send.Nums; n > 1; n--)
                        {
                            bag.Shares.Add((uint)redRandom.Next(1, (int)(2 * left / n)));
                            left -= bag.Shares[bag.Shares.Count - 1];
                        }
                        bag.Shares.Add(left);
                        room.RedBags[Talk(room, me, "[sys=6]" + send.TypeId + ";" + send.Nums + ";" + send.Total + ";" + send.Text, true)] = bag;
                        break;
                    case ChatCmd.RedReceive:
                    case ChatCmd.RedSee:
                        var see = new RetChatRedSee { RoomId = room == null ? string.Empty : room.Id.ToString() };
                        see.TalkId = c == ChatCmd.RedSee ? ((ReqChatRedSee)req).TalkId : ((ReqChatRedReceive)req).TalkId;
                        ChatRedBag red = null;
                        if (room != null && room.RedBags.TryGetValue(see.TalkId, out red))
                        {
                            if (c == ChatCmd.RedReceive && red.Shares.Count > 0 && ChatTime < red.EndTime && !red.Receives.Any(r => r.UserId == me))
                            {
                                Wallet(PurseOf(me), (int)red.Type) += red.Shares[0];
                                red.Receives.Add(new MsgRedDetail { UserId = me, Loves = red.Shares[0], Time = ChatTime });
                                red.Shares.RemoveAt(0);
                            }
                            see.Succ = true;
                            see.EndTime = red.EndTime;
                            see.Receives.AddRange(red.Receives);
                        }
                        Team.Push(me, (int)ChatCmd.RedSee | Forward, see, roomId);
                        break;
                }
            }
            return true;
        }
    }
}
