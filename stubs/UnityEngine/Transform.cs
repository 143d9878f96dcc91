// Plain stand-in for Unity's Transform and RectTransform; not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>Local position, rotation and scale under a parent; the world pose is the composed
    /// affine map, cached until something above changes.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        bool dirty = true, invValid;
        Vector3 wp, cx, cy, cz, ix, iy, iz, lossy;
        Quaternion wr;

        internal void Dirty()
        {
            if (dirty) return;
            dirty = true;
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
            if (parentT is null) { wp = lp; cx = ax; cy = ay; cz = az; wr = lr; lossy = ls; }
            else
            {
                Transform p = parentT;
                p.Calc();
                wp = p.TransformPoint(lp);
                cx = p.Linear(ax); cy = p.Linear(ay); cz = p.Linear(az);
                wr = p.wr * lr;
                lossy = Vector3.Scale(p.lossy, ls);
            }
            dirty = false;
            invValid = false;
        }

        Vector3 Linear(Vector3 v) => cx * v.x + cy * v.y + cz * v.z;

        void CalcInverse()
        {
            Calc();
            if (invValid) return;
            // Rows of the inverse of the matrix whose columns are cx, cy, cz.
            Vector3 r0 = Cross(cy, cz), r1 = Cross(cz, cx), r2 = Cross(cx, cy);
            float det = Vector3.Dot(cx, r0);
            float k = System.Math.Abs(det) < 1e-12f ? 0 : 1 / det;
            ix = r0 * k; iy = r1 * k; iz = r2 * k;
            invValid = true;
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public Vector3 localPosition { get => lp; set { lp = value; Dirty(); } }
        public Quaternion localRotation { get => lr; set { lr = value; Dirty(); } }
        public Vector3 localScale { get => ls; set { ls = value; Dirty(); } }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }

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
        public Vector3 lossyScale { get { Calc(); return lossy; } }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentT is not null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>A descendant by a path of child names ("a/b").</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t is not null; t = t.parentT) if (ReferenceEquals(t, p)) return true;
            return false;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.IsChildOf(this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentT is not null) RemoveRef(parentT.children, this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                if (p is null) { lp = pos; lr = rot; ls = scale; }
                else
                {
                    lp = p.InverseTransformPoint(pos);
                    lr = Quaternion.Inverse(p.rotation) * rot;
                    Vector3 ps = p.lossyScale;
                    ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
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
            CalcInverse();
            Vector3 d = position - wp;
            return new Vector3(Vector3.Dot(ix, d), Vector3.Dot(iy, d), Vector3.Dot(iz, d));
        }
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

        /// <summary>AddComponent&lt;RectTransform&gt;: a RectTransform takes this one's place.</summary>
        internal void BecomeRect()
        {
            var rt = new RectTransform { lp = lp, lr = lr, ls = ls, parentT = parentT, children = children, go = go };
            if (parentT is not null) parentT.children[parentT.children.FindIndex(x => ReferenceEquals(x, this))] = rt;
            foreach (Transform c in children) c.parentT = rt;
            go.comps[go.comps.FindIndex(x => ReferenceEquals(x, this))] = rt;
            Host.Track(rt);
            go.tr = rt;
            destroyed = true;
            rt.ForceDirty();
        }

        internal void CopyPose(Transform s)
        {
            lp = s.lp; lr = s.lr; ls = s.ls;
            if (this is RectTransform r && s is RectTransform sr) r.sizeDelta = sr.sizeDelta;
            Dirty();
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }
}
