/*
 * Drives the client's startup flow end to end: choosing a file server, downloading and loading the
 * data tables, the wait overlay, dialogs and marquee lines sent by the server, heartbeat and
 * reconnect, notices and kicks, the device-token message, and reminders stored when the app is
 * left. BootWith writes a file-server list into a fresh temporary data folder and points
 * UNITY_DATA_PATH at it before loading the first scene. The shipped game-server file and default
 * file-server address are read once into static fields and copied into every such folder. The
 * other tests start from Harness.Boot or Harness.Login, then check UI state, prefs and messages.
 * Messages to the client are written as two ids plus typed fields, and Received returns them with
 * their payload as hex bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

// 工作 1-9：檔案伺服器選擇、更新、資料表、等待遮罩、對話框與跑馬燈、連線訊號、踢線與公告、推播 token、本機提醒
public class Jobs01_09StartupTests
{
    /// <summary>
    /// Shipped game-server XML text, copied unchanged into each test data folder; null also means
    /// the shipped files have not been read yet.
    /// </summary>
    static string s_GameIP;
    /// <summary>
    /// Address from the first IP="..." attribute of the shipped file-server XML, substituted for
    /// {0} in a test's server list.
    /// </summary>
    static string s_FileIP;

    // 以自己的檔案伺服器列表啟動第一個場景 ({0} = 測試檔案伺服器的位址)
    static void BootWith(string fileServers)
    {
        // The shipped files must be read before the first override, because UNITY_DATA_PATH is
        // then repointed at a temp folder and a later read would get a test copy instead.
        if (s_GameIP == null)
        {
            Harness.Boot();
            string shipped = Path.Combine(Environment.GetEnvironmentVariable("UNITY_DATA_PATH"), "StreamingAssets");
            s_GameIP = File.ReadAllText(Path.Combine(shipped, GlobalPath.GAME_IP_XML));
            // Regex.Match keeps only the first IP attribute; if none matches, Groups[1].Value is
            // an empty string rather than null.
            s_FileIP = Regex.Match(File.ReadAllText(Path.Combine(shipped, GlobalPath.FILE_IP_XML)), "IP=\"([^\"]+)\"").Groups[1].Value;
        }
        // Runs on every call, so the second and third boots inside one test also start after a
        // Harness reset.
        Harness.Reset();
        // A GUID-named folder per boot keeps each run's StreamingAssets apart; nothing here
        // deletes the folders.
        string data = Path.Combine(Path.GetTempPath(), "quatatia-tests", "data-fileip-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
        File.WriteAllText(Path.Combine(data, "StreamingAssets", GlobalPath.GAME_IP_XML), s_GameIP);
        // string.Format fills {0}: "<Server Name=\"Local\" IP=\"{0}\" />" becomes a Local entry
        // holding the shipped address, wrapped in <FileIP>. Any other brace in the list would make
        // string.Format throw.
        File.WriteAllText(Path.Combine(data, "StreamingAssets", GlobalPath.FILE_IP_XML), "<FileIP>" + string.Format(fileServers, s_FileIP) + "</FileIP>");
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        // The scene loads only after the variable is switched, so startup reads the rewritten
        // lists.
        FirstScene.Load();
    }

    static FtpUpdateIC UpdateScreen()
    {
        // Returns null until the loading screen exists and reports ready, so Until predicates can
        // test the result through Unity's implicit bool conversion.
        return UIStation.Exist<FtpLoadingUI>() && UIStation.Class<FtpLoadingUI>().IsReady ? UnityEngine.Object.FindObjectOfType<FtpUpdateIC>() : null;
    }

    static GameObject Dialog(string kind)
    {
        GameObject go = GameObject.Find(kind + "(Clone)");
        // Unity names spawned prefab copies with a "(Clone)" suffix; the result is null unless the
        // copy is active in the hierarchy.
        return go && go.activeInHierarchy ? go : null;
    }

    [Fact]
    public void TwoFileServersAreOfferedAndOnlyTheChosenOneIsUsed()
    {
        // Port 1 on the loopback address serves nothing, so only the second entry, picked as
        // dropdown index 1, can deliver files.
        const string servers = "<Server Name=\"Far\" IP=\"127.0.0.1:1\" /><Server Name=\"Local\" IP=\"{0}\" />";
        BootWith(servers);
        Harness.Opened<FileIPUI>();
        Assert.Contains("[Dropdown 0]", Harness.Tree());
        // 勾選 HTTPS：這台伺服器只有 HTTP，更新停在詢問重試
        Harness.Run("pick ic_Dropdown 1");
        Harness.Run("toggle ic_SupportHttps");
        Harness.Run("click ic_Start");
        // The retry prompt (GoMessage) appears because the chosen server does not answer over
        // HTTPS.
        Harness.Until(() => UpdateScreen() && UpdateScreen().GoMessage.activeSelf);
        Assert.True(Client.IsHttpsFileIP);
        Assert.False(UIStation.Class<FileIPUI>().Visible);

        // A second boot with the same list but HTTPS left off must get through the update to the
        // login screen.
        BootWith(servers);
        Harness.Opened<FileIPUI>();
        Harness.Run("pick ic_Dropdown 1");
        Harness.Run("click ic_Start");
        Harness.Opened<LoginUI>(30);
        Assert.False(Client.IsHttpsFileIP);
        // The chosen name is remembered in DEBUG_FILE_IP, and the launch task's server list is cut
        // down to that single entry.
        Assert.Equal("Local", PlayerPrefs.GetString("DEBUG_FILE_IP"));
        Assert.Equal(new[] { "Local" }, GameLaunchTask.Instance.FileServerList.ConvertAll(s => s.Name).ToArray());

        // 初次安裝按關閉：沒有資料表可載入，如下載失敗般詢問重試
        BootWith(servers);
        Harness.Opened<FileIPUI>();
        // Closing the picker without choosing leaves a first install with no tables, so the update
        // fails on R_AD.dat and offers a retry.
        Harness.Run("click ic_Close");
        Harness.Until(() => UpdateScreen() && UpdateScreen().GoMessage.activeSelf);
        Assert.Matches("ic_Context \"下載失敗: .*R_AD.dat", Harness.Tree());
    }

    [Fact]
    public void UpdateAsksToRetryWhileTheFileServerIsDownThenDownloadsWithProgress()
    {
        // A free port has nothing listening yet, so the first download attempt must fail.
        int port = Harness.FreePort();
        BootWith("<Server Name=\"Backup\" IP=\"127.0.0.1:" + port + "\" />");
        Harness.Until(() => UpdateScreen() && UpdateScreen().GoMessage.activeSelf);
        Assert.False(UpdateScreen().ic_LoadingText.gameObject.activeSelf);
        // The failure text names the full URL of UpdateList.xml under the android folder, followed
        // by the error.
        Assert.Contains("ic_Context \"下載失敗: http://127.0.0.1:" + port + "/android/UpdateList.xml: ", Harness.Tree());

        // 伺服器恢復後按下重試
        HttpListener http = Harness.ServeFiles(port);
        // The finally block closes the listener even when an assertion throws, which frees the
        // port for later tests.
        try
        {
            Harness.Run("click ic_Update");
            // Progress texts change from frame to frame, so every value seen during the wait is
            // collected and checked afterwards.
            var seen = new HashSet<string>();
            Harness.Until(() =>
            {
                FtpUpdateIC screen = UpdateScreen();
                if (screen && screen.gameObject.activeInHierarchy)
                {
                    seen.Add(screen.ic_LoadingText.text);
                    seen.Add(screen.ic_Persent.text);
                }
                // Collection stops once the login screen shows; the 30 passed to Until allows a
                // longer wait for the full download.
                return Harness.Shown<LoginUI>();
            }, 30);
            Assert.Contains(seen, text => text.StartsWith("下載檔案 dat/"));
            Assert.Contains(seen, text => text.EndsWith("%"));
            // A downloaded table must be present under persistentDataPath.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "dat", "R_Message.dat")));
        }
        finally
        {
            http.Close();
        }
    }

    [Fact]
    public void EveryListedTableIsDownloadedAndLoaded()
    {
        Harness.Boot();
        string android = Path.Combine(Harness.Repo, "data", "FileServer", "android");
        var list = new XmlDocument();
        list.Load(Path.Combine(android, GlobalPath.UPDATE_LIST_XML));
        // Each File element's Path must match, byte for byte, between the repository's android
        // folder and the copy downloaded at boot.
        foreach (XmlElement file in list.DocumentElement.SelectNodes("File"))
        {
            string path = file.GetAttribute("Path");
            Assert.Equal(File.ReadAllBytes(Path.Combine(android, path)), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, path)));
        }
        Assert.Equal(3, TableData.GetList<R_Push>().Count);
        // Row 60000 does not exist, so GetData returns null; the marquee test relies on that id
        // having no row.
        Assert.Null(TableData.GetData<R_Message>(60000));
    }

    [Fact]
    public void WaitOverlayCoversTheLoginAndStaysUntilEveryRequesterIsDone()
    {
        Harness.Boot();
        Harness.Run("click [ic_Button_2]");
        Harness.Run("type ic_Account alice");
        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");
        // The overlay must show while the login request is pending and be hidden once the big map
        // opens.
        Harness.Until(() => UIStation.Exist<LoadingUI>() && UIStation.Class<LoadingUI>().Visible);
        Harness.Opened<BigMapUI>(30);
        Assert.False(UIStation.Class<LoadingUI>().Visible);
        Assert.True(Login.Instance.IsLoginSucceed);
        Assert.Equal("alice", PlayerControl.CurrentControl.PlayerData.AliasName);
        Assert.Equal(100u, PlayerControl.CurrentControl.PlayerData.Diamond);

        // Requests are tracked per kind: after ReadData on, Connect on and ReadData off, only
        // Connect is left, so the overlay stays up.
        Loading loading = CommonObject<Loading>.Object;
        loading.Show(LoadingKind.ReadData, true);
        loading.Show(LoadingKind.Connect, true);
        loading.Show(LoadingKind.ReadData, false);
        Assert.True(UIStation.Class<LoadingUI>().Visible);
        Assert.True(loading.ContainsKind(LoadingKind.Connect));
        Assert.False(loading.ContainsKind(LoadingKind.ReadData));
        // Hiding a kind that is no longer held changes nothing; only releasing Connect, the last
        // holder, hides the overlay.
        loading.Show(LoadingKind.ReadData, false);
        Assert.True(UIStation.Class<LoadingUI>().Visible);
        loading.Show(LoadingKind.Connect, false);
        Assert.False(UIStation.Class<LoadingUI>().Visible);
    }

    [Fact]
    public void ServerMessagesShowAsDialogsAndMarqueeLines()
    {
        Harness.Login();
        // Message 2 7 carries literal text and opens the one-button Message_01 dialog.
        Harness.Send("2 7 s:Maintenance");
        Harness.Until(() => Dialog("Message_01"));
        Assert.Contains("\"Maintenance\"", Harness.Tree());
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");
        Assert.Null(Dialog("Message_01"));

        // 表格訊息 173 有兩個按鈕
        Harness.Send("2 9 u16:173");
        Harness.Until(() => Dialog("Message_02"));
        string tree = Harness.Tree();
        Assert.Contains("\"Cannot connect to the server.\"", tree);
        Assert.Contains("\"OK\"", tree);
        Harness.Run("click Message_02(Clone)/[ic_Button_2]");
        Assert.Null(Dialog("Message_02"));

        // 上一個對話框剛收掉、佇列還在收尾 (0.3 秒) 時連來兩則：兩則都會顯示
        Harness.Frames(1);
        Harness.Send("2 9 u16:7");
        Harness.Send("2 9 u16:8");
        Harness.ShowsText("Message 7.");
        // Half a second passes, so the second message only shows after the first is clicked away,
        // not because the wind-down ended.
        Harness.Wait(0.5);
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");
        Harness.ShowsText("Message 8.");
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");

        // 2 2 adds marquee text directly and 2 8 adds a marquee row by id; the missing row 60000
        // is skipped, so only two lines result.
        Harness.Send("2 2 s:Hello");
        Harness.Send("2 8 u16:60000");  // 沒有這列跑馬燈：不播
        Harness.Send("2 8 u16:2");
        Harness.Until(() => Marquee.Instance.MessageCount == 2);
        Harness.ShowsText("\"Hello\"");
        // Index 1 holds the text of marquee row 2, which arrived after "Hello".
        Assert.Equal("The contest starts soon.", Marquee.Instance.Messages[1]);
    }

    [Fact]
    public void HeartbeatKeepsAGoodSignalAndALostConnectionReconnects()
    {
        Harness.Login();
        // Waits for the heartbeat message 1 8; the third argument lengthens the wait.
        Harness.Received(1, 8, 10);
        Heartbeat heartbeat = PlayerControl.CurrentControl.HeartbeatState;
        Harness.Frames(5);
        Assert.True(heartbeat.IsConnected);
        Assert.True(heartbeat.IsGoodSignal);
        Assert.Null(Dialog("Message_06"));

        // Clearing the log makes the later Received(1, 1, ...) see only the re-login request, not
        // the one from the first login.
        Harness.ClearReceived();
        PlayerControl.CurrentControl.Disconnect();
        Harness.Until(() => Dialog("Message_06"));
        Assert.False(heartbeat.IsConnected);
        // After the drop the client state returns to ConnectNone and the Message_06 warning
        // appears.
        Assert.Equal(ClientState.ConnectNone, ClientTask.Instance.State);
        Assert.Contains("\"Connection lost. Reconnecting...\"", Harness.Tree());

        // 警告三秒後關閉並重新登入: 再送一次 (1,1)，伺服器回應後連線恢復、警告不再出現
        Assert.StartsWith("1 1 [", Harness.Received(1, 1, 15));
        Harness.Until(() => ClientTask.Instance.State == ClientState.Entered && heartbeat.IsConnected);
        Harness.Frames(5);
        Assert.Null(Dialog("Message_06"));
        Assert.True(UIStation.Class<BigMapUI>().Visible);
    }

    [Fact]
    public void ServerSettingsNoticesAndAKickReachThePlayer()
    {
        Harness.Login();
        // 2 4 sets server number 3 and flow 2; 2 6 opens buying with a deposit bonus of 20; 2 11
        // of kind 0 carries a gold amount.
        Harness.Send("2 4 u8:3 u8:2");
        Harness.Send("2 6 u8:1 u8:20 u8:0");
        Harness.Send("2 11 u8:0 u32:3000000");
        Harness.Until(() => Dialog("Message_02"));
        Assert.Contains("\"Gold compensation received: 3000000.\"", Harness.Tree());
        PlayerData player = PlayerControl.CurrentControl.PlayerData;
        Assert.Equal(3, player.ServerNo);
        Assert.Equal(2, player.ServerFlow);
        Assert.True(player.IsBuyOpen);
        Assert.Equal(20, player.DepositBonus);
        Harness.Run("click Message_02(Clone)/[ic_Button_2]");

        // Kind 1 of message 2 11 carries no amount and shows the rest reminder instead.
        Harness.Send("2 11 u8:1");
        Harness.Until(() => Dialog("Message_01") && Harness.Tree().Contains("\"You have played for a long time. Please take a rest.\""));
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");

        // Message 2 1 with reason 2 drops the connection and shows the account-locked text.
        Harness.Send("2 1 u8:2");
        Harness.Until(() => ClientTask.Instance.State == ClientState.ConnectNone);
        Harness.Until(() => Dialog("Message_01") && Harness.Tree().Contains("\"This account is locked\""));
        Assert.False(PlayerControl.CurrentControl.IsGameServerConnected);
    }

    [Fact]
    public void EnteringTheGameSendsTheDeviceToken()
    {
        Harness.Login();
        // The payload is only two zero bytes, which under the two-byte length prefix used for
        // strings elsewhere is a string of length zero.
        Assert.Equal("1 13 [00-00]", Harness.Received(1, 13));
    }

    [Fact]
    public void LeavingTheAppSchedulesTheRemindersOfTheTables()
    {
        Harness.Boot();
        // Taken before leaving the app, so every scheduled time can be compared against it.
        DateTime now = DateTime.Now;
        Harness.Run("home");
        string first = PlayerPrefs.GetString("PUSH_NOTIFICATION");
        Harness.Run("home");
        // Leaving a second time must store the same schedule, not add to it.
        Assert.Equal(first, PlayerPrefs.GetString("PUSH_NOTIFICATION"));

        var daily = new List<DateTime>();
        var weekly = new List<DateTime>();
        // Each newline-separated record is kind:ticks; kind 2 is daily, any other kind weekly, and
        // kind 1 must never appear.
        foreach (string record in first.Split('\n'))
        {
            string[] item = record.Split(':');
            Assert.NotEqual("1", item[0]);  // 開始年份已過
            (item[0] == "2" ? daily : weekly).Add(new DateTime(long.Parse(item[1])));
        }
        // 每日 20:00 提前 10 分鐘；週一、三、五 12:00
        DateTime evening = now.Date.AddHours(20) > now ? now.Date.AddHours(20) : now.Date.AddDays(1).AddHours(20);
        // Example: at 19:55 the 20:00 slot is less than 10 minutes away, so no daily entry is
        // expected; at 14:00 today's 20:00 is expected; at 21:00 tomorrow's.
        Assert.Equal(evening.AddMinutes(-10) > now ? new List<DateTime> { evening } : new List<DateTime>(), daily);
        Assert.Equal(3, weekly.Count);
        foreach (DateTime time in weekly)
        {
            Assert.Contains(time.DayOfWeek, new[] { DayOfWeek.Monday, DayOfWeek.Wednesday, DayOfWeek.Friday });
            Assert.Equal(new TimeSpan(12, 0, 0), time.TimeOfDay);
            // Each weekly time lies within the next seven days, so every weekday is listed once.
            Assert.InRange(time, now, now.AddDays(7));
        }
    }
}
