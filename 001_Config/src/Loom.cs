using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Hands work between threads: actions queued from any thread run on the main thread in this
/// behaviour's Update (at once or after a delay), the "one action" queues run one action a frame
/// each, and RunAsync runs work on a pool thread. Fps is measured here from the frame times.
/// </summary>
public class Loom : MonoBehaviour
{
    private struct DelayedAction
    {
        public float time;
        public Action action;
    }

    private static Loom _current;
    private static readonly object locker = new object();
    private static readonly List<DelayedAction> delayed = new List<DelayedAction>();
    private static readonly Queue<Action> oneActions = new Queue<Action>();
    private static readonly Queue<Action> dataActions = new Queue<Action>();

    public static int Fps = 60;
    private int frames;
    private float fpsStart;

    public static void Initialize()
    {
        if (_current == null)
        {
            lock (locker)
            {
                delayed.Clear();
                oneActions.Clear();
                dataActions.Clear();
            }
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            _current = go.AddComponent<Loom>();
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        QueueOnMainThread(action, 0f);
    }

    /// <summary>
    /// Runs the action on the main thread once time seconds of game time have passed.
    /// </summary>
    public static void QueueOnMainThread(Action action, float time)
    {
        Initialize();
        lock (locker)
        {
            delayed.Add(new DelayedAction { time = _current.now + time, action = action });
        }
    }

    /// <summary>
    /// Queues an action that runs alone in a later frame, spreading heavy work over frames. With
    /// unique, an equal action (same method and target) already waiting is not queued twice.
    /// </summary>
    public static void QueueOnOneAction(Action action, bool unique = true)
    {
        Initialize();
        lock (locker)
        {
            if (!unique || !oneActions.Contains(action))
            {
                oneActions.Enqueue(action);
            }
        }
    }

    /// <summary>
    /// Queues data handling (chat results) that runs one a frame; ClearDataAction drops what waits.
    /// </summary>
    public static void DataOnOneAction(Action action)
    {
        Initialize();
        lock (locker)
        {
            dataActions.Enqueue(action);
        }
    }

    public static void ClearDataAction()
    {
        lock (locker)
        {
            dataActions.Clear();
        }
    }

    public static void RunAsync(Action action)
    {
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                QueueOnMainThread(() => Debug.LogException(e));
            }
        });
    }

    // Game time read on the main thread; queued from another thread, the last frame's time.
    private volatile float lastTime;

    private float now
    {
        get { return Environment.CurrentManagedThreadId == mainThread ? Time.time : lastTime; }
    }

    private int mainThread;

    void Awake()
    {
        mainThread = Environment.CurrentManagedThreadId;
    }

    void Update()
    {
        lastTime = Time.time;
        frames++;
        if (Time.realtimeSinceStartup - fpsStart >= 1f)
        {
            Fps = Mathf.RoundToInt(frames / (Time.realtimeSinceStartup - fpsStart));
            frames = 0;
            fpsStart = Time.realtimeSinceStartup;
        }

        List<Action> due = new List<Action>();
        Action one = null;
        Action data = null;
        lock (locker)
        {
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].time <= Time.time)
                {
                    due.Add(delayed[i].action);
                    delayed.RemoveAt(i--);
                }
            }
            if (oneActions.Count > 0)
            {
                one = oneActions.Dequeue();
            }
            if (dataActions.Count > 0)
            {
                data = dataActions.Dequeue();
            }
        }
        foreach (Action a in due)
        {
            Run(a);
        }
        Run(one);
        Run(data);
    }

    private static void Run(Action action)
    {
        if (action == null)
        {
            return;
        }
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
