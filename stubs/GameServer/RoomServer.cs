// Stand-in for the game's room server: one arena over TCP on loopback with plain rules (move, split, feed, eat,
// death, relife, end of room). Frames as in NetManager: [int32 LE length of the rest][int32 command][protobuf body].
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using usercmd;

namespace GameServer
{
    public partial class RoomServer : IDisposable
    {
        public const int StepMs = 100;          // room time of one Tick
        public const int MapSize = 30000;       // wire units: scene units x 100 (GameData.MapSize 300, SizeAcc 100)
        public const uint StartScore = 1000;    // wire scores are the client's scores x 100
        public const uint FoodScore = 100;
        public const uint FeedScore = 1400;
        public const int FoodCount = 12;
        public const int MaxBalls = 16;
        public const ulong BotId = 900000001;   // the other player of the room, a ball that stays at the centre
        public const int SpawnX = MapSize / 2 - 2000, SpawnY = MapSize / 2;
        public const int FlashLives = 3;        // flash rooms (model 5): lives, then the end of the player's match
        public const int ScorePerExp = 10;      // a death's experience: one for each 10 of the life's best score
        public const uint FirstTeamName = 90201; // the LanguageConfig rows that name a room's teams (tname), in turn
        public const int TeamNames = 8;         // as many rows as ship (90201-90208)

        public int RoomSeconds = 300;
        public uint SpawnScore = StartScore;    // a player's ball at (re)spawn
        public int CommentAt = 3;               // a player's finished free match after which the room asks once for a comment

        private class Ball
        {
            public uint Id;
            public ulong Own;
            public int Type;                    // DrawCircle.DrawType: Player 1, Food 2, NormalMove 4
            public int X, Y, Vx, Vy;
            public uint Score;
        }

        private class Player
        {
            public ulong Id;
            public string Name;
            public Socket Socket;
            public bool Alive;
            public bool Flash;
            public ulong Watching;              // a spectator (model 2): the player it watches
            public List<ulong> Team = new List<ulong>(); // the players it came with as a team (a team or corps battle start)
            public uint TName;                  // its team's name row (0: no team, a free room's player)
            public string Corp = string.Empty;  // in a corps battle, its corps' name
            public ulong Joined;                // a model-1 join: the player whose game it joins, told at its first login
            public int Power, Way, Kills, BornTick, JoinTick, Lives;
            public int LivedTicks;              // the room steps its balls lived in its lives that ended
            public ulong MaxScore;
            public HashSet<uint> Known = new HashSet<uint>();
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, Player> keys = new Dictionary<string, Player>();
        private readonly Dictionary<ulong, Player> players = new Dictionary<ulong, Player>();
        private readonly Dictionary<uint, Ball> balls = new Dictionary<uint, Ball>();
        private readonly HashSet<uint> scored = new HashSet<uint>();
        private readonly Dictionary<ulong, int> finished = new Dictionary<ulong, int>();
        private readonly List<int> received = new List<int>();
        private readonly Random random = new Random(7);
        private TcpListener listener;
        private System.Threading.Timer timer;
        private uint nextBall;
        private int ticks;

        // Called for each player's end of room before it is sent: the game server adds what it keeps (stars, boxes, ...).
        public Action<ulong, MsgEndRoom> Ending;

        // Called with a player's experience earned (a death: its life's best score; a flash end: the reward): the game
        // server gives the player level change it keeps.
        public Func<ulong, uint, SLevelInfo> Experience;

        // A player's shop items in use (skins, shells, ...), that the room shows on the player (MsgPlayer.Objects).
        public Func<ulong, IEnumerable<uint>> Worn = id => new uint[0];

        // False: the room steps only when Tick is called (tests).
        public bool AutoTick = true;

        public int Port { get; private set; }

        // The commands received from the clients, in order.
        public List<int> Received
        {
            get { lock (sync) { return new List<int>(received); } }
        }

