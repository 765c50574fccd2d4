using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

// Account security and settings on the running program against the server stand-in, driven through the
// NetworkUpdater requests and callbacks the panels use (their buttons are not wired: the prefabs do not ship).
public class AccountTests
{
    private const string Tel = "13800138000";

    private static string Local(Harness h, string member)
    {
        return (string)h.Static("LocalDataManager", member);
    }

    private static object OpenPop(Harness h, string type)
    {
        object center = h.Static("UICenter", "instance");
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
        IEnumerable<object> items = ((IEnumerable)h.Static("PopMessageUIItem", "Items")).Cast<object>().Concat(((IEnumerable)h.Static("PopMessageUIItem", "OldItems")).Cast<object>());
        return items.Select(p => ((UILabel)Harness.Get(p, "Text")).text);
    }

    [Fact]
    public void ChangePassword_ThenLoginWithTheNewOne_WrongOldPasswordRefused()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            string account = Local(h, "PlayerAccount");
            object panel = OpenPop(h, "RegisterPassword2PopPanel");

            Assert.Equal((uint)usercmd.NetCmd.MSG_ERROR_ERROR_BAD_PASSWD, h.Code("AccoptChangePasswd", Harness.Md5("not it"), Harness.Md5("secret1")));
            Assert.Contains("Wrong password.", Pops(h));

            // The panel's submit: the old password as kept, the new one as MD5; done, it logs in with the new one.
            Assert.Equal(0u, h.Code("AccoptChangePasswd", Local(h, "PlayerPassword"), Harness.Md5("secret1")));
            h.Login(account, "secret1", "OnLoginFinish", panel);

