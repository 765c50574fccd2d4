using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using usercmd;
using Xunit;

// Team-up and custom rooms: A is the program, driven through the NetworkUpdater requests its panels make;
// B is a phone of raw wire clients of the stand-in's HTTP, team and room servers.
public class TeamTests
{
    // B's phone: logged in by device over HTTP, then on the team server with its session key (other tests' second
    // player too).
    internal sealed class Phone : IDisposable
    {
        private readonly TcpClient team = new TcpClient();
        public readonly ulong Id;

        public Phone(GameServers gs, string device)
        {
            var req = new ReqHttpArgData { Cmd = (uint)NetCmd.MSG_REQLOGIN };
            req.Args.Add(new ReqHttpArgData.KeyVal { Key = "dev", Val = device });
            var body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, req);
            using (var http = new System.Net.Http.HttpClient())
            {
                var res = http.PostAsync("http://127.0.0.1:" + gs.HttpPort + "/account/msg", new System.Net.Http.ByteArrayContent(body.ToArray())).Result;
                byte[] reply = res.Content.ReadAsByteArrayAsync().Result;
                Id = ProtoBuf.Serializer.Deserialize<RetLoginMsg>(new MemoryStream(reply, 1, reply.Length - 1)).Id;
                string key = res.Headers.GetValues("Set-Cookie").First().Split(';')[0].Split('=')[1];
                string[] address = gs.Team.Address.Split(':');
                team.Connect(address[0], int.Parse(address[1]));
                team.ReceiveTimeout = 10000;
                Send(NetCmd.MSG_TEAM_LOGIN, new ReqTeamLogin { Key = key });
                Read<RetTeamLogin>(NetCmd.MSG_TEAM_LOGIN);
            }
        }

        public void Send(int cmd, object msg)
        {
            Write(team.GetStream(), cmd, msg);
        }

        public T Read<T>(int cmd)
        {
            return Read<T>(team.GetStream(), cmd);
        }

