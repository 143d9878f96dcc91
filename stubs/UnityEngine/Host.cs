// Plain stand-in for Unity: the host side (no Unity API exists for these): reset, assets,
// resources, scenes, frames, keys, logs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<string> resourceOrder = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static List<string> Logs { get; } = new List<string>();
        /// <summary>The exceptions that callbacks threw, with their stack traces (their text is in Logs).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        public static bool QuitRequested { get; set; }
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
        public static string SceneName { get; private set; } = "";

        /// <summary>Wipes everything: objects (no OnDestroy), assets, resources, scenes, time, keys, logs, seed.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            foreach (IList list in new IList[] { objects, behaviours, colliders, bodies, animations, cameras, coroutines, destroyQueue, resourceOrder, Logs, Errors })
                list.Clear();
            resources.Clear();
            scenes.Clear();
            pendingScene = null;
            SceneName = "";
            time = fixedTime = frameDelta = frameCount = 0;
            inFixed = QuitRequested = false;
            Time.timeScale = 1;
            deviceType = DeviceType.Desktop;
            AudioSource.plays = 0;
            Input.Clear();
            Random.InitState(0);
            Physics2D.Clear();
            Serializer.ClearCaches();
            Message.ClearCache();
        }

        public static void Seed(int seed) => Random.InitState(seed);

        /// <summary>A prefab: out of the scene (so are objects parented under it), no lifecycle, not seen by physics.</summary>
        public static GameObject NewAsset(string name) => new GameObject(name) { assetRoot = true };

        /// <summary>Registers an asset for Resources.Load; a GameObject becomes an asset.</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject g)
            {
                g.tr.SetParent(null, true);
                g.assetRoot = true;
            }
            if (!resources.ContainsKey(path)) resourceOrder.Add(path);
            resources[path] = asset;
        }

        internal static T Load<T>(string path) where T : Object => resources.TryGetValue(path, out Object o) ? Match<T>(o) : null;

        /// <summary>Every resource at the path or under it that is, or has, a T.</summary>
        internal static T[] LoadAll<T>(string folder) where T : Object
        {
            var list = new List<T>();
            foreach (string p in resourceOrder)
                if (folder == "" || p == folder || p.StartsWith(folder.TrimEnd('/') + "/"))
                    if (Match<T>(resources[p]) is T t) list.Add(t);
            return list.ToArray();
        }

        static T Match<T>(Object o) where T : Object => o as T ?? (o is GameObject g ? g.GetComponent<T>() : null);

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene now: every scene object not kept by DontDestroyOnLoad is destroyed
        /// (OnDestroy runs), then the scene's builder makes the new one.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: it was not added");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (g.tr.parentT is null && g.IsScene && !g.dontDestroy) DestroyNow(g);
            SceneName = name;
            build();
        }

        /// <summary>Every live scene object (all depths, DontDestroyOnLoad and inactive ones too), in creation order.</summary>
        public static List<GameObject> SceneObjects() => objects.FindAll(g => g.IsScene);

        /// <summary>A clip for Animation.AddClip; each event calls a method by name on the object's scripts.</summary>
        public static AnimationClip Clip(string name, float length, bool loop, params (float time, string method)[] events)
        {
            var clip = new AnimationClip { name = name, length = length, loop = loop };
            clip.events.AddRange(events);
            clip.events.Sort((a, b) => a.time.CompareTo(b.time));
            return clip;
        }

        /// <summary>Sets the parameter that the named event of the object's clip passes to its method.</summary>
        public static void EventArgument(GameObject obj, string clip, string method, object arg) => obj.GetComponent<Animation>()[clip].clip.args[method] = arg;

        public static void Press(KeyCode key) => Input.Press(key);
        public static void Release(KeyCode key) => Input.Release(key);

        internal static void LogException(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Logs.Add($"{e.GetType().Name}: {e.Message}");
        }
    }
}
