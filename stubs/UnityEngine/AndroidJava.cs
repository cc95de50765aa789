// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject/AndroidJavaClass — no Java here; calls do nothing
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        // 回傳 Java 物件時給一個空的替身，方便呼叫端繼續串接；其他型別為預設值
        static T Blank<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { }

        /// <summary>
        /// Unity invokes the Java method and returns its result; this stub calls nothing and
        /// returns default, or a blank AndroidJavaObject.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { return Blank<T>(methodName); }

        public T Get<T>(string fieldName) { return Blank<T>(fieldName); }

        public T GetStatic<T>(string fieldName) { return Blank<T>(fieldName); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