        public static void Write(Stream stream, int cmd, object msg)
        {
            var frame = new MemoryStream();
            frame.Write(new byte[8], 0, 8);
            ProtoBuf.Serializer.NonGeneric.Serialize(frame, msg);
            byte[] bytes = frame.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(bytes, bytes.Length - 4);
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(4), cmd);
            stream.Write(bytes, 0, bytes.Length);
        }

        // The next frame of that command, those before it passed over.
        public static T Read<T>(Stream stream, int cmd)
        {
            byte[] head = new byte[8];
            while (true)
            {
                stream.ReadExactly(head, 0, 8);
                byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head) - 4];
                stream.ReadExactly(body, 0, body.Length);
                if (BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4)) == cmd)
                {
                    return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(body));
                }
            }
        }

        public void Dispose()
        {
            team.Dispose();
        }
    }

    private static Harness Lobby()
    {
        Harness h = Harness.Lobby();
        object team = h.Static("NetManager", "instanceTeam");
        Assert.True(h.StepFor(() => (bool)Harness.Get(team, "isConnectedLoginOK")));
        return h;
    }

    private static object Updater(Harness h)
    {
        return h.Static("NetworkUpdater", "instance");
    }

    private static List<ulong> Ids(IEnumerable list, string member)
    {
        return list.Cast<object>().Select(x => (ulong)Harness.Get(x, member)).ToList();
    }

    [Fact]
    public void TeamInviteAccepted_BothListedAndStartedInOneRoom()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        using (Phone b = new Phone(gs, "b's phone"))
        {
            ulong a = h.Id();
            gs.Room.AutoTick = false;

            // A makes a team by the lobby's taps (Start opens the mode list, then its Invite) and invites B from
            // InvidingPanel.
            IList parts = (IList)Harness.Get(((Component)h.Static("GameNameUIPanel", "instance")).GetComponent(h.GameType("UIReference")), "ObjectList");
            ((GameObject)parts[3]).SendMessage("OnClick");
            Assert.True(((GameObject)parts[45]).activeInHierarchy);
            ((GameObject)parts[45]).SendMessage("OnClick");
            Assert.True(h.StepFor(() => Harness.Get(h.Center, "CurUIPopPanel").ToString() == "InvidedPanel"));
            Harness.Call(Updater(h), "ReqTeamInvite", new List<ulong> { b.Id }, 0u);
            RetTeamInvite invite = b.Read<RetTeamInvite>(NetCmd.MSG_TEAM_INVITE);
            Assert.Equal(a, invite.LeaderId);

            // B accepts: both are listed, leader first, on B's phone and in A's InvidedPanel.
            b.Send(NetCmd.MSG_TEAM_DO_INVITE, new ReqDoInvite { LeaderId = a, Options = 1 });
            Assert.Equal(0, b.Read<RetDoInvite>(NetCmd.MSG_TEAM_DO_INVITE).RetCode);
            Assert.Equal(new[] { a, b.Id }, b.Read<RetTeamInviteList>(NetCmd.MSG_TEAM_LIST).Players.Select(p => p.Id));
            Func<object> shown = () => h.Static("InvidedPanel", "curTeamInfo");
            Assert.True(h.StepFor(() => shown() != null));
            Assert.Equal(new[] { a, b.Id }, Ids((IEnumerable)Harness.Get(shown(), "Players"), "Id"));

            // A starts: both get the room's address with a key, and the room seats both (A, still seated in the
            // running room from a free match, as the team's).
            gs.Room.Start();
            gs.Room.Join(a, "A");
            Harness.Call(Updater(h), "ReqStartTeamGame");
            RetStartGame start = b.Read<RetStartGame>(NetCmd.MSG_TEAM_START_GAME);
            Assert.Equal(gs.Room.Address, start.Address);
            // Frames at the player's pace, so that ReadyGame's timeout counts as on a phone while the room answers.
            Assert.True(h.StepFor(() => { System.Threading.Thread.Sleep(16); return h.CurrentPanel() == "PlayerInGame"; }, 10));
            using (TcpClient room = new TcpClient("127.0.0.1", gs.Room.Port))
            {
                room.ReceiveTimeout = 10000;
                Phone.Write(room.GetStream(), NetCmd.MSG_LOGIN, new MsgLogin { key = start.Key, name = "B" });
                MsgLoginResult result = Phone.Read<MsgLoginResult>(room.GetStream(), NetCmd.MSG_LOGIN_RESULT);
                Assert.True(result.ok);
                Assert.Contains(a, result.others.Select(o => o.id));
                // A's room is told of B (its balls would find no player otherwise).
                object pm = h.Static("PlayerManager", "instance");
                Assert.True(h.StepFor(() => ((IDictionary)Harness.Get(pm, "PlayerDic")).Contains(b.Id)));

                // A team room, the same team's for both: B under the team's tag in the team's colour; the room's step
                // gives the team's row on top and B among A's mates.
                Assert.Equal(RoomServer.FirstTeamName, result.tname);
                Assert.Equal("Team", Harness.Get(pm, "curRoomType").ToString());
                Assert.Equal("[00FF00][Red][-]B", Harness.Get(((IDictionary)Harness.Get(pm, "PlayerDic"))[b.Id], "Name"));
                gs.Room.Tick();
                Assert.True(h.StepFor(() => ((IList)Harness.Get(pm, "TeamMemberList")).Contains(b.Id)));
                Assert.StartsWith("[00FF00]Red[-](", (string)Harness.Get(((IList)Harness.Get(pm, "TopPlayers"))[0], "name"));
            }
            Assert.True(gs.Room.CheckConnect(a).NeedConn && gs.Room.CheckConnect(b.Id).NeedConn);
        }
    }

    [Fact]
    public void InviteList_AFreeFriendTickedAndInvited_AFriendInAMatchCannotBe()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        using (Phone b = new Phone(gs, "b's phone"))
        using (Phone c = new Phone(gs, "c's phone"))
        {
            // B and C are A's friends, both online; C plays in the room.
            ulong a = h.Id();
            foreach (ulong f in new[] { b.Id, c.Id })
            {
                gs.Follow(a, f);
                gs.Follow(f, a);
            }
            gs.Room.Start();
            gs.Room.Join(c.Id, "C");

            // A's team, its invite list: B's row can be ticked, C's has no check box. B ticked alone, then Send.
            Harness.Call(Updater(h), "ReqCreateTeam", new object[] { null });
            h.GameType("InvidingPanel").GetMethod("Show").Invoke(null, null);
            IList rows = (IList)Harness.Get(h.Static("InvidingPanel", "instance"), "ItemList");
            Assert.True(h.StepFor(() => rows.Cast<Component>().Count(r => r.gameObject.activeSelf) == 2));
            Func<ulong, UIToggle> check = id => (UIToggle)Harness.Get(rows.Cast<Component>().First(r => (ulong)Harness.Get(r, "PlayerID") == id), "Check");
            Assert.False(check(c.Id).gameObject.activeSelf);

            // The nearby tab (D near A; its box's OK shows A's position), or the recent mates' tab, then the friends'
            // tab in one frame: once the first tab's reply is in, the friends' rows are still the ones listed.
            GameServers.Account d = gs.DeviceAccount("d's phone");
            foreach (ulong id in new[] { a, d.Id })
            {
                gs.ProfileOf(id).Lat = 30.2741;
                gs.ProfileOf(id).Lon = 120.1551;
                gs.ProfileOf(id).Located = true;
            }
            Action<string> tap = title => ((UILabel)Harness.Get(h.Static("InvidingPanel", "instance"), title)).gameObject.SendMessage("OnClick");
            Action friends = () =>
            {
                tap("Title1");
                Assert.True(h.StepFor(() => (int)Harness.Get(h.Center, "waitingCount") == 0));
                Assert.Equal(new[] { b.Id, c.Id }.OrderBy(x => x), rows.Cast<Component>().Where(r => r.gameObject.activeSelf).Select(r => (ulong)Harness.Get(r, "PlayerID")).OrderBy(x => x));
            };
            tap("Title3");
            Harness.Call(h.Static("MessageBoxUIPanel", "instance"), "OKClick");
            friends();
            tap("Title4");
            friends();
            Assert.All(new[] { NetCmd.MSG_RET_LOCATION_USERS, NetCmd.MSG_PRETEAM_MEMLIST }, cmd => Assert.Contains(gs.Commands, x => x.Cmd == cmd && x.Player == a));
            check(b.Id).SendMessage("OnClick");
            Harness.Call(h.Static("InvidingPanel", "instance"), "ToInvide");
            Assert.Equal(a, b.Read<RetTeamInvite>(NetCmd.MSG_TEAM_INVITE).LeaderId);
            Assert.Equal(new[] { b.Id }, gs.TeamOf(a).Invited);
        }
    }

    [Fact]
    public void TeamMatch_EachGetsATeamBox_TheTeamSpeedUpOpensBoth()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        using (Phone b = new Phone(gs, "b's phone"))
        {
            ulong a = h.Id();
            gs.Room.AutoTick = false;
            gs.ChestsOf(a).IsOpen = gs.ChestsOf(b.Id).IsOpen = true; // both have their box slots open

            // A's team with B, started; B in the room by its phone.
            Harness.Call(Updater(h), "ReqCreateTeam", new object[] { null });
            Harness.Call(Updater(h), "ReqTeamInvite", new List<ulong> { b.Id }, 0u);
            b.Read<RetTeamInvite>(NetCmd.MSG_TEAM_INVITE);
            b.Send(NetCmd.MSG_TEAM_DO_INVITE, new ReqDoInvite { LeaderId = a, Options = 1 });
            Assert.True(h.StepFor(() => gs.TeamOf(a).Members.Count == 2));
            Harness.Call(Updater(h), "ReqStartTeamGame");
            RetStartGame start = b.Read<RetStartGame>(NetCmd.MSG_TEAM_START_GAME);
            Assert.True(h.StepFor(() => { System.Threading.Thread.Sleep(16); return h.CurrentPanel() == "PlayerInGame"; }, 10));
            using (TcpClient room = new TcpClient("127.0.0.1", gs.Room.Port))
            {
                Phone.Write(room.GetStream(), NetCmd.MSG_LOGIN, new MsgLogin { key = start.Key, name = "B" });
                Phone.Read<MsgLoginResult>(room.GetStream(), NetCmd.MSG_LOGIN_RESULT);

                // The end of the room carries the team's ids: each gets a team box.
                gs.Room.RoomSeconds = 1;
                object pm = h.Static("PlayerManager", "instance");
                Assert.True(h.StepFor(() => { gs.Room.Tick(); return Harness.Get(pm, "NBInfo") != null; }, 10));
                Assert.Equal(new[] { a, b.Id }, (IEnumerable<ulong>)Harness.Get(Harness.Get(pm, "CurEndRoom"), "TeamIdList"));
            }
            Assert.Equal(2, gs.ChestsOf(b.Id).Slots[0].Type);
            object list = h.Ask("HttpReqNewBoxList")[0];
            Harness.Call(h.Static("UINetData", "Instance"), "OnChsetsInfo", list);
            object slot = ((IList)Harness.Get(list, "Slots"))[0];
            Assert.Equal(2, Harness.Get(slot, "Type"));

            // A's box (ChestsUIItem's click): the panel lists both waiting, so it offers the team speed-up; its button
            // pays for both (30 lollipops each, less ShopConfig's 80% team discount) and B's box opens too, B told.
            Harness.Call(h.Static("UINetData", "Instance"), "OnRetShopList", h.Ask("RequestShopItemsInfo"));
            h.GameType("ChestsResultPanel").GetMethod("Show", new[] { slot.GetType() }).Invoke(null, new[] { slot });
            object panel = null;
            Assert.True(h.StepFor(() => (panel = h.Static("ChestsOpenPanel", "Instance")) != null && Harness.Get(panel, "TeamBoxInfo") != null));
            Assert.Equal(2, (int)Harness.Get(panel, "teamcount"));
            Assert.True(((GameObject)Harness.Get(panel, "AccelerateTeamBtnObj")).activeSelf);
            ((GameObject)Harness.Get(panel, "AccelerateTeamBtnObj")).SendMessage("OnClick");
            Assert.True(h.StepFor(() => gs.ChestsOf(b.Id).Slots[0].Team.OpenedBy == a));
            RetPushMsgCmd opened = b.Read<RetPushMsgCmd>(NetCmd.MSG_TEAM_PUSH_MSG);
            Assert.Equal((uint)NetCmd.Pushmsg_OBoxMsg, opened.MsgType);
            Assert.True(gs.ChestsOf(b.Id).Slots[0].Ready <= gs.Now);
            Assert.Equal(GameServers.StartEMoney - 48, gs.EMoney(a));
        }
    }

    [Fact]
    public void CustomRoomWithPassword_WrongRefusedRightAdmitted()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        using (Phone b = new Phone(gs, "b's phone"))
        {
            ulong a = h.Id();
            // A creates a room (the lobby's Create room) and saves a password in its settings.
            Harness.Call(Updater(h), "ToCreateRoom", new object[] { null });
            Func<object> data = () => h.Static("CreateRoomPopUI", "curRoomData");
            Assert.True(h.StepFor(() => data() != null));
            object settings = Activator.CreateInstance(h.GameType("usercmd.ReqSetRoomData"));
            foreach (var kv in new Dictionary<string, object> { { "Name", "A's room" }, { "Model", 2u }, { "Priv", 2u }, { "Passwd", "secret" }, { "GTime", 300u }, { "CanJoin", true }, { "TeamNum", 10u }, { "MemNum", 5u } })
            {
                settings.GetType().GetProperty(kv.Key).SetValue(settings, kv.Value);
            }
            Harness.Call(Updater(h), "ToReqSetRoomData", settings);
            Assert.True(h.StepFor(() => (int)Harness.Get(data(), "Priv") == 2));

            // B by A's link: a wrong password is refused, the right one admits B, listed with A on both sides.
            b.Send(NetCmd.MSG_JOIN_TROOM, new ReqJoinTRoom { UserId = a, Passwd = "guess" });
            Assert.Equal((uint)NetCmd.MSG_ERROR_ERROR_NEED_JOIN_PASSWD, b.Read<RetErrorCmd>(NetCmd.MSG_TEAM_ERR).RetCode);
            Assert.Single(gs.CustomRoomOf(a).Members);
            b.Send(NetCmd.MSG_JOIN_TROOM, new ReqJoinTRoom { UserId = a, Passwd = "secret" });
            RetRoomTeamList list = b.Read<RetRoomTeamList>(NetCmd.MSG_ROOM_TEAM_LIST);
            Assert.Equal("A's room", list.Name);
            Assert.Equal(new[] { a, b.Id }, list.Teams[0].Mems.Select(m => m.UId));
            Func<List<ulong>> shown = () => Ids((IEnumerable)Harness.Get(((IList)Harness.Get(data(), "Teams"))[0], "Mems"), "UId");
            Assert.True(h.StepFor(() => shown().Count == 2));
            Assert.Equal(new[] { a, b.Id }, shown());

            // A types a new name in its row and submits it: the room renames A, B told.
            Component own = ((IEnumerable)Harness.Get(h.Static("CreateRoomPopUI", "instance"), "FreePlayerItemList")).Cast<Component>()
                .First(r => Harness.Get(r, "curUserData") != null && (ulong)Harness.Get(Harness.Get(r, "curUserData"), "UId") == a);
            UIInput name = (UIInput)Harness.Get(own, "InputName");
            name.value = "Ace2";
            name.Submit();
            Assert.Equal("Ace2", b.Read<RetRChgName>(NetCmd.MSG_ROOM_CHANGE_NAME).Name);
            Assert.Equal("Ace2", gs.CustomRoomOf(a).Members.First(m => m.UId == a).Name);
        }
    }

    [Fact]
    public void JoinFriendInPasswordRoom_WrongRefusedRightAdmitted()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        using (Phone b = new Phone(gs, "b's phone"))
        {
            ulong a = h.Id();
            // B makes a room with a password.
            b.Send(NetCmd.MSG_ROOM_CREATE_OK, new ReqCreateRoom { Name = "B's room", Model = 2 });
            b.Read<RetErrorMsg>(NetCmd.MSG_ROOM_CREATE_OK);
            b.Send(NetCmd.MSG_ROOM_INFO_OK, new ReqSetRoomData { Name = "B's room", Model = 2, Priv = 2, Passwd = "secret", GTime = 300, CanJoin = true, TeamNum = 10, MemNum = 5 });
            b.Read<RetSetRoomData>(NetCmd.MSG_ROOM_INFO_OK);

            // A plays with B from B's card: the server wants the password, and the client asks for it.
            Harness.Call(Updater(h), "LoginWithFriend", b.Id);
            Func<object> box = () => h.Static("InputBoxPopPanel", "instance");
            Assert.True(h.StepFor(() => box() != null));
            // The box's input field, a part of its prefab, with what the player types; then its confirm button.
            UIInput input = (UIInput)Harness.Get(box(), "Input");
            input.value = "guess";
            Harness.Call(box(), "CheckClick");
            Func<IEnumerable<string>> pops = () => ((IEnumerable)h.Static("PopMessageUIItem", "Items")).Cast<object>().Select(p => ((UILabel)Harness.Get(p, "Text")).text);
            Assert.True(h.StepFor(() => pops().Contains("This room needs a password.")));
            Assert.Single(gs.CustomRoomOf(b.Id).Members);
            input.value = "secret";
            Harness.Call(box(), "CheckClick");
            Func<object> data = () => h.Static("CreateRoomPopUI", "curRoomData");
            Assert.True(h.StepFor(() => data() != null && Harness.Get(h.Center, "CurUIPopPanel").ToString() == "CreateRoomPopUI"));
            Assert.Equal("B's room", Harness.Get(data(), "Name"));
            Assert.Equal(new[] { b.Id, a }, gs.CustomRoomOf(b.Id).Members.Select(m => m.UId));
            Assert.Equal(new[] { b.Id, a }, Ids((IEnumerable)Harness.Get(((IList)Harness.Get(data(), "Teams"))[0], "Mems"), "UId"));
        }
    }
}
