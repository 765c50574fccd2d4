/*
 * Tests that start the loaded game to its lobby and then drive UICenter's panel switching, pop-ups
 * and static text checks through reflection. Each test first calls Lobby, which fails the test if
 * the lobby never appears. Panel reads an enum field as its member name, and Names lists a
 * GameObject's component types in order.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The start from Driver to the lobby and UICenter's switching, on the game the launcher loaded from bytes.
public class StartTests
{
    // Starts the program and steps until UICenter shows the GameName lobby; returns UICenter.instance of the loaded game.
    private static object Lobby(Harness h)
    {
        // The test stops here if stepping never reaches the lobby, so later asserts can rely on
        // UICenter being set up.
        Assert.True(h.StartToLobby(20));
        return h.Center;
    }

    private static string Panel(object center, string field = "CurUIPanel")
    {
        // Calling ToString on an enum field gives its member name, such as "SettingPanel", which
        // the tests compare as text.
        return Harness.Get(center, field).ToString();
    }

    private static string Names(GameObject go)
    {
        // Components are joined in the order the GameObject returns them, so an exact match such
        // as "Transform,UIRoot,UICenter" also checks their order.
        return string.Join(",", go.GetComponents<Component>().Select(c => c.GetType().Name));
    }

    [Fact]
    public void Start_ParsesTheTablesRunsInitScriptAndOpensTheLobby()
    {
        using (Harness h = new Harness())
        {
            object center = Lobby(h);

            object server = h.GameType("Config.ConfigObj.ServerConfig").GetMethod("Get", new[] { typeof(string) }).Invoke(null, new object[] { "LocalServer" });
            Assert.StartsWith("http://127.0.0.1:", (string)Harness.Get(server, "account"));
            // Entry 271 is checked against the same text that CheckPassword's failures show
            // further down.
            Assert.Equal("Wrong password.", h.GameType("LanguageManager").GetMethod("GetLanguage").Invoke(null, new object[] { 271, new object[0] }));
            foreach (string added in new[] { "MicPhoneCenterPlugins", "CameraFollow", "NetworkUpdater", "GameLogTool", "SoundManager", "MicPhoneCenter", "DXLoad", "ShareTool" })
            {
                // Splitting on commas makes each check an exact type-name match rather than a
                // substring match.
                Assert.Contains(added, Names(h.DriverObject).Split(','));
            }
            Assert.Equal("Transform,UIRoot,UICenter", Names(GameObject.Find("UI Root")));
            // StartsWith lets BallRoot carry further components after PlayerManager.
            Assert.StartsWith("Transform,PlayerManager", Names(GameObject.Find("BallRoot")));
            IDictionary panels = (IDictionary)Harness.Get(center, "PanelDic");
            // Assert.Single shows that starting up creates only the lobby panel.
            Assert.Equal("GameNameUIPanel", Assert.Single(panels.Values.Cast<Component>()).GetType().Name);
        }
    }

    [Fact]
    public void OpenPopPanel_OpensAPopUpAndNoneClosesIt()
    {
        using (Harness h = new Harness())
        {
            object center = Lobby(h);
            object type = h.GameEnum("UIPopPanelType", "SettingPanel");

            Harness.Call(center, "OpenPopPanel", type);
            // PopPanelDic is keyed by the enum value, so this lookup finds the instance that
            // OpenPopPanel just created.
            Component pop = (Component)((IDictionary)Harness.Get(center, "PopPanelDic"))[type];
            Assert.Equal("SettingPanel", Panel(center, "CurUIPopPanel"));
            Assert.True(pop.gameObject.activeSelf);

            // Opening None closes the current pop-up by hiding it; the same instance is checked
            // below.
            Harness.Call(center, "OpenPopPanel", h.GameEnum("UIPopPanelType", "None"));
            Assert.Equal("None", Panel(center, "CurUIPopPanel"));
            Assert.False(pop.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ChangePanel_KeepsOneCurrentPanel()
    {
        using (Harness h = new Harness())
        {
            object center = Lobby(h);
            object guide = h.GameEnum("UIPanelType", "NewGuidePanel");

            IDictionary panels = (IDictionary)Harness.Get(center, "PanelDic");
            Harness.Call(center, "ChangePanel", guide);
            Component first = (Component)panels[guide];
            // Switching away and back again shows what becomes of the panel that was left.
            Harness.Call(center, "ChangePanel", h.GameEnum("UIPanelType", "ReadyGame"));
            Harness.Call(center, "ChangePanel", guide);
            Assert.Equal("NewGuidePanel", Panel(center));
            // The lobby stays, hidden; a closed screen is gone and opens afresh.
            Assert.Equal(2, panels.Count);
            // A different instance means the guide panel was destroyed when closed and rebuilt on
            // return.
            Assert.NotSame(first, panels[guide]);
            Assert.Equal(new[] { "NewGuidePanel" }, panels.Values.Cast<Component>().Where(p => p.gameObject.activeSelf).Select(p => p.GetType().Name));
        }
    }

    [Fact]
    public void TextChecks_AcceptGoodInputAndRejectBadWithItsMessage_WhichHidesWhenItsTweenEnds()
    {
        using (Harness h = new Harness())
        {
            Lobby(h);
            Type ui = h.GameType("UICenter");
            // The static Items list holds the pop messages; its last entry is the newest one.
            IList shown = (IList)Harness.Get(null, "Items", h.GameType("PopMessageUIItem"));
            Func<string> message = () => ((UILabel)Harness.Get(shown[shown.Count - 1], "Text")).text;
            Func<string, bool, string> name = (text, canEmpty) =>
            {
                // CheckName's first argument is written back into args, so args[0] holds the
                // cleaned name, as " Bubble 1\n" becoming "Bubble 1" shows.
                object[] args = { text, canEmpty, true };
                return (bool)ui.GetMethod("CheckName").Invoke(null, args) ? "ok:" + args[0] : message();
            };
            Func<string, string, string> password = (account, text) =>
                (bool)ui.GetMethod("CheckPassword").Invoke(null, new object[] { account, text }) ? "ok" : message();

            Assert.Equal("ok:Bubble 1", name(" Bubble 1\n", false));
            Assert.Equal("ok:", name("", true));
            // A rejected name returns the newest message's label text, so these expected strings
            // are exactly what the label shows.
            Assert.Equal("1878", name("", false));
            Assert.Equal("294", name("一二三四五六七八", false));
            Assert.Equal("246", name("BigFuck", false));
            Assert.Equal("1874", name("a#b", false));
            Assert.Equal("ok", password("player", "abc123"));
            Assert.Equal("Wrong password.", password("player", "abc12"));
            Assert.Equal("Wrong password.", password("player1", "player1"));
            Assert.Equal("Wrong password.", password("player", "abc 123"));
            // Two ASCII letters count 1 each and two CJK characters count 2 each: 1+1+2+2 = 6.
            Assert.Equal(6, ui.GetMethod("GetStringCharLength").Invoke(null, new object[] { "ab一二" }));

            // The message stays on screen while its tween plays (PopItem's view), then hides.
            GameObject pop = ((Component)shown[shown.Count - 1]).gameObject;
            // The predicate never holds, so this always runs all 120 steps and then checks the
            // message is still visible.
            h.StepUntil(() => false, 120);
            Assert.True(pop.activeInHierarchy);
            // After that, up to 120 more steps are allowed for the tween to end and hide the
            // message.
            Assert.True(h.StepUntil(() => !pop.activeSelf, 120));
        }
    }
}
