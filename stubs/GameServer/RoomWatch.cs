// Stand-in for the game's room server, its watching part: spectators (model 2) that get the watched player's view,
// the player list, barrage, bans of viewers, loves and gifts to the watched player, live (anchor) on and off, and
// the turn to speak on the voice relay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using usercmd;

namespace GameServer
{
    public partial class RoomServer
    {
        public const uint SpeakSeconds = 10;    // a turn to speak
        public const int GiftBroadcast = 1001;  // the room's gift broadcast (GiftInfo), a number of its own

        private readonly List<Player> watchers = new List<Player>();
        private readonly HashSet<ulong> anchors = new HashSet<ulong>();
        private readonly Dictionary<ulong, HashSet<ulong>> bans = new Dictionary<ulong, HashSet<ulong>>();
        private readonly Dictionary<ulong, Dictionary<ulong, uint>> lovers = new Dictionary<ulong, Dictionary<ulong, uint>>();

        // A gift given to a player of the room: the game server tells the team server's clients too.
        public Action<GiftInfo> Gifted;

        // The players in the room now (connected or not), with their names and how many watch them.
        public List<(ulong Id, string Name, int Watchers, bool Anchor)> Playing
        {
            get
            {
                lock (sync)
                {
                    return players.Values.Select(p => (p.Id, p.Name, WatchersOf(p.Id).Count(), anchors.Contains(p.Id))).ToList();
                }
            }
        }

        // A player seated in the room with no connection (another account's match, driven from the server).
        public void Join(ulong id, string name)
        {
            lock (sync)
            {
                Player p = new Player { Id = id, Name = name, JoinTick = ticks };
                players[id] = p;
                Spawn(p);
            }
        }

        // Steers a player as its MSG_MOVE would.
        public void Steer(ulong id, int way, int power)
        {
            lock (sync)
            {
                players[id].Way = way;
                players[id].Power = power;
            }
        }

        // The ball ids of a player.
        public List<uint> BallIds(ulong id)
        {
            lock (sync)
            {
                return BallsOf(id).Select(b => b.Id).ToList();
            }
        }

        public bool Banned(ulong player, ulong viewer)
        {
            lock (sync)
            {
                return bans.ContainsKey(player) && bans[player].Contains(viewer);
            }
        }

        // A player stops hearing a viewer's barrage.
        public void Ban(ulong player, ulong viewer)
        {
            lock (sync)
            {
                if (!bans.ContainsKey(player))
                {
                    bans[player] = new HashSet<ulong>();
                }
                bans[player].Add(viewer);
            }
        }

        // The loves the player got from its viewers in this room.
        public int LovesTo(ulong id)
        {
            lock (sync)
            {
                return lovers.ContainsKey(id) ? (int)lovers[id].Values.Sum(x => (long)x) : 0;
            }
        }

        // A gift from one account to a player of the room: every member is told.
        public void Gift(string from, ulong to, int type, int num)
        {
            lock (sync)
            {
                var gift = new GiftInfo { FromAcc = from, ToId = to, ToAcc = NameOf(to), Type = type, Num = num };
                foreach (Player m in players.Values.Concat(watchers).ToList())
                {
                    Send(m, GiftBroadcast, gift);
                }
                Gifted?.Invoke(gift);
            }
        }

        private void ResetWatch()
        {
            watchers.Clear();
            anchors.Clear();
            bans.Clear();
            lovers.Clear();
        }

        private IEnumerable<Player> WatchersOf(ulong id)
        {
            return watchers.Where(w => w.Watching == id);
        }

        // The watched player and its spectators.
        private List<Player> Audience(ulong id)
        {
            Player p;
            var all = WatchersOf(id).ToList();
            if (players.TryGetValue(id, out p))
            {
                all.Add(p);
            }
            return all;
        }

        // A spectator gets the login result of the watched player's view: its id and name, the balls, the others.
        private void WatchLogin(Socket socket, Player seat)
        {
            Player watched;
            if (!players.TryGetValue(seat.Watching, out watched))
            {
                SendTo(socket, NetCmd.MSG_LOGIN_RESULT, new MsgLoginResult { ok = false });
                return;
            }
            foreach (Player old in watchers.Where(w => w.Id == seat.Id).ToList())
            {
                Unwatch(old);
            }
            seat.Socket = socket;
            watchers.Add(seat);
            MsgLoginResult result = ViewOf(watched);
            seat.Known = new HashSet<uint>(balls.Keys);
            Send(seat, NetCmd.MSG_LOGIN_RESULT, result);
            SendTop(seat);
            SendVoice(seat);
            if (anchors.Contains(watched.Id))
            {
                Send(seat, NetCmd.MSG_ANCHOR, new Anchor());
            }
            Send(watched, NetCmd.MSG_ADDWATCHED, new RetAddWatcher { Id = seat.Id, Name = seat.Name, Num = WatchersOf(watched.Id).Count() });
        }

