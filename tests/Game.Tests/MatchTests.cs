using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// Match play (J6-J9, J13): the program in the lobby joins a room of the stand-in, whose steps the test drives.
public class MatchTests
{
    private sealed class Match : IDisposable
    {
        public readonly Harness H = new Harness();
        public readonly RoomServer Room;
        public dynamic Center, Pm;
        private readonly Dictionary<int, int> seen = new Dictionary<int, int>();

        public Match(int model = 0, uint score = RoomServer.StartScore)
        {
            Room = H.StartGameServers().Room;
            Room.AutoTick = false;
            Room.SpawnScore = score;
            H.StartServer();
            H.Start();
            Assert.True(H.StepFor(() => H.Game != null && Static("UICenter", "instance") != null && Panel == "GameName"));
            Center = Static("UICenter", "instance");
            Pm = Static("PlayerManager", "instance");
            // Art is not shipped: the lobby prefab's accumulation panel (its UIReference part 32), which ReadyGame
            // reaches through AccumulationManager.Dispose, is given as the prefab would.
            object lobby = Static("GameNameUIPanel", "instance");
            lobby.GetType().GetField("AccmulationPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lobby, new GameObject("AccmulationPanel").AddComponent<UIPanel>());
            // The lobby's server choice (its drop-down is art), then what its buttons call: StartGame's Login for a
            // free match (account login, then MSG_INTO_F_ROOM), FlashPanel's LoginFlash for a flash match.
            string server = ((System.Collections.IDictionary)H.GameType("Config.ConfigObj.ServerConfig").GetMethod("Get", Type.EmptyTypes).Invoke(null, null)).Keys.Cast<string>().First();
            H.GameType("NetworkUpdater").GetMethod("RefreshSeverUrl").Invoke(null, new object[] { server });
            H.GameType("LocalDataManager").GetProperty("PlayerName").SetValue(null, "Tester");
            dynamic nu = Static("NetworkUpdater", "instance");
            if (model == 5)
            {
                nu.LoginFlash(0);
            }
            else
            {
                nu.Login("Tester");
            }
            Assert.True(Wait(() => Panel == "PlayerInGame" && Pm.SelfPlayerBalls.Count == 1));
        }

        public string Panel
        {
            get { dynamic center = Static("UICenter", "instance"); return center == null ? null : center.CurUIPanel.ToString(); }
        }

        public string Pop
        {
            get { return Center.CurUIPopPanel.ToString(); }
        }

        public object Static(string type, string member)
        {
            Type t = H.Game.GetType(type, true);
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            FieldInfo f = t.GetField(member, all);
            return f != null ? f.GetValue(null) : t.GetProperty(member, all).GetValue(null);
        }

        public dynamic Ball(int index)
        {
            return Pm.BallDic[Pm.SelfPlayerBalls[index]];
        }

        // Frames at the player's pace (60 a second) until done, so that the program's timeouts (ReadyGame 8.5 s,
        // the login check 6 s) count as on a phone while the room answers over the socket.
        public bool Wait(Func<bool> done, double seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Engine.Frame();
                Thread.Sleep(16);
            }
            return true;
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

        // Moves right into the bigger bot ball until it eats the player.
        public void RunIntoTheBot(Func<bool> eaten)
        {
            Vector3 right = Vector3.right;
            Pm.Move(ref right);
            Engine.Frames(5);
            Assert.True(SpinWait.SpinUntil(() => Room.Received.Contains(usercmd.NetCmd.MSG_MOVE), 5000)); // once: it holds
            for (int i = 0; i < 60 && !eaten(); i++)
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
            Assert.Equal(into.Player, (ulong)m.Pm.SelfPlayerID);
            Assert.Equal(into.Player, (ulong)m.Static("LocalDataManager", "ID"));
            dynamic ball = m.Ball(0);
            Assert.Equal(RoomServer.SpawnX / 100f, (float)ball.SelfTF.localPosition.x, 2);
            Assert.Equal(RoomServer.StartScore / 100f, (float)ball.SelfDC.Score);
            Assert.Contains(RoomServer.BotId, (IEnumerable<ulong>)m.Pm.PlayerDic.Keys);
            m.Steps(1);
            Assert.True(m.Wait(() => m.Pm.BallDic.Count == 2 + RoomServer.FoodCount)); // and the bot and the foods
        }
    }

