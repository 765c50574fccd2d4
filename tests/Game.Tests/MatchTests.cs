using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// Match play: the program in the lobby joins a room of the stand-in, whose steps the test drives.
public class MatchTests
{
    private sealed class Match : IDisposable
    {
        public readonly Harness H = Harness.Lobby();
        public readonly RoomServer Room;
        public readonly object Pm; // PlayerManager.instance
        private readonly Dictionary<int, int> seen = new Dictionary<int, int>();

        public Match(int model = 0, uint score = RoomServer.StartScore)
        {
            Room = H.GameServers.Room;
            Room.AutoTick = false;
            Room.SpawnScore = score;
            Pm = Static("PlayerManager", "instance");
            // Logged in, the lobby connects to the team server, whose answer stops the updater's coroutines (a room
            // connection started before would go with them); the player's Start comes after. Then what the lobby's
            // buttons call: StartGame's Login for a free match, FlashPanel's LoginFlash for a flash match.
            Assert.True(Wait(() => (bool)Harness.Get(Static("NetManager", "instanceTeam"), "isConnectedLoginOK")));
            H.GameType("LocalDataManager").GetProperty("PlayerName").SetValue(null, "Tester");
            object nu = Static("NetworkUpdater", "instance");
            if (model == 5)
            {
                Harness.Call(nu, "LoginFlash", 0);
            }
            else
            {
                Harness.Call(nu, "Login", "Tester");
            }
            Assert.True(Wait(() => Panel == "PlayerInGame" && SelfBalls == 1));
        }

        public string Panel
        {
            get { return H.CurrentPanel(); }
        }

        public string Pop
        {
            get { return Harness.Get(H.Center, "CurUIPopPanel").ToString(); }
        }

        // PlayerManager's member, and its method called.
        public object Of(string member)
        {
            return Harness.Get(Pm, member);
        }

        public object Do(string method, params object[] args)
        {
            return Harness.Call(Pm, method, args);
        }

        public int SelfBalls
        {
            get { return ((IList)Of("SelfPlayerBalls")).Count; }
        }

        public int Balls
        {
            get { return ((IDictionary)Of("BallDic")).Count; }
        }

        // The player's ball (a ControlBase), its score and position as drawn.
        public object Ball(int index)
        {
            return ((IDictionary)Of("BallDic"))[((IList)Of("SelfPlayerBalls"))[index]];
        }

        public float Score(int index)
        {
            return (float)Harness.Get(Harness.Get(Ball(index), "SelfDC"), "Score");
        }

        public Vector3 Position(int index)
        {
            return ((Transform)Harness.Get(Ball(index), "SelfTF")).localPosition;
        }

        // An entry of PlayerManager.ResultRankDatas, and a member of it.
        public object Result(int index, string member)
        {
            return Harness.Get(((IList)Of("ResultRankDatas"))[index], member);
        }

        public object Static(string type, string member)
        {
            return H.Static(type, member);
        }

        // Frames at the player's pace (60 a second) until done, so that the program's timeouts (ReadyGame 8.5 s,
        // the login check 6 s) count as on a phone while the room answers over the socket.
        public bool Wait(Func<bool> done, double seconds = 10)
        {
            return Harness.Paced(done, seconds);
        }

        // Waits until the room has the client's next command of that number, then steps the room, a frame after
        // each step.
        public void Steps(int ticks, int command = 0)
        {
            int n = seen.ContainsKey(command) ? seen[command] : 0;
            seen[command] = n + 1;
            Assert.True(SpinWait.SpinUntil(() => command == 0 || Room.Received.Count(c => c == command) > n, 5000));
            for (int i = 0; i < ticks; i++)
            {
                Room.Tick();
                Engine.Frame();
                Thread.Sleep(5);
            }
        }

        // Moves right into the bigger bot ball until it eats the player (the stick let go first: a ball back from a
        // death starts still, and the client sends only a changed move).
        public void RunIntoTheBot(Func<bool> eaten)
        {
            Vector3 zero = Vector3.zero, right = Vector3.right;
            Do("Move", zero);
            Engine.Frames(5);
            Do("Move", right);
            Engine.Frames(5);
            Assert.True(SpinWait.SpinUntil(() => Room.Received.Contains(usercmd.NetCmd.MSG_MOVE), 5000)); // once: it holds
            // Ticks until the client sees itself eaten: the move may reach the room some ticks late on a busy machine.
            for (int i = 0; i < 300 && !eaten(); i++)
            {
                Steps(1);
            }
            Assert.True(Wait(eaten, 5));
        }

