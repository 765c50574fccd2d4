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
    //          --seconds N (end after N seconds of game time),
    //          --servers (use the servers already running on this machine, the server program, instead of starting them).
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

    // The scene: the named roots the code finds (blank placeholders; "UI Root" holds NGUI's UIRoot and its UI camera,
    // orthographic of size 1 as NGUI makes it), and the camera object that holds Driver (the game adds CameraFollow to
    // it, which drives its orthographic Camera).
    public static GameObject CreateScene()
    {
        GameObject root = Engine.CreatePlaceholder("UI Root");
        root.AddComponent<UIRoot>();
        Camera ui = root.transform.Find("Camera").gameObject.AddComponent<Camera>();
        ui.orthographic = true;
        ui.orthographicSize = 1f;
        Engine.CreatePlaceholder("BallRoot");
        Engine.CreatePlaceholder("Back");
        GameObject driverObject = new GameObject("Driver");
        driverObject.AddComponent<Camera>().orthographic = true;
        driverObject.AddComponent<Driver>();
        return driverObject;
    }

    // Apart from Main so that the assemblies it uses load after the handler above is in place.
    private static int Run(string[] args)
    {
        string root = null;
        double seconds = -1;
        bool running = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--root" && i + 1 < args.Length)
            {
                root = args[++i];
            }
            else if (args[i] == "--seconds" && i + 1 < args.Length)
            {
                seconds = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (args[i] == "--servers")
            {
                running = true;
            }
        }
        if (root == null)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            root = appData.Length > 0 ? Path.Combine(appData, "game-player") : "player-data";
        }
        root = Path.GetFullPath(root);

        GameServer.Server server = new GameServer.Server();
        GameServer.GameServers gameServers = new GameServer.GameServers();
        if (running)
        {
            Driver.RES_URL_List = new List<string> { "http://127.0.0.1:" + GameServer.Program.ResourcePort + GameServer.ResourceRoutes.Prefix };
            Console.WriteLine("[player] root " + root + ", the running servers' resource server " + Driver.RES_URL_List[0]);
        }
        else
        {
            GameServer.ResourceRoutes res = new GameServer.ResourceRoutes(server, Path.Combine(AppContext.BaseDirectory, "res"));
            server.Start();
            Driver.RES_URL_List = new List<string> { res.Url };
            Console.WriteLine("[player] root " + root + ", resource server " + res.Url);
            gameServers.Start();
            Console.WriteLine("[player] game servers on port " + GameServer.GameServers.Port + ", team server " + gameServers.Team.Address);
        }

        Engine.Reset(root);
        GameObject driverObject = CreateScene();
        Action resourcesDone = LoadingUIManager.AllFinsh;
        LoadingUIManager.AllFinsh = () =>
        {
            Console.WriteLine("[player] resource update done; BaseCheckDownLoad compares hash and size of group common: " + Mismatches() + " files differ");
            resourcesDone();
        };

        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop = true;
        };
        frames = seconds < 0 ? long.MaxValue : (long)Math.Round(seconds * 60);
        Program.driverObject = driverObject;
        clock = Stopwatch.StartNew();
        // Standard input is read on its own thread; each command is carried out between frames on this one.
        TextReader input = Console.In;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                commands.Enqueue(line);
            }
        });
        reader.IsBackground = true;
        reader.Start();
        while (Running())
        {
            string line;
            if (commands.TryDequeue(out line))
            {
                Command(line);
            }
            else
            {
                Step();
            }
        }
        Engine.Quit();
        server.Stop();
        gameServers.Dispose();
        Console.WriteLine("[player] stopped after " + Time.time.ToString("F1") + " s of game time");
        return 0;
    }

    private static readonly System.Collections.Concurrent.ConcurrentQueue<string> commands = new System.Collections.Concurrent.ConcurrentQueue<string>();
    private static GameObject driverObject;
    private static bool stop;
    private static long frame;
    private static long frames;
    private static Stopwatch clock;
    private static string shown = string.Empty;

    private static bool Running()
    {
        return frame < frames && !stop;
    }

    // One frame at 60 a second, then the loading screen's text and the game's start as they change.
    private static void Step()
    {
        Engine.Frame();
        frame++;
        if (LoadingUIManager.instance != null && LoadingUIManager.instance.loadingState.text != shown)
        {
            shown = LoadingUIManager.instance.loadingState.text;
            Console.WriteLine("[player] loading screen: " + shown);
        }
        if (game != null)
        {
            Watch(driverObject);
        }
        long wait = frame * 1000 / 60 - clock.ElapsedMilliseconds;
        if (wait > 0)
        {
            Thread.Sleep((int)wait);
        }
    }

    private static void Wait(double seconds)
    {
        for (long n = (long)Math.Round(seconds * 60); n > 0 && Running(); n--)
        {
            Step();
        }
    }

    private const double ShakeSeconds = 0.5; // a shake of the phone: a moment of a hand's swings

    private const string Usage = @"[player] commands, one a line:
  click PATH            a tap on the active object at PATH (its path from a scene root, as screen prints it)
  type PATH TEXT        the on-screen keyboard: the UIInput at PATH takes TEXT and submits
  drag PATH DX DY       a press, a drag by DX, DY pixels (over 10 frames) and a release on the object at PATH
  key NAME SECONDS      holds the key KeyCode.NAME (UpArrow, DownArrow, LeftArrow, RightArrow, W, Space, ...)
  shake                 shakes the phone for a moment (Input.acceleration swings), then lets it lie still
  wait SECONDS          runs that much game time
  screen                prints the current panel and pop-up, the arena camera, what takes a tap or input, and the labels
  native METHOD TEXT    the phone's answer: METHOD(TEXT) to the scene object whose component has METHOD (UnitySendMessage)";

    // Carries out one line of standard input; a line it cannot read prints the commands.
    private static void Command(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("[player] " + Time.time.ToString("F1") + " s> " + string.Join(" ", words));
        System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
        double seconds, dx, dy;
        KeyCode key;
        GameObject go;
        if (words[0] == "click" && words.Length > 1)
        {
            if ((go = Target(words, words.Length, words.Length, false)) != null)
            {
                Tap(go);
            }
        }
        else if (words[0] == "type" && words.Length > 1)
        {
            if ((go = Target(words, words.Length, 2, true)) != null)
            {
                int used = PathOf(go).Split(' ').Length + 1;
                UIInput input = go.GetComponents<UIInput>()[0];
                input.isSelected = true;
                input.value = string.Join(" ", words, used, words.Length - used);
                input.Submit();
                input.isSelected = false;
            }
        }
        else if (words[0] == "drag" && words.Length > 3 && double.TryParse(words[words.Length - 2], System.Globalization.NumberStyles.Float, invariant, out dx)
            && double.TryParse(words[words.Length - 1], System.Globalization.NumberStyles.Float, invariant, out dy))
        {
            if ((go = Target(words, words.Length - 2, words.Length - 2, false)) != null)
            {
                Drag(go, new Vector2((float)dx, (float)dy));
            }
        }
        else if (words[0] == "key" && words.Length == 3 && Enum.TryParse(words[1], out key) && Enum.IsDefined(typeof(KeyCode), key) && char.IsLetter(words[1][0])
            && double.TryParse(words[2], System.Globalization.NumberStyles.Float, invariant, out seconds))
        {
            Engine.Key(key, true);
            Wait(seconds);
            Engine.Key(key, false);
        }
        else if (words[0] == "shake" && words.Length == 1)
        {
            Engine.Shake(true);
            Wait(ShakeSeconds);
            Engine.Shake(false);
        }
        else if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], System.Globalization.NumberStyles.Float, invariant, out seconds))
        {
            Wait(seconds);
        }
        else if (words[0] == "screen" && words.Length == 1)
        {
            PrintScreen();
        }
        else if (words[0] == "native" && words.Length > 1)
        {
            if (!Engine.UnitySendMessage(words[1], string.Join(" ", words, 2, words.Length - 2)))
            {
                Console.WriteLine("[player] no active object has a component with the method " + words[1]);
            }
        }
        else
        {
            Console.WriteLine(Usage);
        }
    }

    // The active object whose path from a scene root is words[1 .. n-1] for the longest n from longest down to
    // shortest (a path may hold spaces: "UI Root/..."); with input, only an object that holds a UIInput.
    private static GameObject Target(string[] words, int longest, int shortest, bool input)
    {
        for (int n = longest; n >= shortest; n--)
        {
            GameObject go = Find(string.Join(" ", words, 1, n - 1));
            if (go != null && (!input || go.GetComponents<UIInput>().Length > 0))
            {
                return go;
            }
        }
        Console.WriteLine("[player] no active object" + (input ? " with a UIInput" : string.Empty) + " at " + string.Join(" ", words, 1, longest - 1));
        return null;
    }

    // Looks the path up among the objects that exist (Transform.Find would make a blank child on a placeholder).
    // "Name#N" is the N-th child of that name (from 2; PathOf writes it so).
    private static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject root = GameObject.Find("/" + names[0]);
        Transform found = root == null ? null : root.transform;
        for (int i = 1; i < names.Length && found != null; i++)
        {
            string name = names[i];
            int mark = name.LastIndexOf('#');
            int nth;
            if (mark > 0 && int.TryParse(name.Substring(mark + 1), out nth) && nth > 1)
            {
                name = name.Substring(0, mark);
            }
            else
            {
                nth = 1;
            }
            Transform parent = found;
            found = null;
            for (int c = 0; c < parent.childCount && nth > 0; c++)
            {
                Transform child = parent.GetChild(c);
                if (child.name == name && --nth == 0 && child.gameObject.activeInHierarchy)
                {
                    found = child;
                }
            }
        }
        return found == null ? null : found.gameObject;
    }

    // The path from a scene root; a child after the first of its name among its siblings is written "Name#N".
    private static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        if (parent == null)
        {
            return go.name;
        }
        int nth = 1;
        for (int c = 0; parent.GetChild(c) != go.transform; c++)
        {
            if (parent.GetChild(c).name == go.name)
            {
                nth++;
            }
        }
        return PathOf(parent.gameObject) + "/" + go.name + (nth > 1 ? "#" + nth : string.Empty);
    }

    // Puts the finger at a screen point: UICamera's current and last touch, and the world point under it as seen by
    // UICenter's camera.
    private static void Touch(Vector3 screen)
    {
        UICamera.currentTouch.pos = screen;
        UICamera.lastTouchPosition = screen;
        Camera camera = CenterCamera();
        UICamera.lastWorldPosition = camera == null ? Vector3.zero : camera.ScreenToWorldPoint(screen);
    }

    // The finger on the object: the screen point of its position.
    private static Vector3 ScreenPoint(GameObject go)
    {
        Camera camera = CenterCamera();
        return camera == null ? Vector3.zero : camera.WorldToScreenPoint(go.transform.position);
    }

    private static Camera CenterCamera()
    {
        object instance = Center();
        return instance == null ? null : (Camera)instance.GetType().GetField("SelfCamera").GetValue(instance);
    }

    // UICenter.instance of the loaded game, or null before it is made.
    private static object Center()
    {
        Type center = game == null ? null : game.GetType("UICenter");
        return center == null ? null : center.GetField("instance").GetValue(null);
    }

    // A tap, as NGUI's UICamera sends it: OnPress(true), a frame, then OnPress(false) and OnClick.
    private static void Tap(GameObject go)
    {
        Touch(ScreenPoint(go));
        UICamera.Notify(go, "OnPress", true);
        Step();
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
    }

    // A press, a frame, then a drag start and the move by delta in 10 steps, a frame each, then the drag's end and
    // the release (a drag sends no OnClick).
    private static void Drag(GameObject go, Vector2 delta)
    {
        Vector3 screen = ScreenPoint(go);
        Touch(screen);
        UICamera.Notify(go, "OnPress", true);
        Step();
        UICamera.Notify(go, "OnDragStart", null);
        for (int i = 0; i < 10; i++)
        {
            screen += (Vector3)(delta / 10);
            Touch(screen);
            UICamera.Notify(go, "OnDrag", delta / 10);
            Step();
        }
        UICamera.Notify(go, "OnDragEnd", null);
        UICamera.Notify(go, "OnPress", false);
    }

    // The current panel and pop-up, the arena camera's position and the balls in its view, then each active object under "UI Root" that takes
    // a tap (a component with an OnClick method; a listener only with its onClick hooked; a toggle with its state, a drop-down with its value)
    // or input (UIInput), and each active label.
    private static void PrintScreen()
    {
        object instance = Center();
        Console.WriteLine("[screen] panel " + (instance == null ? "-" : instance.GetType().GetField("CurUIPanel").GetValue(instance)) + ", pop-up " + (instance == null ? "-" : instance.GetType().GetField("CurUIPopPanel").GetValue(instance)));
        // The arena as the phone shows it: the main camera, which CameraFollow keeps on the player's own balls.
        Console.WriteLine("[screen] arena camera at " + driverObject.transform.position);
        if (instance != null)
        {
            PrintBalls(instance);
        }
        Console.WriteLine("[screen] UI Root");
        GameObject root = GameObject.Find("/UI Root");
        if (root != null)
        {
            PrintScreen(root.transform);
        }
    }

    private static void PrintScreen(Transform t)
    {
        string path = PathOf(t.gameObject);
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            FieldInfo hook = c.GetType().GetField("onClick");
            if (hook != null && typeof(Delegate).IsAssignableFrom(hook.FieldType) ? hook.GetValue(c) != null
                : c is MonoBehaviour && c.GetType().GetMethod("OnClick", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null)
            {
                Console.WriteLine("[screen]   tap   " + path + " (" + c.GetType().Name + ")" + (c is UIToggle ? (((UIToggle)c).value ? ": on" : ": off")
                    : c is UIPopupList ? ": " + Quote(((UIPopupList)c).value) : string.Empty));
            }
            else if (c is UIInput)
            {
                Console.WriteLine("[screen]   input " + path + ": " + Quote(((UIInput)c).value));
            }
            else if (c is UILabel)
            {
                Console.WriteLine("[screen]   label " + path + ": " + Quote(((UILabel)c).text));
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                PrintScreen(t.GetChild(i));
            }
        }
    }

    // During a match (UICenter.CheckInGame), the arena's background (GameData.Back: a free, team or flash room's), and
    // the balls (PlayerManager.BallDic) that the arena camera shows, nearest first: whose each is, where, and its
    // radius (DrawCircle.Radius).
    private static void PrintBalls(object center)
    {
        Type manager = game.GetType("PlayerManager");
        object players = manager.GetProperty("instance").GetValue(null);
        IDictionary balls = players == null ? null : (IDictionary)manager.GetField("BallDic").GetValue(players);
        if (balls == null || !(bool)center.GetType().GetMethod("CheckInGame").Invoke(center, null))
        {
            return;
        }
        Console.WriteLine("[screen] arena back " + ((Renderer)game.GetType("GameData").GetField("Back").GetValue(null)).sharedMaterial.mainTexture.name);
        Camera camera = driverObject.GetComponent<Camera>();
        ulong self = (ulong)manager.GetField("SelfPlayerID").GetValue(players);
        List<string> shown = new List<string>();
        foreach (object ball in balls.Values.Cast<object>().OrderBy(b => ((Vector2)((Component)b).transform.position - (Vector2)camera.transform.position).sqrMagnitude))
        {
            Vector3 at = ((Component)ball).transform.position;
            Vector3 view = camera.WorldToViewportPoint(at);
            if (!((Component)ball).gameObject.activeInHierarchy || view.x < 0 || view.x > 1 || view.y < 0 || view.y > 1)
            {
                continue;
            }
            Type type = ball.GetType();
            ulong owner = (ulong)type.GetField("PlayerID").GetValue(ball);
            string kind = type.GetField("curControlType").GetValue(ball).ToString();
            // A player's ball by the name its label shows (TargetNameScale, kept up by a rename), or the name it was made with.
            object label = type.GetField("TName").GetValue(ball);
            string name = label == null ? (string)type.GetField("PlayerName").GetValue(ball) : ((UILabel)label.GetType().GetField("NameText").GetValue(label)).text;
            string whose = kind == "controlFood" ? "food" : kind == "controlStaticMove" ? "moving food" : kind == "controlProtect" ? "shield"
                : owner == self ? "own" : "player " + Quote(name) + " (" + owner + ")";
            object circle = type.GetField("SelfDC").GetValue(ball);
            shown.Add("[screen]   ball  " + whose + " at (" + at.x.ToString("F1") + ", " + at.y.ToString("F1") + "), radius "
                + ((float)circle.GetType().GetField("Radius").GetValue(circle)).ToString("F2"));
        }
        Console.WriteLine("[screen] balls in view: " + shown.Count);
        shown.ForEach(Console.WriteLine);
    }

    private static string Quote(string text)
    {
        return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";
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
