// Stand-in for the Unity engine (UnityEngine): Resources, AssetBundle, AsyncOperation — every asset is a blank placeholder
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    // 空白替身：缺少的元件、子物件與欄位在被要求時以空白物件補上，名稱取自欄位名稱。
    // 陣列欄位（引擎物件或 [Serializable] 類別的元素）為 null 或空時補一個元素（名稱「欄位[0]」）；
    // 遊戲自身元件的陣列與 List<> 欄位維持空的（多由程式依資料或子物件填入）。
    static class Placeholder
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static int s_Depth;

        internal static GameObject Create(string name)
        {
            return new GameObject(name, true) { m_Placeholder = true };
        }

        internal static GameObject Child(GameObject parent, string name)
        {
            var go = Create(name);
            go.m_Transform.SetParentRaw(parent.m_Transform);
            go.m_Asset = false;
            return go;
        }

        internal static Type Concrete(Type type)
        {
            if (type == typeof(Graphic)) return typeof(Image);
            if (type == typeof(Selectable)) return typeof(Button);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            return type;
        }

        // 抽象類型的欄位：預製物件裡放的是某個具體子類，替身取已載入組件中全名排序最前的一個
        static Type Derived(Type type)
        {
            Type found = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.IsSubclassOf(type) && !t.IsAbstract && !t.ContainsGenericParameters && (found == null || string.CompareOrdinal(t.FullName, found.FullName) < 0))
                        found = t;
            }
            return found;
        }

        // 介面或抽象型別：取與物件同名（不含 "(Clone)"）且實作它的元件型別，如預製物件 Message_01 上的 Message_01
        internal static Type Named(Type type, string name)
        {
            var t = type.Assembly.GetType(name.Replace("(Clone)", string.Empty).Trim());
            return t != null && type.IsAssignableFrom(t) && Concrete(t) == t ? t : null;
        }

        internal static Object Asset(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return Create(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var c = Concrete(type);
                return c == null ? null : Create(name).GetComponent(c);
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static bool Inspected(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static string FieldName(FieldInfo f) { return f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name; }

        internal static void Fill(Component c) { Fill(c, c.gameObject); }

        static void Fill(object target, GameObject owner)
        {
            if (s_Depth > 8) return;
            s_Depth++;
            try
            {
                for (var t = target.GetType(); t != null && !Cloner.IsEngineBase(t); t = t.BaseType)
                {
                    // 預製物件的 Toggle 沒有自己的群組；同一段 ([Header] 之間) 連續的 Toggle 欄位同屬一個群組：
                    // 緊接在前的 ToggleGroup 欄位，沒有時為一個空白的群組
                    ToggleGroup group = null;
                    Toggle last = null;
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (!Inspected(f) || t == typeof(Toggle) && f.FieldType == typeof(ToggleGroup)) continue;
                        var v = f.GetValue(target);
                        var filled = Blank(f.FieldType, v, FieldName(f), owner);
                        if (!ReferenceEquals(v, filled)) f.SetValue(target, filled);
                        var toggle = ReferenceEquals(v, filled) ? null : filled as Toggle;
                        if (toggle == null || f.IsDefined(typeof(HeaderAttribute), false))
                        {
                            group = filled as ToggleGroup;
                            last = null;
                        }
                        if (toggle == null) continue;
                        if (group == null && last != null) last.group = group = (ToggleGroup)Make(typeof(ToggleGroup), "ToggleGroup", owner);
                        if (group != null) toggle.group = group;
                        last = toggle;
                    }
                }
            }
            finally
            {
                s_Depth--;
            }
        }

        static object Blank(Type type, object current, string name, GameObject owner)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return current != null ? current : Make(type, name, owner);
            if (type == typeof(string)) return current ?? "";
            // 遊戲自己的組件型別的陣列：只補程式碼已定長度 (如 new PrefabSlot[11]) 的空格
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()) && (type.GetElementType().Assembly == typeof(Object).Assembly || current != null && ((Array)current).Length > 0))
            {
                var a = (Array)current;
                if (a == null || a.Length == 0) a = Array.CreateInstance(type.GetElementType(), 1);
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) == null) a.SetValue(Make(type.GetElementType(), name + "[" + i + "]", owner), i);
                return a;
            }
            if (type.IsArray && Cloner.IsSerializableClass(type.GetElementType()) && type.GetElementType().GetConstructor(Type.EmptyTypes) != null)
            {
                var a = (Array)current;
                if (a == null || a.Length == 0) a = Array.CreateInstance(type.GetElementType(), 1);
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) == null) a.SetValue(Blank(type.GetElementType(), null, name + "[" + i + "]", owner), i);
                return a;
            }
            if (current != null) return current;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract) return Activator.CreateInstance(type, true);
            if (Cloner.IsSerializableClass(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(type);
                Fill(o, Child(owner, name));
                return o;
            }
            return null;
        }

        // 欄位替身放在自己的空白父物件「[欄位]」下，像預製物件裡的巢狀節點（程式會用 transform.parent）
        static GameObject FieldChild(GameObject owner, string name)
        {
            return Child(Child(owner, "[" + name + "]"), name);
        }

        static Object Make(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject)) return FieldChild(owner, name);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return FieldChild(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                // 遊戲自身類型的欄位若指向上層已有的同型元件，就用它（避免無窮巢狀）
                for (var t = owner.m_Transform; t != null && type.Assembly != typeof(Object).Assembly; t = t.m_Parent)
                {
                    var found = t.m_GameObject.FindComponent(type);
                    if (found != null) return found;
                }
                var concrete = Concrete(type) ?? Concrete(Derived(type) ?? type);
                return concrete == null ? null : FieldChild(owner, name).AddComponent(concrete);
            }
            return Asset(type, name);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Unity returns null when no asset exists at the path; this stub never fails. It hands out
        /// a blank object named after the file, caches it per type and path, and remakes it once it
        /// is destroyed.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object o;
            if (!s_Cache.TryGetValue(key, out o) || !o)
                s_Cache[key] = o = Placeholder.Asset(systemTypeInstance, Path.GetFileName(path));
            return o;
        }

        /// <summary>
        /// This stub unloads nothing and returns an operation that is already finished.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Clear() { s_Cache.Clear(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true here, because every load in this stub completes at once; Unity's operations
        /// report progress until they are done.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    // 不讀取檔案內容：任何路徑都得到一個空白資產包，其中的資產皆為空白替身
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = Path.GetFileName(path) }; }

        /// <summary>
        /// This completes immediately instead of loading in the background as Unity does.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }; }

        /// <summary>
        /// Unity returns null for a name the bundle lacks; here any name yields a blank asset,
        /// cached per type and name.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            string key = type.FullName + ":" + name;
            Object o;
            if (!m_Assets.TryGetValue(key, out o) || !o)
                m_Assets[key] = o = Placeholder.Asset(type, name);
            return o;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_Asset = LoadAsset(name, type) }; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var o in m_Assets.Values) DestroyImmediate(o, true);
            m_Assets.Clear();
            m_Destroyed = true;
        }
    }
}
