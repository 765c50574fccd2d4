using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shipped views (001_Config/views): each screen of UICenter's two tables opens with its parts.
public class ViewsTests
{
    // Not opened here yet: KeyNameSkinPop (nothing opens it), CreateRoomPopUI (its room list comes first, see
    // TeamTests), pops opened by callers that hand them data first (ShellPopUIPanel, SigninPopUIPanel,
    // RedBagMainPopUIPanel, VIPUnlockPopPanel, ChestsUnlockPopPanel, GetBBTPopPanel), and the screens whose views are
    // still to be completed (ServerListPopPanel), ZhanDuiReadyPanel (its Show hands it the battle's start first: see
    // CorpsTests); ShareCoinPopTip draws its
    // QR logo art (QR_n, not shipped) into the code's QR picture.
    private static readonly string[] NotYet =
    {
        "KeyNameSkinPop", "CreateRoomPopUI", "ShellPopUIPanel", "SigninPopUIPanel", "RedBagMainPopUIPanel", "VIPUnlockPopPanel",
        "ChestsUnlockPopPanel", "GetBBTPopPanel", "ZhanDuiReadyPanel", "ServerListPopPanel", "ShareCoinPopTip",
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
                if (System.Array.IndexOf(NotYet, opening) >= 0)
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
}