        // A button's action as the engine runs it: the panel it opens stops at its prefab parts (art is not
        // shipped) after UICenter changed the panel; Unity logs that and goes on.
        public static void Click(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (Art(e) || (e is TargetInvocationException && Art(e.InnerException)))
            {
            }
        }

        private static bool Art(Exception e)
        {
            return e is NullReferenceException || e is ArgumentException;
        }

        public void Dispose()
        {
            Room.Dispose();
            H.GameServers.Dispose();
            H.Dispose();
        }
    }

    [Fact]
    public void Join_PlayerInGameWithOwnBallFromTheRoom()
    {
        using (Match m = new Match())
        {
            // The game server sent the logged-in account to the room.
            GameServers.Command into = m.H.GameServers.Commands.Single(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM);
            Assert.Equal("0", into.Args["model"]);
            Assert.NotEqual(0ul, into.Player);
            Assert.Equal(into.Player, (ulong)m.Of("SelfPlayerID"));
            Assert.Equal(into.Player, (ulong)m.Static("LocalDataManager", "ID"));
            Assert.Equal(RoomServer.SpawnX / 100f, m.Position(0).x, 2);
            Assert.Equal(RoomServer.StartScore / 100f, m.Score(0));
            Assert.True(((IDictionary)m.Of("PlayerDic")).Contains(RoomServer.BotId));
            m.Steps(1);
            Assert.True(m.Wait(() => m.Balls == 2 + RoomServer.FoodCount)); // and the bot and the foods

            // The account's first room ends its newbie days: the next login says so (PlayerHandle keeps it).
            Assert.True((bool)m.Static("LocalDataManager", "NetFirstGame"));
            m.H.Login(string.Empty, string.Empty, "OnRecordIDAndAccount");
            Assert.False((bool)m.Static("LocalDataManager", "NetFirstGame"));
        }
    }

    [Fact]
    public void MoveAndSplit_ReflectedInTheBalls()
    {
        using (Match m = new Match())
        {
            Vector3 down = new Vector3(0, -1, 0); // way 90: away from the bot and the foods
            m.Do("Move", down);
            Engine.Frames(5);
            m.Steps(10, usercmd.NetCmd.MSG_MOVE);
            // Ten steps of 0.5 down, and the client runs one step ahead along the served velocity.
            float y = RoomServer.SpawnY / 100f - 5.5f;
            Assert.True(m.Wait(() => Math.Abs(m.Position(0).y - y) < 0.01f));
            Assert.Equal(RoomServer.SpawnX / 100f, m.Position(0).x, 2);

            m.Do("SelfPlayerEvent", m.H.GameEnum("PlayerInGameButton+ButtonType", "Devide"));
            m.Steps(1, usercmd.NetCmd.MSG_BREAK);
            Assert.True(m.Wait(() => m.SelfBalls == 2));
            Assert.Equal(RoomServer.StartScore / 200f, m.Score(0));
            Assert.Equal(RoomServer.StartScore / 200f, m.Score(1));
        }
    }

    [Fact]
    public void EatenByTheBot_GameResultPopThenRelife()
    {
        using (Match m = new Match())
        {
            m.RunIntoTheBot(() => m.Pop == "GameResultPop");
            Assert.Equal(0, m.SelfBalls);
            Assert.Equal("Bot", (string)m.Of("EatedName"));

            // The pop's countdown start: it sends MSG_RELIFE; the room's answer brings the player back.
            Harness.Call(m.Static("GameResultPopUIPanel", "instance"), "RestartGame");
            m.Steps(1, usercmd.NetCmd.MSG_RELIFE);
            Assert.True(m.Wait(() => m.SelfBalls == 1));
            Assert.Equal("PlayerInGame", m.Panel);

            // The ball back starts still, though the last move was to the right: it stays at the spawn.
            m.Steps(5);
            Engine.Frames(10);
            Assert.Equal(RoomServer.SpawnX / 100f, m.Position(0).x, 2);
        }
    }

