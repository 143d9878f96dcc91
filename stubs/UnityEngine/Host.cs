// Plain stand-in for Unity's player loop, run by the host program (the Host class has no Unity
// counterpart: it is the host side of this stand-in); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A script method found by name (private ones too), as Unity's messages are.</summary>
    internal sealed class Message
    {
        internal MethodInfo method;
        internal int parameters;
        static readonly Dictionary<(Type, string), Message> cache = new Dictionary<(Type, string), Message>();

        internal static void ClearCache() => cache.Clear();

        internal static Message Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out Message found)) return found;
            Message m = null;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && (m == null || mi.GetParameters().Length < m.parameters))
                        m = new Message { method = mi, parameters = mi.GetParameters().Length };
            return cache[(type, name)] = m;
        }

        internal void Invoke(MonoBehaviour target, object arg = null)
        {
            try
            {
                object[] args = null;
                if (parameters > 0)
                {
                    args = new object[parameters];
                    ParameterInfo[] ps = method.GetParameters();
                    for (int i = 0; i < parameters; i++)
                        args[i] = i == 0 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)) ? arg
                            : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                }
                if (method.Invoke(target, args) is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (Exception e) { Host.LogException(e); }
        }
    }

    /// <summary>The messages of one script type.</summary>
    internal sealed class Messages
    {
        internal Message awake, onEnable, start, fixedUpdate, update, lateUpdate, onDisable, onDestroy;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        internal static void ClearCache() => cache.Clear();

        internal static Messages Of(MonoBehaviour mb)
        {
            if (mb.messages != null) return mb.messages;
            Type t = mb.GetType();
            if (!cache.TryGetValue(t, out Messages m))
                cache[t] = m = new Messages
                {
                    awake = Message.Find(t, "Awake"), onEnable = Message.Find(t, "OnEnable"), start = Message.Find(t, "Start"),
                    fixedUpdate = Message.Find(t, "FixedUpdate"), update = Message.Find(t, "Update"), lateUpdate = Message.Find(t, "LateUpdate"),
                    onDisable = Message.Find(t, "OnDisable"), onDestroy = Message.Find(t, "OnDestroy"),
                };
            return mb.messages = m;
        }
    }

    /// <summary>The host side of the stand-in: runs frames, presses keys, holds resources and scenes.</summary>
    public static partial class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider2D> colliders = new List<Collider2D>();
        internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static List<Animation> animations = new List<Animation>();
        internal static List<Camera> cameras = new List<Camera>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<string> resourceOrder = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;

        internal static double time, unscaledTime, fixedTime;
        internal static float frameDelta;
        internal static int frameCount;
        internal static bool inFixed;
        static bool sweep;

        public static List<string> Logs { get; } = new List<string>();
        /// <summary>The exceptions thrown by callbacks, with their stack traces (their text is in Logs).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        public static bool QuitRequested { get; set; }
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
        public static string SceneName { get; private set; } = "";

        /// <summary>Wipes everything: objects (no OnDestroy), assets, resources, scenes, time, keys, logs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            foreach (var list in new IList[] { objects, behaviours, colliders, bodies, animations, cameras, coroutines, destroyQueue, resourceOrder, Logs, Errors })
                list.Clear();
            resources.Clear();
            scenes.Clear();
            pendingScene = null;
            SceneName = "";
            time = unscaledTime = fixedTime = 0;
            frameDelta = 0;
            frameCount = 0;
            inFixed = false;
            Time.timeScale = 1;
            Input.Clear();
            QuitRequested = false;
            deviceType = DeviceType.Desktop;
            Random.InitState(0);
            Physics2D.Clear();
            Serializer.ClearCaches();
            Message.ClearCache();
            Messages.ClearCache();
        }

        public static void Seed(int seed) => Random.InitState(seed);

        /// <summary>A prefab: out of the scene, no lifecycle, not seen by physics.</summary>
        public static GameObject NewAsset(string name) => new GameObject(name) { assetRoot = true };

        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject g)
            {
                if (g.tr.parentT is not null) g.tr.SetParent(null, true);
                g.assetRoot = true;
            }
            if (!resources.ContainsKey(path)) resourceOrder.Add(path);
            resources[path] = asset;
        }

        internal static T Load<T>(string path) where T : Object =>
            resources.TryGetValue(path, out Object o) ? Match<T>(o) : null;

        internal static T[] LoadAll<T>(string folder) where T : Object
        {
            var list = new List<T>();
            foreach (string p in resourceOrder)
                if (folder == "" || p == folder || p.StartsWith(folder.TrimEnd('/') + "/"))
                {
                    T t = Match<T>(resources[p]);
                    if (t is not null) list.Add(t);
                }
            return list.ToArray();
        }

        static T Match<T>(Object o) where T : Object =>
            o as T ?? (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? g.GetComponent<T>() : null);

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene now: every scene object not kept by DontDestroyOnLoad is destroyed
        /// (OnDestroy runs), then the scene's builder makes the new one.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (g.tr.parentT is null && g.IsScene && !g.dontDestroy) DestroyNow(g);
            Physics2D.Forget();
            SceneName = name;
            build();
        }

        /// <summary>Every live scene object (all depths, with DontDestroyOnLoad ones and inactive ones), in creation order.</summary>
        public static List<GameObject> SceneObjects() => objects.FindAll(g => g.IsScene);

        /// <summary>A clip that Animation.AddClip takes; events call a method by name on the object's scripts.</summary>
        public static AnimationClip Clip(string name, float length, bool loop, params (float time, string method)[] events)
        {
            var clip = new AnimationClip { name = name, length = length, loop = loop };
            clip.events.AddRange(events);
            clip.events.Sort((a, b) => a.time.CompareTo(b.time));
            return clip;
        }

        public static void Press(KeyCode key) => Input.Press(key);
        public static void Release(KeyCode key) => Input.Release(key);

        /// <summary>Physics2D's layer collision matrix: bodies and triggers ignore these layer pairs.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => Physics2D.Ignore(layer1, layer2, ignore);

        internal static void Log(string text) => Logs.Add(text);

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Logs.Add($"{e.GetType().Name}: {e.Message}");
        }

        internal static void Track(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb: behaviours.Add(mb); break;
                case Collider2D col: colliders.Add(col); break;
                case Rigidbody2D rb: bodies.Add(rb); break;
                case Animation a: animations.Add(a); break;
                case Camera cam: cameras.Add(cam); break;
            }
        }

        // ---- lifecycle ----

        /// <summary>Awake (once) and OnEnable for a script on an active scene object.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.IsScene || !mb.go.activeInHierarchy) return;
            Messages m = Messages.Of(mb);
            if (!mb.awoken)
            {
                mb.awoken = true;
                m.awake?.Invoke(mb);
            }
            if (mb.on && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableCalled = true;
                m.onEnable?.Invoke(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Messages.Of(mb).onDisable?.Invoke(mb);
        }

        /// <summary>The object's active-in-hierarchy state may have changed: wake or disable its scripts.</summary>
        internal static void ActivationChanged(GameObject g)
        {
            bool active = g.activeInHierarchy;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) { if (active) Wake(mb); else Disable(mb); }
            foreach (Transform child in g.tr.children.ToArray())
                if (child.go.activeSelfFlag) ActivationChanged(child.go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.on) Wake(mb);
            else Disable(mb);
        }

        static bool Runs(MonoBehaviour mb) => mb.started && mb.on && !mb.destroyed && mb.go.activeInHierarchy && mb.go.IsScene;

        /// <summary>Destroys now: OnDisable and OnDestroy on the scripts (children too), then the objects are gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            sweep = true;
            switch (obj)
            {
                case GameObject g:
                {
                    if (g.dying) return;
                    var all = new List<GameObject>();
                    Gather(g, all);
                    foreach (GameObject x in all) x.dying = true;
                    foreach (GameObject x in all)
                        foreach (Component c in x.comps.ToArray())
                            if (c is MonoBehaviour script) Finish(script);
                    if (g.tr.parentT is not null && !g.tr.parentT.go.dying) Transform.RemoveRef(g.tr.parentT.children, g.tr);
                    foreach (GameObject x in all)
                    {
                        x.destroyed = true;
                        foreach (Component c in x.comps) c.destroyed = true;
                    }
                    break;
                }
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour behaviour) Finish(behaviour);
                    Transform.RemoveRef(c.go.comps, c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void Gather(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform c in g.tr.children) Gather(c.go, all);
        }

        static void Finish(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            Disable(mb);
            if (mb.awoken) Messages.Of(mb).onDestroy?.Invoke(mb);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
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
                object y = top.Current;
                co.frame = frameCount + 1;
                co.until = 0;
                co.waitFixed = false;
                co.waitFor = null;
                switch (y)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.until = time + w.seconds; break;
                    case WaitForFixedUpdate _: co.waitFixed = true; break;
                    case Coroutine other: co.waitFor = other; break;
                }
                return;
            }
        }

        static void RunCoroutines(bool afterPhysics)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFixed != afterPhysics) continue;
                if (!afterPhysics && (frameCount < co.frame || time < co.until - 1e-6 || (co.waitFor != null && !co.waitFor.done))) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----

        /// <summary>Runs frames of 0.02 s (scaled by Time.timeScale): Starts, fixed steps with physics,
        /// Update, coroutines, animations, LateUpdate, then the destroys due and a pending scene load.</summary>
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) OneFrame();
        }

        static void OneFrame()
        {
            frameCount++;
            unscaledTime += 0.02;
            frameDelta = 0.02f * Time.timeScale;
            time += frameDelta;

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.on && !mb.destroyed && mb.go.activeInHierarchy && mb.go.IsScene)
                {
                    mb.started = true;
                    Messages.Of(mb).start?.Invoke(mb);
                }

            while (fixedTime + Time.fixedDeltaTime <= time + 1e-7)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixed = true;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (Runs(mb)) Messages.Of(mb).fixedUpdate?.Invoke(mb);
                Physics2D.Step();
                inFixed = false;
                RunCoroutines(true);
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Messages.Of(mb).update?.Invoke(mb);
            RunCoroutines(false);
            foreach (Animation a in animations.ToArray())
                if (a.on && !a.destroyed && a.go.activeInHierarchy && a.go.IsScene) a.Advance(frameDelta);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Messages.Of(mb).lateUpdate?.Invoke(mb);

            while (true)
            {
                var due = destroyQueue.FindAll(d => d.due <= time + 1e-6);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.due <= time + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
            if (pendingScene != null) LoadScene(pendingScene);
            if (sweep)
            {
                sweep = false;
                objects.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(o => o.destroyed);
                colliders.RemoveAll(o => o.destroyed);
                bodies.RemoveAll(o => o.destroyed);
                animations.RemoveAll(o => o.destroyed);
                cameras.RemoveAll(o => o.destroyed);
            }
        }

        /// <summary>Calls the named method (no arguments, or the one given) on every script of the object, private ones too.</summary>
        internal static bool SendMessage(GameObject g, string method, object arg = null)
        {
            bool received = false;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Message m = Message.Find(mb.GetType(), method);
                    if (m == null) continue;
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

    /// <summary>Scaled time advances 0.02 s × timeScale per frame; fixed steps are 0.02 s.</summary>
    public static class Time
    {
        static float scale = 1;
        public static float time => (float)Host.time;
        public static float deltaTime => Host.inFixed ? fixedDeltaTime : Host.frameDelta;
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        public static float unscaledDeltaTime => 0.02f;
        public static float unscaledTime => (float)Host.unscaledTime;
        public static int frameCount => Host.frameCount;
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
