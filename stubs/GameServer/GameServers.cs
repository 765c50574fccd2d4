// Stand-in for the game's account/sns/game/pay HTTP servers: accounts, sessions, profiles and relations in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using usercmd;

namespace GameServer
{
    // Wire format as NetManager.cs documents it: the body is a ReqHttpArgData, the reply one marker byte (0 = the
    // reply type, 1 = RetErrorMsg) and the protobuf. Commands are told apart by Cmd alone, whatever the path; a
    // command kept nothing for gets marker 0 and an empty body, which decodes as an empty message of any type.
    public partial class GameServers : IDisposable
    {
        public const int Port = 18080; // where the shipped ServerConfig.xml points
        public const string CookieName = "session";

        public class Account
        {
            public ulong Id;
            public string Name;
            public string Password = string.Empty; // MD5 as the client sends it; a device account has none
            public string Device;
            public bool Newbie = true;
            public readonly HashSet<ulong> Follows = new HashSet<ulong>();
            public readonly HashSet<ulong> Fans = new HashSet<ulong>();
            public int NewFans; // since the own fans list was last read
            public string LoginDevice; // the device of the last login
        }

        public class Command
        {
            public string Path;
            public int Cmd;
            public Dictionary<string, string> Args;
            public ulong Player; // 0: no session
        }

        readonly Server http = new Server();
        readonly object sync = new object();
        readonly Dictionary<ulong, Account> accounts = new Dictionary<ulong, Account>();
        readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        readonly List<Command> commands = new List<Command>();
        ulong nextId = 10001;

        public readonly TeamServer Team;

        public GameServers()
        {
            Team = new TeamServer(Session);
            Team.Handlers.Add(ChatCommand);
            Team.Handlers.Add(TeamCommand);
            Team.Handlers.Add(CorpsCommand);
            Room.Ending += EndProgress;
            Room.Ending += EndBoxes;
            Room.Ending += EndCorpsBattle;
            Room.Experience = AddExp;
            Room.Worn = Worn;
        }

        public List<Command> Commands
        {
            get { lock (sync) { return new List<Command>(commands); } }
        }

        // The servers' clock (the client takes its time from the login reply); tests may set it.
        public DateTimeOffset Now
        {
            get { return DateTimeOffset.UtcNow + ClockShift; }
        }

        public TimeSpan ClockShift;

        public int HttpPort
        {
            get { return http.Port; }
        }

