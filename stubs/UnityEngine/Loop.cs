// Plain stand-in for Unity's player loop (script messages, lifecycle, destroys, coroutines, Time); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A script method found by name (private ones and base classes' too), as Unity's messages are.</summary>
    internal sealed class Message
    {
        MethodInfo method;
        ParameterInfo[] parameters;
        static readonly Dictionary<(Type, string), Message> cache = new Dictionary<(Type, string), Message>();

        internal static void ClearCache() => cache.Clear();

        internal static Message Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out Message m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && (m == null || mi.GetParameters().Length < m.parameters.Length))
                        m = new Message { method = mi, parameters = mi.GetParameters() };
            return cache[(type, name)] = m;
        }

        /// <summary>Calls it, passing arg to a first parameter; an exception is logged; a returned IEnumerator runs as a coroutine.</summary>
        internal void Invoke(MonoBehaviour target, object arg = null)
        {
            try
            {
                object[] args = parameters.Length == 0 ? null : new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    Type p = parameters[i].ParameterType;
                    args[i] = i == 0 && p.IsInstanceOfType(arg) ? arg : p.IsValueType ? Activator.CreateInstance(p) : null;
                }
                if (method.Invoke(target, args) is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (Exception e) { Host.LogException(e); }
        }
    }

    public static partial class Host
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider2D> colliders = new List<Collider2D>();
        internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static List<Animation> animations = new List<Animation>();
        internal static List<Camera> cameras = new List<Camera>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static string pendingScene;
        internal static double time, fixedTime;
        internal static float frameDelta;
        internal static int frameCount;
        internal static bool inFixed;
        static bool sweep;

        static void Call(MonoBehaviour mb, string message) => Message.Find(mb.GetType(), message)?.Invoke(mb);

        internal static void Track(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb: behaviours.Add(mb); break;
                case Collider2D col: colliders.Add(col); col.go.hasCollider = true; Physics2D.Moved(col.go); break;
                case Rigidbody2D rb: bodies.Add(rb); break;
                case Animation a: animations.Add(a); break;
                case Camera cam: cameras.Add(cam); break;
            }
        }

        /// <summary>Awake (once) and OnEnable for a script on an active scene object.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.IsScene || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.on && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy) { mb.enableCalled = true; Call(mb, "OnEnable"); }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>The object may have become active or inactive in the hierarchy: wake or disable its scripts and its children's.</summary>
        internal static void ActivationChanged(GameObject g)
        {
            bool active = g.activeInHierarchy;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) { if (active) Wake(mb); else Disable(mb); }
            foreach (Transform child in g.tr.children.ToArray())
                if (child.go.activeSelfFlag) ActivationChanged(child.go);
        }

        internal static void EnabledChanged(MonoBehaviour mb) { if (mb.on) Wake(mb); else Disable(mb); }

        static bool Runs(MonoBehaviour mb) => mb.started && mb.on && !mb.destroyed && mb.go.activeInHierarchy && mb.go.IsScene;

        /// <summary>Destroys now: OnDisable and OnDestroy on the scripts (the children's too), then the objects are gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            sweep = true;
            if (obj is GameObject g)
            {
                if (g.dying) return;
                var all = g.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToList();
                foreach (GameObject x in all) x.dying = true;
                foreach (GameObject x in all)
                    foreach (Component c in x.comps.ToArray())
                        if (c is MonoBehaviour mb) Finish(mb);
                Physics2D.Left();
                if (g.tr.parentT is not null && !g.tr.parentT.go.dying) Transform.RemoveRef(g.tr.parentT.children, g.tr);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) c.destroyed = true;
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Finish(mb);
                if (c is Collider2D col) col.enabled = false;
                Transform.RemoveRef(c.go.comps, c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Finish(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            Disable(mb);
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine ?? throw new ArgumentNullException(nameof(routine)));
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for: a frame (null),
        /// scaled seconds, the next physics step, a nested routine or another coroutine.</summary>
        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                co.frame = frameCount + 1;
                co.until = 0;
                co.waitFor = null;
                co.waitFixed = top.Current is WaitForFixedUpdate;
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds w) co.until = time + w.seconds;
                co.waitFor = top.Current as Coroutine;
                return;
            }
        }

        static void RunCoroutines(bool afterPhysics)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.waitFixed != afterPhysics) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
                else if (afterPhysics || (frameCount >= co.frame && time >= co.until - 1e-6 && (co.waitFor == null || co.waitFor.done))) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs frames of 0.02 s × Time.timeScale: Starts, the fixed steps due (FixedUpdate, physics,
        /// WaitForFixedUpdate), Update, coroutines, animations, LateUpdate, then due destroys and a pending scene load.</summary>
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) OneFrame();
        }

        /// <summary>The pending Starts (also run before a pointer event, as Unity's event system
        /// handles input in an Update, after the frame's Starts).</summary>
        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.on && !mb.destroyed && mb.go.activeInHierarchy && mb.go.IsScene)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        static void OneFrame()
        {
            frameCount++;
            // Each frame here lasts exactly 0.02 s × timeScale, so frame timing is the same on
            // every run. In Unity, the frame delta comes from the real time that elapsed.
            frameDelta = 0.02f * Time.timeScale;
            time += frameDelta;
            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-7)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixed = true;
                foreach (MonoBehaviour mb in behaviours.ToArray()) if (Runs(mb)) Call(mb, "FixedUpdate");
                Physics2D.Step();
                inFixed = false;
                RunCoroutines(true);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Runs(mb)) Call(mb, "Update");
            RunCoroutines(false);
            foreach (Animation a in animations.ToArray())
                if (a.on && !a.destroyed && a.go.activeInHierarchy && a.go.IsScene) a.Advance(frameDelta);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (Runs(mb)) Call(mb, "LateUpdate");
            List<(Object obj, double due)> due;
            while ((due = destroyQueue.FindAll(d => d.due <= time + 1e-6)).Count > 0)
            {
                destroyQueue.RemoveAll(d => d.due <= time + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
            if (pendingScene != null) LoadScene(pendingScene);
            if (!sweep) return;
            sweep = false;
            Physics2D.Forget();
            foreach (IList list in new IList[] { objects, behaviours, colliders, bodies, animations, cameras })
                for (int i = list.Count - 1; i >= 0; i--)
                    if (((Object)list[i]).destroyed) list.RemoveAt(i);
        }

        /// <summary>Calls the named method on every script of the object (private ones and disabled scripts too).</summary>
        internal static bool SendMessage(GameObject g, string method, object arg = null)
        {
            bool received = false;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Message.Find(mb.GetType(), method) is Message m)
                {
                    received = true;
                    m.Invoke(mb, arg);
                }
            return received;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int frame;
        internal double until;
        internal bool waitFixed, done;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Each frame adds 0.02 s × timeScale of scaled time; fixed steps are 0.02 s of it.</summary>
    public static class Time
    {
        static float scale = 1;
        /// <summary>
        /// This stub always returns the frame's time, and it has already been advanced before the
        /// fixed steps run. Unity's Time.time returns Time.fixedTime when it is read inside
        /// FixedUpdate.
        /// </summary>
        public static float time => (float)Host.time;
        public static float deltaTime => Host.inFixed ? fixedDeltaTime : Host.frameDelta;
        /// <summary>
        /// Here the fixed step is a constant 0.02 with no setter. Unity's Time.fixedDeltaTime can
        /// be assigned, and 0.02 is only its default.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        /// <summary>
        /// This always gives 0.02, whatever timeScale is. Unity's unscaledDeltaTime measures the
        /// real time between frames.
        /// </summary>
        public static float unscaledDeltaTime => 0.02f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}
