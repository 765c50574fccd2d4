using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// Levels, the ladder, ranking lists and season rewards on the running program against the
// server stand-in, driven through the lobby's requests, the match end's pops and the panels' buttons.
public class ProgressTests
{
    // Frames at the player's pace while the servers answer over sockets.
    private static bool Wait(Func<bool> done, double seconds = 10)
    {
        return Harness.Paced(done, seconds);
    }

    // What a button runs, as the engine runs it: a pop whose prefab parts are art stops there (Unity logs it).
    private static void Click(Action action)
    {
        try
        {
            action();
        }
        catch (TargetInvocationException e) when (e.InnerException is NullReferenceException)
        {
        }
    }

    // A free (or flash) match as MatchTests plays it, the player spawned bigger than the bot so that it ends first,
    // played to the end of room, and the player's card asked for as the lobby does (BaseGameNameUIPanel).
    private static object WinAMatch(Harness h, bool flash = false)
    {
        Harness.Call(h.Static("PlayerHandle", "Instance"), "SelfDetailInfo", h.Ask("HttpReqDetailInfoSelf"));
        RoomServer room = h.GameServers.Room;
        room.AutoTick = false;
        room.SpawnScore = 8000;
        Assert.True(Wait(() => (bool)Harness.Get(h.Static("NetManager", "instanceTeam"), "isConnectedLoginOK")));
        h.GameType("LocalDataManager").GetProperty("PlayerName").SetValue(null, "Tester");
        Harness.Call(h.Static("NetworkUpdater", "instance"), flash ? "LoginFlash" : "Login", flash ? (object)0 : "Tester");
        object pm = h.Static("PlayerManager", "instance");
        Assert.True(Wait(() => h.CurrentPanel() == "PlayerInGame" && ((IList)Harness.Get(pm, "SelfPlayerBalls")).Count == 1));
        room.RoomSeconds = 1;
        for (int i = 0; i < 10; i++)
        {
            room.Tick();
            Engine.Frame();
            Thread.Sleep(5);
        }
        Assert.True(Wait(() => flash ? Harness.Get(pm, "CurLevelInfo") != null : h.Static("GameResultRankPop", "instance") != null));
        return pm;
    }
    // The ids of a list UINetData holds, in its order (null before it came).
    private static ulong[] Ids(Harness h, string list, string players = "Players")
    {
        object got = Harness.Get(h.Static("UINetData", "Instance"), list);
        return got == null ? null : ((IList)Harness.Get(got, players)).Cast<object>().Select(p => (ulong)Harness.Get(p, "Id")).ToArray();
    }

    [Fact]
    public void BallStory_OpensFromTheLobbyWithEachBallsDescription_ReturnsToTheLobby()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            // RightButtonPanel's story button: one node a kind of ball, its description from LanguageConfig.
            Assert.True(h.StepFor(() => h.Static("RightButtonPanel", "instance") != null));
            object buttons = h.Static("RightButtonPanel", "instance");
            Harness.Call(buttons, "OnClickHandler", Harness.Get(buttons, "qiuqiugushiBtn"));
            Assert.Equal("BallStoryUIPanel", h.CurrentPanel());
            Component panel = (Component)((IDictionary)Harness.Get(h.Center, "PanelDic"))[h.GameEnum("UIPanelType", "BallStoryUIPanel")];
            Func<object, int, GameObject> part = (holder, i) => (GameObject)((IList)Harness.Get(holder, "ObjectList"))[i];
            object parts = panel.GetComponent(h.GameType("UIReference"));
            MethodInfo language = h.GameType("LanguageManager").GetMethod("GetLanguage");
            for (int i = 1; i <= 3; i++)
            {
                GameObject label = part(part(parts, i).GetComponent(h.GameType("UIReference")), 1);
                string text = label.GetComponent<UILabel>().text;
                Assert.Equal(language.Invoke(null, new object[] { 90099 + i, new object[0] }), text);
                Assert.NotEqual((90099 + i).ToString(), text); // a row of the table, not the key
            }

