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

        public Match(int model = 0)
        {
            Room = H.StartGameServers().Room;
            Room.AutoTick = false;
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
            catch (Exception e) when (e is NullReferenceException || e is ArgumentException)
            {
            }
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
