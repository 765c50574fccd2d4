using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

// Account security (J4) and settings (J37) on the running program against the server stand-in, driven through the
// NetworkUpdater requests and callbacks the panels use (their buttons are not wired: the prefabs do not ship).
public class AccountTests
{
    private const string Tel = "13800138000";

    private static Harness Lobby(bool login = true)
    {
        Harness h = new Harness();
        h.StartGameServers();
        h.StartServer();
        h.Start();
        if (!h.StepFor(() => h.Game != null && Static(h, "UICenter", "instance") != null && Harness.Get(Static(h, "UICenter", "instance"), "CurUIPanel").ToString() == "GameName", 60))
        {
            h.GameServers.Dispose();
            h.Dispose();
            Assert.Fail("the program did not reach the lobby");
        }
        if (login)
        {
            LogIn(h);
        }
        return h;
    }

    // What the lobby does once a server answers its probe: choose the first server and log in by device.
    private static void LogIn(Harness h)
    {
        IDictionary servers = (IDictionary)h.GameType("Config.ConfigObj.ServerConfig").GetMethod("Get", Type.EmptyTypes).Invoke(null, null);
        string key = servers.Keys.Cast<string>().First();
        h.GameType("LocalDataManager").GetProperty("Server").SetValue(null, key);
        h.GameType("NetworkUpdater").GetMethod("RefreshSeverUrl").Invoke(null, new object[] { key });
        Login(h, "", "", "OnRecordIDAndAccount");
    }

    private static object Static(Harness h, string type, string member)
    {
        return Harness.Get(null, member, h.GameType(type));
    }

    private static string Local(Harness h, string member)
    {
        return (string)Static(h, "LocalDataManager", member);
    }

    private static ulong Id(Harness h)
    {
        return (ulong)Static(h, "LocalDataManager", "ID");
    }

    private static string Md5(Harness h, string text)
    {
        return (string)h.GameType("SecretInfo").GetMethod("ToMd5").Invoke(null, new object[] { text });
    }

