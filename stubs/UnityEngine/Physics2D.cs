// Plain stand-in for Unity's 2D physics (colliders, Rigidbody2D, queries, trigger messages); not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>A collider's world box: the transform's world point of the offset (mirroring and
    /// rotation included) with the size scaled by the absolute lossy scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual void Local(out Vector2 center, out Vector2 size) { center = Vector2.zero; size = Vector2.zero; }

        internal Box WorldBox()
        {
            Local(out Vector2 c, out Vector2 s);
            Transform t = transform;
            Vector3 w = t.TransformPoint(offset + c), scale = t.lossyScale;
            float hw = Math.Abs(s.x * scale.x) / 2, hh = Math.Abs(s.y * scale.y) / 2;
            return new Box { x0 = w.x - hw, y0 = w.y - hh, x1 = w.x + hw, y1 = w.y + hh };
        }

        public Bounds bounds
        {
            get
            {
                Box b = WorldBox();
                return new Bounds(new Vector3((b.x0 + b.x1) / 2, (b.y0 + b.y1) / 2, transform.position.z), new Vector3(b.x1 - b.x0, b.y1 - b.y0, 0));
            }
        }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parentT)
                {
                    Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
                    if (rb is not null) return rb;
                }
                return null;
            }
        }

        internal bool Live => on && !destroyed && go.activeInHierarchy && go.IsScene;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void Local(out Vector2 center, out Vector2 size) { center = Vector2.zero; size = this.size; }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]>();
        public int pathCount => paths.Count;
        public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
        }
        internal override void Local(out Vector2 center, out Vector2 size)
        {
            var all = paths.SelectMany(p => p).ToList();
            if (all.Count == 0) { center = size = Vector2.zero; return; }
            float x0 = all.Min(p => p.x), x1 = all.Max(p => p.x), y0 = all.Min(p => p.y), y1 = all.Max(p => p.y);
            center = new Vector2((x0 + x1) / 2, (y0 + y1) / 2);
            size = new Vector2(x1 - x0, y1 - y0);
        }
    }

    /// <summary>Falls with gravity and moves by its velocity each fixed step; lands on the top of
    /// non-trigger colliders below it (vertical resolution only).</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        internal bool Live => !destroyed && go.activeInHierarchy && go.IsScene;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    internal struct Box
    {
        internal float x0, y0, x1, y1;
        internal bool Overlaps(Box b, float grow) => x0 <= b.x1 + grow && x1 >= b.x0 - grow && y0 <= b.y1 + grow && y1 >= b.y0 - grow;
        internal bool OverlapsStrictly(Box b) => x0 < b.x1 && x1 > b.x0 && y0 < b.y1 && y1 > b.y0;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        const float Eps = 1e-3f;
        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<long, (Collider2D a, Collider2D b)> triggers = new Dictionary<long, (Collider2D, Collider2D)>();
        static Dictionary<long, (Collider2D a, Collider2D b)> contacts = new Dictionary<long, (Collider2D, Collider2D)>();

        sealed class Entry
        {
            internal Collider2D c;
            internal Box box;
            internal Rigidbody2D body;
        }

        internal static void Clear()
        {
            gravity = new Vector2(0, -9.81f);
            Array.Clear(ignored);
            triggers.Clear();
            contacts.Clear();
        }

        internal static void Ignore(int a, int b, bool ignore) { ignored[a, b] = ignore; ignored[b, a] = ignore; }

        /// <summary>After a scene load: forget pairs with destroyed colliders, without messages.</summary>
        internal static void Forget()
        {
            foreach (var d in new[] { triggers, contacts })
                foreach (var k in d.Where(p => p.Value.a.destroyed || p.Value.b.destroyed).Select(p => p.Key).ToList()) d.Remove(k);
        }

        static List<Entry> Live(bool bodies)
        {
            var list = new List<Entry>();
            foreach (Collider2D c in Host.colliders)
                if (c.Live) list.Add(new Entry { c = c, box = c.WorldBox(), body = bodies ? c.attachedRigidbody : null });
            return list;
        }

        static bool Ignored(Entry a, Entry b) => ignored[a.c.go.layer & 31, b.c.go.layer & 31];

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            if (d.sqrMagnitude == 0) return hits.ToArray();
            foreach (Entry e in Live(false))
            {
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, e.box.x0, e.box.x1, ref t0, ref t1) || !Slab(origin.y, d.y, e.box.y0, e.box.y1, ref t0, ref t1)) continue;
                hits.Add(new RaycastHit2D { collider = e.c, point = origin + d * t0, distance = t0 });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var list = new List<Collider2D>();
            foreach (Entry e in Live(false))
            {
                float dx = point.x - Math.Clamp(point.x, e.box.x0, e.box.x1), dy = point.y - Math.Clamp(point.y, e.box.y0, e.box.y1);
                if (dx * dx + dy * dy <= radius * radius) list.Add(e.c);
            }
            return list.ToArray();
        }

        /// <summary>Colliders whose box meets the box at point (the angle is not used).</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            var q = new Box { x0 = point.x - Math.Abs(size.x) / 2, x1 = point.x + Math.Abs(size.x) / 2, y0 = point.y - Math.Abs(size.y) / 2, y1 = point.y + Math.Abs(size.y) / 2 };
            var list = new List<Collider2D>();
            foreach (Entry e in Live(false)) if (e.box.Overlaps(q, 0)) list.Add(e.c);
            return list.ToArray();
        }

        /// <summary>One fixed step: gravity, motion and landing, then trigger and collision enter/exit messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Entry> live = Live(true);
            foreach (Rigidbody2D rb in Host.bodies.ToArray())
            {
                if (!rb.Live) continue;
                if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt;
                Vector2 move = rb.velocity * dt;
                if (!rb.isKinematic && move.y < 0)
                {
                    float allowed = move.y;
                    bool landed = false;
                    foreach (Entry a in live)
                    {
                        if (a.body != rb || a.c.isTrigger) continue;
                        foreach (Entry b in live)
                        {
                            if (b.c.isTrigger || b.body == rb || Ignored(a, b)) continue;
                            if (a.box.x0 < b.box.x1 - Eps && a.box.x1 > b.box.x0 + Eps && a.box.y0 >= b.box.y1 - Eps && a.box.y0 + move.y < b.box.y1)
                            {
                                allowed = landed ? Math.Max(allowed, b.box.y1 - a.box.y0) : b.box.y1 - a.box.y0;
                                landed = true;
                            }
                        }
                    }
                    if (landed)
                    {
                        move.y = allowed;
                        rb.velocity = new Vector2(rb.velocity.x, 0);
                    }
                }
                if (move.x == 0 && move.y == 0) continue;
                rb.transform.position += new Vector3(move.x, move.y, 0);
                foreach (Entry e in live)
                    if (e.body == rb) { e.box.x0 += move.x; e.box.x1 += move.x; e.box.y0 += move.y; e.box.y1 += move.y; }
            }

            var nowTriggers = new Dictionary<long, (Collider2D, Collider2D)>();
            var nowContacts = new Dictionary<long, (Collider2D, Collider2D)>();
            foreach (Entry a in live)
            {
                if (a.body is null) continue;
                foreach (Entry b in live)
                {
                    if (ReferenceEquals(a, b) || b.body == a.body || (b.body is not null && b.c.id < a.c.id) || Ignored(a, b)) continue;
                    long key = a.c.id < b.c.id ? ((long)a.c.id << 32) | (uint)b.c.id : ((long)b.c.id << 32) | (uint)a.c.id;
                    if (a.c.isTrigger || b.c.isTrigger)
                    {
                        if (a.box.OverlapsStrictly(b.box)) nowTriggers[key] = (a.c, b.c);
                    }
                    else if ((!a.body.isKinematic || (b.body is not null && !b.body.isKinematic)) && a.box.Overlaps(b.box, 0.01f))
                        nowContacts[key] = (a.c, b.c);
                }
            }
            Report(triggers, nowTriggers, "OnTriggerEnter2D", "OnTriggerExit2D", false);
            Report(contacts, nowContacts, "OnCollisionEnter2D", "OnCollisionExit2D", true);
            triggers = nowTriggers;
            contacts = nowContacts;
        }

        static void Report(Dictionary<long, (Collider2D a, Collider2D b)> before, Dictionary<long, (Collider2D a, Collider2D b)> now, string enter, string exit, bool collision)
        {
            foreach (var p in now)
                if (!before.ContainsKey(p.Key)) { Send(p.Value.a, p.Value.b, enter, collision); Send(p.Value.b, p.Value.a, enter, collision); }
            foreach (var p in before)
                if (!now.ContainsKey(p.Key)) { Send(p.Value.a, p.Value.b, exit, collision); Send(p.Value.b, p.Value.a, exit, collision); }
        }

        /// <summary>Sends to the scripts of the collider's object and of its body's object (disabled scripts too).</summary>
        static void Send(Collider2D self, Collider2D other, string message, bool collision)
        {
            if (self.destroyed || !self.go.activeInHierarchy) return;
            object arg = other;
            if (collision) arg = new Collision2D { collider = other, otherCollider = self, rigidbody = other.destroyed ? null : other.attachedRigidbody };
            Host.SendMessage(self.go, message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb is not null && !ReferenceEquals(rb.go, self.go) && rb.go.activeInHierarchy) Host.SendMessage(rb.go, message, arg);
        }
    }
}
