// Stand-in for the Unity player (host): runs frames at about 30 a second and applies the typed commands that stand for touches
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const int FramesPerSecond = 30;
    const string Help = "commands: click PATH | type PATH TEXT | pick PATH INDEX | toggle PATH | back | home | wait SECONDS | tree | quit";

    static readonly ConcurrentQueue<string> s_Commands = new ConcurrentQueue<string>();
    static readonly Stopwatch s_Clock = Stopwatch.StartNew();
    static double s_WaitUntil;

    public static int Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                s_Commands.Enqueue(line);
            }
            s_Commands.Enqueue("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        FirstScene.Load();
        Console.WriteLine(Help);
        long frame = 0;
        while (!EngineLoop.QuitRequested)
        {
            RunCommands();
            EngineLoop.RunFrame();
            frame++;
            long sleep = frame * 1000 / FramesPerSecond - s_Clock.ElapsedMilliseconds;
            if (sleep > 0)
            {
                Thread.Sleep((int)sleep);
            }
        }
        return 0;
    }

    static void RunCommands()
    {
        string line;
        while (s_Clock.Elapsed.TotalSeconds >= s_WaitUntil && !EngineLoop.QuitRequested && s_Commands.TryDequeue(out line))
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }

    // 傳回指令是否找到其對象
    public static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1] : string.Empty;
        GameObject go;
        switch (parts[0])
        {
            case "click":
                if (Find<Transform>(arg, out go) == null)
                {
                    return false;
                }
                var buttons = go.GetComponents<Button>();
                if (buttons.Length != 0)
                {
                    // The first Button's onClick runs even when interactable is false, unlike
                    // Unity, where a Button ignores clicks while not interactable or not active.
                    buttons[0].onClick.Invoke();
                    break;
                }
                // 沒有 Button 時如同觸控：交給物件的 IPointerClickHandler (例如地圖建築 MapInfo)
                var handlers = go.GetComponents<IPointerClickHandler>();
                if (handlers.Length == 0)
                {
                    Console.WriteLine(PathOf(go) + " has no Button or click handler");
                    return false;
                }
                foreach (IPointerClickHandler handler in handlers)
                {
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
                break;
            case "type":
                var input = Find<InputField>(arg, out go);
                if (input == null)
                {
                    return false;
                }
                input.text = parts.Length > 2 ? parts[2] : string.Empty;
                input.onEndEdit.Invoke(input.text);
                break;
            case "pick":
                var dropdown = Find<Dropdown>(arg, out go);
                if (dropdown == null || parts.Length < 3)
                {
                    return false;
                }
                dropdown.value = int.Parse(parts[2], CultureInfo.InvariantCulture);
                break;
            case "toggle":
                var toggle = Find<Toggle>(arg, out go);
                if (toggle == null)
                {
                    return false;
                }
                toggle.isOn = !toggle.isOn;
                break;
            case "back":
                EngineLoop.PressKey(KeyCode.Escape);
                break;
            case "home":
                // 手機的 Home 鍵：程式進入背景再回到前景
                EngineLoop.SendToAll("OnApplicationPause", true);
                EngineLoop.SendToAll("OnApplicationPause", false);
                break;
            case "wait":
                s_WaitUntil = s_Clock.Elapsed.TotalSeconds + double.Parse(arg, CultureInfo.InvariantCulture);
                break;
            case "tree":
                Console.Write(Tree());
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine(Help);
                return false;
        }
        return true;
    }

    // 目前啟用中的階層與每個 Text 的文字
    public static string Tree()
    {
        var sb = new StringBuilder();
        foreach (GameObject root in EngineLoop.Roots)
        {
            Print(sb, root.transform, 0);
        }
        return sb.ToString();
    }

    // PATH: 以 '/' 連接的名稱路徑, 唯一的結尾即可
    static T Find<T>(string path, out GameObject found) where T : Component
    {
        found = null;
        var matches = new List<GameObject>();
        foreach (GameObject root in EngineLoop.Roots)
        {
            Collect(root.transform, string.Empty, path, matches);
        }
        if (matches.Count != 1)
        {
            Console.WriteLine(matches.Count == 0 ? "no active object " + path : "ambiguous " + path + ": " + string.Join(", ", matches.ConvertAll(PathOf).ToArray()));
            return null;
        }
        found = matches[0];
        T[] components = found.GetComponents<T>();
        if (components.Length == 0)
        {
            Console.WriteLine(PathOf(found) + " has no " + typeof(T).Name);
            return null;
        }
        return components[0];
    }

    static void Collect(Transform t, string parent, string path, List<GameObject> matches)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        string full = parent + t.name;
        if (full == path || full.EndsWith("/" + path, StringComparison.Ordinal))
        {
            matches.Add(t.gameObject);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), full + "/", path, matches);
        }
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static void Print(StringBuilder sb, Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(t.name);
        string marks = Marks(t.gameObject);
        List<Transform> children = ActiveChildren(t);
        // 沒有標記且只有一個子物件時接在同一行, 成為名稱路徑
        while (marks.Length == 0 && children.Count == 1)
        {
            t = children[0];
            sb.Append('/').Append(t.name);
            marks = Marks(t.gameObject);
            children = ActiveChildren(t);
        }
        sb.Append(marks).Append('\n');
        foreach (Transform child in children)
        {
            Print(sb, child, depth + 1);
        }
    }

    static List<Transform> ActiveChildren(Transform t)
    {
        var children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                children.Add(t.GetChild(i));
            }
        }
        return children;
    }

    static string Marks(GameObject go)
    {
        var sb = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Text)
            {
                sb.Append(" \"").Append(((Text)c).text.Replace("\n", "\\n")).Append('"');
            }
            else if (c is Button)
            {
                sb.Append(((Button)c).interactable ? " [Button]" : " [Button, disabled]");
            }
            else if (c is Toggle)
            {
                sb.Append(((Toggle)c).isOn ? " [Toggle on]" : " [Toggle off]");
            }
            else if (c is InputField)
            {
                sb.Append(" [InputField \"").Append(((InputField)c).text).Append("\"]");
            }
            else if (c is Dropdown)
            {
                sb.Append(" [Dropdown ").Append(((Dropdown)c).value).Append(']');
            }
        }
        return sb.ToString();
    }
}