    [Fact]
    public void SecondPlayerJoins_AnnouncedToTheFirst_ItsBallDrawn()
    {
        using (Match m = new Match())
        {
            var errors = new List<string>();
            Application.RegisterLogCallback((text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    lock (errors) { errors.Add(text + "\n" + stack); }
                }
            });
            try
            {
                // B's phone joins the room (its own seat and key): it sees the program's player, and the program is
                // told of B before B's ball reaches it, which it then draws.
                GameServers.Account b = m.H.GameServers.DeviceAccount("b's phone");
                usercmd.RetIntoFRoom seat = m.Room.Admit(b.Id, b.Name, 0);
                using (System.Net.Sockets.TcpClient room = new System.Net.Sockets.TcpClient("127.0.0.1", m.Room.Port))
                {
                    room.ReceiveTimeout = 10000;
                    TeamTests.Phone.Write(room.GetStream(), usercmd.NetCmd.MSG_LOGIN, new usercmd.MsgLogin { key = seat.Key, name = "B" });
                    usercmd.MsgLoginResult result = TeamTests.Phone.Read<usercmd.MsgLoginResult>(room.GetStream(), usercmd.NetCmd.MSG_LOGIN_RESULT);
                    Assert.Contains(m.H.Id(), result.others.Select(o => o.id));
                    m.Steps(1);
                    uint ball = m.Room.BallIds(b.Id).Single();
                    Assert.True(m.Wait(() => ((IDictionary)m.Of("BallDic")).Contains(ball)));
                    Assert.Equal("B", Harness.Get(((IDictionary)m.Of("PlayerDic"))[b.Id], "Name"));
                }
            }
            finally
            {
                Application.RegisterLogCallback(null);
            }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }

    [Fact]
    public void EndOfRoom_GameResultRankWithTheServedScores_ItsShareTextFromShareConfig()
    {
        using (Match m = new Match())
        {
            m.Room.RoomSeconds = 1;
            m.Steps(10);
            Assert.True(m.Wait(() => m.Static("GameResultRankPop", "instance") != null)); // the first of the queue
            Match.Click(() => m.Do("GameOverSkipAll")); // the result pop's skip button
            Assert.Equal("GameResultRank", m.Panel);
            Assert.Equal(2, ((IList)m.Of("ResultRankDatas")).Count);
            Assert.Equal("Bot", (string)m.Result(0, "UserName"));
            Assert.Equal(50ul, (ulong)m.Result(0, "Wight"));
            Assert.Equal(2u, (uint)m.Result(1, "Rank"));
            Assert.Equal(RoomServer.StartScore / 100, (ulong)m.Result(1, "Wight"));
            Assert.True((bool)m.Result(1, "isPlayer"));
            // The match record: the ball lived the room's whole second.
            Assert.Equal(1u, Harness.Get(((IList)Harness.Get(m.H.Ask("HttpReqMatchlist")[0], "Datas"))[0], "LiveTime"));

            // Its share button: ShareConfig's ranking text handed to the share pop.
            Harness.Call(((IDictionary)Harness.Get(m.H.Center, "PanelDic"))[m.H.GameEnum("UIPanelType", "GameResultRank")], "ShareGame");
            Assert.Equal("ShareUIPanel", m.Pop);
            Assert.Equal("I just made the ranking in a match. Come and beat me!", Harness.Get(m.Static("ShareTool", "Instance"), "shareContent"));
        }
    }

