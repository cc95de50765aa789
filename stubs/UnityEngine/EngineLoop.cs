// Stand-in for the Unity engine (UnityEngine): the host's entry — runs one frame, presses keys, lists the scene roots, resets
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static float s_FixedTime;

        // 場景中的根物件（含未啟用者），依建立順序
        public static GameObject[] Roots { get { return s_Roots.ToArray(); } }

        // Application.Quit() 之後為 true
        public static bool QuitRequested { get; internal set; }

        public static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Started && mb)
                {
                    mb.m_Started = true;
                    Messages.Send(mb, "Start");
                }
            }
            var live = s_Behaviours.ToArray();
            // 固定時間步：追上 Time.time，每步一次 FixedUpdate
            for (; s_FixedTime + Time.fixedDeltaTime <= Time.time; s_FixedTime += Time.fixedDeltaTime)
                Send(live, "FixedUpdate");
            Send(live, "Update");
            Scheduler.RunInvokes();
            Scheduler.Resume();
            Send(live, "LateUpdate");
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_Destroys.Remove(d);
                if (d.Key) d.Key.DestroyNow();
            }
        }

        static void Send(MonoBehaviour[] list, string message)
        {
            foreach (var mb in list)
                if (mb.m_Live && mb.m_Started && mb) Messages.Send(mb, message);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        // 送出 OnApplicationPause / OnApplicationQuit 等訊息給所有啟用中的腳本
        public static void SendToAll(string message, object value)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Live || !mb) continue;
                var m = Messages.FindForValue(mb.GetType(), message, value);
                if (m != null) Messages.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static void Reset()
        {
            foreach (var go in s_Roots.ToArray())
            {
                try { go.DestroyNow(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Destroys.Clear();
            Scheduler.Clear();
            Resources.Clear();
            Time.Reset();
            s_FixedTime = 0f;
            Input.Reset();
            PlayerPrefs.Clear();
            QuitRequested = false;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.MinValue));
        }

        internal static IEnumerable<GameObject> AllLive()
        {
            var stack = new Stack<Transform>();
            foreach (var root in s_Roots.ToArray())
            {
                stack.Push(root.transform);
                while (stack.Count > 0)
                {
                    var t = stack.Pop();
                    yield return t.gameObject;
                    for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
                }
            }
        }
    }
}
