using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

// Starts the program as the Player does: engine on a temp root, resource server on loopback over a copy of the
// shipped res folder, the scene roots as placeholders, Driver added; then steps frames.
public sealed class Harness : IDisposable
{
    private static readonly List<Assembly> fromBytes = new List<Assembly>();
    private int loadedBefore;

    public readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    public readonly string Served;
    public Server Server;
    public ResourceRoutes Resources;
    public GameObject DriverObject;

    static Harness()
    {
        AppDomain.CurrentDomain.AssemblyLoad += (sender, e) =>
        {
            if (string.IsNullOrEmpty(e.LoadedAssembly.Location))
            {
                lock (fromBytes) { fromBytes.Add(e.LoadedAssembly); }
            }
        };
    }

    public Harness()
    {
        Served = Path.Combine(Root, "served");
        string shipped = Path.Combine(AppContext.BaseDirectory, "res");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(Served, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
    }

    // The game assembly loaded from bytes since the last Start, or null.
    public Assembly Game
    {
        get { lock (fromBytes) { return fromBytes.Skip(loadedBefore).LastOrDefault(a => a.GetName().Name == "Assembly-CSharp"); } }
    }

    public string Cache
    {
        get { return ResmgrNative.Instance.cacheurl; }
    }

    public void StartServer()
    {
        Server = new Server();
        Resources = new ResourceRoutes(Server, Served);
        Server.Start();
    }

    // Starts the program (again, on the same root: the cache and PlayerPrefs are kept).
    public void Start(string resUrl = null)
    {
        if (DriverObject != null)
        {
            Engine.Quit();
        }
        Engine.Reset(Path.Combine(Root, "player"));
        typeof(BaseCheckDownLoad).GetField("checkCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 3);
        ResmgrNative.Instance.Clear();
        lock (fromBytes) { loadedBefore = fromBytes.Count; }
        // The binary formatter (AccUtils.ValueClone) keeps the types it found by name for the process: let it find
        // this start's game, not the copy an earlier test loaded.
        ((IDictionary)typeof(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter).Assembly
            .GetType("System.Runtime.Serialization.Formatters.Binary.NameCache").GetField("s_ht", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        Driver.RES_URL_List = new List<string> { resUrl ?? Resources.Url };
        DriverObject = Program.CreateScene();
    }

    public bool StepUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return true;
            }
            Engine.Frame();
        }
        return done();
    }

    // Steps frames until done or the time is up: the config tables parse on Loom's threads, which take wall time.
    public bool StepFor(Func<bool> done, double seconds = 20)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            Engine.Frame();
        }
        return true;
    }

    // Frames at the player's pace (60 a second) until done, so that the program's timeouts count as on a phone while
    // the servers answer over sockets.
    public static bool Paced(Func<bool> done, double seconds = 10)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            Engine.Frame();
            System.Threading.Thread.Sleep(16);
        }
        return true;
    }

    // A type of the loaded game (its statics are the program's), and a value of one of its enums.
    public Type GameType(string name)
    {
        return Game.GetType(name, true);
    }

    public object GameEnum(string type, string value)
    {
        return Enum.Parse(GameType(type), value);
    }

    // Members of the loaded game's objects by reflection (C# dynamic binds types by assembly name and would mix up
    // the copies that earlier tests loaded). A null target reads the static members of the type given.
    private const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    public static object Get(object target, string member, Type type = null)
    {
        type = type ?? target.GetType();
        FieldInfo field = type.GetField(member, AnyMember);
        return field != null ? field.GetValue(target) : type.GetProperty(member, AnyMember).GetValue(target);
    }

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, AnyMember).Invoke(target, args);
    }

    // The account/sns/game/pay HTTP servers on the port ServerConfig names, and the team server; dispose it.
    public GameServers GameServers;

    // On a free port, which the served ServerConfig (and GameConfig's picture address) then names (so test runs never share the Player's port).
    public GameServers StartGameServers()
    {
        GameServers = new GameServers();
        GameServers.Start(0);
        foreach (string table in new[] { "ServerConfig", "GameConfig" })
        {
            string config = Path.Combine(Served, "common/config/" + table + ".xml");
            File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:" + GameServers.Port, "127.0.0.1:" + GameServers.HttpPort));
        }
        return GameServers;
    }

    // Starts the game servers (on a free port; served: a change to the served tables first), the resource server
    // and the program up to the lobby; then, the servers' clock set to the one given, waits for the lobby's own login by device unless
    // told not to. Dispose its GameServers too.
    public static Harness Lobby(bool login = true, Action<Harness> served = null, DateTimeOffset? clock = null)
    {
        Harness h = new Harness();
        h.StartGameServers();
        served?.Invoke(h);
        if (!h.StartToLobby())
        {
            h.GameServers.Dispose();
            h.Dispose();
            Assert.Fail("the program did not reach the lobby");
        }
        if (clock.HasValue)
        {
            h.GameServers.ClockShift = clock.Value - DateTimeOffset.UtcNow;
        }
        if (login)
        {
            // The lobby's server check logs in by device by itself.
            Assert.True(h.StepFor(() => h.Id() != 0));
        }
        return h;
    }

    // Starts the resource server and the program, and steps until UICenter shows the GameName lobby.
    public bool StartToLobby(double seconds = 60)
    {
        StartServer();
        Start();
        return StepFor(() => CurrentPanel() == "GameName", seconds);
    }

    // UICenter.instance of the loaded game (null before it is made), and the name of its current panel.
    public object Center
    {
        get { return Game == null ? null : Static("UICenter", "instance"); }
    }

    public string CurrentPanel()
    {
        object center = Center;
        return center == null ? null : Get(center, "CurUIPanel").ToString();
    }

    // What the lobby does once a server answers its /echo probe: choose the first server of ServerConfig.
    public void ChooseFirstServer()
    {
        IDictionary servers = (IDictionary)GameType("Config.ConfigObj.ServerConfig").GetMethod("Get", Type.EmptyTypes).Invoke(null, null);
        string key = servers.Keys.Cast<string>().First();
        GameType("LocalDataManager").GetProperty("Server").SetValue(null, key);
        GameType("NetworkUpdater").GetMethod("RefreshSeverUrl").Invoke(null, new object[] { key });
    }

    // ... and log in by device, the reply handed to PlayerHandle.OnRecordIDAndAccount.
    public void LogInByDevice()
    {
        ChooseFirstServer();
        Login("", "", "OnRecordIDAndAccount");
    }

    // A static member of a type of the loaded game.
    public object Static(string type, string member)
    {
        return Get(null, member, GameType(type));
    }

    // LocalDataManager.ID: the player logged in (0 before).
    public ulong Id()
    {
        return (ulong)Static("LocalDataManager", "ID");
    }

    // The MD5 of a secret as the client sends it (32 lower-case hex digits), computed apart from the game's.
    public static string Md5(string text)
    {
        return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text)));
    }

    // NetworkUpdater.instance.<method>(callback, args...): steps until the callback ran (or an error reply reached
    // ErrCodeTips) and gives its arguments (or the error reply).
    public object[] Ask(string method, params object[] args)
    {
        MethodInfo m = GameType("NetworkUpdater").GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length + 1);
        Type type = m.GetParameters()[0].ParameterType;
        ParameterExpression[] ps = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        object[] got = null;
        Action<object[]> record = a => got = a;
        Delegate callback = Expression.Lambda(type, Expression.Invoke(Expression.Constant(record),
            Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))))), ps).Compile();
        // An error reply goes to ErrCodeTips first, whose message box may stop on the missing prefab parts; a callback of
        // one type hears of it there only (one of two types gets it as well: then another request's error is not this one's).
        object net = Static("NetManager", "instance");
        FieldInfo errors = net.GetType().GetField("OnHttpMsgErrCallBack");
        Action<object> game = (Action<object>)errors.GetValue(net);
        object routed = null;
        errors.SetValue(net, (Action<object>)(err => { routed = err; game(err); }));
        m.Invoke(Static("NetworkUpdater", "instance"), new object[] { callback }.Concat(args).ToArray());
        Assert.True(StepFor(() => got != null || (ps.Length == 1 && routed != null)), method + " got no answer");
        errors.SetValue(net, game);
        return got ?? new[] { routed };
    }

    // The reply code of an acknowledgement (0 done).
    public uint Code(string method, params object[] args)
    {
        return (uint)Get(Ask(method, args).Last(), "RetCode");
    }

    // HttpReqLogo (which ignores a call within 1.7 s of the last) with the reply handed to a panel's handler
    // (PlayerHandle.Instance's by default).
    public void Login(string account, string password, string handler, object panel = null)
    {
        StepUntil(() => false, 110);
        // The lobby's own login (its server check) may have gone out within those 1.7 s: wait past it too.
        StepUntil(() => Time.time - (float)Get(Static("NetworkUpdater", "instance"), "HttpReqLogoTime") >= 1.7f);
        object[] got = Ask("HttpReqLogo", account, password, 0, true);
        Assert.Null(got[1]);
        Call(panel ?? Static("PlayerHandle", "Instance"), handler, got);
    }

    public void Dispose()
    {
        if (Server != null)
        {
            Server.Stop();
        }
        try
        {
            Directory.Delete(Root, true);
        }
        catch (IOException)
        {
        }
    }
}
