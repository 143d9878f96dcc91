// Plain stand-in for Unity's 2D physics (colliders, Rigidbody2D, queries, trigger and contact messages); not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>Its world box: the transform's world point of the offset (mirroring and rotation
    /// included), the size scaled by the absolute lossy scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        Vector2 offsetValue;
        public Vector2 offset { get => offsetValue; set { offsetValue = value; Physics2D.Moved(go); } }
        internal virtual void Local(out Vector2 center, out Vector2 size) => center = size = Vector2.zero;

        Box box;
        Transform boxOf;
        int boxVersion;
        Vector2 boxAt, boxSize;
        internal List<long> cells = new List<long>();
        internal bool big;
        internal int stamp;

        /// <summary>The world box, cached until the transform, offset or size changes.</summary>
        internal Box WorldBox()
        {
            Local(out Vector2 c, out Vector2 s);
            Transform t = go.tr;
            Vector2 at = offsetValue + c;
            if (ReferenceEquals(t, boxOf) && !t.Changed(boxVersion) && at.Equals(boxAt) && s.Equals(boxSize)) return box;
            // The box stays axis-aligned. Rotation only moves the offset's world point and never
            // turns the shape, whereas Unity rotates the collider's shape with its transform.
            Vector3 w = t.TransformPoint(at), scale = t.lossyScale;
            float hw = Math.Abs(s.x * scale.x) / 2, hh = Math.Abs(s.y * scale.y) / 2;
            (boxOf, boxVersion, boxAt, boxSize) = (t, t.version, at, s);
            return box = new Box { x0 = w.x - hw, y0 = w.y - hh, x1 = w.x + hw, y1 = w.y + hh };
        }

        public Bounds bounds
        {
            get
            {
                Box b = WorldBox();
                return new Bounds(new Vector3((b.x0 + b.x1) / 2, (b.y0 + b.y1) / 2, transform.position.z), new Vector3(b.x1 - b.x0, b.y1 - b.y0, 0));
            }
        }

        /// <summary>The Rigidbody2D on this object or its nearest parent.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = go.tr; t is not null; t = t.parentT)
                    if (t.go.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal bool Live => on && !destroyed && !go.dying && go.activeInHierarchy && go.IsScene;

        internal override void CopyFrom(Component source, IDictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            (boxOf, cells, big) = (null, new List<long>(), false);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 sizeValue = Vector2.one;
        public Vector2 size { get => sizeValue; set { sizeValue = value; Physics2D.Moved(go); } }
        internal override void Local(out Vector2 center, out Vector2 size) { center = Vector2.zero; size = sizeValue; }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]>();
        Vector2 center, size;

        /// <summary>Sets a path; the collider's box is the box of all path points.</summary>
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
            var all = paths.SelectMany(p => p).DefaultIfEmpty().ToList();
            float x0 = all.Min(p => p.x), x1 = all.Max(p => p.x), y0 = all.Min(p => p.y), y1 = all.Max(p => p.y);
            (center, size) = (new Vector2((x0 + x1) / 2, (y0 + y1) / 2), new Vector2(x1 - x0, y1 - y0));
            Physics2D.Moved(go);
        }
        /// <summary>
        /// Queries and landing use only this bounding box of all paths, not the polygon itself as
        /// in Unity. For example, the triangle (0,0),(2,0),(0,2) contains the point (1.5,1.5) here,
        /// although Unity's shape would not.
        /// </summary>
        internal override void Local(out Vector2 center, out Vector2 size) { center = this.center; size = this.size; }
    }

    /// <summary>Takes gravity and moves by its velocity each fixed step; lands on the top of
    /// non-trigger colliders below it, or is lifted onto static ground its feet sank into (vertical resolution only).</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // This stub changes velocity at once. Unity stores a Force-mode force and applies it
            // in the next simulation step, so reading velocity right after the call shows no
            // change there. Example: mass 2, force (10,0) and fixedDeltaTime 0.02 add 0.1 to
            // velocity.x here immediately.
            if (!isKinematic) velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        internal bool Live => !destroyed && go.activeInHierarchy && go.IsScene;

        /// <summary>Its live colliders: on its object, and on children without a body of their own.</summary>
        internal List<Collider2D> Colliders() => go.GetComponentsInChildren<Collider2D>().Where(c => c.Live && ReferenceEquals(c.Body, this)).ToList();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        /// <summary>The other body's object, or the other collider's when it has no body.</summary>
        public GameObject gameObject => (collider.Body ?? (Component)collider).gameObject;
    }

    internal struct Box
    {
        internal float x0, y0, x1, y1;
        internal Box(Vector2 p, float hw, float hh) { x0 = p.x - hw; x1 = p.x + hw; y0 = p.y - hh; y1 = p.y + hh; }
        internal bool Meets(Box b, float grow = 0) => x0 <= b.x1 + grow && x1 >= b.x0 - grow && y0 <= b.y1 + grow && y1 >= b.y0 - grow;
        internal bool Overlaps(Box b) => x0 < b.x1 && x1 > b.x0 && y0 < b.y1 && y1 > b.y0;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        const float Eps = 1e-3f;
        const int MaxCells = 64;
        static Dictionary<long, (Collider2D a, Collider2D b)> triggers = new Dictionary<long, (Collider2D, Collider2D)>();
        static Dictionary<long, (Collider2D a, Collider2D b)> contacts = new Dictionary<long, (Collider2D, Collider2D)>();

        // A grid of 1×1 cells over the colliders' boxes, brought up to date lazily for objects that moved.
        static readonly Dictionary<long, List<Collider2D>> grid = new Dictionary<long, List<Collider2D>>();
        static readonly List<Collider2D> bigOnes = new List<Collider2D>();
        static readonly HashSet<GameObject> moved = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        static int stamp, minX, minY, maxX, maxY;

        internal static void Clear()
        {
            gravity = new Vector2(0, -9.81f);
            triggers.Clear();
            contacts.Clear();
            grid.Clear();
            bigOnes.Clear();
            moved.Clear();
            (minX, minY, maxX, maxY) = (int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
        }
        static Physics2D() => Clear();

        internal static void Moved(GameObject g) { if (g is not null) moved.Add(g); }
        static long Key(int x, int y) => ((long)x << 32) | (uint)y;
        static int F(float v) => (int)Math.Floor(v);

        static void Place(Collider2D c)
        {
            Unplace(c);
            if (c.destroyed) return;
            Box b = c.WorldBox();
            if (!((Math.Floor(b.x1) - Math.Floor(b.x0) + 1) * (Math.Floor(b.y1) - Math.Floor(b.y0) + 1) <= MaxCells)) { bigOnes.Add(c); c.big = true; return; }
            for (int x = F(b.x0); x <= F(b.x1); x++)
                for (int y = F(b.y0); y <= F(b.y1); y++)
                {
                    if (!grid.TryGetValue(Key(x, y), out var list)) grid[Key(x, y)] = list = new List<Collider2D>();
                    list.Add(c);
                    c.cells.Add(Key(x, y));
                    (minX, minY, maxX, maxY) = (Math.Min(minX, x), Math.Min(minY, y), Math.Max(maxX, x), Math.Max(maxY, y));
                }
        }

        static void Unplace(Collider2D c)
        {
            if (c.big) Transform.RemoveRef(bigOnes, c);
            foreach (long k in c.cells) Transform.RemoveRef(grid[k], c);
            c.cells.Clear();
            c.big = false;
        }

        /// <summary>After destroys: destroyed colliders leave the grid.</summary>
        internal static void Forget()
        {
            foreach (Collider2D c in Host.colliders) if (c.destroyed) Unplace(c);
        }

        /// <summary>Ends the trigger pairs of colliders that are no longer live (disabled, deactivated or being destroyed)
        /// now, with exit messages, while those colliders can still be read, as Unity does.</summary>
        internal static void Left()
        {
            foreach (var p in triggers.Where(p => !p.Value.a.Live || !p.Value.b.Live).ToList())
                if (triggers.Remove(p.Key)) { Send(p.Value.a, p.Value.b, "OnTriggerExit2D"); Send(p.Value.b, p.Value.a, "OnTriggerExit2D"); }
        }

        /// <summary>The live colliders whose box may meet q, in creation order.</summary>
        static List<Collider2D> Near(Box q)
        {
            foreach (GameObject g in moved)
                foreach (Component c in g.comps)
                    if (c is Collider2D col) Place(col);
            moved.Clear();
            int x0 = Math.Max(F(Math.Max(q.x0, -1e9f)), minX), y0 = Math.Max(F(Math.Max(q.y0, -1e9f)), minY);
            int x1 = Math.Min(F(Math.Min(q.x1, 1e9f)), maxX), y1 = Math.Min(F(Math.Min(q.y1, 1e9f)), maxY);
            if ((double)(x1 - x0 + 1) * (y1 - y0 + 1) > 4 * MaxCells) return Host.colliders.Where(c => c.Live).ToList();
            var list = new List<Collider2D>();
            stamp++;
            for (int x = x0; x <= x1; x++)
                for (int y = y0; y <= y1; y++)
                    if (grid.TryGetValue(Key(x, y), out var cell))
                        foreach (Collider2D c in cell) Take(c, list);
            foreach (Collider2D c in bigOnes) Take(c, list);
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }

        static void Take(Collider2D c, List<Collider2D> list)
        {
            if (c.stamp != stamp && c.Live) list.Add(c);
            c.stamp = stamp;
        }

        /// <summary>Every collider box the ray meets within distance, nearest first (distance 0 when it starts inside).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 d = direction.normalized, end = origin + d * Math.Min(distance, 1e6f);
            var hits = new List<RaycastHit2D>();
            if (d.sqrMagnitude == 0) return hits.ToArray();
            foreach (Collider2D c in Near(new Box { x0 = Math.Min(origin.x, end.x), y0 = Math.Min(origin.y, end.y), x1 = Math.Max(origin.x, end.x), y1 = Math.Max(origin.y, end.y) }))
            {
                // The ray is tested against the axis-aligned world box, so point and distance mark
                // where the ray enters that box rather than the collider's real shape.
                Box b = c.WorldBox();
                float t0 = 0, t1 = distance;
                if (Slab(origin.x, d.x, b.x0, b.x1, ref t0, ref t1) && Slab(origin.y, d.y, b.y0, b.y1, ref t0, ref t1))
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * t0, distance = t0 });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Near(new Box(point, radius, radius)).Where(c =>
            {
                Box b = c.WorldBox();
                float dx = point.x - Math.Clamp(point.x, b.x0, b.x1), dy = point.y - Math.Clamp(point.y, b.y0, b.y1);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        /// <summary>The colliders whose box meets the box at point (the angle is not used).</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            var q = new Box(point, Math.Abs(size.x) / 2, Math.Abs(size.y) / 2);
            return Near(q).Where(c => c.WorldBox().Meets(q)).ToArray();
        }

        /// <summary>One fixed step: gravity, motion and landing, then trigger and contact enter/exit messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var live = Host.bodies.Where(rb => rb.Live).ToList();
            foreach (Rigidbody2D rb in live)
            {
                if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt;
                Vector2 move = rb.velocity * dt;
                bool landed = false;
                if (!rb.isKinematic && move.y < 0)
                    foreach (Collider2D own in rb.Colliders().Where(c => !c.isTrigger))
                    {
                        Box a = own.WorldBox();
                        foreach (Collider2D other in Near(new Box { x0 = a.x0, x1 = a.x1, y0 = a.y0 + move.y, y1 = (a.y0 + a.y1) / 2 }))
                        {
                            Box b = other.WorldBox();
                            if (other.isTrigger || ReferenceEquals(other.Body, rb)) continue;
                            if (a.x0 < b.x1 - Eps && a.x1 > b.x0 + Eps && (a.y0 >= b.y1 - Eps || other.Body == null && a.y0 > b.y0 && (a.y0 + a.y1) / 2 > b.y1) && a.y0 + move.y < b.y1)
                            {
                                move.y = landed ? Math.Max(move.y, b.y1 - a.y0) : b.y1 - a.y0;
                                landed = true;
                            }
                        }
                    }
                if (landed)
                {
                    // Ground friction (0.4 of the body's weight) slows sideways sliding to a stop.
                    float friction = 0.4f * -gravity.y * rb.gravityScale * dt;
                    rb.velocity = new Vector2(Math.Abs(rb.velocity.x) <= friction ? 0 : rb.velocity.x - Math.Sign(rb.velocity.x) * friction, 0);
                }
                // Only a downward move is clipped. Sideways and upward moves pass through
                // colliders, and bodies never push each other, unlike Unity's solver, which
                // resolves contacts in every direction.
                if (move.x != 0 || move.y != 0) rb.transform.position += new Vector3(move.x, move.y, 0);
            }

            var nowTriggers = new Dictionary<long, (Collider2D, Collider2D)>();
            var nowContacts = new Dictionary<long, (Collider2D, Collider2D)>();
            foreach (Rigidbody2D rb in live.Where(rb => rb.Live))
                foreach (Collider2D a in rb.Colliders())
                {
                    Box ab = a.WorldBox();
                    foreach (Collider2D b in Near(new Box { x0 = ab.x0 - 0.01f, y0 = ab.y0 - 0.01f, x1 = ab.x1 + 0.01f, y1 = ab.y1 + 0.01f }))
                    {
                        Rigidbody2D other = b.Body;
                        if (ReferenceEquals(other, rb) || (other is not null && b.id < a.id)) continue;
                        long key = Key(Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                        if (a.isTrigger || b.isTrigger) { if (ab.Overlaps(b.WorldBox())) nowTriggers[key] = (a, b); }
                        else if ((!rb.isKinematic || other?.isKinematic == false) && ab.Meets(b.WorldBox(), 0.01f)) nowContacts[key] = (a, b);
                    }
                }
            Report(triggers, nowTriggers, "OnTriggerEnter2D", "OnTriggerExit2D");
            Report(contacts, nowContacts, "OnCollisionEnter2D", "OnCollisionExit2D");
            (triggers, contacts) = (nowTriggers, nowContacts);
        }

        static void Report(Dictionary<long, (Collider2D a, Collider2D b)> before, Dictionary<long, (Collider2D a, Collider2D b)> now, string enter, string exit)
        {
            foreach (var p in now.Where(p => !before.ContainsKey(p.Key)).ToList()) { Send(p.Value.a, p.Value.b, enter); Send(p.Value.b, p.Value.a, enter); }
            foreach (var p in before.Where(p => !now.ContainsKey(p.Key)).ToList()) if (before.Remove(p.Key)) { Send(p.Value.a, p.Value.b, exit); Send(p.Value.b, p.Value.a, exit); }
        }

        /// <summary>To the scripts of the collider's object and of its body's object (disabled scripts too).</summary>
        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || self.go.dying || !self.go.activeInHierarchy) return;
            object arg = message.Contains("Collision") ? new Collision2D { collider = other } : other;
            Host.SendMessage(self.go, message, arg);
            if (self.Body is Rigidbody2D rb && !ReferenceEquals(rb.go, self.go) && rb.go.activeInHierarchy) Host.SendMessage(rb.go, message, arg);
        }
    }
}
