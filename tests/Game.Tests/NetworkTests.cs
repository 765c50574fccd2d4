using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// Login, the lobby's data and connection health on the running program against the server stand-in.
public class NetworkTests
{
    private static object Get(Harness h, string type, string name, object target = null)
    {
        Type t = h.GameType(type);
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        PropertyInfo p = t.GetProperty(name, all);
        return p != null ? p.GetValue(target) : t.GetField(name, all).GetValue(target);
    }

    private static void Set(Harness h, string type, string name, object value)
    {
        h.GameType(type).GetField(name).SetValue(null, value);
    }

    private static object Updater(Harness h)
    {
        return Get(h, "NetworkUpdater", "instance");
    }

    // What the lobby does once a server answers its /echo probe: choose the first server of ServerConfig and log in
    // through NetworkUpdater.HttpReqLogo with PlayerHandle.OnRecordIDAndAccount as the callback.
    private static void Login(Harness h, string account = null, string password = null)
    {
        h.ChooseFirstServer();
        Call(h, "HttpReqLogo", "OnRecordIDAndAccount", account, password, 0, true);
    }

    // NetworkUpdater.instance.<method>(PlayerHandle.Instance.<handler>, args...)
    private static void Call(Harness h, string method, string handler, params object[] args)
    {
        MethodInfo m = h.GameType("NetworkUpdater").GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length + 1);
        Delegate cb = Delegate.CreateDelegate(m.GetParameters()[0].ParameterType, Get(h, "PlayerHandle", "Instance"), handler);
        m.Invoke(Updater(h), new object[] { cb }.Concat(args).ToArray());
    }

    private static bool TeamLoggedIn(Harness h)
    {
        object team = Get(h, "NetManager", "instanceTeam");
        return (bool)team.GetType().GetProperty("isConnectedLoginOK").GetValue(team);
    }

    [Fact]
    public void NewDevice_HttpReqLogo_StoresIdAndLogsIntoTeamServer()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => TeamLoggedIn(h)));

            GameServers.Command login = gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN);
            Assert.Equal("/account/msg", login.Path);
            Assert.Equal("", login.Args["a"]);
            GameServers.Account account = gs.DeviceAccount(login.Args["dev"]);
            Assert.Equal(account.Id, h.Id());
            Assert.Equal(account.Name, Get(h, "LocalDataManager", "PlayerAccount"));
            Assert.Equal(new[] { account.Name }, gs.Team.Logins);
            // The follow-up requests carry the session of the login.
            Assert.Contains(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_VIP_INFO && c.Player == account.Id);
        }
    }

    [Fact]
    public void WrongPassword_ErrorReplyReachesErrCodeTips()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => h.Id() != 0));
            object net = Get(h, "NetManager", "instance");
            FieldInfo errCallBack = net.GetType().GetField("OnHttpMsgErrCallBack");
            Action<object> game = (Action<object>)errCallBack.GetValue(net);
            List<object> routed = new List<object>();
            errCallBack.SetValue(net, (Action<object>)(err => { routed.Add(err); game(err); }));
            h.StepUntil(() => false, 110); // HttpReqLogo ignores a call within 1.7 s of the last

            // A device's account without a password takes any: this one has one.
            gs.DeviceAccount(gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN).Args["dev"]).Password = Harness.Md5("its own");
            string name = (string)Get(h, "LocalDataManager", "PlayerAccount");
            Login(h, name, "not the password");
            // Looked for among the errors routed, as a request of the lobby's own may be refused beside it.
            Assert.True(h.StepFor(() => routed.Any(e => e.GetType().Name == "RetErrorMsg" && (uint)Get(h, "usercmd.RetErrorMsg", "RetCode", e) == usercmd.NetCmd.MSG_ERROR_ERROR_BAD_PASSWD)));
            // Sent as MD5 (the lobby's own device login, refused beside it, may come later).
            Assert.Contains(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN && c.Args["a"] == name && c.Args["p"] == Harness.Md5("not the password"));
            // ErrMsgConfig row 3 has no pop text of its own: ErrCodeTips shows language 271 and opens ChangeName.
            // The pop item is shown (Items) or, its tween done, kept for reuse (OldItems).
            IEnumerable<object> pops = ((IEnumerable)Get(h, "PopMessageUIItem", "Items")).Cast<object>().Concat(((IEnumerable)Get(h, "PopMessageUIItem", "OldItems")).Cast<object>());
            Assert.Contains("Wrong password.", pops.Select(p => ((UILabel)Get(h, "PopMessageUIItem", "Text", p)).text));
            object ui = Get(h, "UICenter", "instance");
            Assert.Equal("ChangeName", Get(h, "UICenter", "CurUIPopPanel", ui).ToString());
        }
    }

    [Fact]
    public void Lobby_FillsFromSelfDetailInfoAndRelationCounters()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => h.Id() != 0));
            gs.Follow(gs.DeviceAccount("another device").Id, h.Id());

            // What the lobby's PlayerInfo asks for: the own detail info, then the relation counters. The lobby asked once
            // already at the login, before the new fan, and that reply may land late: asked again until the fan shows in
            // the details and in the lobby's red counter of new fans.
            object data = Get(h, "UINetData", "Instance");
            Func<object> info = () => Get(h, "UINetData", "SelfPlayerDetailInfo", data);
            int frames = 0;
            Assert.True(h.StepFor(() =>
            {
                if (frames++ % 60 == 0)
                {
                    Call(h, "HttpReqDetailInfoSelf", "SelfDetailInfo");
                    Call(h, "HttpReRelationStat", "RequestRelationInGameName", false);
                }
                return info() != null && (uint)Get(h, "usercmd.RetDetailInfo", "FansNum", info()) == 1 && (int)Get(h, "LocalDataManager", "FansNum") == 1;
            }));
            Assert.Equal(h.Id(), Get(h, "usercmd.RetDetailInfo", "Id", info()));
            Assert.Equal(Get(h, "LocalDataManager", "PlayerAccount"), Get(h, "usercmd.RetDetailInfo", "Account", info()));
        }
    }

    [Fact]
    public void SecondStart_LobbyFillsAfterTheLoginItsRefusedRequestStarts()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong id = h.Id();
            // The program starts again on the same root: the same id is kept, with no session yet. The lobby's own
            // detail request is refused; the login it starts asks for the details, and the lobby's counters follow
            // within that session.
            int before = gs.Commands.Count;
            h.Start();
            Assert.True(h.StepFor(() => gs.Commands.Skip(before).Any(c => c.Cmd == usercmd.NetCmd.MSG_RETRELATIONSTAT && c.Player == id), 60));
            Assert.Equal(id, Get(h, "usercmd.RetDetailInfo", "Id", Get(h, "UINetData", "SelfPlayerDetailInfo", Get(h, "UINetData", "Instance"))));
            Assert.Equal(1, gs.Commands.Skip(before).Count(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN));
        }
    }

    [Fact]
    public void TeamHeartbeatAnswered_AndLostCheckAfterAMinuteAwayLogsInAgain()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => TeamLoggedIn(h)));
            Set(h, "NetworkUpdater", "nextHeartBeatTime", DateTime.Now);
            // The answer moves the next heartbeat 15 s on (sending alone sets 5 s).
            Assert.True(h.StepFor(() => (DateTime)Get(h, "NetworkUpdater", "nextHeartBeatTime") > DateTime.Now.AddSeconds(10)));
            Assert.Equal(1, gs.Team.HeartBeats);

            // LostCheck compares wall time across its one-second checks: frames stopped for over 60 s (the app
            // suspended) count as a lost connection, which goes back to the lobby and logs in again.
            h.StepUntil(() => false, 110);
            Func<int> logins = () => gs.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN);
            Assert.Equal(1, logins());
            Set(h, "NetworkUpdater", "cutTime", DateTime.Now.AddSeconds(-61));
            Assert.True(h.StepFor(() => logins() == 2));
            Assert.Equal("GameName", h.CurrentPanel());
        }
    }

    [Fact]
    public void ChangeNameFinish_SwitchesToTheNamedAccount_AndKeepsBothInHistory()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => TeamLoggedIn(h)));
            string first = h.Id() + "," + Get(h, "LocalDataManager", "PlayerAccount") + ",";
            GameServers.Account other = gs.DeviceAccount("another device");
            other.Password = Harness.Md5("secret");
            h.StepUntil(() => false, 110); // HttpReqLogo ignores a call within 1.7 s of the last

            // The dialog as the settings page opens it; the player types into its inputs.
            Harness.Call(Get(h, "UICenter", "instance"), "OpenPopPanel", h.GameEnum("UIPopPanelType", "ChangeName"));
            object panel = Get(h, "ChangeNamePopPanel", "instance");
            ((UIInput)Harness.Get(panel, "inputName")).value = other.Name;
            ((UIInput)Harness.Get(panel, "inputPassword")).value = "secret";
            Harness.Call(panel, "Finish");

            // The team connection follows once ConnectTeamSever's 5 s gap since the last connect has passed.
            Assert.True(h.StepFor(() => h.Id() == other.Id && gs.Team.Logins.Last() == other.Name && TeamLoggedIn(h)));
            Assert.Equal(other.Name, Get(h, "LocalDataManager", "PlayerAccount"));
            string[] history = (string[])h.GameType("LocalDataManager").GetMethod("GetAccountList").Invoke(null, null);
            Assert.Equal(other.Id + "," + other.Name + "," + Harness.Md5("secret"), history[0]);
            Assert.StartsWith(first, history[1]);
        }
    }

    [Fact]
    public void SavedAccountRows_SwitchToAnAccountWithAPasswordAndBack_Twice()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong own = h.Id();
            GameServers.Account other = gs.DeviceAccount("another device");
            other.Password = Harness.Md5("secret");
            h.Login(other.Name, "secret", "OnRecordIDAndAccountLogo");
            // Each row logs in with its saved account and password, as GameSettingAccountPanel.SelectAccount does; the
            // device's own row keeps the password of the account before it (PlayerHandle stores only a non-empty one).
            foreach (ulong id in new[] { own, other.Id, own })
            {
                string[] row = ((string[])h.GameType("LocalDataManager").GetMethod("GetAccountList").Invoke(null, null))
                    .Select(r => r.Split(',')).First(r => r[0] == id.ToString());
                h.Login(row[1], row[2], "OnRecordIDAndAccountLogo");
                Assert.Equal(id, h.Id());
            }
        }
    }

    [Fact]
    public void LoginUnansweredFor7s_SwitchesToTheBackupServer()
    {
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int dead = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        // The account server of the served ServerConfig does not answer; its backup is the stand-in.
        using (Harness h = Harness.Lobby(false, x =>
        {
            string config = System.IO.Path.Combine(x.Served, "common/config/ServerConfig.xml"), live = "http://127.0.0.1:" + x.GameServers.HttpPort + "/account";
            System.IO.File.WriteAllText(config, System.IO.File.ReadAllText(config).Replace("account=\"" + live, "account=\"http://127.0.0.1:" + dead + "/account").Replace("backup=\"\"", "backup=\"" + live + "\""));
        }))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            h.StepUntil(() => false, 60 * 6);
            Assert.Equal("http://127.0.0.1:" + dead + "/account", Get(h, "NetworkUpdater", "AccountServer"));
            Assert.True(h.StepUntil(() => (string)Get(h, "NetworkUpdater", "AccountServer") == "http://127.0.0.1:" + gs.HttpPort + "/account", 120));

            // The next login (the player trying again) reaches the backup.
            Call(h, "HttpReqLogo", "OnRecordIDAndAccount", null, null, 0, true);
            Assert.True(h.StepFor(() => h.Id() != 0 && TeamLoggedIn(h)));
            Assert.Equal(gs.DeviceAccount(gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN).Args["dev"]).Id, h.Id());
        }
    }

    [Fact]
    public void FollowPushFromTeamServer_QueuesTheNewFollowerTip()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => TeamLoggedIn(h)));
            GameServers.Account fan = gs.DeviceAccount("a fan's phone");
            gs.Follow(fan.Id, h.Id());

            // MSG_TEAM_PUSH_MSG FollowUser → BeAddFollowTips, which takes the follower from its queue to show.
            Func<object> shown = () =>
            {
                object tips = Get(h, "BeAddFollowTips", "instance");
                return tips == null ? null : Get(h, "BeAddFollowTips", "curuser", tips);
            };
            Assert.True(h.StepFor(() => shown() != null));
            Assert.Equal(fan.Name, Get(h, "usercmd.RetPushMsgCmd+FollowUser", "Account", shown()));
            Assert.Equal(fan.Id, Get(h, "usercmd.RetPushMsgCmd+FollowUser", "UID", shown()));
        }
    }

    [Fact]
    public void LoginElsewhere_ForcesLogoutWithoutTeamReconnect()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => TeamLoggedIn(h)));
            GameServers.Account self = gs.DeviceAccount(gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN).Args["dev"]);
            self.Password = Harness.Md5("pw");

            // The same account logs in on another phone.
            usercmd.ReqHttpArgData req = new usercmd.ReqHttpArgData { Cmd = (uint)usercmd.NetCmd.MSG_REQLOGIN };
            foreach (string[] kv in new[] { new[] { "a", self.Name }, new[] { "p", Harness.Md5("pw") }, new[] { "dev", "another phone" } })
            {
                req.Args.Add(new usercmd.ReqHttpArgData.KeyVal { Key = kv[0], Val = kv[1] });
            }
            System.IO.MemoryStream body = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(body, req);
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                Assert.Equal(0, client.PostAsync("http://127.0.0.1:" + gs.HttpPort + "/account/msg", new System.Net.Http.ByteArrayContent(body.ToArray())).Result.Content.ReadAsByteArrayAsync().Result[0]);
            }

            // MSG_TEAM_ERR OTHER_PLACE_LOGIN → ErrCodeTips → OnLoginOther: session and team connection dropped, no reconnect.
            Assert.True(h.StepFor(() => !(bool)Get(h, "UnityNetwork.HttpClient", "HaveCookie") && !TeamLoggedIn(h)));
            Assert.True((DateTime)Get(h, "NetworkUpdater", "reconnectTeamTime") > DateTime.Now.AddDays(1));
            h.StepFor(() => false, 3);
            Assert.Single(gs.Team.Logins);
            Assert.Equal("GameName", h.CurrentPanel());
        }
    }

    [Fact]
    public void TeamServerDrop_ClientReconnectsAndLogsInAgain()
    {
        using (Harness h = Harness.Lobby(login: false))
        using (GameServers gs = h.GameServers)
        {
            Login(h);
            Assert.True(h.StepFor(() => TeamLoggedIn(h)));
            gs.Team.Drop(h.Id());

            // listenClose → OnLostTeamConnect → a new team address and a team login with the new key.
            Assert.True(h.StepFor(() => gs.Team.Logins.Count == 2 && TeamLoggedIn(h)));
            Assert.Equal(2, gs.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_RET_TEAM_ADDR));
        }
    }

    private static byte[] Frame(int cmd, object msg)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        stream.Write(new byte[8], 0, 8);
        ProtoBuf.Serializer.NonGeneric.Serialize(stream, msg);
        byte[] frame = stream.ToArray();
        BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length - 4);
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), cmd);
        return frame;
    }

    [Fact]
    public void TcpFrameSplitAcrossReads_IsDispatchedOnce()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        NetManager net = new NetManager();
        try
        {
            List<float> got = new List<float>();
            net.getTcpMessageData.RegHandle<usercmd.RetTeamLogin>(usercmd.NetCmd.MSG_TEAM_LOGIN, m => got.Add(m.RemTime));
            net.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (Socket server = listener.AcceptSocket())
            {
                byte[] first = Frame(usercmd.NetCmd.MSG_TEAM_LOGIN, new usercmd.RetTeamLogin { RemTime = 2.5f });
                byte[] second = Frame(usercmd.NetCmd.MSG_TEAM_LOGIN, new usercmd.RetTeamLogin { RemTime = 3.5f });
                server.Send(first, 0, 6, SocketFlags.None);
                Thread.Sleep(200);
                net.Update();
                Assert.Empty(got);

                server.Send(first.Skip(6).Concat(second).ToArray());
                for (int i = 0; i < 100 && got.Count < 2; i++)
                {
                    Thread.Sleep(20);
                    net.Update();
                }
                Assert.Equal(new[] { 2.5f, 3.5f }, got);
            }
        }
        finally
        {
            net.Disconnect(true);
            listener.Stop();
        }
    }
}
