/*
 * Manages login to a game server as a singleton. It holds the candidate server list and the
 * account credentials, which are saved in PlayerPrefs, and runs a Unity coroutine that connects,
 * sends the login request and waits for the outcome. RequestLogin checks the server ID and
 * credential lengths, picks the server IP, stores the credentials and calls DoLogin, which blocks
 * overlapping attempts through isConnecting before it starts LoginProcess. The coroutine checks
 * the public fields IsResponsed, LoginResult, DisconnectResult and IsLoginSucceed every frame, and
 * nothing in this class sets IsResponsed or IsLoginSucceed to true. Facebook login goes through
 * LoginByFacebook and its callback, which passes the user ID and access token into RequestLogin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Login
{
    /// <summary>
    /// RequestLogin indexes this list from 1, and IsLoginDataReady and DefaultServerID treat an
    /// empty list as not ready.
    /// </summary>
    private List<GameServerData> _serverList = new List<GameServerData>();

    public List<GameServerData> ServerList { get { return _serverList; } }

    public bool IsLoginNow = true;
    /// <summary>
    /// When true, a connect timeout on a normal login retries at once with no limit, instead of
    /// taking the one-retry-then-dialog path.
    /// </summary>
    public bool IsKeepDisconnectScreen = true;

    public bool IsLogin;
    /// <summary>
    /// Reset to false just before the login request is sent; LoginProcess waits until it becomes
    /// true or the wait times out.
    /// </summary>
    public bool IsResponsed;
    /// <summary>
    /// Zero lets the login continue. A nonzero code shows a dialog, except that 1 on a Facebook
    /// account restarts the Facebook login instead.
    /// </summary>
    public byte LoginResult;
    public byte DisconnectResult;

    #region IP
    /// <summary>
    /// Can only be written through ServerIP. DoLogin refuses to start while it is empty.
    /// </summary>
    private string _ServerIP = string.Empty;
    public string ServerIP { set { _ServerIP = value; } }
    /// <summary>
    /// When non-empty, RequestLogin uses it instead of the listed server's IP. LoginByFacebook
    /// clears it.
    /// </summary>
    public string ServerIP2 = string.Empty;
    private const string PREFS_ID_GAME_IP = "DEBUG_GAME_IP";

    public static string GetPref_GameIP()
    {
        return PlayerPrefs.GetString(PREFS_ID_GAME_IP, string.Empty);
    }
    public static void SetPref_GameIP(string text)
    {
        PlayerPrefs.SetString(PREFS_ID_GAME_IP, text);
    }
    /// <summary>
    /// Matches by Name against GameLaunchTask's list. On a match, the server list is replaced by
    /// that single entry and the name is saved. With no match, both the list and the saved pref
    /// stay as they were.
    /// </summary>
    public void SetLoginIP(string gameIP)
    {
        var r = GameLaunchTask.Instance.GameServerList.Find(it => it.Name == gameIP);
        if (r != null)
        {
            _serverList.Clear();
            _serverList.Add(r);
            SetPref_GameIP(gameIP);
        }
    }
    #endregion

    private string _account = string.Empty;
    public string AccountName { get { return _account; } }

    private string _password = string.Empty;

    /// <summary>
    /// Loads the saved credentials, so DoLogin can run without the user entering them again.
    /// </summary>
    public Login()
    {
        this.GetAccountPrefs();
    }

    public static Login Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Creates the instance lazily; later calls return the same object until DestroyInstance clears
    /// the static reference.
    /// </summary>
    public static Login CreateInstance()
    {
        if (Instance == null) { Instance = new Login(); }
        return Instance;
    }

    public static void DestroyInstance()
    {
        if (Instance != null) { Instance = null; }
    }

    public bool IsLoginDataReady { get { return (this.ServerList.Count > 0); } }

    #region const
    /// <summary>
    /// Applied separately to the connect wait and to the response wait. Worst case is about 21.5
    /// seconds, counting the 1.5 second start delay.
    /// </summary>
    private const Single LOGIN_WAIT_SECOND = 10;
    private const ushort MESSAGE_173 = 173;
    #endregion

    bool isConnecting;

    public void DoLogin(bool reconnect = false)
    {
        // Returns silently if a login is running or the IP, account or password is empty.
        // isConnecting is set before the coroutine starts, so a second call in the same frame is
        // rejected.
        if (isConnecting) { return; }
        if (_ServerIP == string.Empty) { return; }
        if (_account == string.Empty) { return; }
        if (_password == string.Empty) { return; }
        isConnecting = true;
        if (!reconnect)
        {
            App.Behaviour.StartCoroutine(LoginProcess(LOGIN_WAY.NORMAL));
        }
        else
        {
            App.Behaviour.StartCoroutine(LoginProcess(LOGIN_WAY.RECONNECT));
        }
    }

    private int _accInitTimeout;
    private int _serverID;

    public bool IsLoginSucceed;
    public bool IsOpenSimulate;
    public AccountType LoginAccountType;

    private IEnumerator LoginProcess(LOGIN_WAY loginType)
    {
        if (!GlobalDefine.DO_LOGIN)
        {
            UIStation.Class<LoginUI>().Hide();
            yield break;
        }

        yield return new WaitForSeconds(1.5f);

        var player = PlayerControl.CurrentControl;
        isConnecting = true;

        // 建立連線
        if (player.IsGameServerConnected == false)
        {
            // 變更Game server IP
            player.ChangeGameServerConfig(_ServerIP);

            // 開啟連線模式
            player.OpenConnection();

            // 顯示連線中遮罩
            CommonObject<Loading>.Object.Show(LoadingKind.Connect, true);
        }
        // 檢查連線是否成功，如果沒連線，等到逾時或是連線成功
        var endWaitTime = DateTime.Now.AddSeconds(LOGIN_WAIT_SECOND);
        // Ends on a connection, a timeout, or any ConnectResult reported by the player.
        while (player.IsGameServerConnected == false && DateTime.Now <= endWaitTime && player.ConnectResult == null)
        {
            yield return null;
        }
        // 在 connect中，已知連線失敗狀態
        if (player.ConnectResult != null && player.ConnectResult != SocketError.Success)
        {
            // A socket error reported outright gets no automatic retry; it resets the retry
            // counter and shows message 173.
            isConnecting = false;
            _accInitTimeout = 0;
            CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
            MessageDialog.Hide();
            MessageDialog.Show(MESSAGE_173, null, null, null);
            yield break;
        }

        // 檢查最後連線狀態 (當上個block的直接連線失敗時不會進入)
        if (player.IsGameServerConnected == false)
        {
            // Cleared before any retry call so that DoLogin's guard lets the retry through.
            isConnecting = false;
            // Example with IsKeepDisconnectScreen false: the first timeout raises _accInitTimeout
            // from 0 to 1, waits one second and retries. The next timeout resets it to 0 and shows
            // a dialog whose button retries. A reconnect always retries at once.
            if (loginType == LOGIN_WAY.NORMAL)
            {
                if (IsKeepDisconnectScreen)
                {
                    DoLogin(false);
                }
                else
                {
                    // 登入連線逾時，再試一次
                    if (_accInitTimeout == 0)
                    {
                        _accInitTimeout++;
                        yield return new WaitForSeconds(1.0f);
                        DoLogin(false);
                    }
                    else
                    {
                        _accInitTimeout = 0;
                        // 顯示連線中遮罩
                        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                        MessageDialog.Hide();
                        MessageDialog.Show("連線逾時", delegate
                        {
                            DoLogin(false);
                        }, null, null);
                    }
                }
            }
            else
            {
                _accInitTimeout = 0;
                DoLogin(true);
            }
            yield break;
        }
        else
        {
            _accInitTimeout = 0;
        }

        // Cleared so that values left from an earlier attempt are not taken as this attempt's
        // reply.
        IsResponsed = false;
        LoginResult = 0;
        DisconnectResult = 0;
        // The request always passes LOGIN_WAY.NORMAL; loginType only affects which retry path is
        // taken.
        player.SendLogin(_account, _password, LOGIN_WAY.NORMAL);
        endWaitTime = DateTime.Now.AddSeconds(LOGIN_WAIT_SECOND);
        // On a lost connection or a timeout, shows a dialog whose button retries in the same login
        // way, then disconnects and sets the client state to ConnectNone.
        while (IsResponsed == false)
        {
            if (player.IsGameServerConnected == false)
            {
                isConnecting = false;
                Debug.LogError("登入失敗：連線異常");
                CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                MessageDialog.Show("登入失敗，請重新再試", delegate
                {
                    DoLogin(loginType == LOGIN_WAY.RECONNECT);
                }, null, null);
                player.Disconnect();
                LogoutAndReturnToLoginUI();
                yield break;
            }
            if (DateTime.Now >= endWaitTime)
            {
                isConnecting = false;
                Debug.LogError("登入逾時");
                CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                MessageDialog.Show("登入逾時，請重新再試", delegate
                {
                    DoLogin(loginType == LOGIN_WAY.RECONNECT);
                }, null, null);
                player.Disconnect();
                LogoutAndReturnToLoginUI();
                yield break;
            }
            yield return null;
        }

        if (LoginUI.ObjectInstance && LoginUI.ObjectInstance.Visible)
            LoginUI.ObjectInstance.SetMaskScreen(false);

        //等待Facebook換AT
        if (LoginAccountType == AccountType.Facebook && LoginResult == 1)
        {
            // After this branch the coroutine does not exit; it goes on to the success wait below.
            FacebookClient.Logout();
            Login.Instance.LoginByFacebook();
        }
        else
        {
            //有些Error Code要馬上處理的
            if (LoginResult != 0)
            {
                // Any nonzero result shows its dialog and ends the attempt. A nonzero
                // DisconnectResult ends it without a dialog.
                CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                ShowLoginResultDialog(LoginResult);
                isConnecting = false;
                yield break;
            }
            else
            {
                if (DisconnectResult != 0)
                {
                    CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                    isConnecting = false;
                    yield break;
                }
            }
        }


        // 等待回應，如果收到回應，此phase會自動結束
        while (IsLoginSucceed == false)
        {
            // This final wait has no timeout; only IsLoginSucceed or a lost connection ends it.
            if (player.IsGameServerConnected == false)
            {
                isConnecting = false;
                Debug.LogError("登入失敗：連線異常");
                MessageDialog.Show("連線異常", null, null, null);
                yield break;
            }
            yield return null;
        }
        isConnecting = false;
    }

    public enum AccountType : int
    {
        Normal = 0,
        Facebook = 1,
        Social = 2,
        Fast = 3,
    }

    /// <summary>
    /// serverID counts from 1, so with three servers an ID of 2 uses ServerList[1].IP. An ID above
    /// the count keeps the previous _ServerIP, and an ID of 0 or below returns before anything
    /// changes.
    /// </summary>
    public void RequestLogin(string account, string password, int serverID)
    {
        if (serverID <= 0) { return; }
        // Set before the length checks, so it stays set even when those checks reject the input.
        CommonObject<AdvertiseControl>.Object.IsLoginOpen = true;
        if (serverID > 0 && serverID <= ServerList.Count)
        {
            _serverID = serverID;
            // IP從設定檔讀取
            if (string.IsNullOrEmpty(ServerIP2))
                _ServerIP = ServerList[_serverID - 1].IP;
            else
                _ServerIP = ServerIP2;
        }

        // Accounts or passwords shorter than 4 characters show the matching STR_AC_PW_ERROR entry
        // and stop before any credential is stored.
        if (account.Length < 4)
        {
            MessageDialog.Hide();
            MessageDialog.Show(CStr.STR_AC_PW_ERROR[0], null, null, null);
            return;
        }
        if (password.Length < 4)
        {
            MessageDialog.Hide();
            MessageDialog.Show(CStr.STR_AC_PW_ERROR[1], null, null, null);
            return;
        }
        SetAccount(account, password);
        DoLogin();
    }

    public void SetAccount(string account, string password)
    {
        _account = account;
        _password = password;
    }

    public void GetAccount(out string account, out string password)
    {
        account = _account;
        password = _password;
    }

    /// <summary>
    /// Missing keys yield empty strings, and DoLogin will then refuse to run.
    /// </summary>
    public void GetAccountPrefs()
    {
        _account = PlayerPrefs.GetString(PREFS_ACCOUNT, string.Empty);
        _password = PlayerPrefs.GetString(PREFS_PASSWORD, string.Empty);
    }

    public void SaveAccountPrefs()
    {
        PlayerPrefs.SetString(PREFS_ACCOUNT, _account);
        PlayerPrefs.SetString(PREFS_PASSWORD, _password);
    }

    /// <summary>
    /// Overwrites the saved values with empty strings rather than deleting the keys.
    /// </summary>
    public void ClearAccountPrefs()
    {
        _account = string.Empty;
        _password = string.Empty;
        PlayerPrefs.SetString(PREFS_ACCOUNT, _account);
        PlayerPrefs.SetString(PREFS_PASSWORD, _password);
    }

    /// <summary>
    /// The account is the GUID string with its dashes removed. The password is the lowercase
    /// 32-character hex MD5 of the reversed account joined to 16 random salt bytes. The salt is not
    /// kept, so the password cannot be rebuilt from the account and has to be saved to log in
    /// again.
    /// </summary>
    public void GenerateAccount(out string account, out string password)
    {
        var guid = Plugins.Android.Guid.NewGuid().Replace("-", string.Empty);
        account = guid;
        var chars = account.ToCharArray();
        Array.Reverse(chars);

        // Create the MD5 bytes of the reversed account and a random salt.
        var salt = new byte[16];
        new RNGCryptoServiceProvider().GetBytes(salt);
        // BitConverter.ToString renders the salt as dash-separated hex pairs, such as "0A-1B-…",
        // before it is encoded.
        var reversedBytes = Encoding.UTF8.GetBytes(new string(chars) + System.BitConverter.ToString(salt));
        var md5 = new MD5CryptoServiceProvider();
        var hashval = md5.ComputeHash(reversedBytes);

        // Create the MD5 string  
        password = System.BitConverter.ToString(hashval).Replace("-", string.Empty).ToLower();
    }

    /// <summary>
    /// Renaming these keys would lose access to credentials already saved under them.
    /// </summary>
    public const string PREFS_ACCOUNT = "USER_ACCOUNT_2";
    public const string PREFS_PASSWORD = "USER_PASSWORD_2";

    public int DefaultServerID
    {
        // Returns 0 until a server list exists, and RequestLogin rejects 0.
        get { if (IsLoginDataReady) return _serverID; else return 0; }
        set { _serverID = value; }
    }

    public bool IsConnecting { get { return isConnecting; } }

    /** 判斷是否為低階 OS (true 低階, false 高階) */
    public bool IsLowOS = false;

    public int InstallStateA = 0;
    public int InstallStateB = 0;

    /// <summary>
    /// Ignored while a connection attempt is running. ServerIP2 is cleared so the IP comes from the
    /// server list.
    /// </summary>
    public void LoginByFacebook()
    {
        if (isConnecting) { return; }

        ServerIP2 = string.Empty;
        this.LoginAccountType = AccountType.Facebook;
        FacebookClient.Login(Facebook_LoginCallback);
    }

    /// <summary>
    /// On success, the user ID becomes the account and the access token the password, so
    /// RequestLogin's length checks apply to them. The friend list is requested only if it has not
    /// been loaded yet.
    /// </summary>
    private void Facebook_LoginCallback()
    {
        if (FacebookClient.IsLoggedIn)
        {
            Instance.RequestLogin(FacebookClient.UserId, FacebookClient.AccessToken, DefaultServerID);
            FacebookClient.RequestGetProfile(SendUserFacebookName);
            if (FacebookClient.FacebookFriendList == null)
                FacebookClient.RequestGetFriends(null);
        }
        else
        {
            if (LoginUI.ObjectInstance && LoginUI.ObjectInstance.Visible)
                LoginUI.ObjectInstance.SetMaskScreen(false);
        }
    }

    /// <summary>
    /// 登入Callback
    /// </summary>
    /// <param name="resultCode"></param>
    public void ShowLoginResultDialog(byte resultCode)
    {
        // Only codes from 1 to Length-1 show a dialog, and its button returns to the login screen.
        // Zero or an out-of-range code shows nothing.
        if (resultCode < CStr.LoginResult.Length && resultCode > 0)
        {
            MessageDialog.Hide();
            MessageDialog.Show(CStr.LoginResult[resultCode], LogoutAndReturnToLoginUI, null, null);
        }
    }

    /// <summary>
    /// 登出，並保留帳號回到登入畫面
    /// </summary>
    public void LogoutAndReturnToLoginUI()
    {
        // Only sets flags and client state; the saved account is left as it is.
        PlayerControl.CurrentControl.NeverLoginSuccessfully = true;
        ClientTask.Instance.State = ClientState.ConnectNone;
    }

    public byte InstallState
    {
        get
        {
            int a = 0;
            if (IsLowOS) { a = 4; }
            a = 0;
            return (byte)a;
        }
    }
    /// <summary>
    /// 登入後發送Facebook暱稱給伺服器
    /// </summary>
    public void SendUserFacebookName()
    {
        // Stops if there is no player, no network or no connection, and sends the name only while
        // HasSendFacebookUserName is false.
        if (PlayerControl.CurrentControl == null) { return; }
        if (PlayerControl.CurrentControl.Network == null) { return; }
        if (PlayerControl.CurrentControl.Network.IsConnected == false) { return; }
        if (PlayerControl.CurrentControl.HasSendFacebookUserName == true) { return; }
        PlayerControl.CurrentControl.Send_MyFBName();
    }
}
