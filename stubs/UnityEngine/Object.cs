// Stand-in for the Unity engine's Object (names, null semantics of destroyed objects, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = System.Threading.Interlocked.Increment(ref nextId);
        string name_ = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            // The stored name is returned even after the object is destroyed. In Unity, reading
            // name on a destroyed object throws MissingReferenceException.
            get { return name_; }
            set { name_ = value; }
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && Compare(this, other as Object);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool Compare(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.destroyed;
            }
            if (aNull)
            {
                return b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Compare(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Compare(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null && !obj.destroyed)
            {
                Engine.ScheduleDestroy(obj, Time.time + t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj != null && !obj.destroyed)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                go.DestroyTree();
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed. Destroy the game object instead.");
            }
            else if (c != null)
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, t =>
            {
                t.position = position;
                t.rotation = rotation;
            });
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        // Instantiate: clones a game object tree (or the tree of a component's object) with its components;
        // references to objects inside the cloned tree are remapped to their clones.
        static Object Clone(Object original, Action<Transform> place)
        {
            if ((object)original == null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // In this stub this is a shallow copy, so list, array and class fields stay shared
                // with the original. Unity copies such an object through serialization, so its
                // serialized collections come out as new instances.
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = System.Threading.Interlocked.Increment(ref nextId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, null, map);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is Component && !(kv.Key is Transform))
                {
                    CopyFields(kv.Key, kv.Value, map);
                }
            }
            if (place != null)
            {
                place(root.transform);
            }
            root.SetInScene(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.placeholder = src.placeholder;
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeSelfField = src.activeSelf;
            Transform t = go.transform;
            t.CopyLocal(src.transform);
            if (parent != null)
            {
                t.AttachTo(parent);
            }
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                Behaviour b = copy as Behaviour;
                if (b != null)
                {
                    b.enabledField = ((Behaviour)c).enabledField;
                }
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        static bool IsStandIn(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "UnityEngine" || asm == "NGUI";
        }

        // Copies what the engine serializes: public or [SerializeField] fields that are not readonly (all fields of
        // stand-in types); delegates are not serialized.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!standIn && (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))))
                    {
                        continue;
                    }
                    object value;
                    if (CloneValue(f.GetValue(src), map, standIn, 0, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        static bool CloneValue(object v, Dictionary<Object, Object> map, bool standIn, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return true;
            }
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type type = v.GetType();
            if (type.IsValueType)
            {
                return true;
            }
            if (depth > 7)
            {
                return false;
            }
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e;
                    if (CloneValue(arr.GetValue(i), map, standIn, depth + 1, out e))
                    {
                        copy.SetValue(e, i);
                    }
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e;
                    CloneValue(item, map, standIn, depth + 1, out e);
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (standIn && v is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict)
                {
                    object k, val;
                    CloneValue(e.Key, map, standIn, depth + 1, out k);
                    CloneValue(e.Value, map, standIn, depth + 1, out val);
                    copy[k] = val;
                }
                result = copy;
                return true;
            }
            if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !(v is IEnumerable))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object e;
                        if (CloneValue(f.GetValue(v), map, standIn, depth + 1, out e))
                        {
                            f.SetValue(copy, e);
                        }
                    }
                }
                result = copy;
                return true;
            }
            return standIn;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
