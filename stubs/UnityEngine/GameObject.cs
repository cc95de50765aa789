// Stand-in for the Unity engine (UnityEngine): GameObject — components, activation, messages, Find
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        bool m_ActiveSelf = true;
        // 由 Resources/AssetBundle 產生的空白替身：缺少的元件與子物件會在要求時補上
        internal bool m_Placeholder;
        // 資產（預製物件）本身不在場景中，不執行生命週期
        internal bool m_Asset;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
                foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            // Every object here gets a RectTransform as its transform, whereas Unity gives a plain
            // Transform to objects that are not UI elements.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) EngineLoop.s_Roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                var p = m_Transform.m_Parent;
                return p == null ? !m_Asset : p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = Activation.Snapshot(this);
            m_ActiveSelf = value;
            Activation.Apply(before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return m_Transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Placeholder) Placeholder.Fill(c);
            if (activeInHierarchy) Activation.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            // On a placeholder object a failed lookup adds a matching component and returns it,
            // whereas Unity's GetComponent only returns null when none is attached.
            if (m_Placeholder && !m_Destroyed)
            {
                var concrete = Placeholder.Concrete(type) ?? Placeholder.Named(type, name);
                if (concrete != null) return AddComponent(concrete);
            }
            return null;
        }

        internal Component FindComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = Walk(this, typeof(T), includeInactive);
            if (found == null && m_Placeholder) return GetComponent<T>();
            return (T)(object)found;
        }

        static Component Walk(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            var c = go.FindComponent(type);
            if (c != null) return c;
            foreach (var child in go.m_Transform.m_Children)
            {
                c = Walk(child.m_GameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components)
                if (c is T) list.Add((T)(object)c);
            foreach (var child in go.m_Transform.m_Children.ToArray())
                Collect(child.m_GameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.FindComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool any = go.Deliver(methodName, parameter);
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.activeInHierarchy && Broadcast(child.m_GameObject, methodName, parameter)) any = true;
            return any;
        }

        bool Deliver(string methodName, object value)
        {
            bool any = false;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = Messages.FindForValue(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                Messages.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        void DestroyTree()
        {
            foreach (var child in m_Transform.m_Children.ToArray())
                child.m_GameObject.DestroyTree();
            foreach (var c in m_Components.ToArray())
                if (c != m_Transform) Activation.DestroyComponent(c);
            m_Transform.m_Destroyed = true;
            m_Destroyed = true;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            if (rooted) name = name.Substring(1);
            string first = name, rest = null;
            int slash = name.IndexOf('/');
            if (slash >= 0) { first = name.Substring(0, slash); rest = name.Substring(slash + 1); }
            foreach (var root in EngineLoop.s_Roots.ToArray())
            {
                if (rooted || slash >= 0)
                {
                    if (root.name != first || !root.activeInHierarchy) continue;
                    if (rest == null) return root;
                    var t = root.m_Transform.Find(rest);
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                    continue;
                }
                var found = FindDeep(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindDeep(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (var child in go.m_Transform.m_Children)
            {
                var found = FindDeep(child.m_GameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (activeInHierarchy)
            {
                var before = Activation.Snapshot(this);
                m_ActiveSelf = false;
                Activation.Apply(before);
            }
            // 先自父物件與根清單移除（已銷毀的物件在比較時等於 null）
            if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            EngineLoop.s_Roots.Remove(this);
            DestroyTree();
        }
    }
}
