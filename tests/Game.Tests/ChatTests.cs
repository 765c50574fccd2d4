using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

// Chat on the running program against the server stand-in: the client is account B, account A writes from the
// server side (what A's ReqChatPrivate asks for).
public class ChatTests
{
    private static object ChatData(Harness h)
    {
        return Harness.Get(null, "Instance", h.GameType("chatspace.ChatData").BaseType); // Singleton<ChatData>
    }

    // The texts of B's chat contact with an account, as ChatData keeps them (null: no such contact).
    private static string[] Texts(Harness h, ulong other)
    {
        return Texts(h, "@" + other);
    }

    private static string[] Texts(Harness h, string contactId)
    {
        object contact = Harness.Call(ChatData(h), "GetContact", contactId);
        return contact == null ? null : Items(h, contactId).Select(c => (string)Harness.Get(c, "Text")).ToArray();
    }

    // The chat items of a contact (none while there is no such contact).
    private static IEnumerable<object> Items(Harness h, string contactId)
    {
        object contact = Harness.Call(ChatData(h), "GetContact", contactId);
        return contact == null ? new object[0] : ((IEnumerable)Harness.Get(contact, "ChatItems")).Cast<object>().ToList();
    }

    private static bool Synced(Harness h)
    {
        object team = h.Static("NetManager", "instanceTeam");
        return (bool)Harness.Get(team, "isConnectedLoginOK") && (bool)Harness.Get(ChatData(h), "isLoadOk");
    }

    [Fact]
    public void PrivateMessage_DeliveredKeptInLocalHistoryAndShownAfterRestart()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong b = h.Id();
            GameServers.Account a = gs.DeviceAccount("a's phone");
            Assert.True(h.StepFor(() => Synced(h)));

            // B is connected: the message reaches B's client at once and is filed under A.
            gs.ChatPrivate(a.Id, b, "hello B");
            Assert.True(h.StepFor(() => Texts(h, a.Id)?.Length == 1));
            Assert.Equal(new[] { "hello B" }, Texts(h, a.Id));

            // B's program ends; A writes again while B is away. B starts again and logs in: the saved history comes
            // back from persistentDataPath and the waiting message from the server's sync.
            h.Start();
            Assert.True(h.StepFor(() => h.CurrentPanel() == "GameName", 60));
            gs.ChatPrivate(a.Id, b, "are you there?");
            h.LogInByDevice();
            Assert.True(h.StepFor(() => h.Id() == b && Synced(h) && Texts(h, a.Id)?.Length == 2));
            Assert.Equal(new[] { "hello B", "are you there?" }, Texts(h, a.Id));

            // The lobby's chat tab (GameCenterPanel, shown by the lobby once past the first game) opens the chat screens
            // on the newest contact: A's.
            h.GameType("GameCenterPanel").GetMethod("Show").Invoke(null, null);
            Harness.Call(h.Static("GameCenterPanel", "Instance"), "SetCurTable", 1);
            object window = null;
            Assert.True(h.StepFor(() => (window = h.Static("ChatWindowPanel", "instance")) != null && Harness.Get(window, "CurContact") != null));
            Assert.Equal("ChatUIPanel", h.CurrentPanel());
            Assert.Equal("@" + a.Id, Harness.Get(Harness.Get(window, "CurContact"), "UniqueID"));

            // A text wider than the 320 px bubble wraps at that width; a short one keeps its own width.
            string longText = string.Concat(Enumerable.Repeat("a long line that does not fit ", 4));
            gs.ChatPrivate(a.Id, b, longText);
            Func<string, UILabel> label = text => ((IEnumerable)Harness.Get(window, "ChatUIItemList")).Cast<object>()
                .Where(i => i.GetType().Name == "ChatUIItem" && (string)Harness.Get(Harness.Get(i, "Info"), "Text") == text)
                .Select(i => (UILabel)Harness.Get(i, "Content")).FirstOrDefault();
            Assert.True(h.StepFor(() => label(longText) != null));
            Assert.Equal(UILabel.Overflow.ResizeHeight, label(longText).overflowMethod);
            Assert.Equal(320, label(longText).width);
            Assert.Equal(UILabel.Overflow.ResizeFreely, label("are you there?").overflowMethod);

