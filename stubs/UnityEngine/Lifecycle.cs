// Stand-in for the Unity engine (UnityEngine): script messages found by reflection (Awake, OnEnable, OnDisable, OnDestroy, SendMessage)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, MethodInfo> s_NoArgs = new Dictionary<string, MethodInfo>();

        // 與 Unity 相同：由最底層類別往上找，私有方法也算
        internal static MethodInfo FindForValue(Type type, string name, object value)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) none = m;
                    else if (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
                if (value != null && one != null) return one;
                if (none != null) return none;
                if (one != null) return one;
            }
            return null;
        }

        internal static MethodInfo FindNoArgs(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo found;
            if (s_NoArgs.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
            s_NoArgs[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (args != null)
            {
                var ps = m.GetParameters();
                if (args[0] == null && ps[0].ParameterType.IsValueType) args[0] = Activator.CreateInstance(ps[0].ParameterType);
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // 呼叫無參數的訊息；Start 若回傳 IEnumerator 則以協程執行
        internal static void Send(MonoBehaviour target, string name)
        {
            var m = FindNoArgs(target.GetType(), name);
            if (m == null) return;
            var r = Call(target, m, null) as IEnumerator;
            if (r != null && name == "Start" && target && target.gameObject.activeInHierarchy) Scheduler.Start(target, r);
        }
    }

    static class Activation
    {
        internal struct Entry
        {
            public GameObject go;
            public bool was;
        }

        internal static List<Entry> Snapshot(GameObject go)
        {
            var list = new List<Entry>();
            Add(go, list);
            return list;
        }

        static void Add(GameObject go, List<Entry> list)
        {
            list.Add(new Entry { go = go, was = go.activeInHierarchy });
            foreach (var child in go.m_Transform.m_Children)
                Add(child.m_GameObject, list);
        }

        internal static void Apply(List<Entry> before)
        {
            foreach (var e in before)
            {
                bool now = e.go.activeInHierarchy;
                if (now == e.was) continue;
                foreach (var c in e.go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (now)
                    {
                        if (!e.go.activeInHierarchy) break;
                        Activate(c);
                    }
                    else if (c is Behaviour)
                        Deactivate((Behaviour)c, true);
                }
            }
        }

        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null) return;
            var mb = b as MonoBehaviour;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (mb != null)
                {
                    EngineLoop.s_Behaviours.Add(mb);
                    Messages.Send(mb, "Awake");
                }
                if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            }
            if (b.enabled && !b.m_Live)
            {
                b.m_Live = true;
                if (mb != null) Messages.Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(Behaviour b, bool objectInactive)
        {
            var mb = b as MonoBehaviour;
            if (objectInactive && mb != null) Scheduler.Stop(mb, r => true);
            if (!b.m_Live) return;
            b.m_Live = false;
            if (mb != null) Messages.Send(mb, "OnDisable");
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            var b = c as Behaviour;
            if (b != null)
            {
                Deactivate(b, true);
                var mb = b as MonoBehaviour;
                if (mb != null)
                {
                    if (b.m_Awoken) Messages.Send(mb, "OnDestroy");
                    Scheduler.Stop(mb, r => true);
                    Scheduler.CancelInvoke(mb, null);
                    EngineLoop.s_Behaviours.Remove(mb);
                }
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }
    }
}