        public string Address
        {
            get { return "127.0.0.1:" + Port; }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            StartRelay();
            Reset();
            TcpListener l = listener;
            new Thread(() => AcceptLoop(l)) { IsBackground = true, Name = "RoomServer" }.Start();
            timer = new System.Threading.Timer(_ =>
            {
                try
                {
                    if (AutoTick)
                    {
                        Tick();
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[room] " + e);
                }
            }, null, StepMs, StepMs);
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
            if (listener != null)
            {
                listener.Stop();
            }
            lock (sync)
            {
                foreach (Player p in players.Values.Concat(watchers))
                {
                    p.Socket?.Close();
                }
            }
            relay?.Close();
        }

        // MSG_INTO_F_ROOM: the room address and a key that MSG_LOGIN must bring; oid: the player a spectator (model 2)
        // watches, or whose game a model-1 join joins; team: the players that come with it as a team (its end of room
        // carries their ids), under its mates' team name or the next one; corp: a corps battle's corps.
        public RetIntoFRoom Admit(ulong id, string name, int model, ulong oid = 0, IEnumerable<ulong> team = null, string corp = null)
        {
            string key = Guid.NewGuid().ToString("N");
            lock (sync)
            {
                Player seat = new Player { Id = id, Name = name, Flash = model == 5, Lives = model == 5 ? FlashLives : 0, Watching = model == 2 ? oid : 0, Joined = model == 1 ? oid : 0, Team = (team ?? new ulong[0]).ToList(), Corp = corp ?? string.Empty };
                List<Player> named = players.Values.Concat(keys.Values).Where(x => x.TName != 0).ToList();
                if (seat.Team.Count > 0)
                {
                    Player mate = named.FirstOrDefault(x => seat.Team.Contains(x.Id));
                    seat.TName = mate != null ? mate.TName : FirstTeamName + (uint)(named.Select(x => x.TName).Distinct().Count() % TeamNames);
                }
                keys[key] = seat;
            }
            return new RetIntoFRoom { Err = 0, Addr = Address, Key = key };
        }

        // MSG_REQ_CONNECT_CHECK: whether the player still has a place in the running room (kept after leaving or a
        // lost connection, until the room ends), its model and the seconds left.
        public RetCheckConnect CheckConnect(ulong id)
        {
            lock (sync)
            {
                Player p;
                if (!players.TryGetValue(id, out p))
                {
                    return new RetCheckConnect();
                }
                return new RetCheckConnect { NeedConn = true, Model = p.Flash ? 5u : 0u, ETime = (uint)Math.Max(0, RoomSeconds - ticks * StepMs / 1000) };
            }
        }

        // How long the player's balls lived in the running room, its lives so far and the one going on, in seconds.
        public uint LiveSeconds(ulong id)
        {
            lock (sync)
            {
                Player p;
                return players.TryGetValue(id, out p) ? (uint)((p.LivedTicks + (p.Alive ? ticks - p.BornTick : 0)) * StepMs / 1000) : 0;
            }
        }

        // A dropped line: the room closes the player's connection; its place and key stay for a login again. A player
        // with no connection to the room is left as it is.
        public void Drop(ulong id)
        {
            lock (sync)
            {
                Player p;
                if (players.TryGetValue(id, out p) && p.Socket != null)
                {
                    p.Socket.Shutdown(SocketShutdown.Both);
                }
            }
        }

        private void Reset()
        {
            players.Clear();
            balls.Clear();
            keys.Clear();
            ResetWatch();
            ticks = 0;
            NewBall(BotId, 1, MapSize / 2, MapSize / 2, 5000);
            for (int i = 0; i < FoodCount; i++)
            {
                AddFood();
            }
        }

        private Ball NewBall(ulong own, int type, int x, int y, uint score)
        {
            Ball b = new Ball { Id = ++nextBall, Own = own, Type = type, X = Clamp(x), Y = Clamp(y), Score = score };
            balls[b.Id] = b;
            return b;
        }

        // Foods lie in the upper half, off the line from the spawn to the bot.
        private void AddFood()
        {
            NewBall(0, 2, random.Next(MapSize), random.Next(MapSize / 2 + 3000, MapSize), FoodScore);
        }

        private static int Clamp(int v)
        {
            return Math.Max(0, Math.Min(MapSize, v));
        }

        // The client's radius (DrawCircle.Score2Radius) and speed (GameData.getSpeed) in wire units.
        private static double Radius(uint score)
        {
            return Math.Sqrt(score / 100.0 * 0.165 + 0.6) * 50;
        }

        private static double Speed(uint score)
        {
            return Math.Min(5.0, 9.0 / (Radius(score) / 100 + 1) + 0.7) * 100 * StepMs / 1000;
        }

        private IEnumerable<Ball> BallsOf(ulong id)
        {
            return balls.Values.Where(b => b.Own == id && b.Type == 1).ToList();
        }

        private ulong Total(ulong id)
        {
            return (ulong)BallsOf(id).Sum(b => (long)b.Score) / 100;
        }

        private List<ulong> Ranking()
        {
            return players.Keys.Concat(new[] { BotId }).OrderByDescending(Total).ToList();
        }

        private string NameOf(ulong id)
        {
            Player p;
            return id == BotId ? "Bot" : players.TryGetValue(id, out p) ? p.Name : string.Empty;
        }

        // One step of the room: moves, eats, deaths, scene and top to each player, the end when the time is over.
        public void Tick()
        {
            lock (sync)
            {
                ticks++;
                var moves = new List<BallMove>();
                foreach (Ball b in balls.Values.Where(x => x.Type == 1).ToList())
                {
                    Player p;
                    if (players.TryGetValue(b.Own, out p) && p.Power > 0)
                    {
                        double s = Speed(b.Score) * p.Power / 100;
                        b.Vx = (int)Math.Round(Math.Cos(p.Way * Math.PI / 180) * s);
                        b.Vy = (int)Math.Round(-Math.Sin(p.Way * Math.PI / 180) * s);
                    }
                    else
                    {
                        b.Vx = b.Vy = 0;
                    }
                    b.X = Clamp(b.X + b.Vx);
                    b.Y = Clamp(b.Y + b.Vy);
                    bool moving = b.Vx != 0 || b.Vy != 0;
                    moves.Add(new BallMove { id = b.Id, x = b.X, y = b.Y, nx = moving ? b.X + b.Vx : 0, ny = moving ? b.Y + b.Vy : 0 });
                }
                var eats = new List<BallEat>();
                foreach (Ball a in balls.Values.Where(x => x.Type == 1).OrderByDescending(x => x.Score).ToList())
                {
                    if (!balls.ContainsKey(a.Id))
                    {
                        continue;
                    }
                    double r = Radius(a.Score);
                    foreach (Ball b in balls.Values.Where(x => x.Own != a.Own).ToList())
                    {
                        bool bigger = b.Type == 1 ? a.Score * 10 > b.Score * 13 : a.Score > b.Score;
                        if (bigger && Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y)) < r)
                        {
                            a.Score += b.Score;
                            balls.Remove(b.Id);
                            scored.Add(a.Id);
                            eats.Add(new BallEat { source = a.Id, target = b.Id });
                            if (b.Type == 1 && !BallsOf(b.Own).Any())
                            {
                                Died(b.Own, a.Own);
                            }
                        }
                    }
                }
                while (balls.Values.Count(b => b.Type == 2) < FoodCount)
                {
                    AddFood();
                }
                foreach (Player p in players.Values)
                {
                    p.MaxScore = Math.Max(p.MaxScore, Total(p.Id));
                }
                var scores = scored.Where(balls.ContainsKey).Select(id => new BallScore { id = id, score = balls[id].Score }).ToList();
                scored.Clear();
                foreach (Player p in players.Values.Concat(watchers).Where(x => x.Socket != null).ToList())
                {
                    var scene = new MsgScene();
                    scene.adds.AddRange(balls.Values.Where(b => !p.Known.Contains(b.Id)).Select(ToMsg));
                    scene.eats.AddRange(eats.Where(e => p.Known.Contains(e.target)));
                    scene.score.AddRange(scores);
                    scene.moves.AddRange(moves.Where(m => balls.ContainsKey(m.id)));
                    scene.removes.AddRange(p.Known.Where(id => !balls.ContainsKey(id) && !eats.Any(e => e.target == id)));
                    p.Known = new HashSet<uint>(balls.Keys);
                    Send(p, NetCmd.MSG_SCENE, scene);
                    if (ticks % 10 == 1)
                    {
                        SendTop(p);
                    }
                }
                if (ticks * StepMs >= RoomSeconds * 1000)
                {
                    EndRoom();
                }
            }
        }

