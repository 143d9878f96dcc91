// Plain stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of engine objects. A destroyed object equals null and is false.</summary>
    public class Object
    {
        static int serial;
        internal int id = ++serial;
        internal bool destroyed;
        string objectName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value ?? "";

        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object exists) => !Dead(exists);
        public static bool operator ==(Object x, Object y) => Dead(x) || Dead(y) ? Dead(x) && Dead(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        /// <summary>
        /// ToString here uses the short type name, as in "Player (GameObject)", while Unity prints
        /// the full type name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, true, position, rotation);

        /// <summary>Destroyed at the end of the frame, after t scaled seconds.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            if ((obj as GameObject ?? (obj as Component)?.go)?.IsScene == false) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            else Host.destroyQueue.Add((obj, Host.time + Math.Max(0, t)));
        }

        /// <summary>
        /// This stub marks the root of the target's hierarchy, so passing a child keeps its whole
        /// root alive. Unity accepts only root objects and their components, and for a child it
        /// logs a warning and does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go is not null) go.tr.root.go.dontDestroy = true;
        }

        /// <summary>Instantiate of an asset that is not a GameObject (Material, ScriptableObject ...).</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++serial;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true, assetRoot, dontDestroy, dying, hasCollider;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(tr = rect ? new RectTransform() : new Transform());
            Host.objects.Add(this);
        }

        public Transform transform => tr;
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t is not null; t = t.parentT) if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }
        /// <summary>Alive and not under an asset (prefab) root.</summary>
        internal bool IsScene => !destroyed && !tr.root.go.assetRoot;

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Host.ActivationChanged(this);
            if (!value) Physics2D.Left();
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            Host.Track(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the [RequireComponent]s first, fills null serialized fields as Unity's
        /// serializer does, then runs Awake and OnEnable on an active scene object.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in req.types)
                    if (GetComponent(t) is null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && tr is not RectTransform) tr.BecomeRect();
                return tr;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serializer.Init(c, 0);
            if (c is MonoBehaviour mb) Host.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>This object's and its descendants' components, depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (c is T t) list.Add(t);
            foreach (Transform child in g.tr.children) Collect(child.go, includeInactive, list);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        /// <summary>Like Unity, reading these from a destroyed component throws.</summary>
        public GameObject gameObject => destroyed ? throw new MissingReferenceException($"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it.") : go;
        public Transform transform => gameObject.tr;
        internal override string GetName() => go is null ? base.GetName() : go.name;
        internal override void SetName(string value) { if (go is null) base.SetName(value); else go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Instantiate: takes the original's values.</summary>
        internal virtual void CopyFrom(Component source, IDictionary<Object, Object> map)
        {
            if (this is Behaviour b) b.on = ((Behaviour)source).on;
            Serializer.Copy(source, this, map);
        }
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; if (this is MonoBehaviour mb) Host.EnabledChanged(mb); else if (!on && this is Collider2D) Physics2D.Left(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;
        public MonoBehaviour() { }

        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        /// <summary>Null serialized fields get instances, as the serializer would give them.</summary>
        public ScriptableObject() { Serializer.Init(this, 0); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// <summary>
    /// This class is empty in the stub. It has none of the OnStateEnter, OnStateUpdate, OnStateExit
    /// and related callbacks that Unity's StateMachineBehaviour declares.
    /// </summary>
    public class StateMachineBehaviour : ScriptableObject { }

    /// <summary>A reference into engine data; false when null.</summary>
    public abstract class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) => exists is not null;
    }
}