            // B answers from the screen (type, send), then scrolls the list up and sends again: each text typed goes
            // to the server, whose copy marks it sent.
            UIInput input = (UIInput)Harness.Get(window, "ChatInput");
            UnityEngine.GameObject send = (UnityEngine.GameObject)((IList)Harness.Get(((UnityEngine.Component)window).GetComponent(h.GameType("UIReference")), "ObjectList"))[14];
            Func<string, bool> sent = text => Items(h, "@" + a.Id).Any(c => ((string)Harness.Get(c, "Text")).EndsWith("]" + text + "[str]") && (bool)Harness.Get(c, "isSuccess"));
            input.value = "hi A";
            send.SendMessage("OnClick");
            Assert.True(h.StepFor(() => sent("hi A")));
            UIScrollView scroll = (UIScrollView)Harness.Get(window, "ChatScrollView");
            scroll.onDragStarted();
            scroll.MoveRelative(new UnityEngine.Vector3(0, -1000, 0));
            scroll.onDragFinished();
            input.value = "one more thing";
            send.SendMessage("OnClick");
            Assert.True(h.StepFor(() => sent("one more thing")));
        }
    }

    [Fact]
    public void SystemHelper_AQuestionShowsItsAnswer_AdviceEntryOpensAdviceUIPanel()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            Assert.True(h.StepFor(() => Synced(h)));
            h.GameType("GameCenterPanel").GetMethod("Show").Invoke(null, null);
            Harness.Call(h.Static("GameCenterPanel", "Instance"), "SetCurTable", 1);
            Assert.True(h.StepFor(() => h.Static("ChatWindowPanel", "instance") != null));

            // The system helper's contact (what its contact item's tap does).
            Harness.Call(ChatData(h), "SetCurContact", h.GameEnum("chatspace.ChatType", "System"), string.Empty, 0ul, null);
            h.GameType("ChatWindowPanel").GetMethod("Refresh").Invoke(null, null);
            object helper = h.Static("ChatSystemHelper", "Instance");
            IList parts = (IList)Harness.Get(((UnityEngine.Component)helper).GetComponent(h.GameType("UIReference")), "ObjectList");
            IList items = (IList)Harness.Get(helper, "SystemHelperItems");

            // The questions tab (part 0): a question's row puts the question and its answer in the chat as text
            // (LanguageConfig 7930 and 7931 around SystemHelperConfig's texts).
            ((UnityEngine.GameObject)parts[0]).SendMessage("OnClick");
            ((UnityEngine.Component)items[0]).SendMessage("OnClick");
            object shown = null;
            Assert.True(h.StepFor(() => (shown = ((IEnumerable)Harness.Get(h.Static("ChatWindowPanel", "instance"), "ChatUIItemList")).Cast<object>()
                .FirstOrDefault(i => i.GetType().Name == "ChatSysHelperItem")) != null));
            Assert.Equal(new[] { "Q: How do I change my name?", "A: Change it in the settings." },
                new[] { "Question", "Answer" }.Select(f => ((UILabel)Harness.Get(shown, f)).text));

            // The advice tab (part 2): its entry opens the advice form.
            ((UnityEngine.GameObject)parts[2]).SendMessage("OnClick");
            ((UnityEngine.Component)items.Cast<object>().Single()).SendMessage("OnClick");
            object advice = h.Static("AdviceUIPanel", "Instance");
            Assert.True(advice != null && ((UnityEngine.Component)advice).gameObject.activeSelf);
            Assert.Equal(2, Harness.Get(advice, "mType"));
        }
    }

    // A (the client) makes a group with B, who is away, and writes in it as ChatWindowPanel.RealSend does: the message
    // waits under its key until the server's copy marks it sent; B, logging in on the phone, gets the group and the
    // message from the sync.
    [Fact]
    public void GroupMessage_FromTheClient_MarkedSentForItsSender_AndSyncedToAMemberAway()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong a = h.Id();
            GameServers.Account b = gs.DeviceAccount("b's phone");
            b.Password = Harness.Md5("pw");
            Assert.True(h.StepFor(() => Synced(h)));
            Type moduleType = h.GameType("chatspace.ChatModule");
            object module = Harness.Get(null, "Instance", moduleType.BaseType);
            moduleType.GetMethods().First(m => m.Name == "ToReqChatCreate" && m.GetParameters().Length == 5).Invoke(module, new object[] { 3, "", 0u, new List<ulong> { b.Id, a }, null });
            object group = null;
            Assert.True(h.StepFor(() => (group = Harness.Get(ChatData(h), "CurChatContact")) != null));
            string room = (string)Harness.Get(group, "ContactID");

            string text = "[msgkey=" + a + "|1]hello group[str]";
            object item = Activator.CreateInstance(h.GameType("chatspace.ChatItem"));
            item.GetType().GetField("UserId").SetValue(item, a);
            item.GetType().GetField("Text").SetValue(item, text);
            Harness.Call(group, "UpdateChatItem", item);
            Harness.Call(module, "ToReqChatTalk", room, text);
            // (The group's contact may be replaced by the room's info meanwhile: its current items are looked at.)
            Assert.True(h.StepFor(() => Items(h, room + "@").Any(c => (string)Harness.Get(c, "Text") == text && (bool)Harness.Get(c, "isSuccess"))));

            h.Login(b.Name, "pw", "OnRecordIDAndAccountLogo");
            Assert.True(h.StepFor(() => h.Id() == b.Id && Synced(h) && Texts(h, room + "@")?.Length == 1));
            Assert.Equal(new[] { text }, Texts(h, room + "@"));
        }
    }
}
