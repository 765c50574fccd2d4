// Stand-in for the game's corps server: corps, members, join requests, events, messages and corps battles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        public const int CorpFounders = 5;     // the create page's five places: the corps is made when five have signed
        public const int CorpMaxMembers = 30;
        public const int BattleSize = 5;       // InvidedPanel's "(n/5)"
        public const int BattleCups = 10;      // cups the first corps of a battle wins; the others lose half of it
        // No error code tells of a taken name, a full corps or a wrong right: the generic "try again later".
        const int CorpRefused = NetCmd.MSG_ERROR_ERROR_TRY_TOO_MANY;

        public class Corp
        {
            public ulong Id, Leader;
            public string Name, Logo = string.Empty, Desc = string.Empty;
            public int ClassicLogo, Status, Cups;
            public int Level;                    // a new corps' 0, one up for each corps battle it wins
            public readonly List<ulong> Members = new List<ulong>(); // in the order they joined
            public readonly HashSet<ulong> Fans = new HashSet<ulong>();
            public readonly List<CorpRoutine> Routines = new List<CorpRoutine>();
            public readonly List<RecentMessage> Messages = new List<RecentMessage>();
            public readonly List<CorpCupsHistory.Cup> Honours = new List<CorpCupsHistory.Cup>(); // one a season's end
            public readonly Dictionary<ulong, MemberScore> Scores = new Dictionary<ulong, MemberScore>(); // since each joined
        }

        // A member's corps battle scores: this week's (of week Week) and all since it joined.
        public class MemberScore
        {
            public int Week, WeekScores, CorpScores;
        }

        // A leader change put to the vote (the Meeting routine's ChangeLeaderRoutine): the members asked, the Yes
        // needed, and who answered which.
        class LeaderVote
        {
            public Corp Corp;
            public Account Old, To;
            public CorpRoutine Routine;
            public List<ulong> Asked;
            public readonly List<ulong> Yes = new List<ulong>(), No = new List<ulong>();
            public int Need;
        }

        class CorpAsk
        {
            public ulong Id, Player, Corp;
        }

        class CorpInvite
        {
            public ulong Player, Corp, From;
            public int Type; // 1 to found the corps, 2 to join it
        }

        // A corps battle team: the leader and the members who took the invitation; started, it waits for other corps.
        class Battle
        {
            public Corp Corp;
            public ulong Leader;
            public readonly List<ulong> Members = new List<ulong>();
            public bool Started;
            public MsgEndRoom.BLevelNode Result;
        }

        // Seconds a started corps battle waits for other corps (RetStartBGame.LTime) before the room.
        public int BattleWait = 5;
        // Seconds a leader vote stays open.
        public int VoteSeconds = 24 * 60 * 60;

        readonly Dictionary<ulong, Corp> corps = new Dictionary<ulong, Corp>();
        readonly List<CorpAsk> corpAsks = new List<CorpAsk>();
        readonly List<CorpInvite> corpInvites = new List<CorpInvite>();
        readonly Dictionary<ulong, List<UserCorpTips.TipItem>> corpTips = new Dictionary<ulong, List<UserCorpTips.TipItem>>();
        readonly Dictionary<ulong, int> corpTipsRead = new Dictionary<ulong, int>(); // a player's first tips it has read
        readonly Dictionary<ulong, ulong> routinesSeen = new Dictionary<ulong, ulong>();
        readonly Dictionary<ulong, LeaderVote> votes = new Dictionary<ulong, LeaderVote>(); // the open ones by routine id
        readonly List<Battle> battles = new List<Battle>();
        readonly List<Battle> waiting = new List<Battle>();
        readonly Dictionary<ulong, Battle> inBattleRoom = new Dictionary<ulong, Battle>(); // its own lock: the room thread reads it
        System.Threading.Timer battleTimer;
        ulong nextCorp = 1, nextAsk = 1, nextRoutine = 1;
        int nextCorpMessage = 1;

        // The corps the player belongs to (founding or formed), or null.
        public Corp CorpOf(ulong player)
        {
            lock (sync) { return corps.Values.FirstOrDefault(c => c.Members.Contains(player)); }
        }

        // A command as another account's client sends it (keys and values in turn), for tests of two accounts.
        public HttpResponse CorpsRequest(ulong player, int cmd, params object[] keyValues)
        {
            var args = new Dictionary<string, string>();
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                args[keyValues[i].ToString()] = keyValues[i + 1].ToString();
            }
            lock (sync) { return Answer(cmd, args, accounts[player]); }
        }

        // A corps battle command as another account's team connection sends it.
        public bool CorpsTeamCommand(ulong player, int cmd, object msg)
        {
            var body = new MemoryStream();
            ProtoBuf.Serializer.NonGeneric.Serialize(body, msg);
            body.Position = 0;
            Account a;
            lock (sync) { a = accounts[player]; }
            return CorpsCommand(a, cmd, 0, body);
        }

        RetDetailInfo WithCorp(RetDetailInfo info)
        {
            Corp c = corps.Values.FirstOrDefault(x => x.Members.Contains(info.Id));
            if (c != null)
            {
                info.CorpId = c.Id;
                info.CorpName = c.Name;
                info.CorpLogo = c.Logo;
                info.CorpCLogo = (uint)c.ClassicLogo;
                info.CorpLevel = (uint)c.Level;
                info.CorpMemType = c.Leader == info.Id ? (uint)MemType.eMemType_CREATOR : (uint)MemType.eMemType_NORMAL;
                info.CorpStatus = (uint)c.Status;
            }
            return info;
        }

        HttpResponse AnswerCorps(int cmd, Dictionary<string, string> args, Account self)
        {
            if (self == null)
            {
                return null;
            }
            Corp mine = corps.Values.FirstOrDefault(c => c.Members.Contains(self.Id)), corp = CorpArg(args);
            Account other;
            int start, num;
            int.TryParse(Arg(args, "start"), out start);
            num = int.TryParse(Arg(args, "num"), out num) && num > 0 ? num : int.MaxValue;
            switch (cmd)
            {
                case NetCmd.MSG_CHECK_CORP_NAME:
                    return NameTaken(Arg(args, "n")) ? Error(CorpRefused) : Reply(null);
                case NetCmd.MSG_CREATE_CORP:
                    if (mine != null || NameTaken(Arg(args, "n")))
                    {
                        return Error(CorpRefused);
                    }
                    mine = new Corp { Id = nextCorp++, Name = Arg(args, "n"), Leader = self.Id, Status = (int)CorpStatus.CorpStatus_WaitLogo };
                    int.TryParse(Arg(args, "logo"), out mine.ClassicLogo);
                    mine.Members.Add(self.Id);
                    corps[mine.Id] = mine;
                    return Reply(Info(mine, self));
                case NetCmd.MSG_UPDATE_CORP_LOGO:
                    if (corp == null || corp.Leader != self.Id)
                    {
                        return Error(CorpRefused);
                    }
                    corp.Logo = Arg(args, "p");
                    int.TryParse(Arg(args, "logoid"), out corp.ClassicLogo);
                    if (corp.Status == (int)CorpStatus.CorpStatus_WaitLogo)
                    {
                        corp.Status = (int)CorpStatus.CorpStatus_Creating;
                    }
                    return Reply(null);
                case NetCmd.MSG_CORP_PRE_INVITE:
                case NetCmd.MSG_CORP_INVITE:
                    int type = cmd == NetCmd.MSG_CORP_PRE_INVITE ? 1 : 2;
                    if (corp == null || !corp.Members.Contains(self.Id) || corp.Status != (type == 1 ? (int)CorpStatus.CorpStatus_Creating : (int)CorpStatus.CorpStatus_Normal))
                    {
                        return Error(CorpRefused);
                    }
                    foreach (string u in Arg(args, "uid").Split('|', ','))
                    {
                        ulong id;
                        if (ulong.TryParse(u, out id) && accounts.ContainsKey(id))
                        {
                            corpInvites.RemoveAll(i => i.Player == id && i.Corp == corp.Id);
                            corpInvites.Add(new CorpInvite { Player = id, Corp = corp.Id, From = self.Id, Type = type });
                        }
                    }
                    return Reply(null);
                case NetCmd.MSG_GET_CORP_INVITING:
                    var inviting = new CorpInviting();
                    foreach (CorpInvite i in corpInvites.Where(i => i.Player == self.Id && corps.ContainsKey(i.Corp)))
                    {
                        Corp c = corps[i.Corp];
                        inviting.Inviting.Add(new InvitingItem
                        {
                            Account = accounts[i.From].Name, CorpId = c.Id, CorpName = c.Name, ClassicLogo = c.ClassicLogo, Logo = c.Logo, Desc = c.Desc,
                            CupNum = c.Cups, FansNum = c.Fans.Count, InviteType = i.Type, Level = c.Level, Rank = RankOf(c)
                        });
                    }
                    return Reply(inviting);
                case NetCmd.MSG_CORP_PRE_AGREE:
                case NetCmd.MSG_CORP_INVITE_AGREE:
                    CorpInvite invite = corpInvites.FirstOrDefault(i => i.Player == self.Id && corp != null && i.Corp == corp.Id && i.Type == (cmd == NetCmd.MSG_CORP_PRE_AGREE ? 1 : 2));
                    if (invite == null)
                    {
                        return Error(CorpRefused);
                    }
                    corpInvites.Remove(invite);
                    if (Arg(args, "agree") != "1")
                    {
                        return Reply(null);
                    }
                    if (mine != null || corp.Members.Count >= CorpMaxMembers)
                    {
                        return Error(CorpRefused);
                    }
                    if (invite.Type == 2)
                    {
                        Join(corp, self, accounts[invite.From]);
                        return Reply(null);
                    }
                    corp.Members.Add(self.Id);
                    if (corp.Members.Count >= CorpFounders)
                    {
                        Founded(corp);
                    }
                    return Reply(null);
                case NetCmd.MSG_GET_CORP_INFO:
                    return corp == null ? Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER) : Reply(Info(corp, self));
                case NetCmd.MSG_GET_CORP_MEMBER_LIST:
                    if (corp == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var members = new RetCorpMembersList();
                    string[] p = Arg(args, "p").Split(',');
                    int min = 0, max = int.MaxValue - 1;
                    if (p.Length == 2)
                    {
                        int.TryParse(p[0], out min);
                        int.TryParse(p[1], out max);
                    }
                    members.Players.AddRange(corp.Members.Skip(min).Take(max - min + 1).Select(id => Scored(corp, Member(corp, accounts[id], self))));
                    return Reply(members);
                case NetCmd.MSG_GET_CORP_JOIN_LIST:
                    var follows = new RetCorpMembersList();
                    foreach (ulong id in self.Follows)
                    {
                        CorpUser u = Member(null, accounts[id], self);
                        u.ValidUser = !corps.Values.Any(c => c.Members.Contains(id));
                        follows.Players.Add(u);
                    }
                    return Reply(follows);
                case NetCmd.MSG_UPDATE_CORP_DESC:
                    if (mine == null || mine.Leader != self.Id)
                    {
                        return Error(CorpRefused);
                    }
                    mine.Desc = Arg(args, "desc");
                    return Reply(null);
                case NetCmd.MSG_CORP_EXIT:
                    if (mine == null)
                    {
                        return Error(CorpRefused);
                    }
                    mine.Members.Remove(self.Id);
                    Routine(mine, CorpRoutineSubType.TuiChu, new { Account = self.Name });
                    if (mine.Members.Count == 0)
                    {
                        mine.Status = (int)CorpStatus.CorpStatus_Dismiss;
                        corps.Remove(mine.Id);
                    }
                    else if (mine.Leader == self.Id)
                    {
                        NewLeader(mine, self, accounts[mine.Members[0]]);
                    }
                    return Reply(null);
                case NetCmd.MSG_FIRE_CORP_MEMBER:
                    other = Find(args, "mid", null);
                    if (corp == null || corp.Leader != self.Id || other == null || other == self || !corp.Members.Remove(other.Id))
                    {
                        return Error(CorpRefused);
                    }
                    Routine(corp, CorpRoutineSubType.TuiHui, new { Account = other.Name });
                    Changed(other.Id, corp, RetType.BeTicked, new { });
                    return Reply(null);
                case NetCmd.MSG_CORP_CHANGE_LEADER:
                    other = Find(args, "toid", null);
                    if (mine == null || mine.Leader != self.Id || other == null || !mine.Members.Contains(other.Id))
                    {
                        return Error(CorpRefused);
                    }
                    if (mine.Level > 0 && mine.Members.Count > 2) // the client's rule: MaxLevel above 0, more than 2 members
                    {
                        Vote(mine, self, other);
                    }
                    else
                    {
                        NewLeader(mine, self, other);
                    }
                    return Reply(null);
                case NetCmd.MSG_USER_ASK_JOIN:
                    if (corp == null || mine != null || corp.Status != (int)CorpStatus.CorpStatus_Normal || corp.Members.Count >= CorpMaxMembers)
                    {
                        return Error(CorpRefused);
                    }
                    if (!corpAsks.Any(a => a.Player == self.Id && a.Corp == corp.Id))
                    {
                        corpAsks.Add(new CorpAsk { Id = nextAsk++, Player = self.Id, Corp = corp.Id });
                        Tip(corp.Leader, UserCorpTips.TipsType.RequestJoinCorp, new { self.Id, Icon = 0, PassIcon = string.Empty, Account = self.Name, Level = 1, Scores = 0 });
                    }
                    return Reply(null);
                case NetCmd.MSG_CORP_ASK_USER_NUM:
                    return Reply(new AskJoinCorpUserCnt { Num = mine == null || mine.Leader != self.Id ? 0 : corpAsks.Count(a => a.Corp == mine.Id) });
                case NetCmd.MSG_CORP_ASK_USER_PRE:
                    var asks = new AskJoinCorpList();
                    ulong after;
                    ulong.TryParse(Arg(args, "askid"), out after);
                    int.TryParse(Arg(args, "num"), out num);
                    if (mine != null && mine.Leader == self.Id)
                    {
                        asks.UserList.AddRange(corpAsks.Where(a => a.Corp == mine.Id && a.Id > after).Take(num > 0 ? num : int.MaxValue).Select(a => new AskJoinCorpList.User
                        {
                            AskId = a.Id, Id = a.Player, Account = accounts[a.Player].Name, Level = 1, RelType = FollowType(self, accounts[a.Player])
                        }));
                    }
                    return Reply(asks);
                case NetCmd.MSG_CORP_ASK_USER_OPT:
                    CorpAsk ask = corpAsks.FirstOrDefault(a => mine != null && mine.Leader == self.Id && a.Corp == mine.Id && a.Id.ToString() == Arg(args, "askid"));
                    if (ask == null)
                    {
                        return Error(CorpRefused);
                    }
                    corpAsks.Remove(ask);
                    if (Arg(args, "agree") == "1")
                    {
                        if (corps.Values.Any(c => c.Members.Contains(ask.Player)) || mine.Members.Count >= CorpMaxMembers)
                        {
                            return Error(CorpRefused);
                        }
                        Join(mine, accounts[ask.Player], self);
                    }
                    return Reply(null);
                case NetCmd.MSG_ADD_CORP_FANS:
                case NetCmd.MSG_DEL_CORP_FANS:
                    if (corp == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    if (cmd == NetCmd.MSG_ADD_CORP_FANS)
                    {
                        corp.Fans.Add(self.Id);
                    }
                    else
                    {
                        corp.Fans.Remove(self.Id);
                    }
                    return Reply(null);
                case NetCmd.MSG_CORP_FANS_LIST:
                    return Reply(List(corps.Values.Where(c => c.Fans.Contains(self.Id)).OrderBy(c => c.Id).Skip(start).Take(num), self));
                case NetCmd.MSG_CORP_PRE_SEARCH:
                    return Reply(List(Formed().Where(c => c.Name.Contains(Arg(args, "name"))).OrderBy(c => c.Id).Skip(start).Take(num), self));
                case NetCmd.MSG_RET_CORPCUPS_LIST:
                    return Reply(List(Formed().OrderByDescending(c => c.Cups).ThenBy(c => c.Id), self));
                case NetCmd.MSG_RET_CORPFANS_LIST:
                    return Reply(List(Formed().OrderByDescending(c => c.Fans.Count).ThenBy(c => c.Id), self));
                case NetCmd.MSG_CORP_PRE_FANS:
                    var fans = new RetFansList();
                    if (mine != null)
                    {
                        fans.players.AddRange(mine.Fans.OrderBy(id => id).Skip(start).Take(num).Select(id => new RetFansList.FanUser
                        {
                            Id = id, Account = accounts[id].Name, Level = 1, Fans = accounts[id].Fans.Count, Follows = accounts[id].Follows.Count, RelType = FollowType(self, accounts[id])
                        }));
                    }
                    return Reply(fans);
                case NetCmd.MSG_CORP_RECOMMEND:
                    var recommend = new CorpRecommendInfo();
                    if (mine == null)
                    {
                        foreach (Corp c in Formed().Where(c => c.Members.Count < CorpMaxMembers).OrderByDescending(c => c.Cups).ThenBy(c => c.Id).Take(3))
                        {
                            recommend.CorpInfo.Add(Info(c, self));
                            recommend.CorpUser.Add(Member(c, accounts[c.Leader], self));
                        }
                    }
                    return Reply(recommend);
                case NetCmd.MSG_CORP_ROUTINE_NUM:
                    return Reply(new CorpRoutineNum { Num = mine == null ? 0 : mine.Routines.Count(r => r.RoutineId > Seen(self.Id)) });
                case NetCmd.MSG_CORP_ROUTINELIST:
                    Expire();
                    var routines = new CorpRoutineList();
                    if (corp != null)
                    {
                        ulong before;
                        ulong.TryParse(Arg(args, "startid"), out before);
                        ulong seen = Seen(self.Id);
                        // From a startid, a positive num asks for the newer routines (the page stacks them one by one
                        // under the newest, so they come oldest first), a negative one for the older (newest first).
                        IEnumerable<CorpRoutine> from = before != 0 && !Arg(args, "num").StartsWith("-")
                            ? corp.Routines.Where(r => r.RoutineId > before)
                            : corp.Routines.Where(r => before == 0 || r.RoutineId < before).Reverse();
                        foreach (CorpRoutine r in from.Take(num))
                        {
                            routines.CorpRoutine.Add(new CorpRoutine
                            {
                                RoutineId = r.RoutineId, RoutineType = r.RoutineType, SubType = r.SubType, Param = r.Param, State = r.State,
                                StartTime = r.StartTime, EndTime = r.EndTime, NowTime = (int)Now.ToUnixTimeSeconds(), Flag = r.RoutineId > seen || corp != mine ? 0 : 1
                            });
                        }
                        if (corp == mine && corp.Routines.Count > 0)
                        {
                            routinesSeen[self.Id] = Math.Max(seen, corp.Routines.Last().RoutineId);
                        }
                    }
                    return Reply(routines);
                case NetCmd.MSG_CORP_ROUTINEREPLY:
                    Expire();
                    LeaderVote vote = votes.Values.FirstOrDefault(v => v.Routine.RoutineId.ToString() == Arg(args, "rid"));
                    if (vote == null || !vote.Asked.Contains(self.Id) || vote.Yes.Contains(self.Id) || vote.No.Contains(self.Id))
                    {
                        return Error(CorpRefused);
                    }
                    (Arg(args, "agree") == "1" ? vote.Yes : vote.No).Add(self.Id);
                    Count(vote);
                    return Reply(null);
                case NetCmd.MSG_GET_CORP_CUPS:
                    if (corp == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var cups = new CorpCupsHistory();
                    cups.Cups.AddRange(corp.Honours);
                    return Reply(cups);
                case NetCmd.MSG_CORP_TIPS:
                    var tips = new UserCorpTips();
                    List<UserCorpTips.TipItem> kept;
                    if (corpTips.TryGetValue(self.Id, out kept))
                    {
                        tips.Tips.AddRange(kept);
                        corpTipsRead[self.Id] = kept.Count;
                    }
                    return Reply(tips);
            }
            return AnswerCorpMessages(cmd, args, self);
        }

        // The corps board (commands with "cid", or a "mid" of a corps message).
        HttpResponse AnswerCorpMessages(int cmd, Dictionary<string, string> args, Account self)
        {
            Corp corp = CorpArg(args);
            Corp owner = corps.Values.FirstOrDefault(c => c.Messages.Any(m => m.MId == Arg(args, "mid")));
            RecentMessage message = owner == null ? null : owner.Messages.First(m => m.MId == Arg(args, "mid"));
            switch (cmd)
            {
                case NetCmd.MSG_SND_MSG:
                    if (corp == null)
                    {
                        return null;
                    }
                    corp.Messages.Add(new RecentMessage { MId = "c" + nextCorpMessage++, UId = self.Id, Account = self.Name, ToId = corp.Id, Text = Arg(args, "t"), Time = (uint)Now.ToUnixTimeSeconds(), CanStar = true });
                    return Reply(null);
                case NetCmd.MSG_REPLAY_MSG:
                    if (message == null)
                    {
                        return null;
                    }
                    owner.Messages.Add(new RecentMessage
                    {
                        MId = "c" + nextCorpMessage++, UId = self.Id, Account = self.Name, ToId = owner.Id, Text = Arg(args, "t"), Time = (uint)Now.ToUnixTimeSeconds(),
                        CanStar = true, RMId = message.MId, RText = message.Text, RAcc = message.Account
                    });
                    return Reply(null);
                case NetCmd.MSG_DEL_MSG:
                    if (message != null && (message.UId == self.Id || owner.Leader == self.Id))
                    {
                        owner.Messages.Remove(message);
                    }
                    return message == null ? null : Reply(null);
                case NetCmd.MSG_ADD_MES_STAR:
                case NetCmd.MSG_DEL_MSG_STAR:
                    if (message == null)
                    {
                        return null;
                    }
                    return Star(message, self.Id, cmd == NetCmd.MSG_ADD_MES_STAR);
                case NetCmd.MSG_RET_NEXT_MSG:
                case NetCmd.MSG_RET_NEW_MSG:
                case NetCmd.MSG_GET_TOP_MSG:
                    if (corp == null)
                    {
                        return null;
                    }
                    List<RecentMessage> board = corp.Messages.AsEnumerable().Reverse().ToList(); // newest first
                    int index = board.FindIndex(m => m.MId == Arg(args, "mid"));
                    IEnumerable<RecentMessage> shown = cmd == NetCmd.MSG_GET_TOP_MSG ? Enumerable.Empty<RecentMessage>()
                        : cmd == NetCmd.MSG_RET_NEW_MSG ? board.Take(index < 0 ? board.Count : index)
                        : board.Skip(index + 1).Take(MessagePage);
                    return Messages(cmd, board.Count, shown.Select(m => Seen(m, self)));
            }
            return null;
        }

        Corp CorpArg(Dictionary<string, string> args)
        {
            ulong id;
            Corp c;
            return ulong.TryParse(Arg(args, "cid"), out id) && corps.TryGetValue(id, out c) ? c : null;
        }

        bool NameTaken(string name)
        {
            return name.Length == 0 || corps.Values.Any(c => c.Name == name);
        }

        IEnumerable<Corp> Formed()
        {
            return corps.Values.Where(c => c.Status == (int)CorpStatus.CorpStatus_Normal);
        }

        int RankOf(Corp c)
        {
            return c.Status == (int)CorpStatus.CorpStatus_Normal ? Formed().Count(x => x.Cups > c.Cups || (x.Cups == c.Cups && x.Id < c.Id)) + 1 : 0;
        }

        ulong Seen(ulong player)
        {
            ulong id;
            return routinesSeen.TryGetValue(player, out id) ? id : 0;
        }

        // CorpInfo as one viewer gets it: MemType is the viewer's right in it (a stranger's as a plain member).
        CorpInfo Info(Corp c, Account viewer)
        {
            var info = new CorpInfo
            {
                CorpId = c.Id, Name = c.Name, Logo = c.Logo, ClassicLogo = c.ClassicLogo, Desc = c.Desc, Leader = c.Leader, LeaderAcc = accounts[c.Leader].Name,
                Status = c.Status, CupNum = (uint)c.Cups, MaxCups = c.Cups, TotalCups = c.Cups, FansNum = (uint)c.Fans.Count, MaxFans = (uint)c.Fans.Count,
                IsFans = viewer != null && c.Fans.Contains(viewer.Id) ? 1u : 0u, MemCnt = c.Members.Count, MaxMemCnt = CorpMaxMembers, Level = (uint)c.Level, Grade = 1, MaxLevel = c.Level,
                MemType = viewer != null && c.Leader == viewer.Id ? (uint)MemType.eMemType_CREATOR : (uint)MemType.eMemType_NORMAL, Rank = RankOf(c)
            };
            info.CorpUser.AddRange(c.Members.Take(CorpFounders).Select(id => new CorpInfo.CorpUserNode { Id = id }));
            return info;
        }

        CorpList List(IEnumerable<Corp> list, Account viewer)
        {
            var reply = new CorpList();
            reply.CorpInfoList.AddRange(list.Select(c => Info(c, viewer)));
            return reply;
        }

        CorpUser Member(Corp c, Account a, Account viewer)
        {
            return new CorpUser
            {
                Id = a.Id, Account = a.Name, Level = 1, ValidUser = true, RelType = FollowType(viewer, a), State = OnlineOf(a.Id),
                MemType = c != null && c.Leader == a.Id ? (int)MemType.eMemType_CREATOR : (int)MemType.eMemType_NORMAL
            };
        }

        // Enough founders signed: the corps is made; each founder is told.
        void Founded(Corp c)
        {
            c.Status = (int)CorpStatus.CorpStatus_Normal;
            corpInvites.RemoveAll(i => i.Corp == c.Id && i.Type == 1);
            Routine(c, CorpRoutineSubType.ChuangJian, new { Leader = accounts[c.Leader].Name, MemList = c.Members.Where(id => id != c.Leader).Select(id => accounts[id].Name).ToArray() });
            foreach (ulong id in c.Members)
            {
                Tip(id, UserCorpTips.TipsType.ZhanduiCreated, new { c.Name });
                Changed(id, c, RetType.Invided, new { });
            }
        }

        void Join(Corp c, Account who, Account by)
        {
            c.Members.Add(who.Id);
            c.Scores.Remove(who.Id); // its scores from an earlier time in the corps
            corpAsks.RemoveAll(a => a.Player == who.Id);
            corpInvites.RemoveAll(i => i.Player == who.Id);
            Routine(c, CorpRoutineSubType.JoinCorp, new { SrcAcc = by.Name, DestAcc = who.Name });
            Tip(who.Id, UserCorpTips.TipsType.ZhanduiPassJoin, new { c.Name });
            Changed(who.Id, c, RetType.Invided, new { });
        }

        void NewLeader(Corp c, Account old, Account to)
        {
            c.Leader = to.Id;
            Routine(c, CorpRoutineSubType.XiuGai2, new { OldLeader = old.Name, NewLeader = to.Name });
            Changed(to.Id, c, RetType.BeTiledLeader, new { OldLeader = old.Name });
        }

        // A war report of the corps' events, or with seconds a meeting (a vote), open (State 1) for that long.
        CorpRoutine Routine(Corp c, CorpRoutineSubType sub, object param, int seconds = 0)
        {
            int now = (int)Now.ToUnixTimeSeconds();
            var r = new CorpRoutine
            {
                RoutineId = nextRoutine++, RoutineType = (uint)(seconds > 0 ? CorpRoutineType.Meeting : CorpRoutineType.WarInfo), SubType = (ulong)sub, Param = JsonSerializer.Serialize(param),
                State = seconds > 0 ? 1 : 0, StartTime = now, EndTime = now + seconds
            };
            c.Routines.Add(r);
            return r;
        }

        // A leader change in a grown corps: the other members (not the leader, not the one named) vote, more than half
        // of them must agree.
        void Vote(Corp c, Account old, Account to)
        {
            var v = new LeaderVote { Corp = c, Old = old, To = to, Asked = c.Members.Where(id => id != old.Id && id != to.Id).ToList() };
            v.Need = v.Asked.Count / 2 + 1;
            v.Routine = Routine(c, CorpRoutineSubType.ChangeLeader, null, VoteSeconds);
            votes[v.Routine.RoutineId] = v;
            Count(v);
        }

        // The vote's param as the client reads it; once the Yes reach the need the change is made, and once they no
        // longer can the vote closes without it.
        void Count(LeaderVote v)
        {
            v.Routine.Param = JsonSerializer.Serialize(new
            {
                Leader = v.Old.Name, NeedNum = v.Need, NewLeader = new { Account = v.To.Name, v.To.Id }, NeedMemId = v.Asked, AgreedId = v.Yes, DisAgreedId = v.No
            });
            bool passed = v.Yes.Count >= v.Need;
            if (passed || v.Asked.Count - v.No.Count < v.Need)
            {
                Close(v);
            }
            if (passed && v.Corp.Members.Contains(v.To.Id))
            {
                NewLeader(v.Corp, v.Old, v.To);
            }
        }

        void Close(LeaderVote v)
        {
            v.Routine.State = 0;
            votes.Remove(v.Routine.RoutineId);
        }

        // The votes whose time has ended close without the change.
        void Expire()
        {
            int now = (int)Now.ToUnixTimeSeconds();
            votes.Values.Where(v => v.Routine.EndTime <= now).ToList().ForEach(Close);
        }

        // A season's end: each formed corps' cups, level and rank go into its honours.
        void CorpsSeasonEnd(uint season)
        {
            foreach (Corp c in Formed())
            {
                c.Honours.Add(new CorpCupsHistory.Cup { Season = (int)season, CupNum = c.Cups, Level = c.Level, Rank = RankOf(c) });
            }
        }

        // Weeks from a Monday (1970-01-01 was a Thursday).
        int Week()
        {
            return (int)((Now.ToUnixTimeSeconds() / 86400 + 3) / 7);
        }

        // A member row with the member's corps battle scores: this week's and all since it joined.
        CorpUser Scored(Corp c, CorpUser u)
        {
            MemberScore s;
            if (c.Scores.TryGetValue(u.Id, out s))
            {
                u.WeekScores = s.Week == Week() ? s.WeekScores : 0;
                u.CorpScores = s.CorpScores;
            }
            return u;
        }

        // A login: the tips the player has read are gone (each read shows them again until then).
        void DropReadTips(ulong player)
        {
            int read;
            if (corpTipsRead.Remove(player, out read))
            {
                corpTips[player].RemoveRange(0, read);
            }
        }

        void Tip(ulong player, UserCorpTips.TipsType type, object param)
        {
            if (!corpTips.ContainsKey(player))
            {
                corpTips[player] = new List<UserCorpTips.TipItem>();
            }
            corpTips[player].Add(new UserCorpTips.TipItem { TipType = type, Param = JsonSerializer.Serialize(param) });
        }

        // The push of a corps made or changed (MSG_GET_CORPS_SUCC) to one account.
        void Changed(ulong player, Corp c, RetType type, object param)
        {
            Team.Push(player, NetCmd.MSG_GET_CORPS_SUCC, new RetCorpInfo
            {
                Type = (uint)type, CorpId = c.Id, CorpName = c.Name, Logo = c.Logo, ClassicLogo = c.ClassicLogo, Param = JsonSerializer.Serialize(param)
            });
        }

        // Corps battle commands on the team connection.
        bool CorpsCommand(Account player, int cmd, long room, MemoryStream body)
        {
            switch (cmd)
            {
                case NetCmd.MSG_CREATE_BATTLE:
                case NetCmd.MSG_BATTLE_MEM_LIST:
                case NetCmd.MSG_BATTLE_INVITE:
                case NetCmd.MSG_BATTLE_DO_INVITE:
                case NetCmd.MSG_BATTLE_CHANGE_NAME:
                case NetCmd.MSG_BATTLE_DISS:
                case NetCmd.MSG_BATTLE_START:
                    break;
                default:
                    return false;
            }
            lock (sync)
            {
                Corp mine = corps.Values.FirstOrDefault(c => c.Members.Contains(player.Id));
                Battle battle = battles.FirstOrDefault(b => b.Members.Contains(player.Id));
                switch (cmd)
                {
                    case NetCmd.MSG_CREATE_BATTLE:
                        if (mine == null || mine.Status != (int)CorpStatus.CorpStatus_Normal || (battle != null && battle.Started))
                        {
                            Team.Push(player.Id, cmd, new RetCreateBattle { RetCode = CorpRefused });
                            return true;
                        }
                        Leave(battle, player.Id);
                        battle = new Battle { Corp = mine, Leader = player.Id };
                        battle.Members.Add(player.Id);
                        battles.Add(battle);
                        Team.Push(player.Id, cmd, new RetCreateBattle());
                        break;
                    case NetCmd.MSG_BATTLE_INVITE:
                        var ids = ProtoBuf.Serializer.Deserialize<ReqBattleInvite>(body).Ids;
                        foreach (ulong id in ids.Where(id => battle != null && battle.Leader == player.Id && battle.Corp.Members.Contains(id)))
                        {
                            Team.Push(id, cmd, new RetBattleInvite { InvId = player.Id, InvName = player.Name, InvLevel = 1, LeaderId = player.Id });
                        }
                        return true;
                    case NetCmd.MSG_BATTLE_DO_INVITE:
                        var answer = ProtoBuf.Serializer.Deserialize<ReqDoBattleInvite>(body);
                        Battle led = battles.FirstOrDefault(b => b.Leader == answer.LeaderId);
                        if (answer.Options != 1)
                        {
                            return true;
                        }
                        if (led == null || led.Started || led.Corp != mine || led.Members.Count >= BattleSize)
                        {
                            Team.Push(player.Id, cmd, new RetDoBattleInvite { RetCode = CorpRefused });
                            return true;
                        }
                        Leave(battle, player.Id);
                        led.Members.Add(player.Id);
                        Team.Push(player.Id, cmd, new RetDoBattleInvite());
                        battle = led;
                        break;
                    case NetCmd.MSG_BATTLE_CHANGE_NAME:
                        Team.Push(player.Id, cmd, new RetBChgName());
                        return true;
                    case NetCmd.MSG_BATTLE_DISS:
                        if (battle == null || battle.Started)
                        {
                            return true;
                        }
                        Team.Push(player.Id, cmd, new RetDissBattle());
                        Leave(battle, player.Id);
                        return true;
                    case NetCmd.MSG_BATTLE_START:
                        if (battle == null || battle.Leader != player.Id || battle.Started)
                        {
                            return true;
                        }
                        battle.Started = true;
                        waiting.Add(battle);
                        var ready = new RetStartBGame { LTime = BattleWait };
                        ready.Corps.AddRange(waiting.Select(b => new RetStartBGame.CorpInfo { Id = b.Corp.Id, Name = b.Corp.Name, Logo = b.Corp.Logo, ClassicLogo = b.Corp.ClassicLogo, CupNum = b.Corp.Cups, Level = b.Corp.Level }));
                        foreach (ulong id in waiting.SelectMany(b => b.Members))
                        {
                            Team.Push(id, cmd, ready);
                        }
                        // Each corps that starts restarts the wait, as the ready panel's countdown does.
                        battleTimer?.Dispose();
                        battleTimer = new System.Threading.Timer(_ =>
                        {
                            try
                            {
                                ToBattleRoom();
                            }
                            catch (Exception e)
                            {
                                Console.Error.WriteLine("[corps] " + e);
                            }
                        }, null, BattleWait * 1000, System.Threading.Timeout.Infinite);
                        return true;
                }
                if (battle != null)
                {
                    var list = new RetBattleMemList { LeaderId = battle.Leader };
                    list.Mems.AddRange(battle.Members.Select(id => new RetTeamInviteList.MemberData { Id = id, Account = accounts[id].Name, Name = accounts[id].Name, IsLeader = id == battle.Leader }));
                    foreach (ulong id in battle.Members)
                    {
                        Team.Push(id, NetCmd.MSG_BATTLE_MEM_LIST, list);
                    }
                }
                return true;
            }
        }

        // A member leaves a battle team before its start; the leader's leaving dissolves it.
        void Leave(Battle battle, ulong player)
        {
            if (battle == null)
            {
                return;
            }
            battle.Members.Remove(player);
            if (battle.Leader == player)
            {
                battles.Remove(battle);
                foreach (ulong id in battle.Members)
                {
                    Team.Push(id, NetCmd.MSG_BATTLE_DISS, new RetDissBattle());
                }
            }
        }

        // The wait is over: every waiting corps' members go to the room together.
        void ToBattleRoom()
        {
            lock (sync)
            {
                if (Room.Port == 0)
                {
                    Room.Start();
                    accounts[RoomServer.BotId] = new Account { Id = RoomServer.BotId, Name = "Bot", Newbie = false };
                }
                foreach (Battle b in waiting)
                {
                    battles.Remove(b);
                    foreach (ulong id in b.Members)
                    {
                        RetIntoFRoom seat = Room.Admit(id, accounts[id].Name, 0, 0, b.Members, b.Corp.Name);
                        accounts[id].Newbie = false;
                        lock (inBattleRoom) { inBattleRoom[id] = b; }
                        Team.Push(id, NetCmd.MSG_TEAM_START_GAME, new RetStartGame { Address = seat.Addr, Key = seat.Key });
                    }
                }
                waiting.Clear();
            }
        }

        // End of room: the corps battle's result fields. The first end of a battle player scores all the battles of
        // the room: their players' scores summed, the first corps wins cups and a level, the others lose some cups.
        // Each player's own score counts in its member scores.
        void EndCorpsBattle(ulong id, MsgEndRoom end)
        {
            Battle b;
            lock (inBattleRoom)
            {
                if (!inBattleRoom.TryGetValue(id, out b))
                {
                    return;
                }
                inBattleRoom.Remove(id);
                if (b.Result == null)
                {
                    Func<Battle, int> score = x => x.Members.Sum(m => (int)(end.players.FirstOrDefault(e => e.Id == m)?.Score ?? 0));
                    List<Battle> ranked = inBattleRoom.Values.Append(b).Distinct().Where(x => x.Result == null).OrderByDescending(score).ToList();
                    List<BLevelInfo.BattleNode> teams = ranked.Select(x => new BLevelInfo.BattleNode
                    {
                        Id = x.Corp.Id, Name = x.Corp.Name, Logo = x.Corp.Logo, ClassicLogo = x.Corp.ClassicLogo, Level = x.Corp.Level, Scores = score(x)
                    }).ToList();
                    for (int i = 0; i < ranked.Count; i++)
                    {
                        Corp c = ranked[i].Corp;
                        var result = new MsgEndRoom.BLevelNode { OldCupNum = c.Cups };
                        c.Cups = i == 0 ? c.Cups + BattleCups : Math.Max(0, c.Cups - BattleCups / 2);
                        c.Level += i == 0 ? 1 : 0;
                        result.CupNum = c.Cups;
                        result.Teams.AddRange(teams);
                        ranked[i].Result = result;
                    }
                }
                end.BLevel = b.Result;
            }
            lock (sync)
            {
                MemberScore m;
                if (!b.Corp.Scores.TryGetValue(id, out m))
                {
                    m = b.Corp.Scores[id] = new MemberScore();
                }
                if (m.Week != Week())
                {
                    m.Week = Week();
                    m.WeekScores = 0;
                }
                m.WeekScores += (int)end.UserSelf.Score;
                m.CorpScores += (int)end.UserSelf.Score;
            }
        }
    }
}