            GameServers.Command login = gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN);
            Assert.Equal(new[] { account, Harness.Md5("secret1") }, new[] { login.Args["a"], login.Args["p"] });
            Assert.Equal(Harness.Md5("secret1"), Local(h, "PlayerPassword"));
            Assert.StartsWith(h.Id() + "," + account + "," + Harness.Md5("secret1"), ((string[])h.GameType("LocalDataManager").GetMethod("GetAccountList").Invoke(null, null))[0]);
        }
    }

    [Fact]
    public void BindPhone_WrongCodeRefused_ThenAccountNameAndForgottenPasswordByPhoneCode()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong id = h.Id();
            string dev = (string)Harness.Call(h.Static("NetworkUpdater", "instance"), "GetDeviceInfo");

            // RegisterPhone1/2: check the number, have a code sent, submit it with a new password.
            Assert.Equal(0u, h.Code("AccoptCheckBindTel", Tel));
            Assert.Equal(0u, h.Code("AccoptAskBindCode", Tel));
            string code = gs.CodeSent(id);
            Assert.Equal((uint)usercmd.NetCmd.MSG_ERROR_ERROR_WRONG_CODE, h.Code("AccoptBindTel", Wrong(code), dev, Tel, Harness.Md5("made1")));
            Assert.Contains("Wrong verification code.", Pops(h));
            Assert.Null(gs.BoundPhone(id));
            Assert.Equal(0u, h.Code("AccoptBindTel", code, dev, Tel, Harness.Md5("made1")));
            h.Login(Local(h, "PlayerAccount"), "made1", "OnRecordIDAndAccountLogo");
            Assert.Equal(Tel, gs.BoundPhone(id));
            Assert.Equal(Tel, Harness.Get(h.Ask("ChangetelAskTel")[0], "Tel"));

            // Account name (GameSettingAccountPanel → RegisterAccount1 → RegisterAccount2): a bound phone confirms first.
            Assert.Equal(1, Harness.Get(h.Ask("AccoptAskChangeAccount", dev)[0], "ErrorCode"));
            Assert.Equal(0u, h.Code("AccoptAskTelCode"));
            Assert.Equal(0u, h.Code("AccoptSubmitTelCode", dev, gs.CodeSent(id)));
            Assert.True((bool)Harness.Get(h.Ask("AccoptCheckAccount", Local(h, "PlayerAccount"))[0], "Exist"));
            Assert.False((bool)Harness.Get(h.Ask("AccoptCheckAccount", "roundball")[0], "Exist"));
            Assert.Equal(0u, h.Code("AccoptChangeAccount", "roundball", dev));
            h.Login("roundball", Local(h, "PlayerPassword"), "OnRecordIDAndAccountLogo");
            Assert.Equal("roundball", Local(h, "PlayerAccount"));
            Assert.Equal(2, Harness.Get(h.Ask("AccoptAskChangeAccount", dev)[0], "ErrorCode")); // changed too lately

            // ForgetPassword1/2: a code to the bound phone, checked, then the new password; log in with it.
            Assert.Equal(0u, h.Code("AskChangePwdCode"));
            Assert.Equal((uint)usercmd.NetCmd.MSG_ERROR_ERROR_WRONG_CODE, h.Code("CheckChangePwdCode", dev, Wrong(gs.CodeSent(id))));
            Assert.Equal(0u, h.Code("CheckChangePwdCode", dev, gs.CodeSent(id)));
            Assert.Equal(0u, h.Code("SubmitNewPwd", gs.CodeSent(id), Harness.Md5("found1")));
            h.Login("roundball", "found1", "OnLoginFinish", OpenPop(h, "ForgetPassword2PopPanel"));
            Assert.Equal(Harness.Md5("found1"), Local(h, "PlayerPassword"));
            Assert.Equal(id, h.Id());
        }
    }

    [Fact]
    public void UnsafeAccountName_OpensQuickModifyUserName_WhichSetsANewName()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            Type quick = h.GameType("QuickModifyUserNamePopPanel");
            Action check = () =>
            {
                try
                {
                    h.GameType("BaseGameNameUIPanel").GetMethod("CheckUnSafeAndModify", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(h.Static("BaseGameNameUIPanel", "instance"), null);
                }
                catch (TargetInvocationException e) when (e.InnerException is NullReferenceException)
                {
                    // Open fills the prefab's parts, which do not ship.
                }
            };
            check();
            Assert.Null(Harness.Get(null, "Instant", quick));

            gs.DeviceAccount(gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_REQLOGIN).Args["dev"]).Name = "shitball";
            h.Login("", "", "OnRecordIDAndAccount");
            Assert.Equal("shitball", Local(h, "PlayerAccount"));
            check();
            Assert.NotNull(Harness.Get(null, "Instant", quick));

            Assert.Equal(0u, h.Code("QuickSetAccount", "bigball"));
            h.Login("bigball", Local(h, "PlayerPassword"), "OnRecordIDAndAccountLogo");
            Assert.Equal("bigball", Local(h, "PlayerAccount"));
        }
    }

    [Fact]
    public void AccountSettings_TappingTheChosenGenderAgainKeepsIt()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // GameSettingPopPanel.Show (the lobby's settings button) opens on the account tab.
            Harness.Call(h.Static("PlayerHandle", "Instance"), "SelfDetailInfo", h.Ask("HttpReqDetailInfoSelf"));
            h.GameType("GameSettingPopPanel").GetMethod("Show").Invoke(null, null);
            GameObject content = (GameObject)Harness.Get(h.Static("GameSettingPopPanel", "Instant"), "Content_1");
            Assert.True(h.StepUntil(() => content.GetComponent(h.GameType("GameSettingAccountPanel")) != null, 60));
            // Each option tapped twice (the second tap waits for the first save's refetched details): the server keeps it.
            foreach (string option in new[] { "Woman", "Woman", "Man", "Man" })
            {
                object before = Harness.Get(h.Static("UINetData", "Instance"), "SelfPlayerDetailInfo");
                content.transform.Find(option).gameObject.SendMessage("OnClick");
                Assert.True(Harness.Paced(() => Harness.Get(h.Static("UINetData", "Instance"), "SelfPlayerDetailInfo") != before));
                Assert.Equal(option == "Man" ? "0" : "1", gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_RETFILLINFO).Args["s"]);
                Assert.Equal("duigou", content.transform.Find(option + "/Doom").GetComponent<UISprite>().spriteName);
            }
        }
    }

    [Fact]
    public void SystemSettings_KeptByLocalDataManagerAcrossARestart()
    {
        using (Harness h = Harness.Lobby(false))
        using (GameServers gs = h.GameServers)
        {
            // GameSettingPopPanel as Show opens it (Init, then Open; Show waits for the player's details, which this
            // unlogged start lacks) and its system tab (TitleClick2), which adds the settings page to its content.
            Func<Component> systemPage = () =>
            {
                Type pop = h.GameType("GameSettingPopPanel");
                pop.GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                object settings = Harness.Get(null, "Instant", pop);
                Harness.Call(settings, "Open");
                Harness.Call(settings, "TitleClick2", new object[] { null });
                GameObject content = (GameObject)Harness.Get(settings, "Content_2");
                Assert.True(h.StepUntil(() => content.GetComponent(h.GameType("GameSettingSystemPanel")) != null, 60));
                return content.GetComponent(h.GameType("GameSettingSystemPanel"));
            };
            Component panel = systemPage();
            // Taps on Music and Low (each toggle's own click, then its SettingButton817): Music shows off, Low alone on.
            Func<string, UIToggle> toggle = name => (UIToggle)Harness.Get(panel, name);
            string[] shown = { "MusicTog", "HighTog", "MiddleTog", "LowTog" };
            toggle("MusicTog").gameObject.SendMessage("OnClick");
            toggle("LowTog").gameObject.SendMessage("OnClick");
            Assert.Equal(new[] { false, false, false, true }, shown.Select(t => toggle(t).value));
            UIPopupList mic = (UIPopupList)Harness.Get(panel, "MicPopup");
            mic.value = mic.items[2];
            h.GameType("LocalDataManager").GetProperty("NotLoginCoopRoom").SetValue(null, 2); // its "no cross-room invites" toggle

            h.Start();
            Assert.True(h.StepFor(() => h.Game != null && h.Static("UICenter", "instance") != null, 60));
            Assert.False((bool)h.Static("LocalDataManager", "IsMusicON"));
            Assert.Equal(0, h.Static("LocalDataManager", "BallQuality"));
            Assert.Equal(2, h.GameType("LocalDataManager").GetMethod("GetTalk").Invoke(null, null));
            // The reopened panel shows the kept mic mode, music and quality.
            panel = systemPage();
            mic = (UIPopupList)Harness.Get(panel, "MicPopup");
            Assert.Equal(mic.items[2], mic.value);
            Assert.True(h.StepFor(() => toggle("LowTog").value));
            Assert.Equal(new[] { false, false, false, true }, shown.Select(t => toggle(t).value));

            // The coop setting goes with the request for a room (GameConfig InGameSettingOpen is 1).
            h.LogInByDevice();
            h.GameType("NetworkUpdater").GetMethod("Login").Invoke(h.Static("NetworkUpdater", "instance"), new object[] { "ball" });
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM)));
            Assert.Equal("2", gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_INTO_F_ROOM).Args["ucoo"]);
        }
    }
}
