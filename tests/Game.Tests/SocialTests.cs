using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Xunit;

// Relations, finding friends and the home pages on the running program against the server stand-in,
// driven through the NetworkUpdater requests RelationPanel, FindFriendsPopPanel, PlayerMiniInfoUIPanel, PersonalHomePage
// and LeaveMessagePanel make, DXUpload/DXLoad and QRScanerPopUIPanel.HandleQRText.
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

            // A follows B (AddFollowPopPanel's button): A's follow list shows B with B's own sign, B's counters and
            // card one fan.
            gs.ProfileOf(b.Id).Sign = "sign of B";
            Assert.Equal(0u, h.Code("HttpAddFollow", b.Id, 0));
            object follows = h.Ask("HttpReqFollowList", 0, 200)[0];
            Assert.Equal(new[] { b.Id }, Ids(follows, "Players"));
            Assert.Equal(2u, Harness.Get(Items(follows, "Players")[0], "RelType")); // MeFollowYou
            Assert.Equal("sign of B", Harness.Get(Items(follows, "Players")[0], "Sign"));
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

    // A panel's UIReference parts.
    private static IList Parts(Harness h, object panel)
    {
        return (IList)Harness.Get(((UnityEngine.Component)panel).GetComponent(h.GameType("UIReference")), "ObjectList");
    }

    private static void Tap(IList parts, int index)
    {
        ((UnityEngine.GameObject)parts[index]).SendMessage("OnClick");
    }

    [Fact]
    public void Relation_RowsShowTheStateWord_BlackListMenuOpensEachTime_ItsTabListsTheBlocked()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            GameServers.Account b = gs.DeviceAccount("b's phone"), c = gs.DeviceAccount("c's phone");
            Assert.Equal(0u, h.Code("HttpAddFollow", b.Id, 0));
            Assert.Equal(0u, h.Code("AddBanList", c.Id));

            // The lobby's Relation button: B's row tells B's state in a word.
            Harness.Call(h.Static("BaseGameNameUIPanel", "instance"), "Relation", new object[] { null });
            object panel = null;
            Func<IEnumerable<object>> rows = () => ((IEnumerable)Harness.Get(panel, "items")).Cast<UnityEngine.Component>().Where(r => r.gameObject.activeSelf);
            Assert.True(h.StepFor(() => (panel = h.Static("RelationPanel", "Instance")) != null && rows().Count() == 1));
            Assert.Equal("Offline", ((UILabel)Harness.Get(rows().Single(), "gameStateLabel")).text);

            // The panel's menu button opens the black-list menu each time; the black list's tab lists C.
            IList parts = Parts(h, panel);
            UnityEngine.GameObject menu = (UnityEngine.GameObject)parts[4];
            for (int i = 0; i < 2; i++)
            {
                Assert.False(menu.activeSelf);
                Tap(parts, 12);
                Assert.True(menu.activeSelf);
                Tap(Parts(h, menu.GetComponent(h.GameType("RelationHeiMingDanBtn"))), 0);
            }
            Assert.True(h.StepFor(() => rows().Select(r => (ulong)Harness.Get(r, "ID")).SequenceEqual(new[] { c.Id })));
        }
    }

    [Fact]
    public void FindFriends_FoundCardShownOnlyForASearch_InterestRowsTellTheirReasonWithItsValue()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // B and C follow A; B is about 1 km from A, C far away.
            ulong a = h.Id();
            GameServers.Account b = gs.DeviceAccount("b's phone"), c = gs.DeviceAccount("c's phone");
            gs.Follow(b.Id, a);
            gs.Follow(c.Id, a);
            foreach ((ulong id, double lat) in new[] { (a, 30.2741), (b.Id, 30.2841), (c.Id, 39.9) })
            {
                gs.ProfileOf(id).Lat = lat;
                gs.ProfileOf(id).Lon = 120.1551;
                gs.ProfileOf(id).Located = true;
            }

            // The search page: the tools, and no found card until a search finds B.
            object type = h.GameEnum("UIPopPanelType", "FindFriendsPopPanel");
            Harness.Call(h.Center, "OpenPopPanel", type);
            object pop = ((IDictionary)Harness.Get(h.Center, "PopPanelDic"))[type];
            IList parts = Parts(h, pop);
            Func<int, bool> shown = i => ((UnityEngine.GameObject)parts[i]).activeInHierarchy;
            Assert.Equal(new[] { true, false, false }, new[] { shown(8), shown(12), shown(17) });
            ((UIInput)Harness.Get(pop, "AccountInput")).value = b.Name;
            Harness.Call(pop, "OnInputOver");
            Assert.True(h.StepFor(() => shown(12)));
            Assert.Equal(new[] { false, true }, new[] { shown(8), shown(17) });

            // The interest page: B's reason is the city's with its distance, C's the plain one.
            Harness.Call(pop, "Page3Click", new object[] { null });
            IList items = (IList)Harness.Get(((UnityEngine.GameObject)parts[28]).GetComponent(h.GameType("FindFriendInterestPanel")), "interestItemList");
            Func<string[]> reasons = () => items.Cast<UnityEngine.Component>().Where(r => r.gameObject.activeSelf).Select(r => ((UILabel)Harness.Get(r, "SignLabel")).text).OrderBy(t => t).ToArray();
            Assert.True(h.StepFor(() => reasons().Length == 2));
            Assert.Equal(new[] { "In your city, 1 km away", "You may know this player" }, reasons());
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

    [Fact]
    public void LoveAndMessage_ShowInTheLobbysPushItems_OneGivenWhileOfflineByTheCounters()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong a = h.Id();
            object team = h.Static("NetManager", "instanceTeam");
            Assert.True(h.StepFor(() => (bool)Harness.Get(team, "isConnectedLoginOK")));
            GameServers.Account b = gs.DeviceAccount("b's phone");

            // B (its client's requests, as the server takes them) gives A a love and leaves a message on A's page:
            // each is pushed to A, and the lobby shows a push item of each.
            gs.CorpsRequest(b.Id, usercmd.NetCmd.MSG_ADDLOVE, "t", a);
            gs.CorpsRequest(b.Id, usercmd.NetCmd.MSG_SND_MSG, "u", a, "t", "hello A");
            IList items = (IList)Harness.Get(h.Static("BaseGameNameUIPanel", "instance"), "PushItemList");
            Func<string, object> shown = kind => items.Cast<object>().Where(i => i != null).Select(i => Harness.Get(i, "currMsg"))
                .SingleOrDefault(m => (uint)Harness.Get(m, "MsgType") == (kind == "love" ? usercmd.NetCmd.Pushmsg_Love : usercmd.NetCmd.Pushmsg_Message));
            Assert.True(h.StepFor(() => shown("love") != null && shown("message") != null, 10));
            Assert.Equal(1, Harness.Get(Harness.Get(shown("love"), "NComm"), "Flowers"));
            Assert.Equal(b.Name, Harness.Get(Harness.Get(shown("message"), "NComm"), "Name"));

            // A's team connection gone, B's next love waits for A's relation counters (the lobby's request), which
            // tell of it once: the love item counts two.
            gs.Team.Drop(a);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => !gs.Team.Online(a), 5000));
            gs.CorpsRequest(b.Id, usercmd.NetCmd.MSG_ADDLOVE, "t", a);
            object[] stat = h.Ask("HttpReRelationStat", false);
            Assert.Equal(1, Harness.Get(Harness.Get(stat[0], "SnsMsg"), "LoveNum"));
            Harness.Call(h.Static("PlayerHandle", "Instance"), "RequestRelationInGameName", stat);
            Assert.Equal(2, Harness.Get(Harness.Get(shown("love"), "NComm"), "Flowers"));
            Assert.Equal(0, Harness.Get(Harness.Get(h.Ask("HttpReRelationStat", false)[0], "SnsMsg"), "LoveNum"));
        }
    }

    [Fact]
    public void SuggestedFollows_TheOnlinePlayersNotFollowed_ConfirmFollowsThemAll()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        using (TeamTests.Phone b = new TeamTests.Phone(gs, "b's phone"))
        using (TeamTests.Phone c = new TeamTests.Phone(gs, "c's phone"))
        using (TeamTests.Phone d = new TeamTests.Phone(gs, "d's phone"))
        {
            // B, C and D are online, A already follows D; E is offline.
            ulong a = h.Id();
            gs.Follow(a, d.Id);
            gs.DeviceAccount("e's phone");

            // After a match, the lobby shows NewFriendPopPanel to a player who has not answered it: B and C.
            Harness.Call(h.Static("PlayerHandle", "Instance"), "SelfDetailInfo", h.Ask("HttpReqDetailInfoSelf"));
            h.GameType("NewFriendPopPanel").GetMethod("Show").Invoke(null, new object[] { null });
            object pop = null;
            Func<List<ulong>> listed = () => ((IList)Harness.Get(pop, "itemList")).Cast<UnityEngine.Component>().Where(i => i.gameObject.activeSelf)
                .Select(i => (ulong)Harness.Get(Harness.Get(i, "currData"), "Id")).ToList();
            Assert.True(h.StepFor(() => (pop = h.Static("NewFriendPopPanel", "Instant")) != null && listed().Count > 0, 10));
            Assert.Equal(new[] { b.Id, c.Id }, listed().OrderBy(id => id));

            // Its confirm (both chosen as shown): A follows both, and is not asked again.
            Harness.Call(pop, "AddGuanZhuHandler", new object[] { null });
            Assert.True(h.StepFor(() => gs.Following(a, b.Id) && gs.Following(a, c.Id), 10));
            Assert.Equal(1u, Harness.Get(h.Ask("HttpReqDetailInfo", a)[0], "IsForceFollow"));
        }
    }

    // A second account that the client can log in as (password "pw").
    private static GameServers.Account Other(Harness h, string device)
    {
        GameServers.Account other = h.GameServers.DeviceAccount(device);
        other.Password = Harness.Md5("pw");
        return other;
    }

    private static object Run(Harness h, string type, string method, params object[] args)
    {
        return h.GameType(type).GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
    }

    [Fact]
    public void QRText_OfEachType_RoutedToFollowTeamRoomAndCorps()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            GameServers.Account b = gs.DeviceAccount("b's phone");
            Assert.True(h.StepFor(() => (bool)Harness.Get(h.Static("NetManager", "instanceTeam"), "isConnectedLoginOK"))); // types 1 and 2 go there
            var team = new List<(int Cmd, ulong Id, string Code)>();
            gs.Team.Handlers.Insert(0, (player, cmd, room, body) =>
            {
                if (cmd == usercmd.NetCmd.MSG_JOIN_TROOM)
                {
                    var join = ProtoBuf.Serializer.Deserialize<usercmd.ReqJoinTRoom>(body);
                    lock (team) { team.Add((cmd, join.UserId, join.QrCode)); }
                }
                else if (cmd == usercmd.NetCmd.MSG_TEAM_DO_INVITE)
                {
                    var invite = ProtoBuf.Serializer.Deserialize<usercmd.ReqDoInvite>(body);
                    lock (team) { team.Add((cmd, invite.LeaderId, invite.QrCode)); }
                }
                body.Position = 0; // for the team server's own handlers
                return false;
            });
            Func<string, bool> scan = text => (bool)Run(h, "QRScanerPopUIPanel", "HandleQRText", text);
            string head = "http://127.0.0.1/share?id=" + b.Id + "&Account=" + Uri.EscapeDataString(b.Name);

            // 0: add friend, the card of that player (AddFollowPopPanel) with its base info.
            Assert.True(scan(head + "&0=&QRCode="));
            Type follow = h.GameType("AddFollowPopPanel");
            Assert.True(h.StepFor(() => Harness.Get(null, "instance", follow) != null));
            Assert.Equal(b.Id, Harness.Get(Harness.Get(null, "instance", follow), "ID"));
            Assert.Equal(b.Name, Harness.Get(Harness.Get(Harness.Get(null, "instance", follow), "curBaseInfo"), "Account"));
            // 1: a team's invitation with its code; 2: a custom room; 3: a corps' card.
            Assert.True(scan(head + "&1=&QRCode=T1"));
            Assert.True(scan(head + "&2=&QRCode=R2"));
            Assert.True(scan(head + "&3=&QRCode="));
            Assert.True(h.StepFor(() => { lock (team) { return team.Count == 2; } }));
            Assert.Equal(new[] { (usercmd.NetCmd.MSG_TEAM_DO_INVITE, b.Id, "T1"), (usercmd.NetCmd.MSG_JOIN_TROOM, b.Id, "R2") }, team);
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_GET_CORP_INFO && c.Args["cid"] == b.Id.ToString())));
            Assert.False(scan("no account here"));
        }
    }

    [Fact]
    public void NearbyUsers_FoundAfterBothReportTheirPositions()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // B (the device's account) lets the phone report its position; so does A, a few streets away.
            ulong b = h.Id();
            object updater = h.Static("NetworkUpdater", "instance");
            Harness.Call(updater, "SetGPSInfo", "gps|30.2741|120.1551|0|Zhejiang|0|86");
            Assert.True(h.StepFor(() => gs.ProfileOf(b).Located));
            GameServers.Account far = gs.DeviceAccount("far phone");
            gs.ProfileOf(far.Id).Lat = 39.9;
            gs.ProfileOf(far.Id).Located = true;
            GameServers.Account a = Other(h, "a's phone");
            h.Login(a.Name, "pw", "OnRecordIDAndAccountLogo");
            Assert.Empty(Items(h.Ask("HttpGetNearUser", 0)[0], "Players")); // A has not reported yet
            Harness.Call(updater, "SetGPSInfo", "gps|30.2800|120.1600|0|Zhejiang|0|86");
            Assert.True(h.StepFor(() => gs.ProfileOf(a.Id).Located));

            // FindFriendsNearPeoplePanel's list: B with its position, not the far one, and A's own position.
            object near = h.Ask("HttpGetNearUser", 0)[0];
            object found = Items(near, "Players").Single();
            Assert.Equal(b, Harness.Get(found, "Id"));
            Assert.Equal(30.2741, Harness.Get(found, "Latitude"));
            Assert.Equal(30.28, Harness.Get(near, "MyLati"));
            // Radar: found only while both have it open.
            Assert.Equal(0u, h.Code("RadarOpen", "30.2800", "120.1600", "86"));
            Assert.Empty(Items(h.Ask("RadarGetUser")[0], "Users"));
            gs.ProfileOf(b).Radar = true;
            Assert.Equal(b, Harness.Get(Items(h.Ask("RadarGetUser")[0], "Users").Single(), "Id"));

            // Shake (YaoOpenPopPanel): B's card (name, account, sex, distance, buttons, level) only once a shake with
            // B finds B, and gone at a later shake alone.
            object yao = h.GameEnum("UIPopPanelType", "YaoOpenPopPanel");
            Harness.Call(h.Center, "OpenPopPanel", yao);
            IList parts = Parts(h, ((IDictionary)Harness.Get(h.Center, "PopPanelDic"))[yao]);
            Func<bool> card = () => new[] { 2, 3, 4, 5, 6, 7, 8, 13, 17, 18 }.Any(i => ((UnityEngine.GameObject)parts[i]).activeInHierarchy);
            Action shake = () => { UnityEngine.Engine.Shake(true); h.StepUntil(() => false, 30); UnityEngine.Engine.Shake(false); };
            Assert.False(card());
            gs.ProfileOf(b).Shaken = gs.Now;
            shake();
            Assert.True(h.StepFor(card));
            gs.ProfileOf(b).Shaken = DateTimeOffset.MinValue;
            int asked = gs.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_GPSFINDFRIEND);
            h.StepUntil(() => false, 60);
            shake();
            Assert.True(h.StepFor(() => gs.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_GPSFINDFRIEND) == asked + 4));
            h.StepUntil(() => false, 30);
            Assert.False(card());
        }
    }

    [Fact]
    public void HomePage_ShowsItsSignAndAnUploadedPhoto_SameBytesDownloaded_AndAMessageItsOwnerReads()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // B (the device's account) writes its sign and uploads a photo through DXUpload, as PhotoHomePage does.
            ulong b = h.Id();
            Assert.Equal(0u, h.Code("HttpReqSetUserSign", "sign of B"));
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR4nGP4z8DwHwyBNJgDAJ2eCfdCt4J1AAAAAElFTkSuQmCC");
            var picture = new UnityEngine.Texture2D(2, 2);
            picture.LoadImage(png);
            string uploaded = null;
            Run(h, "DXUpload", "Upload", picture, (Action<string>)(text => uploaded = text), 1);
            Assert.True(h.StepFor(() => uploaded != null));

            // A opens B's home page: the sign, the photo, whose download gives the uploaded bytes.
            GameServers.Account a = Other(h, "a's phone");
            h.Login(a.Name, "pw", "OnRecordIDAndAccountLogo");
            Assert.Equal("sign of B", Harness.Get(h.Ask("HttpReqDetailInfo", b)[0], "Sign"));
            object photo = Items(h.Ask("RetPhotoList", b)[0], "Data").Single();
            string url = (string)Harness.Get(photo, "UploadUrl");
            Assert.Contains(url, uploaded);
            object loaded = null;
            Harness.Call(h.Static("DXLoad", "instance"), "DownLoadTexture", url, (Action<UnityEngine.Texture2D>)(t => loaded = t), null, false);
            string saved = Path.Combine((string)h.Static("DXLoad", "PhotoPath"), url);
            Assert.True(h.StepFor(() => loaded != null && File.Exists(saved) && new FileInfo(saved).Length == png.Length));
            Assert.Equal(png, File.ReadAllBytes(saved));
            Assert.Equal(2, ((UnityEngine.Texture2D)loaded).width);

            // A leaves a message; B, back on its phone, reads it on its own page.
            Assert.Equal(0u, h.Code("RetLeaveMessage", b, "nice photo"));
            h.LogInByDevice();
            Assert.Equal(b, h.Id());
            object message = Items(h.Ask("RetNextMessage", b, "")[0], "Datas").Single();
            Assert.Equal("nice photo", Harness.Get(message, "Text"));
            Assert.Equal(a.Id, Harness.Get(message, "UId"));
        }
    }
}
