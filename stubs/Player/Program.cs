// Stand-in for the Unity player: starts the server stand-in, builds the scene roots, adds Driver and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    // Options: --root DIR (engine root folder, kept between runs; default under the local app data folder),
    //          --seconds N (end after N seconds of game time).
    public static int Main(string[] args)
    {
        AppDomain.CurrentDomain.AssemblyLoad += (sender, e) =>
        {
            bool fromBytes = string.IsNullOrEmpty(e.LoadedAssembly.Location);
            if (!fromBytes && e.LoadedAssembly.Location.StartsWith(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory()))
            {
                return;
            }
            Console.WriteLine("[player] assembly loaded: " + e.LoadedAssembly.GetName().Name + (fromBytes ? " (from bytes)" : " (" + e.LoadedAssembly.Location + ")"));
            if (fromBytes && e.LoadedAssembly.GetName().Name == "Assembly-CSharp")
            {
                game = e.LoadedAssembly;
            }
        };
        return Run(args);
    }

    private static Assembly game;

    // On a phone the game loaded from bytes is the one Assembly-CSharp: a lookup by name (the binary formatter's
    // AccUtils.ValueClone) finds it. Here a build copy of that name sits beside the Player, so on the thread that
    // loads the game a lookup by name is pointed at the loaded game.
    static Program()
    {
        AppDomain.CurrentDomain.AssemblyLoad += (sender, e) =>
        {
            if (string.IsNullOrEmpty(e.LoadedAssembly.Location) && e.LoadedAssembly.GetName().Name == "Assembly-CSharp")
            {
                new LoadedGame(e.LoadedAssembly).EnterContextualReflection();
            }
        };
    }

    private class LoadedGame : System.Runtime.Loader.AssemblyLoadContext
    {
        private readonly Assembly loaded;

        public LoadedGame(Assembly loaded)
        {
            this.loaded = loaded;
        }

        protected override Assembly Load(AssemblyName name)
        {
            return name.Name == loaded.GetName().Name ? loaded : null;
        }
    }

    // The scene: the named roots the code finds (blank placeholders; "UI Root" holds NGUI's UIRoot), and the
    // camera object that holds Driver (the game adds CameraFollow to it, which drives its Camera).
    public static GameObject CreateScene()
    {
        Engine.CreatePlaceholder("UI Root").AddComponent<UIRoot>();
        Engine.CreatePlaceholder("BallRoot");
        Engine.CreatePlaceholder("Back");
        GameObject driverObject = new GameObject("Driver");
        driverObject.AddComponent<Camera>();
        driverObject.AddComponent<Driver>();
        return driverObject;
    }

    // Apart from Main so that the assemblies it uses load after the handler above is in place.
    private static int Run(string[] args)
    {
        string root = null;
        double seconds = -1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--root")
            {
                root = args[++i];
            }
            else if (args[i] == "--seconds")
            {
                seconds = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        if (root == null)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            root = appData.Length > 0 ? Path.Combine(appData, "game-player") : "player-data";
        }
        root = Path.GetFullPath(root);

        GameServer.Server server = new GameServer.Server();
        GameServer.ResourceRoutes res = new GameServer.ResourceRoutes(server, Path.Combine(AppContext.BaseDirectory, "res"));
        server.Start();
        Driver.RES_URL_List = new List<string> { res.Url };
        Console.WriteLine("[player] root " + root + ", resource server " + res.Url);
        GameServer.GameServers gameServers = new GameServer.GameServers();
        gameServers.Start();
        Console.WriteLine("[player] game servers on port " + GameServer.GameServers.Port + ", team server " + gameServers.Team.Address);

        Engine.Reset(root);
        GameObject driverObject = CreateScene();
        Action resourcesDone = LoadingUIManager.AllFinsh;
        LoadingUIManager.AllFinsh = () =>
        {
            Console.WriteLine("[player] resource update done; BaseCheckDownLoad compares hash and size of group common: " + Mismatches() + " files differ");
            resourcesDone();
        };

        bool stop = false;
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop = true;
        };
        long frames = seconds < 0 ? long.MaxValue : (long)Math.Round(seconds * 60);
        string shown = string.Empty;
        Stopwatch clock = Stopwatch.StartNew();
        for (long frame = 0; frame < frames && !stop; frame++)
        {
            Engine.Frame();
            if (LoadingUIManager.instance != null && LoadingUIManager.instance.loadingState.text != shown)
            {
                shown = LoadingUIManager.instance.loadingState.text;
                Console.WriteLine("[player] loading screen: " + shown);
            }
            if (game != null)
            {
                Watch(driverObject);
            }
            long wait = (frame + 1) * 1000 / 60 - clock.ElapsedMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
        }
        Engine.Quit();
        server.Stop();
        gameServers.Dispose();
        Console.WriteLine("[player] stopped after " + Time.time.ToString("F1") + " s of game time");
        return 0;
    }

    private static int step;
    private static string panel = "None";

    // Logs the game's start once each step, in order, by reflection on the loaded game (its Debuger logging is off):
    // GameData, the parsed tables, the components InitScript adds, then each panel UICenter switches to.
    private static void Watch(GameObject driverObject)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        if (step == 0 && driverObject.GetComponent(game.GetType("GameData")) != null)
        {
            step++;
            Console.WriteLine("[player] GameData started");
        }
        Type manager = game.GetType("Config.ConfigManager");
        object config = manager.GetField("_instance", all).GetValue(null);
        IDictionary tables = config == null ? null : (IDictionary)manager.GetField("types", all).GetValue(config);
        if (step == 1 && tables != null && (int)manager.GetField("TotalCount", all).GetValue(config) <= 0)
        {
            step++;
            Console.WriteLine("[player] config tables parsed (a failing one is logged above by ConfigManager): " + tables.Count + ": " + string.Join(", ", tables.Keys.Cast<string>()));
        }
        Type center = game.GetType("UICenter");
        if (step == 2 && GameObject.Find("UI Root").GetComponent(center) != null)
        {
            step++;
            foreach (GameObject go in new[] { driverObject, GameObject.Find("UI Root"), GameObject.Find("BallRoot") })
            {
                Console.WriteLine("[player] components on " + go.name + ": " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
            }
        }
        object instance = center.GetField("instance").GetValue(null);
        string current = instance == null ? panel : center.GetField("CurUIPanel").GetValue(instance).ToString();
        if (step == 3 && current != panel)
        {
            Console.WriteLine("[player] UICenter panel: " + panel + " -> " + current);
            panel = current;
        }
    }

    private static int Mismatches()
    {
        int count = 0;
        RemoteVersion.Group remote;
        LocalVersion.VerInfo local;
        if (ResmgrNative.Instance.verRemote.groups.TryGetValue("common", out remote) && ResmgrNative.Instance.verLocal.groups.TryGetValue("common", out local))
        {
            foreach (RemoteVersion.Group.FileInfo file in remote.files.Values)
            {
                LocalVersion.ResInfo info;
                if (local.listfiles.TryGetValue(file.name, out info) && (info.hash != file.hash || info.size != file.length))
                {
                    count++;
                }
            }
        }
        return count;
    }
}
