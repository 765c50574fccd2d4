using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using usercmd;
using Xunit;

// Corps and the corps battle on the running program against the server stand-in: the first account
// through the NetworkUpdater requests the ZhanDui pages make, the others from the server side.
public class CorpsTests
{
    private static List<object> Items(object list, string member)
    {
        return ((IEnumerable)Harness.Get(list, member)).Cast<object>().ToList();
    }

    private static T Served<T>(HttpResponse res)
    {
        Assert.Equal(0, res.Body[0]); // not an error
        return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(res.Body, 1, res.Body.Length - 1));
    }

    // A creates the corps and sets its logo (the create page's steps), invites four founders who sign: the corps is
    // made, and its push tells A's client.
    private static ulong Found(Harness h, string name)
    {
        GameServers gs = h.GameServers;
        Assert.Equal(0u, h.Code("CheckCorpName", name));
        object info = h.Ask("CreateCorp", name, 0)[0];
        ulong cid = (ulong)Harness.Get(info, "CorpId");
        Assert.Equal((int)CorpStatus.CorpStatus_WaitLogo, Harness.Get(info, "Status"));
        Assert.Equal(0u, h.Code("UpdateCorpLogo", cid, "", 2000000));
        List<ulong> founders = Enumerable.Range(1, GameServers.CorpFounders - 1).Select(i => gs.DeviceAccount(name + " founder " + i).Id).ToList();
        Assert.Equal(0u, h.Code("InviteCreateCorp", cid, founders));
        foreach (ulong f in founders)
        {
            Assert.Equal(cid, CorpInviting(gs, f));
            Served<RetErrorMsg>(gs.CorpsRequest(f, NetCmd.MSG_CORP_PRE_AGREE, "cid", cid, "agree", 1));
        }
        object self = h.Static("UINetData", "Instance");
        Assert.True(h.StepFor(() => (ulong)Harness.Get(Harness.Get(self, "SelfPlayerDetailInfo"), "CorpId") == cid, 10));
        Assert.True(h.StepFor(() => Harness.Get(self, "SelfCorpInfo") != null, 10));
        Assert.Equal((int)CorpStatus.CorpStatus_Normal, Harness.Get(h.Ask("GetCorpInfo", cid)[0], "Status"));
        return cid;
    }

    private static ulong CorpInviting(GameServers gs, ulong player)
    {
        return Served<CorpInviting>(gs.CorpsRequest(player, NetCmd.MSG_GET_CORP_INVITING)).Inviting.Single().CorpId;
    }

    // Another player founds a corps from the server side: created, its logo set, four founders invited who sign.
    private static ulong FoundFromServer(GameServers gs, GameServers.Account leader, string name)
    {
        ulong cid = Served<CorpInfo>(gs.CorpsRequest(leader.Id, NetCmd.MSG_CREATE_CORP, "n", name, "logo", 0)).CorpId;
        Served<RetErrorMsg>(gs.CorpsRequest(leader.Id, NetCmd.MSG_UPDATE_CORP_LOGO, "cid", cid, "p", "", "logoid", 1000000));
        List<ulong> founders = Enumerable.Range(1, GameServers.CorpFounders - 1).Select(i => gs.DeviceAccount(name + " founder " + i).Id).ToList();
        Served<RetErrorMsg>(gs.CorpsRequest(leader.Id, NetCmd.MSG_CORP_PRE_INVITE, "cid", cid, "uid", string.Join("|", founders)));
        founders.ForEach(f => Served<RetErrorMsg>(gs.CorpsRequest(f, NetCmd.MSG_CORP_PRE_AGREE, "cid", cid, "agree", 1)));
        return cid;
    }

    // The lobby's own detail info, and the team connection up.
    private static void TeamLoggedIn(Harness h)
    {
        Harness.Call(h.Static("PlayerHandle", "Instance"), "SelfDetailInfo", h.Ask("HttpReqDetailInfoSelf"));
        Assert.True(h.StepFor(() => (bool)Harness.Get(h.Static("NetManager", "instanceTeam"), "isConnectedLoginOK"), 10));
    }

    [Fact]
    public void Corps_CreatedThenAJoinRequestAccepted_BothInTheMemberList()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            TeamLoggedIn(h);
            ulong a = h.Id();

            // The lobby's corps button, the create page's first step: the level rule refuses a level-1 player with the
            // name of the level (GameConfig CreateZhanDuiLevel's row of LevelConfig), and step 2's name box stays hidden.
            Harness.Call(h.Static("BaseGameNameUIPanel", "instance"), "ZhanDuiClick", new object[] { null });
            object create = Harness.Get(h.Static("ZhanDuiMainPanel", "instance"), "CreatePage");
            Assert.True(h.StepFor(() => ((GameObject)Harness.Get(create, "CreatePage1")).activeInHierarchy, 10));
            Harness.Call(create, "CreatePage1OkBtn", new object[] { null });
            Assert.False(((Component)Harness.Get(create, "NameInput")).gameObject.activeInHierarchy);
            Assert.Contains((IEnumerable<object>)Harness.Get(null, "Items", h.GameType("PopMessageUIItem")), m => ((UILabel)Harness.Get(m, "Text")).text == "Reach Legend to found a corps.");
            Harness.Call(h.Center, "OpenPopPanel", h.GameEnum("UIPopPanelType", "None"));

            ulong cid = Found(h, "Alpha");
            Assert.NotNull(h.Static("ZhanDuiCreateOKPop", "instance")); // the push opened the created pop
            Assert.NotEqual(0u, h.Code("CheckCorpName", "Alpha")); // taken now

            // B asks to join; A sees the request and accepts it.
            GameServers.Account b = gs.DeviceAccount("b's phone");
            Served<RetErrorMsg>(gs.CorpsRequest(b.Id, NetCmd.MSG_USER_ASK_JOIN, "cid", cid));
            Assert.Equal(1, Harness.Get(h.Ask("AskJoinCorpNum")[0], "Num"));
            object ask = Items(h.Ask("GetAskJoinCorpList", 0ul, 10)[0], "UserList").Single();
            Assert.Equal(b.Id, Harness.Get(ask, "Id"));
            Assert.Equal(0u, h.Code("AgreeAskJoinCorp", Harness.Get(ask, "AskId"), 1));

            // Both see each other in the member list, A as its leader.
            List<object> members = Items(h.Ask("GetCorpMembersList", cid, 0, 9, 0)[0], "Players");
            Assert.Equal(new[] { a, b.Id }, members.Select(m => (ulong)Harness.Get(m, "Id")).Where(id => id == a || id == b.Id));
            Assert.Equal(0, Harness.Get(members[0], "MemType"));
            Assert.Equal(new[] { 1u, 0u }, new[] { members[0], members.Last() }.Select(m => (uint)Harness.Get(m, "State"))); // A online, B not
            List<ulong> seenByB = Served<RetCorpMembersList>(gs.CorpsRequest(b.Id, NetCmd.MSG_GET_CORP_MEMBER_LIST, "cid", cid, "p", "0,9")).Players.Select(m => m.Id).ToList();
            Assert.Contains(a, seenByB);
            Assert.Contains(b.Id, seenByB);
            Assert.Equal(GameServers.CorpFounders + 1, seenByB.Count);
            Assert.Equal(cid, gs.CorpOf(b.Id).Id);
            Assert.Equal(cid, Harness.Get(h.Ask("HttpReqDetailInfo", b.Id)[0], "CorpId")); // B's card

            // The lobby's corps button: the corps' page shows its name, its members tab the founders and B.
            Harness.Call(h.Static("BaseGameNameUIPanel", "instance"), "ZhanDuiClick", new object[] { null });
            object info = Harness.Get(h.Static("ZhanDuiMainPanel", "instance"), "InfoPage");
            Assert.True(h.StepFor(() => (string)Harness.Get(Harness.Get(Harness.Get(info, "InfoPage"), "Name"), "text") == "Alpha", 10));
            Harness.Call(info, "MemberTapClick", new object[] { null });
            IList rows = (IList)Harness.Get(Harness.Get(info, "MemberPage"), "ItemList");
            Assert.True(h.StepFor(() => rows.Cast<Component>().Count(r => r.gameObject.activeSelf) == GameServers.CorpFounders + 1, 10));

            // The corps' events tell of the join, newest first.
            object routine = Items(h.Ask("GetCorpRoutine", 0ul, 10, cid)[0], "CorpRoutine")[0];
            Assert.Equal((ulong)CorpRoutineSubType.JoinCorp, Harness.Get(routine, "SubType"));
            Assert.Contains(b.Name, (string)Harness.Get(routine, "Param"));
            Assert.Empty(Items(h.Ask("GetCorpRoutine", (ulong)Harness.Get(routine, "RoutineId"), 5, cid)[0], "CorpRoutine")); // none newer
        }
    }

    [Fact]
    public void NewCorps_AtLevelZero_AskedToJoinFromItsPage_TheJoinTipInEachReadUntilTheNextLogin()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            TeamLoggedIn(h);
            ulong self = h.Id();
            // L founds Beta from the server side.
            GameServers.Account l = gs.DeviceAccount("l's phone");
            ulong cid = FoundFromServer(gs, l, "Beta");

            // Its page (a card's corps button): a new corps is of level 0, whose page offers the request to join.
            h.GameType("ZhanDuiMainPanel").GetMethod("Show").Invoke(null, new object[] { cid });
            Func<object> shown = () => h.Static("ZhanDuiMainInfoPage", "curCorpInfo");
            Assert.True(h.StepFor(() => shown() != null && (ulong)Harness.Get(shown(), "CorpId") == cid, 10));
            Assert.Equal(0u, Harness.Get(shown(), "Level"));
            object page = Harness.Get(h.Static("ZhanDuiMainInfoPage", "instance"), "InfoPage");
            Assert.True(((GameObject)Harness.Get(page, "RequstJoinGO")).activeSelf);

            // Its button and the message box's OK: L sees the request and accepts it.
            Harness.Call(page, "RequstJoinBtn", new object[] { null });
            Harness.Call(h.Static("MessageBoxUIPanel", "instance"), "OKClick");
            Assert.True(h.StepFor(() => Served<AskJoinCorpUserCnt>(gs.CorpsRequest(l.Id, NetCmd.MSG_CORP_ASK_USER_NUM)).Num == 1, 10));
            AskJoinCorpList.User ask = Served<AskJoinCorpList>(gs.CorpsRequest(l.Id, NetCmd.MSG_CORP_ASK_USER_PRE)).UserList.Single();
            Assert.Equal(self, ask.Id);
            Served<RetErrorMsg>(gs.CorpsRequest(l.Id, NetCmd.MSG_CORP_ASK_USER_OPT, "askid", ask.AskId, "agree", 1));
            Assert.Equal(cid, gs.CorpOf(self).Id);

            // The join's tip is in each read of the tips (the join's push and the page each read them), until the
            // next login.
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal("ZhanduiPassJoin", Harness.Get(Items(h.Ask("GetUserCorpTips")[0], "Tips").Single(), "TipType").ToString());
            }
            h.Login("", "", "OnRecordIDAndAccount");
            Assert.Empty(Items(h.Ask("GetUserCorpTips")[0], "Tips"));
        }
    }

    // A's change of leader in a corps of five that has a level: the three others vote, two needed; two No close it.
    [Fact]
    public void LeaderChange_InAGrownCorps_IsAVote_MadeByMoreThanHalf_RefusedByTwo()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            TeamLoggedIn(h);
            ulong a = h.Id(), cid = Found(h, "Alpha");
            GameServers.Corp corp = gs.CorpOf(a);
            corp.Level = 1; // as a battle won leaves it
            List<ulong> f = corp.Members.Skip(1).ToList();
            Func<ulong, int, bool> vote = (who, agree) => gs.CorpsRequest(who, NetCmd.MSG_CORP_ROUTINEREPLY, "rid", corp.Routines.Last(r => r.RoutineType == (uint)CorpRoutineType.Meeting).RoutineId, "agree", agree).Body[0] == 0;
            Assert.Equal(0u, h.Code("ChangeCorpLeader", f[0]));
            Assert.True(vote(f[1], 1));
            Assert.False(vote(f[1], 1)); // once
            Assert.Equal(a, corp.Leader);
            Assert.True(vote(f[2], 1));
            Assert.Equal(f[0], corp.Leader);

            // The new leader's change to f[1]: A's event tab shows the vote with Yes/No; A and f[2] refuse it.
            Served<RetErrorMsg>(gs.CorpsRequest(f[0], NetCmd.MSG_CORP_CHANGE_LEADER, "toid", f[1]));
            h.GameType("ZhanDuiMainPanel").GetMethod("Show").Invoke(null, new object[] { cid });
            Assert.True(h.StepFor(() => h.Static("ZhanDuiMainInfoPage", "curCorpInfo") != null, 10));
            object info = h.Static("ZhanDuiMainInfoPage", "instance");
            Harness.Call(info, "BigEventTapClick", new object[] { null });
            IList items = (IList)Harness.Get(Harness.Get(info, "EventPage"), "ItemList");
            Func<GameObject> yes = () => (GameObject)Harness.Get(items[0], "YesGO");
            Assert.True(h.StepFor(() => items.Count > 0 && yes().activeSelf, 10));
            Harness.Call(items[0], "YesOrNo", 0);
            Assert.True(h.StepFor(() => !yes().activeSelf, 10));
            Assert.Equal(1, corp.Routines.Last().State);
            Assert.True(vote(f[2], 0));
            Assert.Equal(0, corp.Routines.Last().State);
            Assert.Equal(f[0], corp.Leader);

            // A vote whose time has ended closes unanswered.
            Served<RetErrorMsg>(gs.CorpsRequest(f[0], NetCmd.MSG_CORP_CHANGE_LEADER, "toid", f[3]));
            gs.ClockShift = TimeSpan.FromSeconds(gs.VoteSeconds);
            Assert.False(vote(f[1], 1));
            Assert.Equal(0, corp.Routines.Last().State);
        }
    }

    // The season's end keeps each corps' cups, level and rank; a corps founded after it has none.
    [Fact]
    public void SeasonEnd_RecordsTheCorpsCups_InItsHonours()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            GameServers.Account l = gs.DeviceAccount("l's phone");
            ulong beta = FoundFromServer(gs, l, "Beta");
            gs.CorpOf(l.Id).Cups = GameServers.BattleCups; // as a battle won leaves them
            gs.CorpOf(l.Id).Level = 1;
            gs.EndSeason();
            ulong gamma = FoundFromServer(gs, gs.DeviceAccount("m's phone"), "Gamma");
            object cup = Items(h.Ask("GetCorpHonour", beta)[0], "Cups").Single();
            Assert.Equal(new object[] { 1, GameServers.BattleCups, 1, 1 }, new[] { "Season", "CupNum", "Level", "Rank" }.Select(k => Harness.Get(cup, k)));
            Assert.Empty(Items(h.Ask("GetCorpHonour", gamma)[0], "Cups"));
        }
    }

    [Fact]
    public void CorpsBattle_StartReachesTheReadyPanel_ThenTheResultScreensShowTheServedResult()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            TeamLoggedIn(h);
            ulong cid = Found(h, "Alpha");
            gs.BattleWait = 3;
            gs.Room.AutoTick = false;

            // Another corps, made and started from the server side, waits for the battle.
            GameServers.Account c = gs.DeviceAccount("c's phone");
            ulong other = FoundFromServer(gs, c, "Gamma");
            gs.CorpsTeamCommand(c.Id, NetCmd.MSG_CREATE_BATTLE, new ReqCreateBattle());
            gs.CorpsTeamCommand(c.Id, NetCmd.MSG_BATTLE_START, new ReqStartBGame());

            // A's lobby invite button with the corps chosen: the battle team is made; its start button.
            object nu = h.Static("NetworkUpdater", "instance");
            bool created = false;
            Harness.Call(nu, "ReqCreateBattle", (Action)(() => created = true));
            Assert.True(h.StepFor(() => created, 10));
            Harness.Call(nu, "ReqStartBGame", 0u);
            Assert.True(h.StepFor(() => Harness.Get(h.Center, "CurUIPopPanel").ToString() == "ZhanDuiReadyPanel", 10));
            object ready = h.Static("ZhanDuiReadyPanel", "curStartBGame");
            Assert.Equal(new[] { other, cid }, Items(ready, "Corps").Select(x => (ulong)Harness.Get(x, "Id")));
            Assert.Equal(3, Harness.Get(ready, "LTime"));

            // The wait over, the room: A plays, the room ends; the result screens show the corps battle's result.
            Assert.True(Wait(() => h.CurrentPanel() == "PlayerInGame", 15));
            // A team match under the corps' name.
            object own = ((IDictionary)Harness.Get(h.Static("PlayerManager", "instance"), "PlayerDic"))[h.Id()];
            Assert.StartsWith("[00FF00][Alpha][-]", (string)Harness.Get(own, "Name"));
            gs.Room.RoomSeconds = 1;
            for (int i = 0; i < 10; i++)
            {
                gs.Room.Tick();
                Engine.Frame();
            }
            Type result = h.GameType("GameResultCorp");
            Assert.True(Wait(() => Harness.Get(null, "instance", result) != null, 10));
            object end = h.Static("PlayerManager", "instance");
            object blevel = Harness.Get(Harness.Get(end, "CurEndRoom"), "BLevel");
            List<object> teams = Items(blevel, "Teams");
            Assert.Equal(new[] { cid, other }, teams.Select(t => (ulong)Harness.Get(t, "Id")));
            Assert.Equal("Alpha", Harness.Get(teams[0], "Name"));
            Assert.Equal(0, Harness.Get(blevel, "OldCupNum"));
            Assert.Equal(GameServers.BattleCups, Harness.Get(blevel, "CupNum"));

            // Its next button: the cups won.
            Harness.Call(Harness.Get(null, "instance", result), "Next");
            Assert.NotNull(h.Static("GameResultCorpReward", "instance"));
            Assert.Equal(GameServers.BattleCups, gs.CorpOf(h.Id()).Cups);
            // The battle won raises the corps' level (the other's stays).
            Assert.Equal(1u, Harness.Get(h.Ask("GetCorpInfo", cid)[0], "Level"));
            Assert.Equal(0u, Harness.Get(h.Ask("GetCorpInfo", other)[0], "Level"));
            // A's row in the member list: its score in the week's and the corps' counts.
            object row = Items(h.Ask("GetCorpMembersList", cid, 0, 9, 0)[0], "Players").First(m => (ulong)Harness.Get(m, "Id") == h.Id());
            int score = (int)(ulong)Harness.Get(Harness.Get(Harness.Get(end, "CurEndRoom"), "UserSelf"), "Score");
            Assert.True(score > 0);
            Assert.Equal(new object[] { score, score }, new[] { "WeekScores", "CorpScores" }.Select(k => Harness.Get(row, k)));
        }
    }

    // Frames at the player's pace while the room and the timers answer on their threads.
    private static bool Wait(Func<bool> done, double seconds)
    {
        return Harness.Paced(done, seconds);
    }
}