        // A spectator gone: the watched player is told how many still watch.
        private void Unwatch(Player w)
        {
            watchers.Remove(w);
            Player watched;
            if (players.TryGetValue(w.Watching, out watched))
            {
                Send(watched, NetCmd.MSG_ADDWATCHED, new RetAddWatcher { Id = w.Id, Num = WatchersOf(w.Watching).Count() });
            }
        }

        // The watching commands of players and spectators; a spectator has no other (true: handled).
        private bool WatchCommand(Player p, int cmd, MemoryStream body)
        {
            ulong target = p.Watching != 0 ? p.Watching : p.Id;
            if (cmd == NetCmd.MSG_PLAYERINROOM)
            {
                var list = new PlayerInRoom();
                list.Player.AddRange(players.Values.Select(x => new PlayerInRoom.User { Account = x.Name, UID = x.Id, WNum = WatchersOf(x.Id).Count() }));
                Send(p, cmd, list);
            }
            else if (cmd == NetCmd.MSG_BARRAGE_2)
            {
                // The sender is who the connection is.
                Barrage barrage = ProtoBuf.Serializer.Deserialize<Barrage>(body);
                barrage.Watcher = barrage.Watcher ?? new Watcher();
                barrage.Watcher.UID = p.Id;
                barrage.Watcher.NickName = p.Name;
                // A viewer the watched player banned is heard by no one; one a member banned, not by that member.
                foreach (Player m in players.Values.Concat(watchers).Where(m => !Banned(target, p.Id) && !Banned(m.Id, p.Id)).ToList())
                {
                    Send(m, cmd, barrage);
                }
            }
            else if (cmd == (int)MsgType.AddBanUser && p.Watching == 0)
            {
                Ban(p.Id, ProtoBuf.Serializer.Deserialize<AddBanUser>(body).UID);
            }
            else if (cmd == NetCmd.SER_LOVE && p.Watching != 0)
            {
                // Loves to the watched player: this one's and everyone's so far, to its audience.
                GiftInfo gift = ProtoBuf.Serializer.Deserialize<GiftInfo>(body);
                uint num = (uint)Math.Max(1, gift.Num);
                if (!lovers.ContainsKey(target))
                {
                    lovers[target] = new Dictionary<ulong, uint>();
                }
                Dictionary<ulong, uint> given = lovers[target];
                given[p.Id] = (given.ContainsKey(p.Id) ? given[p.Id] : 0) + num;
                var msg = new Lovers { TotalCnt = (int)given.Values.Sum(x => (long)x) };
                msg.LoveInterval.Add(new LoveUser { Account = p.Name, UID = p.Id, LoveCnt = num });
                msg.LoveUsers.AddRange(given.OrderByDescending(x => x.Value).Select(x => new LoveUser { Account = watchers.Concat(players.Values).First(w => w.Id == x.Key).Name, UID = x.Key, LoveCnt = x.Value }));
                foreach (Player m in Audience(target))
                {
                    Send(m, cmd, msg);
                }
            }
            else if ((cmd == NetCmd.MSG_ANCHOR || cmd == NetCmd.MSG_UNANCHOR) && p.Watching == 0)
            {
                if (cmd == NetCmd.MSG_ANCHOR)
                {
                    anchors.Add(p.Id);
                }
                else
                {
                    anchors.Remove(p.Id);
                }
                foreach (Player m in Audience(p.Id))
                {
                    Send(m, cmd, new Anchor());
                }
            }
            else if (cmd == NetCmd.MSG_TO_SPEAK && p.Watching == 0)
            {
                // A turn to speak is free here: granted, and every member is told who speaks.
                Send(p, NetCmd.MSG_SPEAK, new RetToSpeak { RetCode = 0, Time = SpeakSeconds, Money = 0 });
                var user = new RetSpeakUser { Id = p.Id, Name = p.Name, TotalTm = SpeakSeconds, NeedTm = SpeakSeconds };
                foreach (Player m in players.Values.Concat(watchers).ToList())
                {
                    Send(m, NetCmd.MSG_SPEAK_U, user);
                }
            }
            else
            {
                return p.Watching != 0;
            }
            return true;
        }

        private void SendVoice(Player p)
        {
            Send(p, NetCmd.MSG_TEAM_VOICE, new RetVoiceInfo { Address = "127.0.0.1:" + RelayPort, RoomId = (uint)Port });
        }
    }
}