        private void Died(ulong id, ulong by)
        {
            Player killer;
            if (players.TryGetValue(by, out killer))
            {
                killer.Kills++;
            }
            Player p;
            if (players.TryGetValue(id, out p))
            {
                p.LivedTicks += ticks - p.BornTick;
            }
            if (id == BotId)
            {
                NewBall(BotId, 1, MapSize / 2, MapSize / 2, 5000);
            }
            else if (players.TryGetValue(id, out p) && p.Flash)
            {
                p.Alive = false;
                p.Lives = Math.Max(0, p.Lives - 1);
                Send(p, NetCmd.MSG_DEATH_NEW, new RetQuickDeath { KillName = NameOf(by), LifeNum = p.Lives, Rank = (uint)Ranking().IndexOf(id) + 1, RelifeCd = 3, slevel = Experience?.Invoke(id, (uint)(p.MaxScore / ScorePerExp)) });
            }
            else if (p != null)
            {
                p.Alive = false;
                Send(p, NetCmd.MSG_DEATH, new MsgDeath
                {
                    killName = NameOf(by),
                    killNum = p.Kills,
                    liveTime = (uint)((ticks - p.BornTick) * StepMs / 1000),
                    maxScore = p.MaxScore,
                    top = Ranking().IndexOf(id) + 1,
                    slevel = Experience?.Invoke(id, (uint)(p.MaxScore / ScorePerExp))
                });
            }
        }

