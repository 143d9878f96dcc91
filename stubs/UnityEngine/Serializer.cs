// Plain stand-in for what Unity's serializer does on AddComponent and Instantiate; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized: [NonSerialized] fields are not Unity-serialized

namespace UnityEngine
{
    /// <summary>Which fields Unity would serialize, filling null ones with instances, and copying
    /// them from an original to a clone with references into the cloned hierarchy remapped.</summary>
    internal static class Serializer
    {
        const int MaxDepth = 7;
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, (FieldInfo f, bool ser)[]> copied = new Dictionary<Type, (FieldInfo, bool)[]>();
        static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();

        internal static void ClearCaches() { serialized.Clear(); copied.Clear(); serializable.Clear(); }

        static bool Base(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);

        /// <summary>Serialized fields of the type and its bases (public or [SerializeField], of a type Unity serializes).</summary>
        internal static FieldInfo[] Serialized(Type type)
        {
            if (serialized.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            foreach (var (f, ser) in Copied(type)) if (ser) list.Add(f);
            return serialized[type] = list.ToArray();
        }

        /// <summary>What Instantiate copies: the serialized fields, and every field of the stand-in's own components.</summary>
        static (FieldInfo f, bool ser)[] Copied(Type type)
        {
            if (copied.TryGetValue(type, out var found)) return found;
            var list = new List<(FieldInfo, bool)>();
            for (Type t = type; !Base(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool ser = IsSerialized(f);
                    if (ser || (t.Assembly == stubs && typeof(Component).IsAssignableFrom(t) && !f.IsStatic)) list.Add((f, ser));
                }
            return copied[type] = list.ToArray();
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsDictionary(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return true;
            return false;
        }

        internal static bool IsSerializable(Type t)
        {
            if (serializable.TryGetValue(t, out bool known)) return known;
            serializable[t] = false; // guards against cycles while deciding
            bool result;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                result = true;
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface)
                result = false;
            else if (t.IsArray)
                result = t.GetArrayRank() == 1 && Element(t.GetElementType());
            else if (IsList(t))
                result = Element(t.GetGenericArguments()[0]);
            else if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System"))
                result = false;
            else if (t.Assembly == stubs)
                result = t.IsValueType || IsDictionary(t);
            else
                result = !t.IsAbstract && (IsDictionary(t) || t.IsDefined(typeof(SerializableAttribute), false));
            return serializable[t] = result;
        }

        static bool Element(Type e) => !e.IsArray && !IsList(e) && IsSerializable(e);

        static bool IsPlainClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && !IsList(t)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t);

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return null; }
        }

        /// <summary>The value the serializer gives a null field of this type.</summary>
        static object Fresh(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return New(t);
            if (IsPlainClass(t) && depth < MaxDepth && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = New(t);
                if (o != null) Init(o, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>Null serialized fields get instances: "" for strings, empty lists and arrays, new
        /// UnityEvents, new [Serializable] classes and dictionaries.</summary>
        internal static void Init(object target, int depth)
        {
            foreach (FieldInfo f in Serialized(target.GetType()))
            {
                object v = f.GetValue(target);
                if (v == null) { v = Fresh(f.FieldType, depth); if (v != null) f.SetValue(target, v); }
                else if (IsPlainClass(f.FieldType) && !IsDictionary(f.FieldType) && depth < MaxDepth) Init(v, depth + 1);
            }
        }

        internal static void Copy(object source, object target, IDictionary<Object, Object> map, int depth = 0)
        {
            foreach (var (f, ser) in Copied(target.GetType()))
                if (ser || target is Component)
                    f.SetValue(target, Value(f.GetValue(source), f.FieldType, map, depth, ser));
        }

        /// <summary>A copy of a field value for a clone.</summary>
        static object Value(object v, Type type, IDictionary<Object, Object> map, int depth, bool serializedField)
        {
            switch (v)
            {
                case null: return serializedField ? Fresh(type, depth) : null;
                case Object o: return map.TryGetValue(o, out Object clone) ? clone : o;
                case string _: return v;
                case UnityEventBase e: return e.CloneFor(map);
                case Array a:
                {
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), a.GetType().GetElementType(), map, depth, false), i);
                    return copy;
                }
            }
            Type vt = v.GetType();
            if (vt.IsValueType) return v;
            if (IsList(vt))
            {
                var copy = (IList)New(vt);
                foreach (object item in (IList)v) copy.Add(Value(item, vt.GetGenericArguments()[0], map, depth, false));
                return copy;
            }
            if (v is IDictionary d)
            {
                var copy = (IDictionary)New(vt);
                if (copy == null) return v;
                foreach (DictionaryEntry e in d) copy[Value(e.Key, typeof(object), map, depth, false)] = Value(e.Value, typeof(object), map, depth, false);
                return copy;
            }
            if (serializedField && IsPlainClass(vt) && depth < MaxDepth)
            {
                object copy = New(vt);
                if (copy == null) return v;
                Copy(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }

    /// <summary>Instantiate: clones a hierarchy as Unity does.</summary>
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool pose, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = Clone(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            Transform rt = root.tr;
            if (parent is not null) rt.SetParent(parent, false);
            else
            {
                rt.lp = pose ? position : source.tr.position;
                rt.lr = pose ? rotation : source.tr.rotation;
                rt.ls = source.tr.lossyScale;
                rt.ForceDirty();
            }
            foreach (var (from, to) in pairs) to.CopyFrom(from, map);
            Host.ActivationChanged(root);
            return (T)map[original];
        }

        static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name, s.tr is RectTransform) { layer = s.layer, activeSelfFlag = s.activeSelfFlag };
            map[s] = g;
            map[s.tr] = g.tr;
            g.tr.CopyPose(s.tr);
            if (parent is not null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
            foreach (Component c in s.comps)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s.tr.children) Clone(child.go, g.tr, map, pairs);
            return g;
        }
    }
}
