using System.Collections;
using System.Linq;
using GameServer;
using Xunit;

// Chat (J19) on the running program against the server stand-in: the client is account B, account A writes from the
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
        object contact = Harness.Call(ChatData(h), "GetContact", "@" + other);
        return contact == null ? null : ((IEnumerable)Harness.Get(contact, "ChatItems")).Cast<object>().Select(c => (string)Harness.Get(c, "Text")).ToArray();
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
        }
    }
}