    // NetworkUpdater.instance.<method>(callback, args...): steps until the callback ran and gives its arguments.
    private static object[] Ask(Harness h, string method, params object[] args)
    {
        MethodInfo m = h.GameType("NetworkUpdater").GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length + 1);
        Type type = m.GetParameters()[0].ParameterType;
        ParameterExpression[] ps = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        object[] got = null;
        Action<object[]> record = a => got = a;
        Delegate callback = Expression.Lambda(type, Expression.Invoke(Expression.Constant(record),
            Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))))), ps).Compile();
        // An error reply goes to ErrCodeTips first, whose message box may stop on the missing prefab parts.
        object net = Static(h, "NetManager", "instance");
        FieldInfo errors = net.GetType().GetField("OnHttpMsgErrCallBack");
        Action<object> game = (Action<object>)errors.GetValue(net);
        object routed = null;
        errors.SetValue(net, (Action<object>)(err => { routed = err; game(err); }));
        m.Invoke(Static(h, "NetworkUpdater", "instance"), new object[] { callback }.Concat(args).ToArray());
        Assert.True(h.StepFor(() => got != null || routed != null), method + " got no answer");
        errors.SetValue(net, game);
        return got ?? new[] { routed };
    }

    // The reply code of an acknowledgement (0 done).
    private static uint Code(Harness h, string method, params object[] args)
    {
        return (uint)Harness.Get(Ask(h, method, args).Last(), "RetCode");
    }

    // HttpReqLogo (which ignores a call within 1.7 s of the last) with the reply handed to a panel's handler.
    private static void Login(Harness h, string account, string password, string handler, object panel = null)
    {
        h.StepUntil(() => false, 110);
        object[] got = Ask(h, "HttpReqLogo", account, password, 0, true);
        Assert.Null(got[1]);
        Harness.Call(panel ?? Static(h, "PlayerHandle", "Instance"), handler, got);
    }

    private static object OpenPop(Harness h, string type)
    {
        object center = Static(h, "UICenter", "instance");
        object pop = h.GameEnum("UIPopPanelType", type);
        Harness.Call(center, "OpenPopPanel", pop);
        return ((IDictionary)Harness.Get(center, "PopPanelDic"))[pop];
    }

    private static string Wrong(string code)
    {
        return code == "123456" ? "654321" : "123456";
    }

    private static IEnumerable<string> Pops(Harness h)
    {
        IEnumerable<object> items = ((IEnumerable)Static(h, "PopMessageUIItem", "Items")).Cast<object>().Concat(((IEnumerable)Static(h, "PopMessageUIItem", "OldItems")).Cast<object>());
        return items.Select(p => ((UILabel)Harness.Get(p, "Text")).text);
    }

    [Fact]
    public void ChangePassword_ThenLoginWithTheNewOne_WrongOldPasswordRefused()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        {
            Assert.True(h.StepFor(() => Id(h) != 0));
            string account = Local(h, "PlayerAccount");
            object panel = OpenPop(h, "RegisterPassword2PopPanel");

            Assert.Equal((uint)usercmd.NetCmd.MSG_ERROR_ERROR_BAD_PASSWD, Code(h, "AccoptChangePasswd", Md5(h, "not it"), Md5(h, "secret1")));
            Assert.Contains("Wrong password.", Pops(h));

            // The panel's submit: the old password as kept, the new one as MD5; done, it logs in with the new one.
            Assert.Equal(0u, Code(h, "AccoptChangePasswd", Local(h, "PlayerPassword"), Md5(h, "secret1")));
            Login(h, account, "secret1", "OnLoginFinish", panel);

            GameServers.Command login = gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN);
            Assert.Equal(new[] { account, Md5(h, "secret1") }, new[] { login.Args["a"], login.Args["p"] });
            Assert.Equal(Md5(h, "secret1"), Local(h, "PlayerPassword"));
            Assert.StartsWith(Id(h) + "," + account + "," + Md5(h, "secret1"), ((string[])h.GameType("LocalDataManager").GetMethod("GetAccountList").Invoke(null, null))[0]);
        }
    }

    [Fact]
    public void BindPhone_WrongCodeRefused_ThenAccountNameAndForgottenPasswordByPhoneCode()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        {
            Assert.True(h.StepFor(() => Id(h) != 0));
            ulong id = Id(h);
            string dev = (string)Harness.Call(Static(h, "NetworkUpdater", "instance"), "GetDeviceInfo");

            // RegisterPhone1/2: check the number, have a code sent, submit it with a new password.
            Assert.Equal(0u, Code(h, "AccoptCheckBindTel", Tel));
            Assert.Equal(0u, Code(h, "AccoptAskBindCode", Tel));
            string code = gs.CodeSent(id);
            Assert.Equal((uint)usercmd.NetCmd.MSG_ERROR_ERROR_WRONG_CODE, Code(h, "AccoptBindTel", Wrong(code), dev, Tel, Md5(h, "made1")));
            Assert.Contains("Wrong verification code.", Pops(h));
            Assert.Null(gs.BoundPhone(id));
            Assert.Equal(0u, Code(h, "AccoptBindTel", code, dev, Tel, Md5(h, "made1")));
            Login(h, Local(h, "PlayerAccount"), "made1", "OnRecordIDAndAccountLogo");
            Assert.Equal(Tel, gs.BoundPhone(id));
            Assert.Equal(Tel, Harness.Get(Ask(h, "ChangetelAskTel")[0], "Tel"));

            // Account name (GameSettingAccountPanel → RegisterAccount1 → RegisterAccount2): a bound phone confirms first.
            Assert.Equal(1, Harness.Get(Ask(h, "AccoptAskChangeAccount", dev)[0], "ErrorCode"));
            Assert.Equal(0u, Code(h, "AccoptAskTelCode"));
            Assert.Equal(0u, Code(h, "AccoptSubmitTelCode", dev, gs.CodeSent(id)));
            Assert.True((bool)Harness.Get(Ask(h, "AccoptCheckAccount", Local(h, "PlayerAccount"))[0], "Exist"));
            Assert.False((bool)Harness.Get(Ask(h, "AccoptCheckAccount", "roundball")[0], "Exist"));
            Assert.Equal(0u, Code(h, "AccoptChangeAccount", "roundball", dev));
            Login(h, "roundball", Local(h, "PlayerPassword"), "OnRecordIDAndAccountLogo");
            Assert.Equal("roundball", Local(h, "PlayerAccount"));
            Assert.Equal(2, Harness.Get(Ask(h, "AccoptAskChangeAccount", dev)[0], "ErrorCode")); // changed too lately

            // ForgetPassword1/2: a code to the bound phone, checked, then the new password; log in with it.
            Assert.Equal(0u, Code(h, "AskChangePwdCode"));
            Assert.Equal((uint)usercmd.NetCmd.MSG_ERROR_ERROR_WRONG_CODE, Code(h, "CheckChangePwdCode", dev, Wrong(gs.CodeSent(id))));
            Assert.Equal(0u, Code(h, "CheckChangePwdCode", dev, gs.CodeSent(id)));
            Assert.Equal(0u, Code(h, "SubmitNewPwd", gs.CodeSent(id), Md5(h, "found1")));
            Login(h, "roundball", "found1", "OnLoginFinish", OpenPop(h, "ForgetPassword2PopPanel"));
            Assert.Equal(Md5(h, "found1"), Local(h, "PlayerPassword"));
            Assert.Equal(id, Id(h));
        }
    }

    [Fact]
    public void UnsafeAccountName_OpensQuickModifyUserName_WhichSetsANewName()
    {
        using (Harness h = Lobby())
        using (GameServers gs = h.GameServers)
        {
            Assert.True(h.StepFor(() => Id(h) != 0));
            Type quick = h.GameType("QuickModifyUserNamePopPanel");
            Action check = () =>
            {
                try
                {
                    h.GameType("BaseGameNameUIPanel").GetMethod("CheckUnSafeAndModify", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Static(h, "BaseGameNameUIPanel", "instance"), null);
                }
                catch (TargetInvocationException e) when (e.InnerException is NullReferenceException)
                {
                    // Open fills the prefab's parts, which do not ship.
                }
            };
            check();
            Assert.Null(Harness.Get(null, "Instant", quick));

            gs.DeviceAccount(gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN).Args["dev"]).Name = "shitball";
            Login(h, "", "", "OnRecordIDAndAccount");
            Assert.Equal("shitball", Local(h, "PlayerAccount"));
            check();
            Assert.NotNull(Harness.Get(null, "Instant", quick));

            Assert.Equal(0u, Code(h, "QuickSetAccount", "bigball"));
            Login(h, "bigball", Local(h, "PlayerPassword"), "OnRecordIDAndAccountLogo");
            Assert.Equal("bigball", Local(h, "PlayerAccount"));
        }
    }

    [Fact]
    public void SystemSettings_KeptByLocalDataManagerAcrossARestart()
    {
        using (Harness h = Lobby(false))
        using (GameServers gs = h.GameServers)
        {
            // What GameSettingPopPanel.TitleClick2 does on its content object.
            Type type = h.GameType("GameSettingSystemPanel");
            Component panel = Engine.CreatePlaceholder("Content_2").AddComponent(type);
            Harness.Call(panel, "MusicToggle");
            Harness.Call(panel, "Low");
            UIPopupList mic = (UIPopupList)Harness.Get(panel, "MicPopup");
            mic.value = mic.items[2];
            h.GameType("LocalDataManager").GetProperty("NotLoginCoopRoom").SetValue(null, 2); // its "no cross-room invites" toggle

            h.Start();
            Assert.True(h.StepFor(() => h.Game != null && Static(h, "UICenter", "instance") != null, 60));
            Assert.False((bool)Static(h, "LocalDataManager", "IsMusicON"));
            Assert.Equal(0, Static(h, "LocalDataManager", "BallQuality"));
            Assert.Equal(2, h.GameType("LocalDataManager").GetMethod("GetTalk").Invoke(null, null));
            // The reopened panel shows the kept mic mode.
            panel = Engine.CreatePlaceholder("Content_2").AddComponent(h.GameType("GameSettingSystemPanel"));
            mic = (UIPopupList)Harness.Get(panel, "MicPopup");
            Assert.Equal(mic.items[2], mic.value);

            // The coop setting goes with the request for a room (GameConfig InGameSettingOpen is 1).
            LogIn(h);
            h.GameType("NetworkUpdater").GetMethod("Login").Invoke(Static(h, "NetworkUpdater", "instance"), new object[] { "ball" });
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM)));
            Assert.Equal("2", gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM).Args["ucoo"]);
        }
    }
}