        private void EndRoom()
        {
            List<ulong> ranking = Ranking();
            var ends = ranking.Select((id, i) => new EndPlayer { Id = id, Name = NameOf(id), UName = NameOf(id), Rank = (uint)i + 1, Score = Total(id), KillNum = (uint)(players.ContainsKey(id) ? players[id].Kills : 0) }).ToList();
            foreach (Player p in players.Values.Where(x => x.Flash))
            {
                Send(p, NetCmd.MSG_ENDROOM_NEW, EndQRoom(p));
            }
            foreach (Player p in players.Values.Where(x => !x.Flash))
            {
                var end = new MsgEndRoom { UserSelf = ends.First(e => e.Id == p.Id) };
                end.players.AddRange(ends);
                end.TeamIdList.AddRange(p.Team);
                Ending?.Invoke(p.Id, end);
                int n;
                finished.TryGetValue(p.Id, out n);
                finished[p.Id] = ++n;
                if (n == CommentAt)
                {
                    Send(p, NetCmd.MSG_CMT, new RetAddComment());
                }
                Send(p, NetCmd.MSG_ENDROOM, end);
                foreach (Player w in WatchersOf(p.Id).ToList())
                {
                    Send(w, NetCmd.MSG_ENDROOM, end);
                }
            }
            Reset();
        }

