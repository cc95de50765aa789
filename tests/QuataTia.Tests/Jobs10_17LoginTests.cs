/*
 * Drives the login screen the way a player would, through Harness commands ("click", "type",
 * "back"), waits for on-screen text, and checks the frames the client sends to the game server.
 * Each test starts from Boot, which discards the static Login first. Any test that logs in runs
 * until the big map opens, so the shared login state is never left mid-flow for the next test. The
 * server-failure tests point the first server entry at a local TcpListener that answers a single
 * frame, then restore the live address.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// 工作 10-17：使用條款、開場影片、帳號登入、Facebook 與快速登入、選擇伺服器、綁定手機、離開與登出
public class Jobs10_17LoginTests
{
    // 每個測試從新的 Login 開始 (Login.Instance 是跨場景的靜態物件)
    static LoginUI Boot(Action setUp = null)
    {
        // Login.Instance lives across scenes, so destroying it here keeps connection and account
        // state from one test out of the next.
        Login.DestroyInstance();
        return Harness.Boot(setUp);
    }

    // 登入流程跑完 (Login 是靜態的，流程中途結束會擋住下一個測試的登入)
    static void UntilMap()
    {
        // Blocks until BigMapUI is open, which is the point where the login flow has finished.
        Harness.Opened<BigMapUI>(30);
    }

    static bool Shows(string text)
    {
        // The tree dump is matched with quotes on both sides, so only a label equal to the whole
        // text counts, not one that merely contains it.
        return Harness.Tree().Contains("\"" + text + "\"");
    }

    static string Hex(string text)
    {
        // Produces the same upper-case, dash-separated form as the packet dumps, e.g. "abc"
        // becomes "61-62-63".
        return BitConverter.ToString(Encoding.UTF8.GetBytes(text));
    }

    // 工作 10：未接受條款時登入被擋下 (訊息 171)；拒絕後仍被擋，接受後記住
    [Fact]
    public void TermsMustBeAcceptedBeforeLoggingIn()
    {
        LoginUI login = Boot();
        Assert.True(Shows("Terms of service"));

        // Without accepted terms, the login is stopped by a message box; its second button closes
        // it.
        Harness.Run("click ic_UserLogin");
        Harness.Until(() => Shows("Please accept the terms of service first."));
        Harness.Run("click Message_02(Clone)/[ic_Button_2]");
        Harness.Run("click ic_TermsUI/[ic_Button_1]");      // 拒絕
        Assert.False(login.form.ic_TermsUI.gameObject.activeSelf);
        Assert.False(login.form.ic_Terms_Toggle.isOn);
        Harness.Run("click ic_FacebookLogin");
        Harness.Until(() => Shows("Please accept the terms of service first."));
        Harness.Run("click Message_02(Clone)/[ic_Button_2]");

        Harness.Run("click ic_Terms_Button");
        Assert.True(login.form.ic_TermsUI.gameObject.activeSelf);
        Harness.Run("click ic_TermsUI/[ic_Button_2]");      // 接受
        Assert.True(login.form.ic_Terms_Toggle.isOn);
        // Acceptance is stored in PlayerPrefs as 1 under "Terms_Accepted", which is why the terms
        // do not open again after Hide and Show.
        Assert.Equal(1, PlayerPrefs.GetInt("Terms_Accepted"));
        Assert.False(Login.Instance.IsConnecting);

        login.Hide();
        login.Show();                                       // 再次顯示：不再開條款，帳號欄填回記住的帳號
        Assert.False(login.form.ic_TermsUI.gameObject.activeSelf);
        Harness.Run("type ic_Account alice");
        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");
        Harness.Received(1, 1);
        UntilMap();
    }

    // 工作 11：設定了開場影片時，影片向 YouTube 替身取得網址後播放，按略過結束
    [Fact]
    public void OpeningVideoPlaysUntilSkipped()
    {
        try
        {
            // setUp runs before the login screen boots, so the video ID is already set when the
            // screen starts; the finally block clears it so later tests see no video.
            LoginUI login = Boot(() => AppSettings.OpeningVideoID = "https://youtu.be/abcdefghijk");
            MediaPlayerCtrl player = login.form.ic_YoutubePlayer;
            Harness.Until(() => player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING);
            // YoutubeVideo pulls the 11-character id "abcdefghijk" out of the youtu.be link and
            // returns the watch URL built from it.
            Assert.Equal("http://youtube.com/watch?v=abcdefghijk", player.m_strFileName);
            Assert.True(login.form.ic_YoutubeVideo.gameObject.activeSelf);
            // IsLoginNow stays true while the video plays and turns false once it is skipped.
            Assert.True(Login.Instance.IsLoginNow);

            Harness.Run("click ic_YoutubeSkip");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, player.GetCurrentState());
            Assert.False(login.form.ic_YoutubeVideo.gameObject.activeSelf);
            Assert.False(Login.Instance.IsLoginNow);
        }
        finally
        {
            AppSettings.OpeningVideoID = string.Empty;
        }
    }

    // 工作 12：帳號或密碼不足 4 字不送出；伺服器回覆登入失敗時顯示原因、斷線並回到登入畫面，可再登入
    [Fact]
    public void AccountLoginChecksLengthsAndShowsAFailedResult()
    {
        Boot();
        Harness.Run("click [ic_Button_2]");
        // "abc" is one character short of the 4-character minimum, so STR_AC_PW_ERROR[0] appears;
        // below, the 3-character password "pwd" triggers entry [1].
        Harness.Run("type ic_Account abc");
        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");
        Harness.Until(() => Shows(CStr.STR_AC_PW_ERROR[0]));
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");
        Harness.Run("type ic_Account alice");
        Harness.Run("type ic_Password pwd");
        Harness.Run("click ic_UserLogin");
        Harness.Until(() => Shows(CStr.STR_AC_PW_ERROR[1]));
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");
        Assert.False(Login.Instance.IsConnecting);

        // 只回覆 Login_1 結果 2 的伺服器
        GameServerData server = Login.Instance.ServerList[0];
        // Saved here and put back at the end, so later logins reach the live server again.
        string liveIP = server.IP;
        // Port 0 lets the system choose a free port; the server entry is then rewritten to that
        // port.
        TcpListener refusing = new TcpListener(IPAddress.Loopback, 0);
        refusing.Start();
        server.IP = "127.0.0.1:" + ((IPEndPoint)refusing.LocalEndpoint).Port;
        new Thread(() =>
        {
            Socket client = refusing.AcceptSocket();
            // Reads the login request (up to 256 bytes) and answers it with one frame (1,1)
            // holding result byte 2.
            client.Receive(new byte[256]);
            var packet = new PlayerPacket();
            packet.EncodeUInt8(2);
            client.Send(packet.PackFrame(1, 1));
        }) { IsBackground = true }.Start();

        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");
        Harness.Until(() => Shows(CStr.LoginResult[2]));
        refusing.Stop();
        Assert.False(PlayerControl.CurrentControl.IsGameServerConnected);
        Assert.True(UIStation.Class<LoginUI>().Visible);
        Assert.False(UIStation.Exist<BigMapUI>());

        // 工作 17：確認後登出並回到登入畫面，再登入時重建介面
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");
        // After a failed login the player still counts as never having logged in.
        Assert.True(PlayerControl.CurrentControl.NeverLoginSuccessfully);

        // 回覆登入成功後、進入之前斷線：顯示連線異常，之後仍能登入
        TcpListener dropping = new TcpListener(IPAddress.Loopback, 0);
        dropping.Start();
        server.IP = "127.0.0.1:" + ((IPEndPoint)dropping.LocalEndpoint).Port;
        new Thread(() =>
        {
            Socket client = dropping.AcceptSocket();
            client.Receive(new byte[256]);
            var packet = new PlayerPacket();
            // Result 0 reports success, but closing the socket right after drops the link before
            // the map is entered, which leads to the connection error message.
            packet.EncodeUInt8(0);
            client.Send(packet.PackFrame(1, 1));
            client.Close();
        }) { IsBackground = true }.Start();
        Harness.Run("click ic_UserLogin");
        Harness.Until(() => Shows("連線異常"));
        dropping.Stop();
        Assert.False(Login.Instance.IsConnecting);
        Harness.Run("click Message_01(Clone)/[ic_Button_1]");
        server.IP = liveIP;
        Harness.Run("click ic_UserLogin");
        UntilMap();
        Assert.False(UIStation.Class<LoginUI>().Visible);
    }

    // 工作 13：Facebook 登入在替身處結束 (取消)，不送出登入封包，畫面回到可操作
    [Fact]
    public void FacebookLoginEndsCancelledAtTheStandIn()
    {
        LoginUI login = Boot();
        Harness.Run("click [ic_Button_2]");
        Harness.Run("click ic_FacebookLogin");
        // The Facebook call ends with a cancelled result; the frames give its callbacks time to
        // run before the checks.
        Harness.Frames(5);
        Assert.Equal(Login.AccountType.Facebook, Login.Instance.LoginAccountType);
        Assert.False(login.form.ic_MaskScreen.activeSelf);
        Assert.False(Login.Instance.IsConnecting);

        Harness.Run("type ic_Account alice");
        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");
        string sent = Harness.Received(1, 1);
        // The third byte is the account type: 00 here, 03 for quick login.
        Assert.StartsWith("1 1 [00-98-00-", sent);
        // Each string is sent after a little-endian 16-bit byte length: "alice" as 05-00 and
        // "secret" as 06-00.
        Assert.Contains("05-00-" + Hex("alice") + "-06-00-" + Hex("secret"), sent);
        Assert.Equal(Login.AccountType.Normal, Login.Instance.LoginAccountType);
        UntilMap();
    }

    // Facebook 名稱：去掉空白後最多 8 字，成為暱稱並送出 (1,10)
    [Fact]
    public void FacebookNameDropsSpacesAndKeepsEightCharacters()
    {
        Harness.Login();
        // With the space and the tab removed, "AbCdEfghij" has 10 characters; keeping 8 gives
        // "AbCdEfgh", sent after its length 08-00.
        FacebookClient.UserName = "Ab Cd\tEfghij";
        PlayerControl.CurrentControl.Send_MyFBName();
        Assert.Equal("AbCdEfgh", PlayerControl.CurrentControl.PlayerData.AliasName);
        Assert.Equal("1 10 [08-00-" + Hex("AbCdEfgh") + "]", Harness.Received(1, 10));
        // UserName is static, so it is reset for the other tests.
        FacebookClient.UserName = string.Empty;
    }

    // 工作 14：快速登入 (畫面上沒有按鈕) 產生帳號以類型 3 登入，成功後記住帳號
    [Fact]
    public void QuickLoginGeneratesAnAccountAndKeepsIt()
    {
        Boot();
        Harness.Run("click [ic_Button_2]");
        // The screen has no button for quick login, so the non-public method is invoked through
        // reflection.
        typeof(LoginUI).GetMethod("DoFastLogin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(UIStation.Class<LoginUI>(), null);
        string account = Login.Instance.AccountName;
        Assert.Equal(32, account.Length);
        Assert.StartsWith("1 1 [00-98-03-", Harness.Received(1, 1));
        UntilMap();
        Assert.Equal(account, PlayerPrefs.GetString(Login.PREFS_ACCOUNT));
    }

    // 快速登入的帳號：32 位十六進位；密碼為 32 位小寫十六進位，無法由帳號算出 (不是反轉帳號的 MD5)；每次不同
    [Fact]
    public void GeneratedAccountPasswordIsNotDerivedFromTheAccount()
    {
        var login = new Login();
        string account, password, other, otherPassword;
        login.GenerateAccount(out account, out password);
        login.GenerateAccount(out other, out otherPassword);
        char[] reversed = account.ToCharArray();
        Array.Reverse(reversed);
        // The MD5 of the reversed account is computed only to assert that the password differs
        // from it.
        byte[] md5 = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(new string(reversed)));
        Assert.Matches("^[0-9a-fA-F]{32}$", account);
        Assert.Matches("^[0-9a-f]{32}$", password);
        Assert.NotEqual(BitConverter.ToString(md5).Replace("-", "").ToLower(), password);
        Assert.NotEqual(account, other);
        Assert.NotEqual(password, otherPassword);
    }

    // 工作 15：伺服器列表來自 GameIP.xml (選單隱藏)，登入時隨機選一台並連到它的位址
    [Fact]
    public void LoginPicksOneServerOfTheList()
    {
        LoginUI login = Boot();
        Assert.False(login.form.page_GameIP.activeSelf);
        Assert.Equal("Local", login.form.ic_SelectIP.options[0].text);
        List<GameServerData> servers = Login.Instance.ServerList;
        // Starts a second server on a free port and appends it as entry 2 of the list.
        TcpListener second = GameServer.Start(0);
        servers.Add(new GameServerData { Name = "Second", IP = "127.0.0.1:" + ((IPEndPoint)second.LocalEndpoint).Port });

        Harness.Run("click [ic_Button_2]");
        Harness.Run("type ic_Account alice");
        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");
        Harness.Received(1, 1);
        int id = Login.Instance.DefaultServerID;
        // DefaultServerID counts from 1, so an id of 2 maps to servers[1].
        Assert.InRange(id, 1, 2);
        Assert.Equal(servers[id - 1].IP, Client.GameServerIP);
        UntilMap();
        second.Stop();
    }

    // 工作 16：綁定手機：送出號碼與姓名 (1,11)，依回覆顯示驗證欄，送出驗證碼 (1,12)，成功後標記已綁定
    [Fact]
    public void PhoneBindingSendsNumberThenCode()
    {
        Harness.Login();
        bool done = false;
        CommonObject<PhoneLogin>.Object.OpenUI(() => done = true);
        PhoneLoginUI ui = UIStation.Class<PhoneLoginUI>();
        Harness.Until(() => ui.IsReady);
        Harness.Run("type ic_PhoneNumber 0912345678");
        Harness.Run("type ic_TrueName Alice");
        Harness.Run("click ic_SendTie");
        // The number is followed by the name with its length prefix, 05-00 for "Alice".
        Assert.Contains(Hex("0912345678") + "-05-00-" + Hex("Alice"), Harness.Received(1, 11));
        // Reply 1 shows the already-registered message and keeps the verify row hidden; reply 0
        // makes it appear.
        Harness.Send("1 11 u8:1");
        Harness.Until(() => Shows("此手機號碼已被登錄過"));
        Assert.DoesNotContain("[ic_VerifyObj]/ic_VerifyObj", Harness.Tree());
        Harness.Send("1 11 u8:0");
        Harness.ShowsText("[ic_VerifyObj]/ic_VerifyObj");

        // "12ab" is not all digits and is not sent; the count check at the end confirms that only
        // one (1,12) frame went out.
        Harness.Run("type ic_VerifyCode 12ab");
        Harness.Run("click ic_SendVerify");
        Harness.Run("type ic_VerifyCode 123456");
        Harness.Run("click ic_SendVerify");
        // 123456 is 0x0001E240, which is sent little-endian as 40-E2-01-00.
        Assert.Equal("1 12 [40-E2-01-00]", Harness.Received(1, 12));
        // Reply 1 reports a wrong code and keeps the window open; reply 0 runs the OpenUI callback
        // and marks the phone as bound.
        Harness.Send("1 12 u8:1");
        Harness.Until(() => Shows("驗證碼錯誤"));
        Assert.True(ui.Visible);
        Harness.Send("1 12 u8:0");
        Harness.Until(() => done);
        Assert.True(PlayerControl.CurrentControl.PlayerData.PhoneIsTied);
        Assert.False(ui.Visible);
        Assert.Equal(1, Harness.Count(1, 12));
    }

    // 工作 17：登入畫面按返回鍵詢問是否離開；返回關閉詢問，確認則結束程式
    [Fact]
    public void BackOnTheLoginScreenAsksBeforeQuitting()
    {
        Boot();
        Harness.Run("click [ic_Button_2]");
        // The first back opens the quit prompt and the second closes it again; only the confirm
        // button of Message_07 requests the quit.
        Harness.Run("back");
        Harness.Until(() => Shows("Quit the game?"));
        Harness.Run("back");
        Harness.Until(() => !Shows("Quit the game?"));
        Assert.True(UIStation.Class<LoginUI>().Visible);
        Assert.False(EngineLoop.QuitRequested);
        Harness.Run("back");
        Harness.Until(() => Shows("Quit the game?"));
        Harness.Run("click Message_07(Clone)/[ic_Button_1]");
        Assert.True(EngineLoop.QuitRequested);
    }
}
