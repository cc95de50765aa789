using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using MarchingBytes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 測試共用：從乾淨的引擎狀態啟動第一個場景 (如同 stubs/UnityPlayer)，
// 遊戲伺服器替身與檔案伺服器開在空閒的本機埠，逐格執行直到條件成立
public static class Harness
{
    /// <summary>
    /// ServeFiles serves from under this folder. If no ancestor holds QuataTia.csproj,
    /// GetDirectoryName reaches null and Path.Combine throws, failing Harness's type initializer.
    /// </summary>
    public static readonly string Repo = FindRepo();
    /// <summary>
    /// Zero means the servers have not started; once set, ports and servers stay for the rest of
    /// the process, shared by every test.
    /// </summary>
    static int _gamePort;
    static int _filePort;
    // 檔案伺服器的上傳頁最後收到的內容
    public static byte[] Uploaded;

    static string FindRepo()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "QuataTia.csproj")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }

    // 乾淨的引擎狀態、遊戲與替身的靜態狀態如新啟動的程式，以及空的 persistentDataPath
    public static void Reset()
    {
        EngineLoop.Reset();
        ResetStatics(typeof(UIStation).Assembly);
        ResetStatics(typeof(Facebook.Unity.FB).Assembly);
        // A new GUID folder per reset gives each test an empty persistent data folder.
        string dir = Path.Combine(Path.GetTempPath(), "quatatia-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        ClearReceived();
    }

    static void ResetStatics(Assembly assembly)
    {
        foreach (Type type in assembly.GetTypes())
        {
            // Reflection cannot set static fields of a type that still has generic parameters, so
            // open definitions are skipped.
            if (type.IsGenericTypeDefinition || type.IsEnum)
                continue;
            Clear(type);
            // Each closed CommonObject<> type has its own statics, so every type but a static
            // class, which is abstract and sealed, also gets its CommonObject<type> cleared.
            if (!type.IsAbstract || !type.IsSealed)
                Clear(typeof(CommonObject<>).MakeGenericType(type));
        }
    }

    static void Clear(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            // Constants have no storage to write. Every other static field goes to default: zero
            // for value types, null otherwise.
            if (!field.IsLiteral)
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        // Rerunning the static constructor after blanking restores initializer values, while
        // fields it never assigns stay at default.
        if (type.TypeInitializer != null)
            type.TypeInitializer.Invoke(null, null);
    }

    // 啟動到登入畫面 (setUp 在重設之後、場景載入之前執行)
    public static LoginUI Boot(Action setUp = null)
    {
        Reset();
        // setUp sees fresh statics and runs before the scene loads, so its changes are in place
        // when the first components wake.
        if (setUp != null)
            setUp();
        StartServers();
        // The folder is named after the game port, fixed for the process, so later boots overwrite
        // the same two server-list files.
        string data = Path.Combine(Path.GetTempPath(), "quatatia-tests", "data-" + _gamePort);
        Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
        File.WriteAllText(Path.Combine(data, "StreamingAssets", GlobalPath.GAME_IP_XML),
            "<GameIP><Server Name=\"Local\" IP=\"127.0.0.1:" + _gamePort + "\" /></GameIP>");
        File.WriteAllText(Path.Combine(data, "StreamingAssets", GlobalPath.FILE_IP_XML),
            "<FileIP><Server Name=\"Local\" IP=\"127.0.0.1:" + _filePort + "\" /></FileIP>");
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);

        FirstScene.Load();
        return Opened<LoginUI>(30);
    }

    // 啟動、接受使用條款並以帳號登入，直到主地圖出現
    public static BigMapUI Login(string account = "alice", string password = "secret")
    {
        Boot();
        Run("click [ic_Button_2]");  // 接受使用條款
        Run("type ic_Account " + account);
        Run("type ic_Password " + password);
        Run("click ic_UserLogin");
        return Opened<BigMapUI>(30);
    }

    // 點地圖上的建築：MapInfo 的 Msg 即點擊時送給 UI_BigMap 的訊息 (空白預製物件沒有建築，放一棟再點它)
    public static void Building(BigMapUI map, string msg)
    {
        var go = new GameObject(msg);
        // Passing false keeps the local position rather than the world position.
        go.transform.SetParent(map.bigmap.MainScroll.content, false);
        MapInfo info = go.AddComponent<MapInfo>();
        info.MapUI = map.bigmap;
        info.Msg = msg;
        info.BuildObj = map.bigmap.gameObject;
        info.MainObj = map.bigmap.MainScroll;
        info.LinkObj = map.bigmap.HorizontalScrollRect;
        // The click is called directly with an empty event, then three frames let the map react.
        info.OnPointerClick(new PointerEventData(EventSystem.current));
        Frames(3);
    }

    // 清單的物件池 (預製物件裡有，空白替身沒有)：格子樣板 (預設為格子元件同名的空白預製物件) 掛上格子元件當作池裡的預製物件，清單重新填入
    public static void Pool<T>(LoopScrollRect list, GameObject item = null) where T : Component
    {
        // With no item given, the blank prefab named after T is loaded. The pool name and the
        // list's prefabPoolName both use T's name, which is how RefillCells finds the pool.
        item = item ?? Resources.Load<GameObject>(typeof(T).Name);
        if (!item.GetComponent<T>())
            item.AddComponent<T>();
        var pool = new GameObject(typeof(T).Name + "Pool").AddComponent<EasyObjectPool>();
        pool.poolInfo = new[] { new PoolInfo { poolName = typeof(T).Name, prefab = item } };
        list.prefabPoolName = typeof(T).Name;
        list.RefillCells();
        Frames(2);
    }

    // 清單的第 index 格
    public static T Cell<T>(LoopScrollRect list, int index) where T : Component
    {
        T[] cells = null;
        // Components are fetched again on every poll, so the list may still be filling. Until
        // throws if there are never more than index cells within 10 s.
        Until(() => (cells = list.content.GetComponentsInChildren<T>()).Length > index);
        return cells[index];
    }

    // 玩家輸入的指令 (click/type/pick/toggle/back)
    public static void Run(string command)
    {
        // The command is the assert message, so a failure names it.
        Assert.True(Program.Run(command), command);
    }

    // 執行指令時印到主控台的文字 (例如 Application.OpenURL 印出的網址)
    public static string Printed(string command)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(command);
        }
        finally
        {
            // Restoring in finally keeps an assert failure inside Run from leaving later output
            // captured.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // 目前畫面 (同玩家的 tree)
    public static string Tree()
    {
        return Program.Tree();
    }

    // 由遊戲伺服器替身推送封包，例如 Send("2 18 u8:0 u32:1 s:Alice")
    public static void Send(string fields)
    {
        GameServer.Command("send " + fields);
        Thread.Sleep(20);  // 讓用戶端的接收執行緒收下封包，之後的畫格才會解出它
    }

    // 等到伺服器收到 (main, sub) 的封包，傳回其內容 "main sub [hex]"
    public static string Received(byte main, byte sub, double seconds = 10)
    {
        // The trailing space and bracket keep keys apart: main 2, sub 1 gives "2 1 [", which does
        // not match a logged "2 18 [...]".
        string prefix = main + " " + sub + " [";
        string found = null;
        Until(() =>
        {
            lock (GameServer.Received)
                found = GameServer.Received.Find(p => p.StartsWith(prefix));
            return found != null;
        }, seconds);
        return found;
    }

    // 清掉伺服器替身收到的封包紀錄
    public static void ClearReceived()
    {
        lock (GameServer.Received)
            GameServer.Received.Clear();
    }

    // 伺服器收到 (main, sub) 封包的次數
    public static int Count(byte main, byte sub)
    {
        string prefix = main + " " + sub + " [";
        lock (GameServer.Received)
            return GameServer.Received.FindAll(p => p.StartsWith(prefix)).Count;
    }

    // 等一下，伺服器仍沒收到 (main, sub)
    public static void NotSent(byte main, byte sub)
    {
        // Packets logged before this call also count, so a test may need ClearReceived first.
        Wait(0.5);
        Assert.Equal(0, Count(main, sub));
    }

    public static bool Shown<T>() where T : UIController
    {
        // Exist is tested first, so Class<T> is reached only for a screen that exists.
        return UIStation.Exist<T>() && UIStation.Class<T>().IsReady && UIStation.Class<T>().Visible;
    }

    // 等到畫面載入並顯示，傳回它
    public static T Opened<T>(double seconds = 10) where T : UIController
    {
        Until(Shown<T>, seconds);
        return UIStation.Class<T>();
    }

    // 等到畫面上出現這段文字
    public static void ShowsText(string text)
    {
        Until(() => Tree().Contains(text), 5);
    }

    // 讓畫格照常執行 seconds 秒
    public static void Wait(double seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        // The timeout lies five seconds past the deadline, so it fires only if frames stall.
        Until(() => DateTime.Now > end, seconds + 5);
    }

    public static void Frames(int count)
    {
        for (int n = 0; n < count; n++)
            EngineLoop.RunFrame();
    }

    // 執行畫格直到條件成立，逾時則失敗
    public static void Until(Func<bool> condition, double seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        // The condition is checked before each frame, so one already true returns without running
        // any. The 5 ms sleep gives network and other background threads time to work.
        while (!condition())
        {
            if (DateTime.Now > end)
                throw new TimeoutException("condition not met within " + seconds + " s\n" + Tree());
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    static void StartServers()
    {
        // Later boots reuse the running servers instead of binding new ports.
        if (_gamePort != 0)
            return;
        // Port 0 lets the OS pick a free port.
        _gamePort = ((IPEndPoint)GameServer.Start(0).LocalEndpoint).Port;
        _filePort = FreePort();
        ServeFiles(_filePort);
    }

    public static int FreePort()
    {
        // Binding port 0 reveals a free port; stopping releases it for HttpListener.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // 檔案伺服器與上傳頁 (同 start.sh 的 stubs/FileServer)，服務 data/FileServer
    public static HttpListener ServeFiles(int port)
    {
        string root = Path.Combine(Repo, "data", "FileServer");
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        new Thread(() =>
        {
            // GetContext throws once the listener is stopped or closed, which ends the thread.
            // Being a background thread, it does not keep the process alive.
            while (http.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
                // The upload path is checked before any file lookup. Its POST body goes to
                // Uploaded and gets an empty 200 reply; anything else that is not an existing file
                // gets 404.
                if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/" + GlobalPath.UPLOAD_PICTURE_ASPX)
                {
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    Uploaded = body.ToArray();
                }
                else if (File.Exists(file))
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing each response sends it to the client.
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return http;
    }
}
