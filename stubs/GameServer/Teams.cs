// Stand-in for the game's team-up and custom room servers: teams, invitations, custom rooms and their start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        public const int TeamSize = 5;      // InvidedPanel shows "(n/5)"
        public const int CustomRoomSize = 50; // CreateRoomPopUI shows "(n/50)"
        const int TeamModel = 1;              // RoomType.Team: a custom room's players in teams of MemNum

        // A team: the leader first, each member's name in the team, the players invited; its QR code lets a scanner in.
        public class TeamUp
        {
            public readonly List<ulong> Members = new List<ulong>();
            public readonly Dictionary<ulong, string> Names = new Dictionary<ulong, string>();
            public readonly HashSet<ulong> Invited = new HashSet<ulong>();
            public readonly string QrCode = Guid.NewGuid().ToString("N");
            public bool Started;

            public ulong Leader
            {
                get { return Members[0]; }
            }
        }

        // A custom room: its data as MSG_ROOM_TEAM_LIST sends it (members in its teams), the password, the invited.
        public class CustomRoom
        {
            public RetRoomTeamList Data;
            public string Passwd = string.Empty;
            public readonly HashSet<ulong> Invited = new HashSet<ulong>();
            public bool Started;

            public List<UserData> Members
            {
                get { return Data.Teams.SelectMany(t => t.Mems).ToList(); }
            }
        }

        readonly Dictionary<ulong, TeamUp> teamOf = new Dictionary<ulong, TeamUp>();
        readonly Dictionary<ulong, CustomRoom> roomOf = new Dictionary<ulong, CustomRoom>();
        readonly Dictionary<ulong, HashSet<ulong>> mates = new Dictionary<ulong, HashSet<ulong>>();

        public TeamUp TeamOf(ulong id)
        {
            lock (sync) { TeamUp t; return teamOf.TryGetValue(id, out t) ? t : null; }
        }

        public CustomRoom CustomRoomOf(ulong id)
        {
            lock (sync) { CustomRoom r; return roomOf.TryGetValue(id, out r) ? r : null; }
        }

        // A player's state in the team's invite lists: invited by the team already, in a match (not to be invited
        // now), else online or not (OnlineOf).
        uint InviteState(TeamUp t, ulong id)
        {
            return t != null && t.Invited.Contains(id) ? (uint)OnlineState.Invite : InMatch(id) ? (uint)OnlineState.Online : OnlineOf(id);
        }

        bool InMatch(ulong id)
        {
            return Room.Port != 0 && Room.Playing.Any(p => p.Id == id);
        }

        bool TeamCommand(Account player, int cmd, long room, MemoryStream body)
        {
            lock (sync)
            {
                return TeamUpCommand(player, cmd, body) || CustomRoomCommand(player, cmd, body);
            }
        }

        bool TeamUpCommand(Account player, int cmd, MemoryStream body)
        {
            ulong id = player.Id;
            TeamUp t = TeamOf(id);
            switch (cmd)
            {
                case NetCmd.MSG_TEAM_LOGIN:
                    // Back on the team server with a place in the running room of its custom room: the offer to go
                    // back (CreateRoomReconect, in the lobby).
                    CustomRoom r = CustomRoomOf(id);
                    RetCheckConnect seat = Room.Port == 0 ? new RetCheckConnect() : Room.CheckConnect(id);
                    if (seat.NeedConn && r != null && r.Started)
                    {
                        Team.Push(id, NetCmd.MSG_GET_TEAMROOM_INFO, new RetTReConnect { EndTime = (int)seat.ETime, Model = r.Data.Model, RoomName = r.Data.Name, UserNum = r.Members.Count });
                    }
                    return false;
                case NetCmd.MSG_CREATE_TEAM:
                    Leave(id);
                    t = new TeamUp();
                    Enter(t, player);
                    Team.Push(id, cmd, new RetCreateTeam());
                    return true;
                case NetCmd.MSG_TEAM_LIST:
                    Team.Push(id, cmd, TeamList(t));
                    return true;
                case NetCmd.MSG_TEAM_ONLINE_FRIEND:
                    var friends = new RetOnlineFriendList();
                    friends.Players.AddRange(player.Follows.Where(f => player.Fans.Contains(f) && Team.Online(f)).Select(f => new RetOnlineFriendList.FriendData
                    {
                        Id = f, Account = accounts[f].Name, Level = 1, State = InviteState(t, f)
                    }));
                    Team.Push(id, cmd, friends);
                    return true;
                case NetCmd.MSG_TEAM_ONLINE_NEWBIE:
                    var newbies = new RetNewbieList();
                    newbies.Players.AddRange(accounts.Values.Where(a => a.Newbie && a.Id != id && Team.Online(a.Id)).Select(a => new RetNewbieList.NewbieData { Id = a.Id, Account = a.Name }));
                    Team.Push(id, cmd, newbies);
                    return true;
                case NetCmd.MSG_TEAM_INVITE:
                    // Sent by the leader (an invitation) or by a member asking a friend in: the invited joins the leader.
                    ReqTeamInvite invite = ProtoBuf.Serializer.Deserialize<ReqTeamInvite>(body);
                    foreach (ulong to in invite.Ids.Where(x => t != null && accounts.ContainsKey(x) && !t.Members.Contains(x)))
                    {
                        t.Invited.Add(to);
                        Team.Push(to, cmd, new RetTeamInvite
                        {
                            InvId = id, InvName = player.Name, InvLevel = 1, InvType = (int)invite.InvType, IsNewbie = player.Newbie, LeaderId = t.Leader
                        });
                    }
                    return true;
                case NetCmd.MSG_TEAM_DO_INVITE:
                    // Options 1 accepts (an invitation, or the team's QR code), 2 declines or leaves the team.
                    ReqDoInvite answer = ProtoBuf.Serializer.Deserialize<ReqDoInvite>(body);
                    TeamUp joining = TeamOf(answer.LeaderId);
                    int code = NetCmd.MSG_ERROR_NONE;
                    if (joining == null || joining.Leader != answer.LeaderId)
                    {
                        code = NetCmd.MSG_ERROR_ERROR_NO_PLAYER;
                    }
                    else if (answer.Options != 1)
                    {
                        joining.Invited.Remove(id);
                        if (t == joining && id != joining.Leader)
                        {
                            Leave(id);
                        }
                    }
                    else if (t != joining && !joining.Invited.Contains(id) && (answer.QrCode.Length == 0 || answer.QrCode != joining.QrCode))
                    {
                        code = NetCmd.MSG_ERROR_ERROR_NO_PLAYER;
                    }
                    else if (t != joining && joining.Members.Count >= TeamSize)
                    {
                        code = NetCmd.MSG_ERROR_ERROR_IN_ROOM_FULL;
                    }
                    else if (t != joining)
                    {
                        Leave(id);
                        Enter(joining, player);
                    }
                    Team.Push(id, cmd, new RetDoInvite { RetCode = code });
                    if (code == NetCmd.MSG_ERROR_NONE && answer.Options == 1)
                    {
                        PushTeamList(joining);
                    }
                    return true;
                case NetCmd.MSG_TEAM_KICK_USER:
                    ulong kicked = ProtoBuf.Serializer.Deserialize<ReqTeamKickUser>(body).Id;
                    if (t != null && t.Leader == id && kicked != id && t.Members.Contains(kicked))
                    {
                        Team.Push(kicked, cmd, new RetTeamKickUser { Id = kicked });
                        Leave(kicked);
                    }
                    return true;
                case NetCmd.MSG_TEAM_CHANGE_NAME:
                    if (t != null)
                    {
                        t.Names[id] = ProtoBuf.Serializer.Deserialize<ReqChangeName>(body).Name;
                        PushTeamList(t);
                    }
                    Team.Push(id, cmd, new RetChangeName());
                    return true;
                case NetCmd.MSG_TEAM_DISSOLVE:
                    if (t == null)
                    {
                        Team.Push(id, cmd, new RetDissolveTeam());
                    }
                    Leave(id);
                    return true;
                case NetCmd.MSG_TEAM_START_GAME:
                    // The leader starts the team's room for all; while it runs, the one asking goes back into it.
                    if (t != null && Running(t.Started, t.Members))
                    {
                        StartTogether(new[] { id });
                    }
                    else if (t != null && t.Leader == id)
                    {
                        t.Started = true;
                        StartTogether(t.Members);
                    }
                    return true;
                case NetCmd.MSG_REQ_JOIN_TROOM:
                    // Back into the running room of the player's team or custom room.
                    CustomRoom mine = CustomRoomOf(id);
                    if (t != null && Running(t.Started, t.Members) || mine != null && Running(mine.Started, mine.Members.Select(m => m.UId)))
                    {
                        StartTogether(new[] { id });
                    }
                    return true;
            }
            return false;
        }

        bool CustomRoomCommand(Account player, int cmd, MemoryStream body)
        {
            ulong id = player.Id;
            CustomRoom r = CustomRoomOf(id);
            bool leader = r != null && r.Data.LeaderId == id;
            switch (cmd)
            {
                case NetCmd.MSG_ROOM_CREATE_OK:
                    ReqCreateRoom create = ProtoBuf.Serializer.Deserialize<ReqCreateRoom>(body);
                    Leave(id);
                    r = new CustomRoom
                    {
                        Data = new RetRoomTeamList
                        {
                            CanJoin = true, GTime = Room.RoomSeconds, LeaderId = id, MemNum = TeamSize, Model = create.Model, Name = create.Name,
                            Priv = create.Priv, QrCode = Guid.NewGuid().ToString("N"), TeamNum = 10
                        }
                    };
                    Arrange(r);
                    Join(r, player);
                    Team.Push(id, cmd, new RetErrorMsg());
                    return true;
                case NetCmd.MSG_ROOM_TEAM_LIST:
                    if (r == null)
                    {
                        Team.Push(id, NetCmd.MSG_TEAM_ERR, new RetErrorCmd { RetCode = NetCmd.MSG_ERROR_ERROR_NO_PLAYER });
                    }
                    else
                    {
                        Team.Push(id, cmd, r.Data);
                    }
                    return true;
                case NetCmd.MSG_ROOM_INFO_OK:
                    ReqSetRoomData set = ProtoBuf.Serializer.Deserialize<ReqSetRoomData>(body);
                    if (leader)
                    {
                        RetRoomTeamList d = r.Data;
                        d.Name = set.Name;
                        d.Model = (int)set.Model;
                        d.Priv = (int)set.Priv;
                        d.GTime = (int)set.GTime;
                        d.CanJoin = set.CanJoin;
                        d.TeamNum = (int)set.TeamNum;
                        d.MemNum = (int)set.MemNum;
                        r.Passwd = set.Priv == 2 ? set.Passwd : string.Empty;
                        Arrange(r);
                        PushRoom(r, cmd, new RetSetRoomData { Name = d.Name, Model = d.Model, Priv = d.Priv, GTime = d.GTime, CanJoin = d.CanJoin, TeamNum = d.TeamNum, MemNum = d.MemNum });
                        PushRoom(r, NetCmd.MSG_ROOM_TEAM_LIST, d);
                    }
                    return true;
                case NetCmd.MSG_T_KICK_USER:
                    ulong kicked = ProtoBuf.Serializer.Deserialize<ReqTKickUser>(body).UId;
                    if (leader && kicked != id && r.Members.Any(m => m.UId == kicked))
                    {
                        Team.Push(kicked, cmd, new RetTKickUser());
                        Leave(kicked);
                    }
                    return true;
                case NetCmd.MSG_TSET_MEMPRIV:
                    ReqSetTMemPriv priv = ProtoBuf.Serializer.Deserialize<ReqSetTMemPriv>(body);
                    UserData member = r == null ? null : r.Members.FirstOrDefault(m => m.UId == priv.UId);
                    if (leader && member != null)
                    {
                        member.Priv = (int)priv.Priv;
                        PushRoom(r, cmd, new RetSetTMemPriv { UId = priv.UId, Priv = member.Priv });
                    }
                    return true;
                case NetCmd.MSG_RANDOM_USER_NUM:
                    // The members dealt out at random over the teams.
                    if (leader)
                    {
                        List<UserData> all = r.Members.OrderBy(m => random.Next()).ToList();
                        r.Data.Teams.ForEach(x => x.Mems.Clear());
                        for (int i = 0; i < all.Count; i++)
                        {
                            r.Data.Teams[i % r.Data.Teams.Count].Mems.Add(all[i]);
                        }
                        PushRoom(r, NetCmd.MSG_ROOM_TEAM_LIST, r.Data);
                    }
                    return true;
                case NetCmd.MSG_CHGTEAM:
                    ReqChangeTeam change = ProtoBuf.Serializer.Deserialize<ReqChangeTeam>(body);
                    RetRoomTeamList.TeamData from = r == null ? null : r.Data.Teams.FirstOrDefault(x => x.TId == change.OldTId);
                    RetRoomTeamList.TeamData into = r == null ? null : r.Data.Teams.FirstOrDefault(x => x.TId == change.NewTId);
                    UserData self = from == null ? null : from.Mems.FirstOrDefault(m => m.UId == id);
                    if (self != null && into != null && into.Mems.Count < r.Data.MemNum)
                    {
                        from.Mems.Remove(self);
                        into.Mems.Add(self);
                        PushRoom(r, cmd, new RetChangeTeam { OldTId = (int)from.TId, NewTId = (int)into.TId, UId = id });
                    }
                    return true;
                case NetCmd.MSG_SET_TEAM_NAME:
                    ReqSetTeamName tname = ProtoBuf.Serializer.Deserialize<ReqSetTeamName>(body);
                    RetRoomTeamList.TeamData named = r == null ? null : r.Data.Teams.FirstOrDefault(x => x.TId == tname.TeamId);
                    if (named != null && (leader || named.Mems.Any(m => m.UId == id)))
                    {
                        named.Name = tname.TName;
                        PushRoom(r, cmd, new RetSetTeamName { TeamId = (int)named.TId, TName = named.Name });
                    }
                    return true;
                case NetCmd.MSG_ROOM_CHANGE_NAME:
                    string name = ProtoBuf.Serializer.Deserialize<ReqRChgName>(body).Name;
                    if (r != null)
                    {
                        r.Members.First(m => m.UId == id).Name = name;
                        PushRoom(r, cmd, new RetRChgName { UId = id, Name = name });
                    }
                    return true;
                case NetCmd.MSG_ROOM_INVITE:
                    // The leader, or a member given the right (Priv 1), invites.
                    if (r != null && (leader || r.Members.First(m => m.UId == id).Priv == 1))
                    {
                        foreach (ulong to in ProtoBuf.Serializer.Deserialize<ReqRoomInvite>(body).Ids.Where(accounts.ContainsKey))
                        {
                            r.Invited.Add(to);
                            Team.Push(to, cmd, new RetRoomInvite { InvId = id, InvName = player.Name, InvLevel = 1, LeaderId = r.Data.LeaderId });
                        }
                    }
                    return true;
                case NetCmd.MSG_ROOM_DO_INVITE:
                    // Options 1 accepts an invitation, 2 declines it or leaves the room.
                    ReqDoRoomInvite answer = ProtoBuf.Serializer.Deserialize<ReqDoRoomInvite>(body);
                    CustomRoom joining = CustomRoomOf(answer.LeaderId);
                    uint code = NetCmd.MSG_ERROR_NONE;
                    if (joining == null)
                    {
                        code = NetCmd.MSG_ERROR_ERROR_NO_PLAYER;
                    }
                    else if (answer.Options != 1)
                    {
                        joining.Invited.Remove(id);
                        if (r == joining && !leader)
                        {
                            Leave(id);
                        }
                    }
                    else if (r != joining)
                    {
                        code = joining.Invited.Remove(id) ? Admission(joining) : NetCmd.MSG_ERROR_ERROR_NO_PLAYER;
                        if (code == NetCmd.MSG_ERROR_NONE)
                        {
                            Leave(id);
                            Join(joining, player);
                        }
                    }
                    Team.Push(id, cmd, new RetDoRoomInvite { RetCode = code });
                    return true;
                case NetCmd.MSG_ROOM_DISS:
                    if (r == null)
                    {
                        Team.Push(id, cmd, new RetDissRoom());
                    }
                    Leave(id);
                    return true;
                case NetCmd.MSG_START_RGAME:
                    // The leader starts the room for all; while it runs, the one asking goes back into it.
                    if (r != null && Running(r.Started, r.Members.Select(m => m.UId)))
                    {
                        StartTogether(new[] { id });
                    }
                    else if (leader)
                    {
                        r.Started = true;
                        StartTogether(r.Members.Select(m => m.UId));
                    }
                    return true;
                case NetCmd.MSG_JOIN_TROOM:
                    // By a link, QR code or a friend's card to a room of UserId: a room with a password (Priv 2) wants it
                    // of a player not in it.
                    ReqJoinTRoom join = ProtoBuf.Serializer.Deserialize<ReqJoinTRoom>(body);
                    CustomRoom joined = CustomRoomOf(join.UserId);
                    uint refused = joined == null ? (uint)NetCmd.MSG_ERROR_ERROR_NO_PLAYER
                        : joined == r ? NetCmd.MSG_ERROR_NONE
                        : joined.Data.Priv == 2 && join.Passwd != joined.Passwd ? (uint)NetCmd.MSG_ERROR_ERROR_NEED_JOIN_PASSWD : Admission(joined);
                    if (refused != NetCmd.MSG_ERROR_NONE)
                    {
                        Team.Push(id, NetCmd.MSG_TEAM_ERR, new RetErrorCmd { RetCode = refused });
                        return true;
                    }
                    if (joined != r)
                    {
                        Leave(id);
                        Join(joined, player);
                    }
                    Team.Push(id, NetCmd.MSG_ROOM_TEAM_LIST, joined.Data);
                    return true;
            }
            return false;
        }

        // Recent team mates (InvidingPanel's fourth list), online or not.
        HttpResponse AnswerTeams(int cmd, Dictionary<string, string> args, Account self)
        {
            if (cmd != NetCmd.MSG_PRETEAM_MEMLIST)
            {
                return null;
            }
            var list = new RetPreTeamMemList();
            HashSet<ulong> seen;
            if (self != null && mates.TryGetValue(self.Id, out seen))
            {
                list.TeamMems.AddRange(seen.Select(m => new RetPreTeamMemList.TeamMem
                {
                    Id = m, Account = accounts[m].Name, Level = 1, State = InviteState(TeamOf(self.Id), m)
                }));
            }
            return Reply(list);
        }

        void Enter(TeamUp t, Account player)
        {
            t.Members.Add(player.Id);
            t.Names[player.Id] = player.Name;
            t.Invited.Remove(player.Id);
            teamOf[player.Id] = t;
        }

        // The player leaves the team and the custom room it is in; a leader's leaving dissolves them for all.
        void Leave(ulong id)
        {
            TeamUp t = TeamOf(id);
            if (t != null)
            {
                foreach (ulong m in t.Leader == id ? t.Members.ToList() : new List<ulong> { id })
                {
                    t.Members.Remove(m);
                    teamOf.Remove(m);
                    Team.Push(m, NetCmd.MSG_TEAM_DISSOLVE, new RetDissolveTeam());
                }
                if (t.Members.Count > 0)
                {
                    PushTeamList(t);
                }
            }
            CustomRoom r = CustomRoomOf(id);
            if (r != null && r.Data.LeaderId == id)
            {
                PushRoom(r, NetCmd.MSG_ROOM_DISS, new RetDissRoom());
                r.Members.ForEach(m => roomOf.Remove(m.UId));
            }
            else if (r != null)
            {
                RetRoomTeamList.TeamData team = r.Data.Teams.First(x => x.Mems.Any(m => m.UId == id));
                team.Mems.RemoveAll(m => m.UId == id);
                roomOf.Remove(id);
                PushRoom(r, NetCmd.MSG_EXIT_ROOM, new RetExitRoom { TeamId = (int)team.TId, UId = id });
            }
        }

        RetTeamInviteList TeamList(TeamUp t)
        {
            var list = new RetTeamInviteList();
            if (t != null)
            {
                list.QrCode = t.QrCode;
                list.Players.AddRange(t.Members.Select(m => new RetTeamInviteList.MemberData
                {
                    Id = m, Account = accounts[m].Name, Name = t.Names[m], IsLeader = m == t.Leader, IsNewbie = accounts[m].Newbie
                }));
            }
            return list;
        }

        void PushTeamList(TeamUp t)
        {
            RetTeamInviteList list = TeamList(t);
            t.Members.ForEach(m => Team.Push(m, NetCmd.MSG_TEAM_LIST, list));
        }

        void PushRoom(CustomRoom r, int cmd, object msg)
        {
            r.Members.ForEach(m => Team.Push(m.UId, cmd, msg));
        }

        // Teams 1..TeamNum in the team model (a member of a team gone moves to the first with room), one team otherwise.
        void Arrange(CustomRoom r)
        {
            RetRoomTeamList d = r.Data;
            List<UserData> all = r.Members;
            int count = d.Model == TeamModel ? Math.Max(1, d.TeamNum) : 1;
            List<RetRoomTeamList.TeamData> old = d.Teams.ToList();
            d.Teams.Clear();
            for (uint tid = 1; tid <= count; tid++)
            {
                RetRoomTeamList.TeamData was = old.FirstOrDefault(x => x.TId == tid);
                d.Teams.Add(new RetRoomTeamList.TeamData { TId = tid, Name = was == null ? string.Empty : was.Name });
            }
            foreach (UserData m in all)
            {
                RetRoomTeamList.TeamData was = old.First(x => x.Mems.Contains(m));
                RetRoomTeamList.TeamData keep = d.Teams.FirstOrDefault(x => x.TId == was.TId && x.Mems.Count < d.MemNum);
                (keep ?? d.Teams.FirstOrDefault(x => x.Mems.Count < d.MemNum) ?? d.Teams[0]).Mems.Add(m);
            }
        }

        uint Admission(CustomRoom r)
        {
            bool room = r.Members.Count < CustomRoomSize && (r.Data.Model != TeamModel || r.Data.Teams.Any(x => x.Mems.Count < r.Data.MemNum));
            return room ? NetCmd.MSG_ERROR_NONE : (uint)NetCmd.MSG_ERROR_ERROR_IN_ROOM_FULL;
        }

        void Join(CustomRoom r, Account player)
        {
            var data = new UserData { UId = player.Id, Account = player.Name, Name = player.Name, Level = 1 };
            RetRoomTeamList.TeamData team = r.Data.Teams.FirstOrDefault(x => x.Mems.Count < r.Data.MemNum) ?? r.Data.Teams[0];
            PushRoom(r, NetCmd.MSG_INTO_ROOM, new RetIntoRoom { TeamId = (int)team.TId, UData = data });
            team.Mems.Add(data);
            roomOf[player.Id] = r;
        }

        // The players a player plays with as a team: its started team, or its team of a custom room in the team model.
        IEnumerable<ulong> TeamIds(ulong id)
        {
            TeamUp t = TeamOf(id);
            CustomRoom r = CustomRoomOf(id);
            if (t != null && t.Started)
            {
                return t.Members;
            }
            return r == null || r.Data.Model != TeamModel ? new ulong[0] : r.Data.Teams.First(x => x.Mems.Any(m => m.UId == id)).Mems.Select(m => m.UId);
        }

        // Whether a team or custom room started has a player with a place in the running room still.
        bool Running(bool started, IEnumerable<ulong> players)
        {
            return started && Room.Port != 0 && players.Any(m => Room.CheckConnect(m).NeedConn);
        }

        // Each player gets a seat in the room (started with the first), with its team (TeamIds), and the address with
        // its key; they become mates.
        void StartTogether(IEnumerable<ulong> players)
        {
            if (Room.Port == 0)
            {
                Room.Start();
                accounts[RoomServer.BotId] = new Account { Id = RoomServer.BotId, Name = "Bot", Newbie = false };
            }
            List<ulong> all = players.ToList();
            foreach (ulong m in all)
            {
                RetIntoFRoom seat = Room.Admit(m, accounts[m].Name, 0, 0, TeamIds(m));
                accounts[m].Newbie = false;
                Team.Push(m, NetCmd.MSG_TEAM_START_GAME, new RetStartGame { Address = seat.Addr, Key = seat.Key });
                if (!mates.ContainsKey(m))
                {
                    mates[m] = new HashSet<ulong>();
                }
                mates[m].UnionWith(all.Where(x => x != m));
            }
        }
    }
}