    [Fact]
    public void EndOfRoom_WithMeTabListsTheOtherPlayer_TheFirstTabBringsTheResultsBack()
    {
        using (Match m = new Match())
        {
            GameServers.Account b = m.H.GameServers.DeviceAccount("b's phone");
            m.Room.Join(b.Id, "B");
            m.Room.RoomSeconds = 1;
            m.Steps(10);
            Assert.True(m.Wait(() => m.Static("GameResultRankPop", "instance") != null));
            Match.Click(() => m.Do("GameOverSkipAll"));

            // The second tab (part 3): the other account of the match (not the bot) under its name there; the result
            // list hidden. The first tab (part 1): the list back.
            Component panel = (Component)m.Static("GameResultRankPanel", "instance");
            IList parts = (IList)Harness.Get(panel.GetComponent(m.H.GameType("UIReference")), "ObjectList");
            ((GameObject)parts[3]).SendMessage("OnClick");
            Func<object> row = () => Harness.Get(((IList)Harness.Get(panel, "WithMeItmeList"))[0], "curRData");
            Assert.True(m.Wait(() => row() != null));
            Assert.Equal(new object[] { "B", b.Name }, new[] { Harness.Get(row(), "Name"), Harness.Get(row(), "Account") });
            Assert.False(panel.transform.Find("Root/ScrollGroup1").gameObject.activeInHierarchy);
            ((GameObject)parts[1]).SendMessage("OnClick");
            Assert.True(panel.transform.Find("Root/ScrollGroup1").gameObject.activeInHierarchy);
            Assert.False(panel.transform.Find("Root/ScrollGroup2").gameObject.activeInHierarchy);

            // The screen's Over, a second match with C: its result screen starts afresh, its with-me tab asks again.
            Match.Click(() => Harness.Call(panel, "RestartGame"));
            Assert.Null(GameObject.Find("LeftRoot")); // the match screen's room name went with it
            Harness.Call(m.Static("NetworkUpdater", "instance"), "Login", "Tester");
            Assert.True(m.Wait(() => m.Panel == "PlayerInGame" && m.SelfBalls == 1));
            GameServers.Account c = m.H.GameServers.DeviceAccount("c's phone");
            m.Room.Join(c.Id, "C");
            m.Steps(10);
            Assert.True(m.Wait(() => (bool)m.Do("CheckHaveGameOverPop")));
            Match.Click(() => m.Do("GameOverSkipAll"));
            panel = (Component)m.Static("GameResultRankPanel", "instance");
            ((GameObject)((IList)Harness.Get(panel.GetComponent(m.H.GameType("UIReference")), "ObjectList"))[3]).SendMessage("OnClick");
            Assert.True(m.Wait(() => row() != null && (string)Harness.Get(row(), "Name") == "C"));
            Assert.Equal(2, m.H.GameServers.Commands.Count(x => x.Cmd == usercmd.NetCmd.MSG_RETRELATIONLIST));
        }
    }

    // B joins A's game (model 1 with A's id, as from A's home page), steers, relifes under a new name, then loses
    // its connection: A is told B joined, sees the new name, and B's ball stops.
    [Fact]
    public void OtherPlayer_JoinsTheGame_RenamedByARelife_StopsWhenItsConnectionIsLost()
    {
        using (Match m = new Match())
        {
            GameServers.Account b = m.H.GameServers.DeviceAccount("b's phone");
            byte[] reply = m.H.GameServers.CorpsRequest(b.Id, usercmd.NetCmd.MSG_INTO_F_ROOM, "model", 1, "oid", m.H.Id()).Body;
            usercmd.RetIntoFRoom seat = ProtoBuf.Serializer.Deserialize<usercmd.RetIntoFRoom>(new System.IO.MemoryStream(reply, 1, reply.Length - 1));
            IList pops = (IList)m.Static("PopMessageUIItem", "Items");
            using (System.Net.Sockets.TcpClient room = new System.Net.Sockets.TcpClient("127.0.0.1", m.Room.Port))
            {
                System.IO.Stream wire = room.GetStream();
                TeamTests.Phone.Write(wire, usercmd.NetCmd.MSG_LOGIN, new usercmd.MsgLogin { key = seat.Key, name = "B" });
                Assert.True(m.Wait(() => pops.Cast<object>().Any(p => ((UILabel)Harness.Get(p, "Text")).text == b.Name + " joined the game.")));
                TeamTests.Phone.Write(wire, usercmd.NetCmd.MSG_MOVE, new usercmd.MsgMove { power = 100, way = 90 });
                TeamTests.Phone.Write(wire, usercmd.NetCmd.MSG_RELIFE, new usercmd.MsgRelife { name = "Bee" });
                m.Steps(1, usercmd.NetCmd.MSG_RELIFE);
                Assert.True(m.Wait(() => (string)Harness.Get(((IDictionary)m.Of("PlayerDic"))[b.Id], "Name") == "Bee"));
                Assert.True(StepUntil(m, () => Moving(m, b.Id)));
            }
            Assert.True(StepUntil(m, () => !Moving(m, b.Id)));
        }
    }

    // Whether the program draws the player's ball moving (the room's last move of it).
    private static bool Moving(Match m, ulong player)
    {
        IDictionary balls = (IDictionary)m.Of("BallDic");
        uint ball = m.Room.BallIds(player).Single();
        return balls.Contains(ball) && (Vector3)Harness.Get(balls[ball], "NetVelocity") != Vector3.zero;
    }

