// Stand-in for the Unity engine's MonoBehaviour (messages by reflection, coroutines, Invoke) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }


    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }


    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }


    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            // Fixed at true here, and progress at 1, whereas in Unity both report how far the
            // operation has got. A coroutine that yields one resumes on the next frame, because
            // Ready treats it like any other value with no wait time.
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }


    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFramePass)
        {
            if (done || endOfFrame != endOfFramePass || Time.frameCount < resumeFrame)
            {
                return false;
            }
            if (waitingFor is WWW www)
            {
                return www.isDone;
            }
            if (waitingFor is Coroutine c)
            {
                return c.done;
            }
            return Time.time >= resumeTime;
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    owner.routines.Remove(this);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        owner.routines.Remove(this);
                        done = true;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = y;
                endOfFrame = y is WaitForEndOfFrame;
                resumeFrame = endOfFrame && Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
                resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
        }
    }


    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool live;
        internal bool started;
        internal bool registered;
        internal readonly List<Coroutine> routines = new List<Coroutine>();


        internal override void OnEnabledChanged()
        {
            if (gameObject.inScene)
            {
                Reconcile();
            }
        }

        internal void Reconcile()
        {
            if (destroyed || !gameObject.inScene)
            {
                return;
            }
            if (!awakened && gameObject.activeInHierarchy)
            {
                awakened = true;
                Call("Awake");
                if (destroyed)
                {
                    return;
                }
            }
            bool active = gameObject.activeInHierarchy;
            bool want = awakened && active && enabledField;
            if (want && !live)
            {
                live = true;
                Call("OnEnable");
            }
            else if (!want && live)
            {
                live = false;
                Call("OnDisable");
            }
            if (!active)
            {
                StopAllCoroutines();
            }
        }

        internal void DestroyMessages()
        {
            if (live)
            {
                live = false;
                Call("OnDisable");
            }
            if (awakened)
            {
                Call("OnDestroy");
            }
            StopAllCoroutines();
            Engine.CancelInvokes(this, null);
            destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The method a message names: any access level, declared here or on a base class, with at most one parameter.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                MethodInfo found;
                if (!methods.TryGetValue((type, name), out found))
                {
                    for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                            {
                                found = m;
                                break;
                            }
                        }
                    }
                    methods[(type, name)] = found;
                }
                return found;
            }
        }

        internal bool HasMethod(string name)
        {
            return FindMethod(GetType(), name) != null;
        }

        // Messages sent from inside messages (a component added in an Awake) nest; a runaway chain is cut with the
        // exception the player's runtime raises for it, logged like any other, so that the frame goes on.
        [ThreadStatic] static int depth;

        // Calls a message; an exception is logged and the caller goes on.
        internal object Call(string name, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null)
            {
                return null;
            }
            if (depth >= 64)
            {
                Debug.LogException(new StackOverflowException(GetType().Name + "." + name + " nested too deep"));
                return null;
            }
            depth++;
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            finally
            {
                depth--;
            }
            return null;
        }

        internal bool Send(string name, object arg)
        {
            if (FindMethod(GetType(), name) == null)
            {
                return false;
            }
            object r = Call(name, arg);
            if (r is IEnumerator e)
            {
                StartCoroutine(e);
            }
            return true;
        }

        internal void RunStart()
        {
            started = true;
            if (Call("Start") is IEnumerator e)
            {
                StartCoroutine(e);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            routines.Add(c);
            Engine.AddCoroutine(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator e = Call(methodName, value) as IEnumerator;
            if (e == null)
            {
                return null;
            }
            Coroutine c = StartCoroutine(e);
            if (c != null)
            {
                c.methodName = methodName;
            }
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Stop(c => c.stack.Count > 0 && c.stack.ToArray()[c.stack.Count - 1] == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Stop(c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Stop(c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Stop(c => true);
        }

        void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (match(c))
                {
                    c.done = true;
                    routines.Remove(c);
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return Engine.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }
    }
}
