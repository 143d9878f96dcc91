// Plain stand-in for Unity's Transform and RectTransform; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>Local position, rotation and scale under a parent. The world pose is the composed
    /// affine map, cached until this or a parent changes (so a 180° turn about y mirrors x).</summary>
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal int version;
        bool dirty = true, inverted;
        Vector3 wp, cx, cy, cz, ix, iy, iz, lossy;
        Quaternion wr;

        internal bool Changed(int seen) => dirty || version != seen;

        internal void Dirty()
        {
            if (dirty) return;
            dirty = true;
            version++;
            if (go is not null && go.hasCollider) Physics2D.Moved(go);
            foreach (Transform c in children) c.Dirty();
        }
        internal void ForceDirty() { dirty = false; Dirty(); }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        void Calc()
        {
            if (!dirty) return;
            Vector3 ax = lr * new Vector3(ls.x, 0, 0), ay = lr * new Vector3(0, ls.y, 0), az = lr * new Vector3(0, 0, ls.z);
            if (parentT is null) (wp, cx, cy, cz, wr, lossy) = (lp, ax, ay, az, lr, ls);
            else
            {
                Transform p = parentT;
                (wp, cx, cy, cz, wr) = (p.TransformPoint(lp), p.Linear(ax), p.Linear(ay), p.Linear(az), p.wr * lr);
                lossy = new Vector3(p.lossy.x * ls.x, p.lossy.y * ls.y, p.lossy.z * ls.z);
            }
            dirty = inverted = false;
        }

        Vector3 Linear(Vector3 v) => cx * v.x + cy * v.y + cz * v.z;

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public Vector3 localPosition { get => lp; set { lp = value; Dirty(); } }
        public Vector3 localScale { get => ls; set { ls = value; Dirty(); } }
        public Vector3 position
        {
            get { Calc(); return wp; }
            set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); Dirty(); }
        }
        public Quaternion rotation
        {
            get { Calc(); return wr; }
            set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; Dirty(); }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Internal here, while Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale { get { Calc(); return lossy; } }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        internal Transform root { get { Transform t = this; while (t.parentT is not null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A descendant by a path of child names ("a/b").</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.Find(c => c.go.name == part)) is null) return null;
            return t;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            for (Transform t = p; t is not null; t = t.parentT) if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentT is not null) RemoveRef(parentT.children, this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                lp = p is null ? pos : p.InverseTransformPoint(pos);
                lr = p is null ? rot : Quaternion.Inverse(p.rotation) * rot;
                ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            ForceDirty();
            if (wasActive != go.activeInHierarchy) Host.ActivationChanged(go);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 TransformPoint(Vector3 position) { Calc(); return wp + Linear(position); }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Calc();
            if (!inverted)
            {
                // Rows of the inverse of the matrix whose columns are cx, cy, cz.
                Vector3 r0 = Cross(cy, cz), r1 = Cross(cz, cx), r2 = Cross(cx, cy);
                float det = Vector3.Dot(cx, r0), k = System.Math.Abs(det) < 1e-12f ? 0 : 1 / det;
                (ix, iy, iz, inverted) = (r0 * k, r1 * k, r2 * k, true);
            }
            Vector3 d = position - wp;
            return new Vector3(Vector3.Dot(ix, d), Vector3.Dot(iy, d), Vector3.Dot(iz, d));
        }
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

        /// <summary>AddComponent&lt;RectTransform&gt;: a RectTransform takes this one's place.</summary>
        internal void BecomeRect()
        {
            var rt = new RectTransform { lp = lp, lr = lr, ls = ls, parentT = parentT, children = children, go = go };
            if (parentT is not null) parentT.children[parentT.children.FindIndex(x => ReferenceEquals(x, this))] = rt;
            foreach (Transform c in children) c.parentT = rt;
            go.comps[go.comps.FindIndex(x => ReferenceEquals(x, this))] = rt;
            go.tr = rt;
            destroyed = true;
            rt.ForceDirty();
        }

        internal void CopyPose(Transform s)
        {
            (lp, lr, ls) = (s.lp, s.lr, s.ls);
            if (this is RectTransform r && s is RectTransform sr) r.sizeDelta = sr.sizeDelta;
            Dirty();
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Sets sizeDelta to the size whatever the anchors; Unity subtracts the anchored share of
        /// the parent's size, so the two agree only when the anchors coincide.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }
}