        // A flash player's end: time in the room, lives left, and a reward by rank.
        private RetEndQRoom EndQRoom(Player p)
        {
            List<ulong> ranking = Ranking();
            int rank = ranking.IndexOf(p.Id) + 1;
            int reward = 10 * (ranking.Count - rank + 1);
            return new RetEndQRoom { LifeTime = (uint)((ticks - p.JoinTick) * StepMs / 1000), LifeNum = p.Lives, Rank = (uint)rank, Reward = reward, slevel = Experience?.Invoke(p.Id, (uint)reward) };
        }

        private void SendTop(Player p)
        {
            ulong self = p.Watching != 0 ? p.Watching : p.Id;
            if (p.Flash)
            {
                var rank = new RetQuickRankList { EndTime = (uint)Math.Max(0, RoomSeconds - ticks * StepMs / 1000), LifeNum = p.Lives };
                rank.Users.AddRange(Ranking().Take(10).Select(id => new RetQuickRankList.QuickRank { Id = id, Name = NameOf(id), Num = players.ContainsKey(id) ? players[id].Lives : 0 }));
                Send(p, NetCmd.MSG_RANK_NEW, rank);
                return;
            }
            Player viewed;
            if (players.TryGetValue(self, out viewed) && viewed.TName != 0)
            {
                SendTeam(p, viewed);
                return;
            }
            var top = new MsgTop { EndTime = (uint)Math.Max(0, RoomSeconds - ticks * StepMs / 1000), Rank = (uint)Ranking().IndexOf(self) + 1, WatchNum = (uint)WatchersOf(self).Count() };
            top.players.AddRange(Ranking().Take(10).Select(id => players.ContainsKey(id) ? Seen(players[id]) : new MsgPlayer { id = id, name = NameOf(id) }));
            Send(p, NetCmd.MSG_TOP, top);
        }

        // A team seat's top: the room's teams ranked by their players' summed score; and its mates' positions (the
        // middle of their balls).
        private void SendTeam(Player p, Player viewed)
        {
            var rank = new RetTeamRankList { EndTime = (uint)Math.Max(0, RoomSeconds - ticks * StepMs / 1000), WatchNum = (uint)WatchersOf(viewed.Id).Count() };
            rank.Teams.AddRange(players.Values.Where(x => x.TName != 0).GroupBy(x => x.TName)
                .Select(t => new RetTeamRankList.TeamRank { Tname = t.Key, CorpName = t.First().Corp, Num = (int)t.Sum(x => (long)Total(x.Id)) }).OrderByDescending(t => t.Num));
            Send(p, NetCmd.MSG_TEAM_TOP, rank);
            var mates = new RetTeamMemPos();
            mates.Mems.AddRange(players.Values.Where(x => x != viewed && x.TName == viewed.TName && BallsOf(x.Id).Any())
                .Select(x => new RetTeamMemPos.MemsNode { Id = x.Id, X = (int)BallsOf(x.Id).Average(b => b.X), Y = (int)BallsOf(x.Id).Average(b => b.Y) }));
            Send(p, NetCmd.MSG_HB_HONOUR, mates);
        }

        private static MsgBall ToMsg(Ball b)
        {
            return new MsgBall { id = b.Id, own = b.Own, type = b.Type, x = b.X, y = b.Y, score = b.Score, color = b.Id % 255 };
        }

        // A player's new ball (its first, or back from a death) starts still: it moves once the player steers it.
        private void Spawn(Player p)
        {
            p.Alive = true;
            p.BornTick = ticks;
            p.MaxScore = SpawnScore / 100;
            if (!BallsOf(p.Id).Any())
            {
                p.Power = 0;
                NewBall(p.Id, 1, SpawnX, SpawnY, SpawnScore);
            }
        }

        private MsgPlayer Seen(Player x)
        {
            var seen = new MsgPlayer { id = x.Id, name = x.Name, tname = x.TName, Corp = CorpOf(x) };
            seen.Objects.AddRange(Worn(x.Id));
            return seen;
        }

