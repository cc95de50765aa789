// Stand-in for the Unity engine (UnityEngine): Instantiate — copies a hierarchy and its serialized fields, references into the original remapped onto the clone
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent)
        {
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CreateTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var p in pairs)
                CopyFields(p.Key, p.Value, map, 0);
            var before = Activation.Snapshot(root);
            root.m_Asset = false;
            root.m_Transform.SetParentRaw(parent);
            Activation.Apply(before);
            return map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, true);
            go.m_Placeholder = src.m_Placeholder;
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            var st = (RectTransform)src.m_Transform;
            var dt = (RectTransform)go.m_Transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin;
            dt.anchorMax = st.anchorMax;
            dt.pivot = st.pivot;
            dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.m_Components)
            {
                if (c == st) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                var cc = CreateTree(child.m_GameObject, map, pairs);
                cc.m_Transform.SetParentRaw(dt);
                cc.m_Asset = false;
            }
            return go;
        }

        // Unity 複製的欄位：public 或 [SerializeField]（非 static、非 readonly、非 [NonSerialized]）；引擎自身類別的欄位全數複製
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Flags))
                {
                    if (!Serialized(f)) continue;
                    var v = CloneValue(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Uri).Assembly
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // Null values stay null in the clone, whereas Unity's serialization gives array, list
            // and [Serializable] class fields an empty or default instance.
            if (v == null) return null;
            var o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var type = v.GetType();
            if (type.IsValueType || v is string) return v;
            // Nested class values past this fixed depth are left unset in the clone; Unity copies
            // them down to its serialization depth limit of 10.
            if (depth > 7) return Skip;
            // Events come out as new empty instances, so persistent listeners set on the original
            // are not copied, unlike Unity's Instantiate.
            if (v is UnityEventBase) return Activator.CreateInstance(type, true);
            if (type.IsArray)
            {
                var a = (Array)v;
                var r = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = CloneValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip) r.SetValue(e, i);
                }
                return r;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                {
                    var e = CloneValue(item, map, depth + 1);
                    r.Add(e == Skip ? null : e);
                }
                return r;
            }
            if (!IsSerializableClass(type)) return Skip;
            object copy = type.GetConstructor(Flags, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : FormatterServices.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
