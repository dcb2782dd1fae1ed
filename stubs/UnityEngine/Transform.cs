// Stand-in for Unity's Transform (UnityEngine): hierarchy and local/world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform p;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => p != null ? p.TransformPoint(lp) : lp; set => lp = p != null ? p.InverseTransformPoint(value) : value; }
        public Quaternion rotation { get => p != null ? p.rotation * lr : lr; set => lr = p != null ? Quaternion.Inverse(p.rotation) * value : value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p != null ? Vector3.Scale(p.lossyScale, ls) : ls;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p != null ? p.TransformPoint(v) : v; }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            if (p != null) v = p.InverseTransformPoint(v);
            return Div(Quaternion.Inverse(lr) * (v - lp), ls);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Rotate(Vector3 eulerAngles) => lr = lr * Quaternion.Euler(eulerAngles);
        public void Translate(Vector3 translation) => position += rotation * translation;

        public Transform parent
        {
            get => p;
            set
            {
                if (ReferenceEquals(value, p)) return;
                Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
                p?.kids.Remove(this);
                p = value;
                p?.kids.Add(this);
                position = wp; rotation = wr;
                ls = p != null ? Div(ws, p.lossyScale) : ws;
                Engine.SyncTree(this);
            }
        }
        public Transform root => p != null ? p.root : this;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public Transform Find(string name)
        {
            var t = this;
            foreach (var s in name.Split('/'))
                if ((t = t.kids.Find(k => k.name == s)) == null) return null;
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    }
}