        private static MsgCorp CorpOf(Player x)
        {
            return x.Corp.Length > 0 ? new MsgCorp { CorpName = x.Corp } : null;
        }

        // The login result as the player viewed sees the room (a spectator is given the watched player's view).
        private MsgLoginResult ViewOf(Player viewed)
        {
            var result = new MsgLoginResult { ok = true, id = viewed.Id, name = viewed.Name, frame = (uint)ticks, time = ticks * StepMs, RoomName = "Room " + Port, tname = viewed.TName, Corp = CorpOf(viewed) };
            result.Objects.AddRange(Worn(viewed.Id));
            result.balls.AddRange(balls.Values.Select(ToMsg));
            result.others.AddRange(players.Values.Where(x => x != viewed).Select(x => Seen(x)));
            result.others.Add(new MsgPlayer { id = BotId, name = NameOf(BotId) });
            return result;
        }

        private void Login(Socket socket, MsgLogin msg)
        {
            Player seat;
            if (!keys.TryGetValue(msg.key ?? string.Empty, out seat))
            {
                SendTo(socket, NetCmd.MSG_LOGIN_RESULT, new MsgLoginResult { ok = false });
                return;
            }
            if (seat.Watching != 0)
            {
                WatchLogin(socket, seat);
                return;
            }
            Player p, host;
            if (!players.TryGetValue(seat.Id, out p))
            {
                p = seat;
                p.JoinTick = ticks;
                players[p.Id] = p;
                Spawn(p);
            }
            // A new seat of a player still in the room (a team's start after a free match) brings its team.
            p.Team = seat.Team;
            p.TName = seat.TName;
            p.Corp = seat.Corp;
            // A player who joined another's game: that player, in the room, is told (once, at the seat's first login).
            if (seat.Joined != 0 && players.TryGetValue(seat.Joined, out host))
            {
                Send(host, NetCmd.MSG_BE_JOIN, new RetBeJoined { Id = seat.Id, Account = seat.Name });
            }
            seat.Joined = 0;
            p.Name = string.IsNullOrEmpty(msg.name) ? seat.Name : msg.name;
            p.Socket = socket;
            // The others in the room and its spectators are told of the player before its balls reach them.
            foreach (Player other in players.Values.Concat(watchers).Where(x => x != p))
            {
                Send(other, NetCmd.MSG_ADD_PLAYER, new MsgAddPlayer { player = Seen(p) });
            }
            MsgLoginResult result = ViewOf(p);
            result.LifeNum = p.Lives;
            p.Known = new HashSet<uint>(balls.Keys);
            Send(p, NetCmd.MSG_LOGIN_RESULT, result);
            SendTop(p);
            SendVoice(p);
        }

