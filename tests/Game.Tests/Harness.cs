using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;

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

    // On a free port, which the served ServerConfig then names (so test runs never share the Player's port).
    public GameServers StartGameServers()
    {
        GameServers = new GameServers();
        GameServers.Start(0);
        string config = Path.Combine(Served, "common/config/ServerConfig.xml");
        File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:" + GameServers.Port, "127.0.0.1:" + GameServers.HttpPort));
        return GameServers;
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
