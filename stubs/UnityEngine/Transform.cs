// Stands in for the Unity engine's Transform: position, rotation and scale through the parent chain, and the child order.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        internal void CopyLocal(Transform t)
        {
            lp = t.lp;
            lr = t.lr;
            ls = t.ls;
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => p == null ? lp : p.TransformPoint(lp);
            set => lp = p == null ? value : p.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 v)
        {
            Vector3 x = lp + lr * Vector3.Scale(ls, v);
            return p == null ? x : p.TransformPoint(x);
        }

        public Vector3 InverseTransformPoint(Vector3 v)
        {
            Vector3 x = Quaternion.Inverse(lr) * ((p == null ? v : p.InverseTransformPoint(v)) - lp);
            return new Vector3(x.x / ls.x, x.y / ls.y, x.z / ls.z);
        }

        public Transform root => p == null ? this : p.root;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, p))
                return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            p?.children.Remove(this);
            p = parent;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(ws.x / s.x, ws.y / s.y, ws.z / s.z);
            }
            gameObject.Changed(was);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here; in Unity the call reorders root objects
            // within the scene.
            if (p == null)
                return;
            p.children.Remove(this);
            p.children.Insert(Mathf.Clamp(index, 0, p.children.Count), this);
        }
    }
}
