// Stand-in for the Unity engine's Transform (hierarchy, Find by path, local and world values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null)
                {
                    t = t.parentField;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationField.eulerAngles; }
            set { localRotationField = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentField))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentField)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool wasInScene = gameObject.inScene;
            Detach();
            if (p != null)
            {
                parentField = p;
                p.children.Add(this);
            }
            else
            {
                gameObject.sceneField = wasInScene;
                if (wasInScene)
                {
                    Engine.AddRoot(gameObject);
                }
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (!wasInScene && gameObject.inScene)
            {
                gameObject.SetInScene(true);
            }
            gameObject.Reconcile();
        }

        // Parents without keeping world values and without messages (used while cloning).
        internal void AttachTo(Transform p)
        {
            parentField = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentField != null)
            {
                parentField.children.Remove(this);
                parentField = null;
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
        }

        internal void CopyLocal(Transform src)
        {
            localPositionField = src.localPositionField;
            localRotationField = src.localRotationField;
            localScaleField = src.localScaleField;
        }

        // This transform and all below it, depth first.
        internal List<Transform> Walk()
        {
            List<Transform> all = new List<Transform>();
            Walk(this, all);
            return all;
        }

        static void Walk(Transform t, List<Transform> all)
        {
            all.Add(t);
            foreach (Transform c in t.children)
            {
                Walk(c, all);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Finds by path among children (inactive ones too); a blank placeholder invents missing parts as placeholders.
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = cur.children.Find(c => c.name == part && !c.destroyed);
                if (next == null)
                {
                    if (!cur.gameObject.placeholder || cur.destroyed)
                    {
                        return null;
                    }
                    GameObject go = new GameObject(part, false);
                    go.placeholder = true;
                    go.layer = cur.gameObject.layer;
                    next = go.transform;
                    next.AttachTo(cur);
                }
                cur = next;
            }
            return cur;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }
    }
}