    private static bool StepUntil(Match m, Func<bool> done)
    {
        for (int i = 0; i < 50 && !done(); i++)
        {
            m.Steps(1);
        }
        return done();
    }

    [Fact]
    public void EndOfRoom_WithTheRoomsRetAddComment_AppraisePopSendsTheAnswer()
    {
        using (Match m = new Match())
        {
            m.Room.CommentAt = 1; // the room asks at this first finished match
            m.Room.RoomSeconds = 1;
            m.Steps(10);
            Assert.True(m.Wait(() => m.Static("GameResultRankPop", "instance") != null));
            Match.Click(() => m.Do("GameOverSkipAll"));
            Assert.True(m.Wait(() => m.Pop == "AppraisePopUIPanel"));

            // Its second answer button.
            object pop = ((IDictionary)Harness.Get(m.H.Center, "PopPanelDic"))[m.H.GameEnum("UIPopPanelType", "AppraisePopUIPanel")];
            Component parts = ((Component)pop).GetComponent(m.H.GameType("UIReference"));
            ((GameObject)((IList)Harness.Get(parts, "ObjectList"))[2]).SendMessage("OnClick");
            Assert.Equal("None", m.Pop);
            Assert.True(m.Wait(() => m.H.GameServers.Comment(m.H.Id()) == "2"));
        }
    }

    [Fact]
    public void Flash_LivesThenFlashOverWithTheReward()
    {
        using (Match m = new Match(5))
        {
            Assert.Equal("5", m.H.GameServers.Commands.Single(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM).Args["model"]);
            Assert.Equal("Flash", m.Of("curRoomType").ToString());
            for (int lives = RoomServer.FlashLives - 1; lives > 0; lives--)
            {
                m.RunIntoTheBot(() => (int)m.Static("PlayerManager", "HeartCount") == lives);
                Assert.Equal("GameResultPop", m.Pop);
                // The pop's own relife, 1.6 s after it opened (RestartGame): one a life.
                Assert.True(m.Wait(() => m.Room.Received.Count(c => c == usercmd.NetCmd.MSG_RELIFE) == RoomServer.FlashLives - lives));
                m.Steps(1, usercmd.NetCmd.MSG_RELIFE);
                Assert.True(m.Wait(() => m.SelfBalls == 1));
            }
            m.RunIntoTheBot(() => m.Panel == "FlashDeath");
            object death = ((IDictionary)Harness.Get(m.H.Center, "PanelDic"))[Harness.Get(m.H.Center, "CurUIPanel")];
            Harness.Call(death, "ExitClick", new object[] { null }); // the last life: leave
            Assert.True(m.Wait(() => (bool)m.Do("CheckHaveGameOverPop")));
            Match.Click(() => m.Do("GameOverSkipAll")); // the Win/NotWin pop's skip
            Assert.Equal("FlashOver", m.Panel);
            Assert.Equal(10, (int)m.Static("FlashOverUIPanel", "RewardList")); // rank 2 of 2
            Assert.Equal(0, (int)m.Static("PlayerManager", "HeartCount"));
            Assert.Equal(RoomServer.FlashLives - 1, m.Room.Received.Count(c => c == usercmd.NetCmd.MSG_RELIFE));
        }
    }