    [Fact]
    public void MoveAndSplit_ReflectedInTheBalls()
    {
        using (Match m = new Match())
        {
            Vector3 down = new Vector3(0, -1, 0); // way 90: away from the bot and the foods
            m.Pm.Move(ref down);
            Engine.Frames(5);
            m.Steps(10, usercmd.NetCmd.MSG_MOVE);
            // Ten steps of 0.5 down, and the client runs one step ahead along the served velocity.
            float y = RoomServer.SpawnY / 100f - 5.5f;
            Assert.True(m.Wait(() => Math.Abs((float)m.Ball(0).SelfTF.localPosition.y - y) < 0.01f));
            Assert.Equal(RoomServer.SpawnX / 100f, (float)m.Ball(0).SelfTF.localPosition.x, 2);

            m.Pm.SelfPlayerEvent((dynamic)m.H.GameEnum("PlayerInGameButton+ButtonType", "Devide"));
            m.Steps(1, usercmd.NetCmd.MSG_BREAK);
            Assert.True(m.Wait(() => m.Pm.SelfPlayerBalls.Count == 2));
            Assert.Equal(RoomServer.StartScore / 200f, (float)m.Ball(0).SelfDC.Score);
            Assert.Equal(RoomServer.StartScore / 200f, (float)m.Ball(1).SelfDC.Score);
        }
    }

    [Fact]
    public void EatenByTheBot_GameResultPopThenRelife()
    {
        using (Match m = new Match())
        {
            m.RunIntoTheBot(() => m.Pop == "GameResultPop");
            Assert.Equal(0, (int)m.Pm.SelfPlayerBalls.Count);
            Assert.Equal("Bot", (string)m.Pm.EatedName);

            // The pop's countdown start: it sends MSG_RELIFE; the room's answer brings the player back.
            ((dynamic)m.Static("GameResultPopUIPanel", "instance")).RestartGame();
            m.Steps(1, usercmd.NetCmd.MSG_RELIFE);
            Assert.True(m.Wait(() => m.Pm.SelfPlayerBalls.Count == 1));
            Assert.Equal("PlayerInGame", m.Panel);
        }
    }

    [Fact]
    public void EndOfRoom_GameResultRankWithTheServedScores()
    {
        using (Match m = new Match())
        {
            m.Room.RoomSeconds = 1;
            m.Steps(10);
            Assert.True(m.Wait(() => m.Static("GameResultRankPop", "instance") != null)); // the first of the queue
            Match.Click(() => m.Pm.GameOverSkipAll()); // the result pop's skip button
            Assert.Equal("GameResultRank", m.Panel);
            Assert.Equal(2, (int)m.Pm.ResultRankDatas.Count);
            dynamic bot = m.Pm.ResultRankDatas[0], self = m.Pm.ResultRankDatas[1];
            Assert.Equal("Bot", (string)bot.UserName);
            Assert.Equal(50u, (uint)bot.Wight);
            Assert.Equal(2u, (uint)self.Rank);
            Assert.Equal(RoomServer.StartScore / 100, (uint)self.Wight);
            Assert.True((bool)self.isPlayer);
        }
    }

    [Fact]
    public void Flash_LivesThenFlashOverWithTheReward()
    {
        using (Match m = new Match(5))
        {
            Assert.Equal("5", m.H.GameServers.Commands.Single(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM).Args["model"]);
            Assert.Equal("Flash", m.Pm.curRoomType.ToString());
            for (int lives = RoomServer.FlashLives - 1; lives > 0; lives--)
            {
                m.RunIntoTheBot(() => (int)m.Static("PlayerManager", "HeartCount") == lives);
                Assert.Equal("GameResultPop", m.Pop);
                ((dynamic)m.Static("GameResultPopUIPanel", "instance")).RestartGame();
                m.Steps(1, usercmd.NetCmd.MSG_RELIFE);
                Assert.True(m.Wait(() => m.Pm.SelfPlayerBalls.Count == 1));
            }
            m.RunIntoTheBot(() => m.Panel == "FlashDeath");
            ((dynamic)m.Center.PanelDic[m.Center.CurUIPanel]).ExitClick(null); // the last life: leave
            Assert.True(m.Wait(() => m.Pm.CheckHaveGameOverPop()));
            Match.Click(() => m.Pm.GameOverSkipAll()); // the Win/NotWin pop's skip
            Assert.Equal("FlashOver", m.Panel);
            Assert.Equal(10, (int)m.Static("FlashOverUIPanel", "RewardList")); // rank 2 of 2
            Assert.Equal(0, (int)m.Static("PlayerManager", "HeartCount"));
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
            Match.Click(() => m.Pm.LeaveRoom());
            Engine.Frames(120); // past HttpReqLogo's 1.7 s guard
            object nu = m.Static("NetworkUpdater", "instance"), handle = m.Static("PlayerHandle", "Instance");
            MethodInfo relogin = nu.GetType().GetMethod("HttpReqLogo");
            relogin.Invoke(nu, new object[] { Delegate.CreateDelegate(relogin.GetParameters()[0].ParameterType, handle, "OnRecordIDAndAccount"), null, null, 0, true });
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
            Assert.True(m.Wait(() => m.Panel == "PlayerInGame" && m.Pm.SelfPlayerBalls.Count == 1));
            Assert.Equal(2, m.H.GameServers.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM));
        }
    }