            // Its return: the lobby again.
            Harness.Call(part(parts, 0).GetComponent(h.GameType("MyUIButtonListener")), "OnClick");
            Assert.Equal("GameName", h.CurrentPanel());
        }
    }

    [Fact]
    public void RankPanel_ListsTheAccountsOrderedByTheChosenList()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong self = h.Id();
            ulong a = gs.DeviceAccount("rank-a").Id, b = gs.DeviceAccount("rank-b").Id;
            gs.Follow(self, a);
            gs.Follow(b, a);
            gs.Follow(a, b);
            gs.StandingOf(self).Eat = 30;
            gs.StandingOf(b).Eat = 20;
            gs.StandingOf(a).Eat = 10;
            gs.StandingOf(b).Level = 3;
            gs.StandingOf(self).Level = 2;
            gs.StandingOf(a).Level = 2;
            gs.StandingOf(a).Stars = 5;

            // The lobby's rank button: the level list, the rank panel opened.
            Type updater = h.GameType("NetworkUpdater");
            Type handler = updater.GetMethod("RetGLevelRankList").GetParameters()[0].ParameterType;
            updater.GetMethod("RetGLevelRankList").Invoke(h.Static("NetworkUpdater", "instance"),
                new object[] { Delegate.CreateDelegate(handler, h.Static("PlayerHandle", "Instance"), "RequestLevelRankListGameName"), 2 });
            Assert.True(h.StepFor(() => h.Static("RankPanel", "Instance") != null && Ids(h, "LevelRankList") != null));
            Assert.Equal(new[] { b, a, self }, Ids(h, "LevelRankList"));

            // The menu: fans, then eat; each list as the stand-in ordered it.
            object panel = h.Static("RankPanel", "Instance");
            Harness.Call(panel, "Fans");
            Assert.True(h.StepFor(() => Ids(h, "FanNumList") != null));
            Assert.Equal(new[] { a, b, self }, Ids(h, "FanNumList"));
            object top = ((IList)Harness.Get(Harness.Get(h.Static("UINetData", "Instance"), "FanNumList"), "Players"))[0];
            Assert.Equal(2u, Harness.Get(top, "AllFanNum"));
            Harness.Call(panel, "Eat");
            Assert.True(h.StepFor(() => Ids(h, "EatNumList") != null));
            Assert.Equal(new[] { self, b, a }, Ids(h, "EatNumList"));
            Assert.Contains(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_EATNUMRANKLIST);

            // Two loves to B (from A's card): the love menu counts them on B's row.
            gs.CorpsRequest(self, usercmd.NetCmd.MSG_ADDLOVE, "t", b);
            gs.CorpsRequest(self, usercmd.NetCmd.MSG_ADDLOVE, "t", b);
            Harness.Call(panel, "Love");
            Assert.True(h.StepFor(() => Ids(h, "LoveRankList") != null));
            Assert.Equal(2u, Harness.Get(((IList)Harness.Get(Harness.Get(h.Static("UINetData", "Instance"), "LoveRankList"), "Players"))[0], "AllLoveNum"));
            // Its history, then its current period again: asked for with the type the tab opened with.
            Func<GameServers.Command[]> loves = () => gs.Commands.Where(c => c.Cmd == usercmd.NetCmd.MSG_GETLOVENUMRANKLIST).ToArray();
            Harness.Call(panel, "History");
            Assert.True(h.StepFor(() => loves().Length == 2));
            Harness.Call(panel, "Current");
            Assert.True(h.StepFor(() => loves().Length == 3));
            Assert.Equal(loves()[0].Args["type"], loves()[2].Args["type"]);

            // A region chosen (CityItem.Click sets it), then the level menu: the accounts of that region only.
            gs.StandingOf(a).Location = 7;
            gs.StandingOf(self).Location = 7;
            h.GameType("ChangeCityPopPanel").GetField("CurLocation").SetValue(null, 7u);
            h.GameType("UINetData").GetProperty("LevelRankList").SetValue(h.Static("UINetData", "Instance"), null);
            Harness.Call(panel, "Level");
            Assert.True(h.StepFor(() => Ids(h, "LevelRankList") != null));
            Assert.Equal(new[] { a, self }, Ids(h, "LevelRankList"));
            Assert.Equal("7", gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_RET_GAMELEVEL_LIST).Args["location"]);
        }
    }

    [Fact]
    public void WonMatch_LevelUpPanelShowsTheOldAndNewLevel()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            object pm = WinAMatch(h);
            // Won: a star and floor 2's six stars (LadderConfig) over level 1's four (LevelConfig) make level 2 with 3.
            GameServers.Standing s = gs.StandingOf(h.Id());
            Assert.Equal(new uint[] { 2, 3, 1, 2 }, new[] { s.Level, s.Stars, s.Mvp, s.Floor });

            // The result pops in their queue, as their buttons go on: the rank, the MVP, then the level change.
            Click(() => Harness.Call(pm, "GameOverPop"));
            Click(() => Harness.Call(pm, "GameOverPop"));
            Assert.Equal("LevelUpPanel", Harness.Get(h.Center, "CurUIPopPanel").ToString());
            Type up = h.GameType("LevelUpPanel");
            Assert.Equal(new object[] { 1, 0, 2, 3 }, new[] { "OldLevel", "OldStar", "NewLevel", "NewStar" }.Select(f => up.GetField(f).GetValue(null)).ToArray());

            // What it draws of each (delayInitInfo's InitInfo) into its prefab's parts: LevelConfig's name and star count.
            object panel = ((IDictionary)Harness.Get(h.Center, "PopPanelDic"))[h.GameEnum("UIPopPanelType", "LevelUpPanel")];
            var stars = (System.Collections.Generic.List<UISprite>)up.GetField("Stars").GetValue(panel);
            Type levels = h.GameType("Config.ConfigObj.LevelConfig");
            MethodInfo language = h.GameType("LanguageManager").GetMethod("GetLanguage");
            foreach (int level in new[] { 1, 2 })
            {
                Harness.Call(panel, "InitInfo", level, level == 1 ? 0 : 3);
                object name = levels.GetMethod("GetNameByID").Invoke(null, new object[] { level, -1 });
                Assert.Equal(language.Invoke(null, new[] { name, new object[0] }), ((UILabel)up.GetField("LevelName").GetValue(panel)).text);
                Assert.Equal(levels.GetMethod("GetCountByID").Invoke(null, new object[] { level }), stars.Count(x => x.enabled));
            }
            Assert.Equal(3, stars.Count(x => x.enabled && x.spriteName == "xing"));
        }
    }

    [Fact]
    public void FlashEnd_PlayerLevelFromTheRewardAndHonorConfig()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // 90 experience on player level 1; the flash end's reward (first of two: 20) fills level 1's bar.
            gs.StandingOf(h.Id()).Exp = 90;
            object info = Harness.Get(WinAMatch(h, true), "CurLevelInfo");
            Assert.Equal(20, (int)h.Static("FlashOverUIPanel", "RewardList"));
            float need = (float)h.GameType("Config.ConfigObj.PlayerLevelConfig").GetMethod("GetCapacity").Invoke(null, new object[] { 1 });
            Assert.Equal(new[] { 20, 1, 90, 2, 110 - (int)need }, new[] { "Exp", "OldLevel", "OldExp", "NewLevel", "NewExp" }.Select(f => (int)Harness.Get(info, f)).ToArray());
            // Its level pop (GameOverPop's PlayerLevel case; nothing queues it, so opened by its Show) with 30 beans: ~2.5 s on,
            // the experience label shows the 20 gained and the beans' count-up has reached 30.
            h.GameType("GameResultPlayerLevelPop").GetMethod("Show", new[] { info.GetType(), typeof(int) }).Invoke(null, new[] { info, 30 });
            object pop = h.Static("GameResultPlayerLevelPop", "instance");
            h.StepUntil(() => false, 150);
            Assert.Equal(new[] { "+20", "+30" }, new[] { "ExpAdd", "CaiDouAdd" }.Select(f => ((UILabel)Harness.Get(pop, f)).text).ToArray());
            // The player level the home page's level button shows (SnsUserInfo).
            Assert.Equal(2u, (uint)Harness.Get(h.Ask("GetSnsUserInfo", h.Id())[0], "Level"));
        }
    }

    [Fact]
    public void Ladder_FloorFromTheEndOfRoomAndAFriendsFloor()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong self = h.Id(), friend = gs.DeviceAccount("ladder-friend").Id;
            gs.Follow(self, friend);
            gs.Follow(friend, self);
            gs.StandingOf(friend).Floor = 5;
            object pm = WinAMatch(h);
            object end = Harness.Get(pm, "CurEndRoom");
            Assert.Equal(new uint[] { 1, 2 }, new[] { "OldFloor", "Floor" }.Select(f => (uint)Harness.Get(Harness.Get(end, "LLevel"), f)).ToArray());
            // The floor's stars as the tower shows them (LadderConfig) came with the win's one.
            object step = h.GameType("Config.ConfigObj.LadderConfig").GetMethod("Get").Invoke(null, new object[] { 1, 2 });
            Assert.Equal(1 + (int)Harness.Get(step, "Stars"), 4 + (int)(uint)Harness.Get(end, "Scores"));

            // Back in the lobby, the protection card's pop (the lobby's protect button) asks for the player's floor;
            // its use button spends the card, which guards the floor until the next end of room.
            Click(() => Harness.Call(pm, "LeaveRoom"));
            Type data = h.GameType("UINetData");
            Click(() => h.GameType("ProtectUsePopUI").GetMethod("Show").Invoke(null, new object[] { null }));
            object pop = null;
            Assert.True(Wait(() => (pop = h.Static("ProtectUsePopUI", "instance")) != null));
            object mine = data.GetField("SelfLadderInfo").GetValue(null);
            Assert.Equal(new uint[] { 2, 2 }, new[] { "Floor", "MaxFloor" }.Select(f => (uint)Harness.Get(mine, f)).ToArray());
            // The lobby's tower (FloorRankInfo as it opened) stands on that floor, kept as a copy (AccUtils.ValueClone).
            Assert.Equal(2u, (uint)Harness.Get(Harness.Get(h.Static("AccumulationManager", "Instance"), "selfStepInfo"), "Floor"));
            // Its steps, built round floor 2 down to step 1, lie in the creator's list in rising order (JudgeBuffer extends its
            // ends); the player's own step, unguarded, shows the protect button.
            object creator = h.Static("AccumulationCreator", "Instance");
            IDictionary built = (IDictionary)Harness.Get(creator, "AccumulationItemDic");
            Assert.True(Wait(() => built.Contains(1) && built.Contains(2)));
            int[] steps = ((IList)Harness.Get(creator, "AccumulationItems")).Cast<object>().Select(i => (int)Harness.Get(i, "step")).ToArray();
            Assert.Equal(steps.OrderBy(i => i), steps);
            Assert.True(((GameObject)Harness.Get(built[2], "ProtectBtn")).activeSelf);
            Click(() => Harness.Call(pop, "UseClick"));
            Assert.True(Wait(() => gs.StandingOf(self).FState == 2 && (uint)Harness.Get(mine, "FState") == 2));
            Assert.Equal(0, gs.StandingOf(self).GuardBar);

            // The ladder's friends ranking (the lobby's floor rank button): the friends' floors go onto the lobby's
            // tower, then the ranking opens.
            Click(() => h.GameType("LadderRankPop").GetMethod("Show").Invoke(null, null));
            IDictionary friends = (IDictionary)data.GetField("FriendLadderInfoDic").GetValue(null);
            Assert.True(Wait(() => Harness.Get(h.Center, "CurUIPopPanel").ToString() == "LadderRankPop"));
            IDictionary tower = (IDictionary)h.Static("AccumulationManager", "LadderInfoDic");
            Assert.Equal(new object[] { friend }, friends.Keys.Cast<object>().ToArray());
            Assert.Equal(5u, (uint)Harness.Get(friends[friend], "Floor"));
            Assert.Equal(friend, (ulong)Harness.Get(((IList)tower[5u])[0], "Id"));

            // Unfollowed, the friend is gone from the friends' floors when the ranking opens again.
            Assert.Equal(0u, h.Code("HttpUnFollow", friend));
            Click(() => h.GameType("LadderRankPop").GetMethod("Show").Invoke(null, null));
            Assert.True(Wait(() => ((IList)data.GetField("FriendIDList").GetValue(null)).Count == 0));
            Assert.Empty(friends.Keys);
        }
    }

    [Fact]
    public void SeasonEnd_RewardShownFromTheLoginReply()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong self = h.Id();
            gs.StandingOf(self).Level = 2;
            gs.StandingOf(self).Stars = 3;
            int emoney = gs.EMoney(self);
            gs.EndSeason();

            // The next login's reply carries the reward; its handler shows SeaconRewoardPanel with it.
            Click(() => h.Login("", "", "OnRecordIDAndAccount"));
            object panel = null;
            Assert.True(Wait(() => (panel = Harness.Get(null, "minstance", h.GameType("SeaconRewoardPanel"))) != null));
            object reward = Harness.Get(panel, "curReward");
            Assert.Equal(new[] { 1, 2, 3, 1, 100 }, new[] { "OldSeason", "OldLevel", "OldScores", "NewLevel", "EMoney" }.Select(f => (int)Harness.Get(reward, f)).ToArray());
            Assert.Equal(emoney + 100, gs.EMoney(self));
            Assert.Equal(2u, (uint)Harness.Get(h.Ask("HttpReqDetailInfo", self)[0], "SeasonId"));
            // The ended season among the player's honors (HonoralHomePage's list).
            object honor = ((IList)Harness.Get(h.Ask("RetHonorList", self)[0], "Honors")).Cast<object>().Single();
            Assert.Equal(new uint[] { 1, 2, 3, 1 }, new[] { "Season", "Level", "Scores", "Rank" }.Select(f => (uint)Harness.Get(honor, f)).ToArray());
        }
    }

    [Fact]
    public void SeasonEnd_TheRewardsFrameOwned_WornFromTheFramePage()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // A frame not owned is refused; the season's end at level 1 gives HonorConfig's frame 1.
            Assert.NotEqual(0u, h.Code("RetSetIconBox", 1));
            gs.EndSeason();
            Click(() => h.Login("", "", "OnRecordIDAndAccount"));
            Harness.Call(h.Static("PlayerHandle", "Instance"), "SelfDetailInfo", h.Ask("HttpReqDetailInfoSelf"));
            object self = Harness.Get(h.Static("UINetData", "Instance"), "SelfPlayerDetailInfo");
            Assert.Equal(new uint[] { 1 }, (System.Collections.Generic.IEnumerable<uint>)Harness.Get(self, "IBoxList"));

            // The head pop's frame tab: frame 1 (its item's click) is owned, with the wear button, which sets it.
            h.GameType("ChangeHeadProp").GetMethod("Show").Invoke(null, new object[] { null });
            Harness.Call(h.Static("ChangeHeadProp", "Instant"), "OnChangeHonorCircle", h.GameEnum("ChangeHeadButton+ButtonType", "ChangeHonorCircle"));
            object page = h.Static("ChangeHonorCirclePage", "Instance");
            Harness.Call(page, "SeeInfomation", 1);
            GameObject wear = (GameObject)Harness.Get(page, "mLoadBtnObj");
            Assert.True(wear.activeSelf);
            Harness.Call(page, "OnLoadCircle", wear);
            Assert.True(Wait(() => (uint)Harness.Get(self, "IconBox") == 1));
            Assert.Equal("1", gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_SET_ICON_BOX).Args["id"]);
            Assert.Equal(1u, Harness.Get(h.Ask("HttpReqDetailInfo", h.Id())[0], "IconBox"));
        }
    }
}