    [Fact]
    public void LostConnection_LobbyOffersTheRunningRoomAndRejoins()
    {
        using (Match m = new Match())
        {
            // The login before the match asked, and with no room running the box stayed shut.
            Type box = m.H.GameType("ToReconectBoxPanel");
            Assert.Contains(m.H.GameServers.Commands, c => c.Cmd == usercmd.NetCmd.MSG_REQ_CONNECT_CHECK);
            Assert.Null(Harness.Get(null, "instance", box));

            // Back in the lobby with the room still running (its exit button), and logged in again as OnLostConnect
            // does: the login's connect check offers the room.
            Match.Click(() => m.Do("LeaveRoom"));
            m.H.Login("", "", "OnRecordIDAndAccount");
            Assert.True(m.Wait(() => Harness.Get(null, "instance", box) != null));
            Assert.Equal("GameName", m.Panel);
            object panel = Harness.Get(null, "instance", box);
            object check = Harness.Get(panel, "curCheckConnect");
            Assert.True((bool)Harness.Get(check, "NeedConn"));
            Assert.Equal(0u, (uint)Harness.Get(check, "Model"));
            Assert.Equal((uint)m.Room.RoomSeconds, (uint)Harness.Get(check, "ETime"));

            // Its connect button: the free match again, the same ball.
            m.Room.Tick();
            Match.Click(() => Harness.Call(panel, "ToConect", new object[] { null }));
            Assert.True(m.Wait(() => m.Panel == "PlayerInGame" && m.SelfBalls == 1));
            Assert.Equal(2, m.H.GameServers.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM));
        }
    }

    [Fact]
    public void RoomConnectionDropped_ReconnectBoxLogsInAgain_OrLeavesWhenTheRoomIsGone()
    {
        using (Match m = new Match())
        {
            Func<bool> shown = () => (bool)m.Static("ReconnectBoxPanel", "isShowed");
            object ball = ((IList)m.Of("SelfPlayerBalls"))[0];
            m.Room.Drop((ulong)m.Of("SelfPlayerID"));
            Assert.True(m.Wait(shown));

            // After its 3 s the box connects again and logs in with the key it had; the login result hides it.
            Assert.True(m.Wait(() => !shown(), 10));
            Assert.Equal(2, m.Room.Received.Count(c => c == usercmd.NetCmd.MSG_LOGIN));
            Assert.Single(m.H.GameServers.Commands, c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM);
            Assert.True(m.Wait(() => m.Panel == "PlayerInGame" && m.SelfBalls == 1 && m.Balls == 2 + RoomServer.FoodCount));
            Assert.Equal(ball, ((IList)m.Of("SelfPlayerBalls"))[0]);

            // With the room server gone, the box gives up after its 15 s of trying: back to the lobby.
            m.Room.Dispose();
            Assert.True(m.Wait(shown));
            Assert.True(m.Wait(() => m.Panel == "GameName", 25));
            Assert.False(shown());
        }
    }

    [Fact]
    public void HeartbeatAndFeed_AnsweredByTheRoom()
    {
        using (Match m = new Match(0, 3000))
        {
            // An idle second sends the heartbeat; its answer gives the ping the HUD shows.
            m.Pm.GetType().GetField("PingTimeSpan").SetValue(m.Pm, TimeSpan.FromHours(1));
            // The login result's handler stops at the in-game panel's parts (art is not shipped) before it marks the
            // room login done, as it would next.
            object net = m.Static("NetManager", "instance");
            net.GetType().GetField("LoginOk").SetValue(net, true);
            Assert.True(m.Wait(() => ((TimeSpan)m.Of("PingTimeSpan")).TotalSeconds < 1));
            Assert.Contains(usercmd.NetCmd.MSG_SER_HEARTBEAT, m.Room.Received);

            // Spit: the ball gives a feed ball of its mass away.
            m.Do("SelfPlayerEvent", m.H.GameEnum("PlayerInGameButton+ButtonType", "Spit"));
            m.Steps(1, usercmd.NetCmd.MSG_FEED);
            Assert.True(m.Wait(() => m.Balls == 3 + RoomServer.FoodCount)); // the feed ball next to the bot and foods
            Assert.Equal((3000 - RoomServer.FeedScore) / 100f, m.Score(0));
            Assert.Equal(1, m.SelfBalls);
        }
    }

    [Fact]
    public void FlashTickets_ListedThenBoughtUntilTheMoneyIsShort()
    {
        using (Match m = new Match())
        {
            Match.Click(() => m.Do("LeaveRoom"));
            object data = m.Static("UINetData", "Instance");
            ulong self = m.H.Id();
            // FlashPanel's question (its own first lines stop at the lobby's server drop-down, which is art): no
            // ticket, so no start.
            object quick = m.H.Ask("RetQuickTicket")[0];
            Assert.Equal(0, (int)Harness.Get(quick, "TicketNum"));
            Assert.False((bool)Harness.Get(quick, "Playing"));

            // The flash start pop as FlashPanel opens it, and its ticket button (part 4): the ticket panel lists the
            // served offer (its ShopConfig entry) on a copy of its item template.
            Match.Click(() => Harness.Call(m.H.Center, "OpenPopPanel", m.H.GameEnum("UIPopPanelType", "FlashStart")));
            object start = m.Static("FlashStartUIPopPanel", "instance");
            Assert.True(m.Wait(() => (int)Harness.Get(data, "BBtCount") == GameServers.StartEMoney)); // the pop's list
            GameObject toTickets = (GameObject)((IList)Harness.Get(((Component)start).GetComponent(m.H.GameType("UIReference")), "ObjectList"))[4];
            Match.Click(() => Harness.Call(toTickets.GetComponent(m.H.GameType("MyUIButtonListener")), "OnClick"));
            Assert.Equal("TicketPanel", m.Panel);
            object panel = m.Static("TicketUIPanel", "instance");
            Assert.Equal(GameServers.StartEMoney.ToString(), ((UILabel)Harness.Get(panel, "BBtLable")).text);
            Func<object> node = () => ((Transform)Harness.Get(panel, "m_transRoot")).GetChild(0).GetComponent(m.H.GameType("UITicketNode"));
            Assert.Equal(m.H.GameServers.TicketOffers[0].Id, (int)Harness.Get(Harness.Get(node(), "Conf"), "Id"));

            // The node's buy button, then the confirm button: bought, and the list the panel asks for again shows it.
            Harness.Call(node(), "OnBtnClick", new object[] { null });
            Harness.Call(panel, "OnConfirmClick", new object[] { null });
            int price = m.H.GameServers.TicketOffers[0].Price;
            Assert.True(m.Wait(() => (int)Harness.Get(data, "TicketCount") == 1 && (int)Harness.Get(data, "BBtCount") == GameServers.StartEMoney - price));
            object bought = ((IList)Harness.Get(Harness.Get(start, "ListItems"), "Tickets"))[0];
            Assert.Equal(1, (int)Harness.Get(bought, "Num"));
            Assert.True((bool)Harness.Get(m.H.Ask("RetQuickTicket")[0], "Playing"));

            // Again with the money short: refused, nothing taken, the button free again.
            Harness.Call(node(), "OnBtnClick", new object[] { null });
            Harness.Call(panel, "OnConfirmClick", new object[] { null });
            Assert.True(m.Wait(() => (bool)Harness.Get(panel, "isRequestOk")));
            Assert.Equal(2, m.H.GameServers.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_BUY_TICKET));
            Assert.Equal(GameServers.StartEMoney - price, m.H.GameServers.EMoney(self));
            Assert.Equal(1, m.H.GameServers.Tickets(self));
        }
    }

    [Fact]
    public void Results_FollowAndLoveTheRankedPlayer()
    {
        using (Match m = new Match())
        {
            m.Room.RoomSeconds = 1;
            m.Steps(10);
            Assert.True(m.Wait(() => m.Static("GameResultRankPop", "instance") != null));
            Match.Click(() => m.Do("GameOverSkipAll"));
            Assert.Equal("GameResultRank", m.Panel);
            ulong self = m.H.Id();

            // The result list's rows are art: a row holding the served result of the first, the bot, stands in for
            // the prefab's. Then its follow and love buttons.
            object panel = m.Static("GameResultRankPanel", "instance");
            Type rowType = m.H.GameType("ResultUIItem");
            object row = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(rowType);
            rowType.GetProperty("Data").SetValue(row, ((IList)m.Of("ResultRankDatas"))[0]);
            ((IList)Harness.Get(panel, "RankItemList")).Add(row);
            Match.Click(() => panel.GetType().GetMethod("Attention", new[] { typeof(int) }).Invoke(panel, new object[] { 0 }));
            Assert.True(m.Wait(() => m.H.GameServers.Following(self, RoomServer.BotId)));
            Match.Click(() => panel.GetType().GetMethod("Praise", new[] { typeof(int) }).Invoke(panel, new object[] { 0 }));
            Assert.True(m.Wait(() => m.H.GameServers.Loves(RoomServer.BotId) == 1));
        }
    }

    [Fact]
    public void GameDataPhysics_Branches()
    {
        Assert.Equal(5f, GameData.getSpeed(0.5f));              // capped
        Assert.Equal(1.6f, GameData.getSpeed(9f), 4);          // 9 / (r + 1) + 0.7
        Assert.Equal(GameData.Power, GameData.getForce(0f));   // no speed: the full power
        Assert.Equal(GameData.Power / 4, GameData.getForce(4f));
        Vector3 up = new Vector3(0, 1, 7), down = new Vector3(1, -1, 0);
        Assert.Equal(270, GameData.Vec3ToWay(ref up));          // above the axis: 360 - angle
        Assert.Equal(0f, up.z);
        Assert.Equal(45, GameData.Vec3ToWay(ref down));         // below: the angle
    }
}
