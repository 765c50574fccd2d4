using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shipped views (001_Config/views): each screen of UICenter's two tables opens with its parts.
public class ViewsTests
{
    // Not opened here yet: KeyNameSkinPop (nothing opens it), CreateRoomPopUI (its room list comes first, see
    // TeamTests), and the screens whose views are still to be completed (ZhanDuiMainPanel, ZhanDuiReadyPanel).
    private static readonly string[] NotYet =
    {
        "KeyNameSkinPop", "CreateRoomPopUI",
        "ZhanDuiMainPanel", "ZhanDuiReadyPanel",
    };

    // Opened as their callers open them, with what those hand them first (PopsOpenAsTheirCallersOpenThem).
    private static readonly string[] ByCallers =
    {
        "ShellPopUIPanel", "SigninPopUIPanel", "RedBagMainPopUIPanel", "VIPUnlockPopPanel", "GetBBTPopPanel",
    };

    [Fact]
    public void EveryScreenOfUICenterOpensWithNoException()
    {
        Harness h = Harness.Lobby();
        try
        {
            List<string> errors = new List<string>();
            string opening = "GameName";
            Application.RegisterLogCallback((text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    lock (errors) { errors.Add(opening + ": " + text + "\n" + stack); }
                }
            });
            object center = h.Center;
            object lobby = h.GameEnum("UIPanelType", "GameName");
            foreach (DictionaryEntry e in (IDictionary)Harness.Get(null, "PanelTypes", h.GameType("UICenter")))
            {
                opening = e.Key.ToString();
                Open(center, "ChangePanel", e.Key, errors, opening);
                h.StepUntil(() => false, 30);
                Open(center, "ChangePanel", lobby, errors, opening);
                h.StepUntil(() => false, 5);
            }
            object none = h.GameEnum("UIPopPanelType", "None");
            foreach (DictionaryEntry e in (IDictionary)Harness.Get(null, "PopPanelTypes", h.GameType("UICenter")))
            {
                opening = e.Key.ToString();
                if (System.Array.IndexOf(NotYet, opening) >= 0 || System.Array.IndexOf(ByCallers, opening) >= 0)
                {
                    continue;
                }
                Open(center, "OpenPopPanel", e.Key, errors, opening);
                h.StepUntil(() => false, 30);
                Open(center, "OpenPopPanel", none, errors, opening);
                h.StepUntil(() => false, 5);
            }
            Application.RegisterLogCallback(null);
            Assert.True(errors.Count == 0, errors.Count + " exceptions:\n" + string.Join("\n", errors));
        }
        finally
        {
            h.GameServers.Dispose();
            h.Dispose();
        }
    }

    // A screen opened as its callers open it: an exception thrown to the caller counts as one logged.
    private static void Open(object center, string method, object screen, List<string> errors, string opening)
    {
        try
        {
            Harness.Call(center, method, screen);
        }
        catch (System.Reflection.TargetInvocationException e)
        {
            errors.Add(opening + ": " + e.InnerException);
        }
    }

    // The pops whose callers hand them data first, opened in turn as those callers open them (what they ask of the
    // server asked the same way), then the lollipop offer and the city list opened from the lobby as a user meets them.
    [Fact]
    public void PopsOpenAsTheirCallersOpenThem()
    {
        Harness h = Harness.Lobby();
        try
        {
            List<string> errors = new List<string>();
            string opening = "GameName";
            Application.RegisterLogCallback((text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    lock (errors) { errors.Add(opening + ": " + text + "\n" + stack); }
                }
            });
            object center = h.Center;
            System.Action<string> pop = name => Harness.Call(center, "OpenPopPanel", h.GameEnum("UIPopPanelType", name));
            System.Func<string, bool> popped = name => Harness.Get(center, "CurUIPopPanel").ToString() == name;
            System.Action<string, object[]> show = (type, args) => h.GameType(type).GetMethod("Show").Invoke(null, args);
            void Run(string name, System.Action open, System.Func<bool> shown, System.Action close)
            {
                opening = name;
                try
                {
                    open();
                    Assert.True(h.StepFor(shown), name + " did not open");
                    h.StepUntil(() => false, 30);
                    close();
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    errors.Add(name + ": " + e.InnerException);
                }
                h.StepUntil(() => false, 5);
            }

            // ShopShellItem.ViewClick: the kind of the shop table's first shell, at level 1 (the player owns none).
            System.Type shell = h.GameType("ShellPopUIPanel");
            IDictionary shells = (IDictionary)h.GameType("Config.ConfigObj.ShopConfig").GetMethod("getDicByType").Invoke(null, new object[] { 6 });
            shell.GetField("curHID").SetValue(null, shells.Keys.Cast<int>().First() / 10);
            shell.GetField("curLevel").SetValue(null, 1);
            Run("ShellPopUIPanel", () => pop("ShellPopUIPanel"), () => popped("ShellPopUIPanel"), () => pop("None"));
            // RightButtonPanel's buttons: the sign-in month asked for, then the calendar; the red bag list handed to Show;
            // the lollipop pop, whose first tab (ShareCoinPopTip) opens with the lollipop state asked for.
            Run("SigninPopUIPanel", () => show("SigninPopUIPanel", null), () => popped("SigninPopUIPanel"), () => pop("None"));
            object bags = h.Ask("RedRetRedEnvelopeList")[0];
            Run("RedBagMainPopUIPanel", () => show("RedBagMainPopUIPanel", new[] { bags }), () => popped("RedBagMainPopUIPanel"), () => pop("None"));
            Run("GetBBTPopPanel", () => pop("GetBBTPopPanel"), () => h.Static("ShareCoinPopTip", "curEMoneyState") != null, () => pop("None"));
            // NetworkUpdater.PayGetResult for a paid card: the card's type (the month card), then Show asks for the card info.
            h.GameType("VIPUnlockPopPanel").GetField("VIPType").SetValue(null, 2);
            Run("VIPUnlockPopPanel", () => show("VIPUnlockPopPanel", null), () => h.Static("VIPUnlockPopPanel", "Instant") != null,
                () => h.GameType("VIPUnlockPopPanel").GetMethod("Hide").Invoke(null, null));
            // BaseGameNameUIPanel.CheckChestsState after a match: the offer asked for (type 1), its reply handed to
            // UINetData.RetBuyEMoneyInfo, which shows it.
            object[] offer = h.Ask("BuyEMoneyInfo", 1);
            Run("BuyBBtPopUIPanel", () => Harness.Call(h.Static("UINetData", "Instance"), "RetBuyEMoneyInfo", offer),
                () => h.Static("BuyBBtPopUIPanel", "instance") != null, () => Harness.Call(h.Static("BuyBBtPopUIPanel", "instance"), "Close"));
            // The rankings' city button, for a player whom the server gives no location.
            Harness.Call(center, "ChangePanel", h.GameEnum("UIPanelType", "Rank"));
            Run("ChangeCityPopPanel", () => show("ChangeCityPopPanel", null), () => h.Static("ChangeCityPopPanel", "instance") != null,
                () => Harness.Call(h.Static("ChangeCityPopPanel", "instance"), "Close"));
            Application.RegisterLogCallback(null);
            Assert.True(errors.Count == 0, errors.Count + " exceptions:\n" + string.Join("\n", errors));
        }
        finally
        {
            h.GameServers.Dispose();
            h.Dispose();
        }
    }
}
