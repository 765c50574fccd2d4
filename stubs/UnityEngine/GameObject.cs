// Stand-in for the Unity engine's GameObject (active state, components, Find, SendMessage, blank placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }


    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool sceneField;
        internal bool dontDestroyOnLoad;
        // A blank placeholder (art and prefabs are not shipped): Find(path) and GetComponent of engine/NGUI types invent.
        internal bool placeholder;
        readonly Transform transform_;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform_ = new Transform();
            transform_.gameObject = this;
            components.Add(transform_);
            sceneField = inScene;
            if (inScene)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return transform_; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform_; t != null; t = t.parentField)
                {
                    if (!t.gameObject.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool inScene
        {
            get { return transform_.root.gameObject.sceneField; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField != value)
            {
                activeSelfField = value;
                Reconcile();
            }
        }

        // Brings the messages of every behaviour in this subtree in line with its active/enabled state.
        internal void Reconcile()
        {
            if (!inScene)
            {
                return;
            }
            foreach (Transform t in transform_.Walk())
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                    {
                        mb.Reconcile();
                    }
                }
            }
        }

        internal void SetInScene(bool value)
        {
            sceneField = value;
            if (value)
            {
                Engine.AddRoot(this);
                foreach (Transform t in transform_.Walk())
                {
                    foreach (Component c in t.gameObject.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Engine.Register(mb);
                        }
                    }
                }
                Reconcile();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && inScene)
            {
                Engine.Register(mb);
                mb.Reconcile();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.DestroyMessages();
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            List<Transform> all = transform_.Walk();
            foreach (Transform t in all)
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        mb.DestroyMessages();
                    }
                }
            }
            transform_.Detach();
            foreach (Transform t in all)
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components)
                {
                    c.destroyed = true;
                }
            }
        }

        static bool IsStandIn(Type type)
        {
            string asm = type.Assembly.GetName().Name;
            return (asm == "UnityEngine" || asm == "NGUI") && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform);
        }

        internal Component Invent(Type type)
        {
            return placeholder && !destroyed && IsStandIn(type) ? AddComponent(type) : null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return Invent(type);
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            foreach (Component c in Collect(type, false))
            {
                return c;
            }
            // As in GetComponent, a placeholder with no match in its active subtree invents the
            // component on itself, where the engine returns null.
            return Invent(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Collect(typeof(T), includeInactive).ConvertAll(c => (T)(object)c).ToArray();
        }

        List<Component> Collect(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(transform_, type, includeInactive, found);
            return found;
        }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                Collect(child, type, includeInactive, found);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        received |= mb.Send(methodName, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Finds an active object by name, or by path ("a/b"; a leading '/' starts at the scene roots).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots())
            {
                List<Transform> candidates = fromRoot ? new List<Transform> { root.transform } : root.transform.Walk();
                foreach (Transform t in candidates)
                {
                    if (t.name != parts[0] || !t.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform found = parts.Length == 1 ? t : t.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }
    }
}