    [Fact]
    public void HeartbeatAndFeed_AnsweredByTheRoom()
    {
        using (Match m = new Match(0, 3000))
        {
            // An idle second sends the heartbeat; its answer gives the ping the HUD shows.
            object pm = m.Static("PlayerManager", "instance");
            pm.GetType().GetField("PingTimeSpan").SetValue(pm, TimeSpan.FromHours(1));
            // The login result's handler stops at the in-game panel's parts (art is not shipped) before it marks the
            // room login done, as it would next.
            object net = m.Static("NetManager", "instance");
            net.GetType().GetField("LoginOk").SetValue(net, true);
            Assert.True(m.Wait(() => ((TimeSpan)Harness.Get(pm, "PingTimeSpan")).TotalSeconds < 1));
            Assert.Contains(usercmd.NetCmd.MSG_SER_HEARTBEAT, m.Room.Received);

            // Spit: the ball gives a feed ball of its mass away.
            Match.Click(() => Harness.Call(pm, "SelfPlayerEvent", m.H.GameEnum("PlayerInGameButton+ButtonType", "Spit")));
            m.Steps(1, usercmd.NetCmd.MSG_FEED);
            Assert.True(m.Wait(() => m.Pm.BallDic.Count == 3 + RoomServer.FoodCount)); // the feed ball next to the bot and foods
            Assert.Equal((3000 - RoomServer.FeedScore) / 100f, (float)m.Ball(0).SelfDC.Score);
            Assert.Equal(1, (int)m.Pm.SelfPlayerBalls.Count);
        }
    }

    [Fact]
    public void FlashTickets_ListedThenBoughtUntilTheMoneyIsShort()
    {
        using (Match m = new Match())
        {
            Match.Click(() => m.Pm.LeaveRoom());
            object nu = m.Static("NetworkUpdater", "instance"), data = m.Static("UINetData", "Instance");
            ulong self = (ulong)m.Pm.SelfPlayerID;
            // FlashPanel's question (its own first lines stop at the lobby's server drop-down, which is art): no ticket.
            data.GetType().GetProperty("TicketCount").SetValue(data, -1);
            MethodInfo quick = nu.GetType().GetMethod("RetQuickTicket");
            quick.Invoke(nu, new object[] { Delegate.CreateDelegate(quick.GetParameters()[0].ParameterType, m.Static("PlayerHandle", "Instance"), "OnRetQuickTicket") });
            Assert.True(m.Wait(() => (int)Harness.Get(data, "TicketCount") == 0));

            // The flash start pop and the ticket panel as their buttons open them (they stop at their prefab parts),
            // and a ticket node of the served offer, which the panel builds from its ShopConfig entry.
            object center = m.Static("UICenter", "instance");
            Match.Click(() => Harness.Call(center, "OpenPopPanel", m.H.GameEnum("UIPopPanelType", "FlashStart")));
            Match.Click(() => Harness.Call(center, "ChangePanel", m.H.GameEnum("UIPanelType", "TicketPanel")));
            object panel = m.Static("TicketUIPanel", "instance"), start = m.Static("FlashStartUIPopPanel", "instance");
            Component node = new GameObject("node").AddComponent(m.H.GameType("UITicketNode"));
            object conf = Activator.CreateInstance(m.H.GameType("Config.ConfigObj.ShopConfig"));
            conf.GetType().GetField("Id").SetValue(conf, m.H.GameServers.TicketOffers[0].Id);
            node.GetType().GetField("m_conf", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(node, conf);
            panel.GetType().GetField("m_currentNode").SetValue(panel, node);

            // The confirm button: bought, and the list the panel asks for again shows it.
            Harness.Call(panel, "Request", false, 0);
            Assert.True(m.Wait(() => (int)Harness.Get(data, "TicketCount") == 1));
            int price = m.H.GameServers.TicketOffers[0].Price;
            Assert.Equal(GameServers.StartEMoney - price, (int)Harness.Get(data, "BBtCount"));
            object bought = ((System.Collections.IList)Harness.Get(Harness.Get(start, "ListItems"), "Tickets"))[0];
            Assert.Equal(1, (int)Harness.Get(bought, "Num"));

            // Again with the money short: refused, nothing taken, the button free again.
            Harness.Call(panel, "Request", false, 0);
            Assert.True(m.Wait(() => (bool)Harness.Get(panel, "isRequestOk")));
            Assert.Equal(2, m.H.GameServers.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_BUY_TICKET));
            Assert.Equal(GameServers.StartEMoney - price, m.H.GameServers.EMoney(self));
            Assert.Equal(1, m.H.GameServers.Tickets(self));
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