        // The Player listens where the shipped ServerConfig points; tests take a free port (0) and point it there.
        public void Start(int port = Port)
        {
            foreach (string prefix in new[] { "/account/", "/sns/", "/game/", "/pay/" })
            {
                http.Route(prefix, Handle);
            }
            http.Route("/game/echo", req => HttpResponse.Text("1"));
            http.Route("/notice/", Notices);
            // GameConfig's DownloadPicUrl, the art pictures (level stories, notices): art does not ship, so each one is a
            // blank placeholder (a 1x1 PNG).
            http.Route("/pic/", req => new HttpResponse { Body = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=") });
            RoutesSocial();
            RoutesWatch();
            http.Start(port);
            Team.Start();
        }

        public void Dispose()
        {
            http.Stop();
            Team.Stop();
            Room.Dispose();
        }

        public Account Session(string key)
        {
            lock (sync)
            {
                Account a;
                return key != null && sessions.TryGetValue(key, out a) ? a : null;
            }
        }

        public Account DeviceAccount(string device)
        {
            lock (sync)
            {
                Account a = accounts.Values.FirstOrDefault(x => x.Device == device);
                if (a == null)
                {
                    a = new Account { Id = nextId++, Device = device };
                    a.Name = "guest" + a.Id;
                    accounts[a.Id] = a;
                }
                return a;
            }
        }

        public void Follow(ulong from, ulong to)
        {
            lock (sync)
            {
                if (from != to && accounts.ContainsKey(from) && accounts.ContainsKey(to) && accounts[from].Follows.Add(to))
                {
                    accounts[to].Fans.Add(from);
                    accounts[to].NewFans++;
                    var user = new RetPushMsgCmd.FollowUser { Account = accounts[from].Name, UID = from };
                    Team.Push(to, NetCmd.MSG_TEAM_PUSH_MSG, new RetPushMsgCmd { MsgType = NetCmd.Pushmsg_FollowUser, FUser = user });
                }
            }
        }

        HttpResponse Handle(HttpRequest req)
        {
            ReqHttpArgData data = ProtoBuf.Serializer.Deserialize<ReqHttpArgData>(new MemoryStream(req.Body));
            var args = new Dictionary<string, string>();
            foreach (ReqHttpArgData.KeyVal kv in data.Args)
            {
                args[kv.Key] = kv.Val;
            }
            string cookie;
            req.Headers.TryGetValue("Cookie", out cookie);
            lock (sync)
            {
                Account self = cookie == null ? null : cookie.Split(';').Select(c => Session(c.Trim().Replace(CookieName + "=", string.Empty))).FirstOrDefault(a => a != null);
                commands.Add(new Command { Path = req.Path, Cmd = (int)data.Cmd, Args = args, Player = self == null ? 0 : self.Id });
                Console.WriteLine("[server] " + req.Path + " cmd " + data.Cmd + " " + string.Join(",", args.Select(kv => kv.Key + "=" + kv.Value)));
                return Answer((int)data.Cmd, args, self);
            }
        }

        HttpResponse Answer(int cmd, Dictionary<string, string> args, Account self)
        {
            Account other;
            switch (cmd)
            {
                case NetCmd.MSG_REQLOGIN:
                    return Login(args);
                case NetCmd.MSG_DETAILINFO:
                    // Asked within a session only: a second start's lobby asks before its login, and is told to log in.
                    other = Find(args, "u", self);
                    return self == null ? Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID) : other == null ? Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER) : Reply(Progressed(WithCorp(Card(new RetDetailInfo
                    {
                        Id = other.Id, Account = other.Name, Password = string.Empty,
                        FollowNum = (uint)other.Follows.Count, FansNum = (uint)other.Fans.Count, IsFollow = self != null && self.Follows.Contains(other.Id),
                        CanModify = other == self, IsBind = other.Password.Length > 0
                    }, other, self)))); // sign, icon, location, love and the rest: Card in Social.cs
                case NetCmd.MSG_RETRELATIONSTAT:
                    other = Find(args, "u", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var stat = new RetRelationStat { FansNum = other.Fans.Count, CorpMsg = new RetRelationStat.CorpMsgNode { CorpInvitNum = corpInvites.Count(i => i.Player == other.Id) } };
                    if (other == self)
                    {
                        stat.FansAddNum = self.NewFans;
                        stat.SnsMsg = Untold(self);
                    }
                    return Reply(stat);
                case NetCmd.MSG_SNS_USER_INFO:
                    other = Find(args, "toid", self);
                    return other == null ? Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER) : Reply(new SnsUserInfo { Uid = other.Id, Level = StandingOf(other.Id).PlayerLevel, SoundId = StandingOf(other.Id).SoundId, IsReportMsg = other == self && Reported(self.Id) });
                case NetCmd.MSG_RET_TEAM_ADDR:
                    return self == null ? Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID) : Reply(new RetTeamAddr { Address = Team.Address, Key = sessions.First(s => s.Value == self).Key });
                case NetCmd.MSG_ADDFOLLOW:
                    other = args.ContainsKey("a") ? accounts.Values.FirstOrDefault(a => a.Name == args["a"]) : Find(args, "u", null);
                    if (self == null || other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    Follow(self.Id, other.Id);
                    return Reply(null);
                case NetCmd.MSG_ASK_CHANGE_PWD_SUBMIT:
                    if (self == null || !string.Equals(self.Password, Arg(args, "old"), StringComparison.OrdinalIgnoreCase))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_BAD_PASSWD);
                    }
                    self.Password = Arg(args, "new");
                    return Reply(null);
                case NetCmd.MSG_DELFOLLOW:
                    other = Find(args, "u", null);
                    if (self != null && other != null && self.Follows.Remove(other.Id))
                    {
                        other.Fans.Remove(self.Id);
                    }
                    return Reply(null);
            }
            return AnswerAccountSecurity(cmd, args, self) ?? AnswerRoom(cmd, args, self) ?? AnswerEvents(cmd, args, self) ?? AnswerShop(cmd, args, self) ?? AnswerProgress(cmd, args, self) ?? AnswerSocial(cmd, args, self)
                ?? AnswerTeams(cmd, args, self) ?? AnswerCorps(cmd, args, self) ?? AnswerWatch(cmd, args, self) ?? Reply(null);
        }

        // New device ("a" empty, or "r" asking for a new account): the device's account, made on first sight.
        // Named account: its MD5 password must match, unless it has none (a device's account, whose saved row on a device
        // may carry the password of the account that device had before).
        HttpResponse Login(Dictionary<string, string> args)
        {
            string name = Arg(args, "a"), password = Arg(args, "p");
            Account a;
            if (name.Length == 0 || Arg(args, "r") == "1")
            {
                a = DeviceAccount(Arg(args, "dev"));
            }
            else
            {
                a = accounts.Values.FirstOrDefault(x => x.Name == name);
                if (a == null)
                {
                    return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                }
                if (a.Password.Length > 0 && !string.Equals(a.Password, password, StringComparison.OrdinalIgnoreCase))
                {
                    return Error(NetCmd.MSG_ERROR_ERROR_BAD_PASSWD);
                }
            }
            foreach (string old in sessions.Where(s => s.Value == a).Select(s => s.Key).ToList())
            {
                sessions.Remove(old);
            }
            // A login from another device ends the one before: its team connection is told so.
            if (a.LoginDevice != null && a.LoginDevice != Arg(args, "dev"))
            {
                Team.Push(a.Id, NetCmd.MSG_TEAM_ERR, new RetErrorCmd { RetCode = NetCmd.MSG_ERROR_ERROR_OTHER_PLACE_LOGIN });
            }
            a.LoginDevice = Arg(args, "dev");
            DropReadTips(a.Id);
            string key = Guid.NewGuid().ToString("N");
            sessions[key] = a;
            HttpResponse res = Reply(new RetLoginMsg { Id = a.Id, Account = a.Name, IsNewbie = a.Newbie, TimeNow = Now.ToUnixTimeSeconds(), Reward = SeasonReward(a.Id) });
            res.Headers["Set-Cookie"] = CookieName + "=" + key + "; Path=/";
            return res;
        }

        Account Find(Dictionary<string, string> args, string key, Account self)
        {
            ulong id;
            Account a;
            if (!ulong.TryParse(Arg(args, key), out id) || id == 0)
            {
                return self;
            }
            return accounts.TryGetValue(id, out a) ? a : null;
        }

        // A player's entry of a table kept by id, made on first sight, under the table's lock.
        static T Of<T>(Dictionary<ulong, T> table, ulong id, object tableLock) where T : new()
        {
            lock (tableLock)
            {
                T entry;
                if (!table.TryGetValue(id, out entry))
                {
                    table[id] = entry = new T();
                }
                return entry;
            }
        }

        static string Arg(Dictionary<string, string> args, string key)
        {
            string v;
            return args.TryGetValue(key, out v) ? v : string.Empty;
        }

        static HttpResponse Reply(object msg)
        {
            return Body(0, msg);
        }

        static HttpResponse Error(int code)
        {
            return Body(1, new RetErrorMsg { RetCode = (uint)code });
        }

        static HttpResponse Body(byte marker, object msg)
        {
            var stream = new MemoryStream();
            stream.WriteByte(marker);
            if (msg != null)
            {
                ProtoBuf.Serializer.NonGeneric.Serialize(stream, msg);
            }
            return new HttpResponse { Body = stream.ToArray() };
        }
    }
}