        private void Handle(Socket socket, int cmd, MemoryStream body)
        {
            Player p = players.Values.Concat(watchers).FirstOrDefault(x => x.Socket == socket);
            if (cmd == NetCmd.MSG_LOGIN)
            {
                Login(socket, ProtoBuf.Serializer.Deserialize<MsgLogin>(body));
            }
            else if (p == null)
            {
                return;
            }
            else if (cmd == NetCmd.MSG_SER_HEARTBEAT)
            {
                Send(p, cmd, new ClientHeartBeat());
            }
            else if (WatchCommand(p, cmd, body))
            {
            }
            else if (cmd == NetCmd.MSG_MOVE)
            {
                MsgMove move = ProtoBuf.Serializer.Deserialize<MsgMove>(body);
                p.Power = Math.Max(0, Math.Min(100, move.power));
                p.Way = move.way;
            }
            else if (cmd == NetCmd.MSG_BREAK && p.Alive)
            {
                // Each ball of at least the start score splits into two halves, the new one ahead in the move's way.
                foreach (Ball b in BallsOf(p.Id).Where(x => x.Score >= StartScore).ToList())
                {
                    if (BallsOf(p.Id).Count() >= MaxBalls)
                    {
                        break;
                    }
                    b.Score /= 2;
                    scored.Add(b.Id);
                    int d = (int)(2 * Radius(b.Score));
                    NewBall(p.Id, 1, b.X + (int)(Math.Cos(p.Way * Math.PI / 180) * d), b.Y - (int)(Math.Sin(p.Way * Math.PI / 180) * d), b.Score);
                }
                Send(p, cmd, new MsgBreak { BeBreak = 0 });
            }
            else if (cmd == NetCmd.MSG_FEED && p.Alive)
            {
                foreach (Ball b in BallsOf(p.Id).Where(x => x.Score >= 2 * FeedScore).ToList())
                {
                    b.Score -= FeedScore;
                    scored.Add(b.Id);
                    int d = (int)(Radius(b.Score) + 2 * Radius(FeedScore));
                    NewBall(p.Id, 4, b.X + (int)(Math.Cos(p.Way * Math.PI / 180) * d), b.Y - (int)(Math.Sin(p.Way * Math.PI / 180) * d), FeedScore);
                }
                Send(p, cmd, new MsgFeed());
            }
            else if (cmd == NetCmd.MSG_ENDROOM_NEW && p.Flash)
            {
                Send(p, cmd, EndQRoom(p));
                players.Remove(p.Id);
                foreach (Ball b in BallsOf(p.Id))
                {
                    balls.Remove(b.Id);
                }
            }
            else if (cmd == NetCmd.MSG_RELIFE)
            {
                MsgRelife relife = ProtoBuf.Serializer.Deserialize<MsgRelife>(body);
                if (!string.IsNullOrEmpty(relife.name) && relife.name != p.Name)
                {
                    // A new name: the others and the viewers see it on its balls.
                    p.Name = relife.name;
                    foreach (Player other in players.Values.Concat(watchers).Where(x => x != p).ToList())
                    {
                        Send(other, NetCmd.MSG_RENAME, new MsgRename { id = p.Id, name = p.Name });
                    }
                }
                Spawn(p);
                p.Known.Clear();
                Send(p, cmd, new MsgRelife { name = p.Name, frame = (uint)ticks, time = ticks * StepMs });
            }
        }

        private void Send(Player p, int cmd, object msg)
        {
            if (p.Socket != null && !SendTo(p.Socket, cmd, msg))
            {
                Lost(p);
            }
        }

        // A lost connection: the seat stays for a login again, and its balls stop where they are.
        private static void Lost(Player p)
        {
            p.Socket = null;
            p.Power = 0;
        }

        private static bool SendTo(Socket socket, int cmd, object msg)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(new byte[8], 0, 8);
                ProtoBuf.Serializer.NonGeneric.Serialize(stream, msg);
                byte[] frame = stream.ToArray();
                BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length - 4);
                BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), cmd);
                try
                {
                    socket.Send(frame);
                    return true;
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return false;
                }
            }
        }

        private void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = l.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                socket.NoDelay = true;
                new Thread(() => Serve(socket)) { IsBackground = true, Name = "RoomServer client" }.Start();
            }
        }

        private void Serve(Socket socket)
        {
            byte[] head = new byte[8];
            try
            {
                using (var stream = new NetworkStream(socket, true))
                {
                    while (true)
                    {
                        stream.ReadExactly(head, 0, 8);
                        byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head) - 4];
                        stream.ReadExactly(body, 0, body.Length);
                        lock (sync)
                        {
                            received.Add(BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4)));
                            Handle(socket, BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4)), new MemoryStream(body));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is EndOfStreamException || e is ObjectDisposedException))
                {
                    Console.Error.WriteLine("[room] " + e);
                }
            }
            lock (sync)
            {
                foreach (Player p in players.Values.Where(x => x.Socket == socket))
                {
                    Lost(p);
                }
                foreach (Player w in watchers.Where(x => x.Socket == socket).ToList())
                {
                    Unwatch(w);
                }
            }
        }
    }
}
