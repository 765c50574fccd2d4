// Stand-in for the Unity engine's player loop: the scene, the frame order, coroutines, Invoke and deferred Destroy;
// and the phone's messages to the scene (UnitySendMessage).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float rate;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        internal static bool inFrame;
        internal static int mainThreadId = Environment.CurrentManagedThreadId;

        // Fresh world: no objects, coroutines or timers; Time = 0; Application paths and PlayerPrefs under rootFolder.
        public static void Reset(string rootFolder)
        {
            foreach (GameObject go in roots.ToArray())
            {
                foreach (Transform t in go.transform.Walk())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components)
                    {
                        c.destroyed = true;
                    }
                }
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invocations.Clear();
            toDestroy.Clear();
            inFrame = false;
            mainThreadId = Environment.CurrentManagedThreadId;
            WWW.CancelAll();
            Time.Reset();
            Application.Reset(Path.GetFullPath(rootFolder));
            Screen.Reset();
            SystemInfo.Reset();
            PlayerPrefs.Load();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        // One frame: Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, deferred Destroy; Time += 1/60.
        public static void Frame()
        {
            Time.frameCount++;
            inFrame = true;
            try
            {
                WWW.FinishInFlight();
                behaviours.RemoveAll(b => b.destroyed);
                MonoBehaviour[] snapshot = behaviours.ToArray();
                foreach (MonoBehaviour b in snapshot)
                {
                    if (b.live && !b.destroyed && !b.started)
                    {
                        b.RunStart();
                    }
                }
                Message(snapshot, "Update");
                RunInvokes();
                RunCoroutines(false);
                Message(snapshot, "LateUpdate");
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                inFrame = false;
                Time.Advance();
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Call("OnApplicationQuit");
                }
            }
            // Then, as the player ends, every object is destroyed (connections closed in OnDestroy end with it).
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed)
                {
                    // Only OnDestroy is sent in this loop, with no OnDisable before it, whereas
                    // the engine, when the player quits, disables active behaviours (OnDisable)
                    // before destroying them.
                    b.Call("OnDestroy");
                }
            }
            PlayerPrefs.Save();
        }

        // Sends OnApplicationPause(paused) to all active behaviours, as the player does when the app goes to the background.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Call("OnApplicationPause", paused);
                }
            }
        }

        // Holds or releases a key between frames: Input.GetKey answers it while held, GetKeyDown and GetKeyUp in the
        // next frame.
        public static void Key(KeyCode key, bool held)
        {
            Input.Hold(key, held);
        }

        // Shakes the device between frames, or lets it lie still again: Input.acceleration swings while shaken.
        public static void Shake(bool shaken)
        {
            Input.shaken = shaken;
        }

        // The phone's answer, as the Java side's UnityPlayer.UnitySendMessage gives it: SendMessage(method, message)
        // to the first active scene object whose component has that method; false when none has.
        public static bool UnitySendMessage(string methodName, string message)
        {
            // The engine's UnitySendMessage also takes the name of the target object and sends
            // only to that object. This one takes no name, so the receiver is the first match in
            // the order of Roots() and then Transform.Walk(), and of two objects with the same
            // method only that first one is ever reached.
            foreach (GameObject root in Roots())
            {
                foreach (Transform t in root.transform.Walk())
                {
                    if (t.gameObject.activeInHierarchy && t.gameObject.components.Exists(c => c is MonoBehaviour mb && !mb.destroyed && mb.HasMethod(methodName)))
                    {
                        t.gameObject.SendMessage(methodName, message);
                        return true;
                    }
                }
            }
            return false;
        }

        public static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name);
            go.placeholder = true;
            return go;
        }

        static void Message(MonoBehaviour[] snapshot, string name)
        {
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.live && b.started && !b.destroyed && b.HasMethod(name))
                {
                    b.Call(name);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed)
                {
                    c.done = true;
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv) || Time.time < inv.at || !inv.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (inv.rate < 0)
                {
                    invocations.Remove(inv);
                }
                else
                {
                    inv.at += Math.Max(inv.rate, Time.deltaTime);
                }
                inv.owner.Call(inv.method);
            }
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> kv in toDestroy.ToArray())
            {
                if (kv.Value <= Time.time)
                {
                    toDestroy.Remove(kv);
                    Object.DestroyNow(kv.Key);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static List<GameObject> Roots()
        {
            return roots.FindAll(g => !g.destroyed && g.transform.parentField == null);
        }

        internal static void Register(MonoBehaviour b)
        {
            if (!b.registered)
            {
                b.registered = true;
                behaviours.Add(b);
            }
        }

        internal static void AddCoroutine(Coroutine c)
        {
            coroutines.Add(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }
    }
}
