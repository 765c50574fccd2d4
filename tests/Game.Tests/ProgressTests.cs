using System;
using System.Collections;
using System.Linq;
using GameServer;
using Xunit;

// Ranking lists (J25) on the running program against the server stand-in, driven through the lobby's rank button
// request and RankPanel's menu buttons.
public class ProgressTests
{
    // The ids of a list UINetData holds, in its order (null before it came).
    private static ulong[] Ids(Harness h, string list, string players = "Players")
    {
        object got = Harness.Get(h.Static("UINetData", "Instance"), list);
        return got == null ? null : ((IList)Harness.Get(got, players)).Cast<object>().Select(p => (ulong)Harness.Get(p, "Id")).ToArray();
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
            Assert.Equal(usercmd.NetCmd.MSG_EATNUMRANKLIST, gs.Commands.Last().Cmd);

            // A region chosen (CityItem.Click sets it), then the level menu: the accounts of that region only.
            gs.StandingOf(a).Location = 7;
            gs.StandingOf(self).Location = 7;
            h.GameType("ChangeCityPopPanel").GetField("CurLocation").SetValue(null, 7u);
            h.GameType("UINetData").GetProperty("LevelRankList").SetValue(h.Static("UINetData", "Instance"), null);
            Harness.Call(panel, "Level");
            Assert.True(h.StepFor(() => Ids(h, "LevelRankList") != null));
            Assert.Equal(new[] { a, self }, Ids(h, "LevelRankList"));
            Assert.Equal("7", gs.Commands.Last().Args["location"]);
        }
    }
}
