// Stand-in for the Unity engine: Instantiate's deep copy. It copies a GameObject hierarchy with its
// components the way Unity's serializer would: public and [SerializeField] fields of scripts (lists,
// arrays and [Serializable] classes by value), the whole state of engine components, and references to
// objects inside the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies a GameObject hierarchy in two passes. CopyTree builds every new object
    /// and component, recording each original-to-copy pair in map and each component pair in pairs.
    /// Only when the whole tree exists does CopyFields fill the fields, so a reference to any
    /// object inside the hierarchy can be pointed through map at its copy. An asset that is neither
    /// a GameObject nor a Component is copied by CloneAsset instead. The new root is then placed,
    /// added to the scene roots unless it is a template, and activated.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(src, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";
            Transform t = root.tr;
            t.lp = position ?? src.tr.position;
            t.lr = position.HasValue ? rotation : src.tr.rotation;
            if (!root.template) Engine.roots.Add(t);
            Engine.Activate(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, false, src.tr is RectTransform) { tag = src.tag, layer = src.layer };
            dst.active = src.active;
            Transform st = src.tr, dt = dst.tr;
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            map[src] = dst;
            map[st] = dt;
            if (st is RectTransform) pairs.Add(new KeyValuePair<Component, Component>(st, dt));
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = dst;
                dst.comps.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform ch in st.children)
            {
                if (ch.go.destroyed) continue;
                Transform ct = CopyTree(ch.go, map, pairs).tr;
                ct.parentT = dt;
                dt.children.Add(ct);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).SetEnabledRaw(b.enabled);
            for (Type k = src.GetType(); k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Transform); k = k.BaseType)
                CopyDeclared(k, src, dst, map, 0);
        }

        // Fields Unity would serialize: every field of engine types but [NonSerialized] caches; of
        // script types the public and [SerializeField] ones.
        static FieldInfo[] Fields(Type k)
        {
            if (fieldCache.TryGetValue(k, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (k.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
            }
            return fieldCache[k] = list.ToArray();
        }

        static void CopyDeclared(Type k, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(k))
                if (Value(f.GetValue(src), f.FieldType, map, depth, out object v)) f.SetValue(dst, v);
        }

        // False when the value is of a kind Unity does not serialize: the copy keeps its own default.
        static bool Value(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            Type t = v.GetType();
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            if (t.IsValueType || v is string) return true;
            if (v is UnityEventBase ev) { result = ev.CloneWith(map); return true; }
            if (v is Delegate || depth > 10) return false;
            if (t.IsArray)
            {
                var a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (Value(a.GetValue(i), t.GetElementType(), map, depth + 1, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object x in (IList)v) list.Add(Value(x, et, map, depth + 1, out object e) ? e : null);
                result = list;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Namespace?.StartsWith("System") != true)
            {
                object copy = Activator.CreateInstance(t, true);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType) CopyDeclared(k, v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
