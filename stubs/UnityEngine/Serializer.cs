// Plain stand-in for what Unity's serializer does on AddComponent and Instantiate; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized: [NonSerialized] fields are not serialized

namespace UnityEngine
{
    /// <summary>The fields Unity would serialize (public or [SerializeField], of a type it serializes):
    /// null ones get instances; Instantiate copies them, references into the clone remapped.</summary>
    internal static class Serializer
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, (FieldInfo f, bool ser)[]> fields = new Dictionary<Type, (FieldInfo, bool)[]>();
        static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();

        internal static void ClearCaches() { fields.Clear(); serializable.Clear(); }

        /// <summary>The type's fields and its bases' (below Unity's base classes); ser: Unity serializes it.
        /// The stand-in's own components keep all their fields (Instantiate copies them all).</summary>
        static (FieldInfo f, bool ser)[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var found)) return found;
            var list = new List<(FieldInfo, bool)>();
            for (Type t = type; t != null && t != typeof(object) && !IsBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool ser = !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);
                    if (ser || (t.Assembly == stubs && typeof(Component).IsAssignableFrom(t))) list.Add((f, ser));
                }
            return fields[type] = list.ToArray();
        }

        static bool IsBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsDictionary(Type t) => t != null && (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || IsDictionary(t.BaseType));
        static bool Element(Type e) => !e.IsArray && !IsList(e) && IsSerializable(e);
        static bool IsCustomClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t);

        /// <summary>Primitives, enums, strings, engine objects, UnityEvents, the stand-in's structs,
        /// [Serializable] classes and structs, dictionaries' subclasses, and arrays and lists of those.</summary>
        static bool IsSerializable(Type t)
        {
            if (serializable.TryGetValue(t, out bool known)) return known;
            serializable[t] = false;
            // Subclasses of Dictionary count as serializable here, are created when null and have
            // their entries copied on Instantiate; Unity's serializer does not keep dictionary
            // contents.
            bool result = t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
                || (t.IsArray ? t.GetArrayRank() == 1 && Element(t.GetElementType())
                : IsList(t) ? Element(t.GetGenericArguments()[0])
                : !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System")
                  && (t.Assembly == stubs ? t.IsValueType || IsDictionary(t) : IsDictionary(t) || t.IsDefined(typeof(SerializableAttribute), false)));
            return serializable[t] = result;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return null; }
        }

        /// <summary>What the serializer gives a null field of this type.</summary>
        static object Fresh(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return New(t);
            if (!IsCustomClass(t) || depth > 7 || t.GetConstructor(Type.EmptyTypes) == null) return null;
            object o = New(t);
            if (o != null) Init(o, depth + 1);
            return o;
        }

        /// <summary>Null serialized fields get "", empty lists and arrays, new UnityEvents, new [Serializable] classes and dictionaries.</summary>
        internal static void Init(object target, int depth)
        {
            foreach (var (f, ser) in Fields(target.GetType()))
            {
                if (!ser) continue;
                object v = f.GetValue(target);
                if (v == null) f.SetValue(target, Fresh(f.FieldType, depth));
                else if (IsCustomClass(f.FieldType) && !IsDictionary(f.FieldType) && depth <= 7) Init(v, depth + 1);
            }
        }

        internal static void Copy(object source, object target, IDictionary<Object, Object> map, int depth = 0)
        {
            foreach (var (f, ser) in Fields(target.GetType()))
                if (ser || target is Component)
                    f.SetValue(target, Value(f.GetValue(source), f.FieldType, map, depth, ser));
        }

        /// <summary>A field value for a clone: objects remapped, own copies of UnityEvents, arrays, lists,
        /// dictionaries and [Serializable] classes; the rest as is.</summary>
        static object Value(object v, Type type, IDictionary<Object, Object> map, int depth, bool ser)
        {
            switch (v)
            {
                case null: return ser ? Fresh(type, depth) : null;
                case Object o: return map.TryGetValue(o, out Object clone) ? clone : o;
                case UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    Array copy = (Array)a.Clone();
                    // Array elements, and list elements below, pass through Value with ser false,
                    // so [Serializable] class elements stay shared with the source here; in Unity
                    // the clone gets its own copies of them.
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), null, map, depth, false), i);
                    return copy;
                case IList list when IsList(v.GetType()):
                    var l = (IList)New(v.GetType());
                    foreach (object item in list) l.Add(Value(item, null, map, depth, false));
                    return l;
                case IDictionary d when New(v.GetType()) is IDictionary c:
                    foreach (DictionaryEntry e in d) c[Value(e.Key, null, map, depth, false)] = Value(e.Value, null, map, depth, false);
                    return c;
            }
            if (!ser || !IsCustomClass(v.GetType()) || depth > 7 || New(v.GetType()) is not object made) return v;
            Copy(v, made, map, depth + 1);
            return made;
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
            // Given a parent, position and rotation go unused here and the clone keeps the
            // source's local pose under that parent; Unity's Instantiate with a position, rotation
            // and parent places the clone at that world pose instead.
            if (parent is not null) root.tr.SetParent(parent, false);
            else
            {
                (root.tr.lp, root.tr.lr, root.tr.ls) = (pose ? position : source.tr.position, pose ? rotation : source.tr.rotation, source.tr.lossyScale);
                root.tr.ForceDirty();
            }
            foreach (var (from, to) in pairs) to.CopyFrom(from, map);
            Host.ActivationChanged(root);
            return (T)map[original];
        }

        /// <summary>New objects and newly constructed components (initialisers run), not yet woken.</summary>
        static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name, s.tr is RectTransform) { layer = s.layer, activeSelfFlag = s.activeSelfFlag };
            (map[s], map[s.tr]) = (g, g.tr);
            g.tr.CopyPose(s.tr);
            if (parent is not null) (g.tr.parentT = parent).children.Add(g.tr);
            foreach (Component c in s.comps.Where(c => c is not Transform))
            {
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
