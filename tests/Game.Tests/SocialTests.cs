using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

// Relations (J20) and the home pages' leave messages (J22) on the running program against the server stand-in, driven
// through the NetworkUpdater requests RelationPanel, PlayerMiniInfoUIPanel and LeaveMessagePanel make.
public class SocialTests
{
    private static List<object> Items(object list, string member)
    {
        return ((IEnumerable)Harness.Get(list, member)).Cast<object>().ToList();
    }

    private static List<ulong> Ids(object list, string member)
    {
        return Items(list, member).Select(x => (ulong)Harness.Get(x, "Id")).ToList();
    }

    [Fact]
    public void FollowAndUnfollow_ShowInRelationListsAndCounters()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong a = h.Id();
            GameServers.Account b = gs.DeviceAccount("b's phone");

            // A follows B (AddFollowPopPanel's button): A's follow list shows B, B's counters and card one fan.
            Assert.Equal(0u, h.Code("HttpAddFollow", b.Id, 0));
            object follows = h.Ask("HttpReqFollowList", 0, 200)[0];
            Assert.Equal(new[] { b.Id }, Ids(follows, "Players"));
            Assert.Equal(2u, Harness.Get(Items(follows, "Players")[0], "RelType")); // MeFollowYou
            object card = h.Ask("HttpReqDetailInfo", b.Id)[0];
            Assert.Equal(1u, Harness.Get(card, "FansNum"));
            Assert.True((bool)Harness.Get(card, "IsFollow"));

            // B follows back: A's fans list and counters show B, both are friends.
            gs.Follow(b.Id, a);
            Assert.Equal(1, Harness.Get(h.Ask("HttpReRelationStat", false)[0], "FansNum"));
            object fans = h.Ask("HttpReqFansList", 0, 200, 0)[0];
            Assert.Equal(new[] { b.Id }, Ids(fans, "players"));
            Assert.Equal(2u, Harness.Get(Items(fans, "players")[0], "State")); // mutual
            Assert.Equal(new[] { b.Id }, Ids(h.Ask("HttpReqFirendList", 0, 200)[0], "Players"));
            object flag = Items(h.Ask("HttpCheckFollowsEx", a, b.Id)[0], "Follows").Single();
            Assert.Equal(4u, Harness.Get(flag, "FType")); // MeAndYou

            // A unfollows B: gone from A's follow and friend lists and from B's fans; B still follows A.
            Assert.Equal(0u, h.Code("HttpUnFollow", b.Id));
            Assert.Empty(Ids(h.Ask("HttpReqFollowList", 0, 200)[0], "Players"));
            Assert.Empty(Ids(h.Ask("HttpReqFirendList", 0, 200)[0], "Players"));
            Assert.Equal(0u, Harness.Get(h.Ask("HttpReqDetailInfo", b.Id)[0], "FansNum"));
            Assert.Empty(b.Fans);
            fans = h.Ask("HttpReqFansList", 0, 200, 0)[0];
            Assert.Equal(3u, Harness.Get(Items(fans, "players").Single(), "RelType")); // YouFollowMe
            Assert.Contains(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_DELFOLLOW && c.Player == a && c.Args["u"] == b.Id.ToString());
        }
    }

    [Fact]
    public void LeaveMessage_PostedOnAPage_IsListedForThatPage()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            GameServers.Account b = gs.DeviceAccount("b's phone");
            Assert.Equal(0u, h.Code("RetLeaveMessage", b.Id, "hello B"));

            object page = h.Ask("RetNextMessage", b.Id, "")[0];
            Assert.Equal(1, Harness.Get(page, "MsgNum"));
            object message = Items(page, "Datas").Single();
            Assert.Equal("hello B", Harness.Get(message, "Text"));
            Assert.Equal(h.Id(), Harness.Get(message, "UId"));
            Assert.Empty(Items(h.Ask("RetNextMessage", h.Id(), "")[0], "Datas")); // not on A's own page

            // A reply quotes the message and comes as the page's newest.
            string mid = (string)Harness.Get(message, "MId");
            Assert.Equal(0u, h.Code("RetReplayMessage", mid, "and again"));
            object reply = Items(h.Ask("GetNewMessages", b.Id, mid)[0], "Datas").Single();
            Assert.Equal("and again", Harness.Get(reply, "Text"));
            Assert.Equal("hello B", Harness.Get(reply, "RText"));
        }
    }
}
