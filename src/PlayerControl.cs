/*
 * Acts as the player's network front end. A single MonoBehaviour instance, created and replaced
 * through InitControl, owns a PlayerSocket and a Heartbeat and drives both from Unity's frame
 * callbacks. Almost every public Send method writes its arguments, or values read from shared
 * CommonObject holders, into the shared PlayerPacket, then calls SendToServer with a main kind and
 * a sub kind; the regions group these by main kind. PlayerPacket is fetched from the socket in
 * Awake, so encoding relies on the component having woken up. LateUpdate keeps a local server
 * clock advancing in whole seconds once ServerTime has been set.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Holds the live instance in static state. The packet, socket and heartbeat belong to each
/// instance, so replacing the component through InitControl starts over with a new socket object.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    //單例
    private static GameObject _parentGameObject;
    /// <summary>
    /// The instance that CurrentControl returns; only InitControl sets it, replacing it on each
    /// call rather than reusing it.
    /// </summary>
    private static PlayerControl _currentControl;
    /// <summary>
    /// Created in Awake against GlobalConst.SERVER_IP_PORT and set to null in OnDestroy;
    /// IsGameServerConnected, ConnectResult and Disconnect() test it for null, while most other
    /// members expect it to exist.
    /// </summary>
    private PlayerSocket _Socket;
    /// <summary>
    /// Set to true after Send_MyFBName has sent the trimmed name; nothing in this class sets it
    /// back.
    /// </summary>
    public bool HasSendFacebookUserName;

    public static PlayerControl CurrentControl
    {
        get
        {
            return _currentControl;
        }
    }

    /// <summary>
    /// Remembers the host GameObject for later parameterless calls, then rebuilds the components on
    /// it.
    /// </summary>
    public static void InitControl(GameObject parent)
    {
        _parentGameObject = parent;
        InitControl();
    }

    /// <summary>
    /// Needs _parentGameObject to have been set by the overload first. The existing control is
    /// removed immediately, so its OnDestroy disconnects the old socket before the new component's
    /// Awake builds another when the host object is active.
    /// </summary>
    public static void InitControl()
    {
        //以往用new, 無法經過Destroy來刪除, 所以整個改成DestroyImmediate
        if (_currentControl)
        {
            DestroyImmediate(_currentControl);
        }

        _currentControl = _parentGameObject.AddComponent<PlayerControl>();

        ProtocolDecoder pd = _parentGameObject.GetComponent<ProtocolDecoder>();
        if (pd)
        {
            DestroyImmediate(pd);
        }
        // The decoder is replaced right after the control, so both start over together on the same
        // parent.
        _parentGameObject.AddComponent<ProtocolDecoder>();
    }

    /// <summary>
    /// Shared player state; Send_MyFBName writes the trimmed alias into it before sending.
    /// </summary>
    public PlayerData PlayerData = new PlayerData();

    /// <summary>
    /// Zero ticks means no server time has been set yet, which keeps LateUpdate from advancing the
    /// clock.
    /// </summary>
    private DateTime _serverTime;
    public DateTime ServerTime
    {
        set { _serverTime = value; }
        get { return _serverTime; }
    }

    /// <summary>
    /// Forwards to the socket. While true, Update skips UpdateMessage but still calls UpdateSocket.
    /// </summary>
    public bool IsStopProtocolSending 
    { 
        set { _Socket.IsStopProtocolSending = value; }
        get { return _Socket.IsStopProtocolSending; }
    }

    /// <summary>
    /// Within this class both builders are only emptied and released in OnDestroy.
    /// </summary>
    private StringBuilder _rcvContent = new StringBuilder();
    private StringBuilder _sendContent = new StringBuilder();

    public bool NeverLoginSuccessfully = true;

    public string TestName = string.Empty;
    public string TmpRoleName = string.Empty;
    public bool TestMsg;

    #region common function

    private float _lastUpdateTime;
    private NETWORK_DISCONNECT _disconnectRes;
    private bool _isLogining;

    public NETWORK_DISCONNECT DisconnectRes
    {
        set { _disconnectRes = value; }
        get { return _disconnectRes; }
    }

    public bool IsLogining
    {
        get { return _isLogining; }
        set { _isLogining = value; }
    }

    public PlayerPacket PlayerPacket
    {
        get; set;
    }

    #endregion

    #region 注\冊自身

    /// <summary>
    /// One heartbeat per control instance: updated from Update, drawn from OnGUI, told about app
    /// pauses and flagged by OnSendError.
    /// </summary>
    Heartbeat _heartbeatState = new Heartbeat();

    #endregion

    #region 接\收資訊

    /// <summary>
    /// Pending entries set by DoFinishedAsk; ProcessFinishData consumes them from the front.
    /// </summary>
    List<R_admission> Finished;

    #endregion

    #region unity fucntion
    /// <summary>
    /// Runs when InitControl adds the component, so the socket, its error callbacks and
    /// PlayerPacket are ready before any Send method is used. PlayerPacket is the socket's own
    /// packet, so the Send methods encode straight into it.
    /// </summary>
    void Awake()
    {
        _Socket = new PlayerSocket(GlobalConst.SERVER_IP_PORT);
        _Socket.OnConnectError = CallbackConnectError;
        _Socket.OnSendError = OnSendError;
        PlayerPacket = _Socket.GetPacket();
    }



    /// <summary>
    /// Null when there is no socket, otherwise whatever the socket reports as its connect result.
    /// </summary>
    public SocketError? ConnectResult
    {
        get 
        {
            if(_Socket == null)
            {
                return null;
            }
            return _Socket.ConnectResult; 
        }
    }

    /// <summary>
    /// Any failed connect removes the login screen's mask, but only while that UI exists and is
    /// visible; a success result changes nothing.
    /// </summary>
    void CallbackConnectError(SocketError e)
    {
        if(e != SocketError.Success && LoginUI.ObjectInstance && LoginUI.ObjectInstance.Visible)
        {
            LoginUI.ObjectInstance.SetMaskScreen(false);
        }
    }

    /// <summary>
    /// Only the error whose numeric value is 10058 is acted on, marking the heartbeat's socket as
    /// shut down; every other send error is ignored here.
    /// </summary>
    void OnSendError(SocketError e)
    {
        int errNo = (int)e;
        if(errNo == 10058)
        {
            //socket被初始化
            _heartbeatState.IsSocketShutdown = true;
        }
    }

    /// <summary>
    /// Passes the pause flag through unchanged; the heartbeat decides what a pause means.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        _heartbeatState.OnApplicationPause(pause);

    }

    /// <summary>
    /// The heartbeat runs first each frame. Message processing is gated by IsStopProtocolSending,
    /// while UpdateSocket runs every frame regardless of that flag.
    /// </summary>
    void Update()
    {
        _heartbeatState.Update();

        if (_Socket != null && !IsStopProtocolSending)
        {
            if (_Socket != null) _Socket.UpdateMessage();
        }
        _Socket.UpdateSocket();
    }

    /// <summary>
    /// Advances the local server clock in whole seconds. Example: with 1.3 s accumulated, second is
    /// 1, the clock gains one second and 0.3 s is kept, then this frame's delta is added. Nothing
    /// accumulates until ServerTime has a non-zero value.
    /// </summary>
    void LateUpdate()
    {
        if (_serverTime.Ticks > 0)
        {
            if (_lastUpdateTime >= 1.0f)
            {
                //每秒
                byte second = (byte)_lastUpdateTime;
                _serverTime = _serverTime.AddSeconds(second);
                _lastUpdateTime -= second;
            }

            _lastUpdateTime += Time.deltaTime;
        }
    }

    void OnGUI()
    {
        _heartbeatState.OnGUI();
    }

    /// <summary>
    /// Disconnects only a connected socket, then drops the socket and both builders, so this
    /// instance cannot send afterwards.
    /// </summary>
    void OnDestroy()
    {
        if (_Socket != null && _Socket.IsConnected)
        {
            _Socket.DoDisconnect();
        }
        _Socket = null;

        if (_rcvContent != null)
        {
            _rcvContent.Remove(0, _rcvContent.Length);
        }
        _rcvContent = null;

        if (_sendContent != null)
        {
            _sendContent.Remove(0, _sendContent.Length);
        }

        _sendContent = null;
    }

    #endregion

    #region public function

    /// <summary>
    /// Returns false when no socket exists, whereas IsNetworkConnected reads the socket directly.
    /// </summary>
    public bool IsGameServerConnected
    {
        get
        {
            if(_Socket == null) { return false; }
            return _Socket.IsConnected;
        }
    }

    public PlayerSocket Network
    {
        get { return _Socket; }
    }

    public Heartbeat HeartbeatState
    {
        get { return _heartbeatState; }
    }

    /// <summary>
    /// The client-wide IP is always updated; the live socket and the heartbeat get the new address
    /// only when a socket exists.
    /// </summary>
    public void ChangeGameServerConfig(string ip)
    {
        Client.GameServerIP = ip;

        if (_Socket != null)
        {
            _Socket.ChangeConnectIP(ip);
            _heartbeatState.ConnectIP = ip;
        }
    }

    /// <summary>
    /// Only tries to connect while ClientTask reports ConnectNone, so a call in any other state
    /// does nothing.
    /// </summary>
    public void OpenConnection()
    {
        if (ClientTask.Instance != null && ClientTask.Instance.State == ClientState.ConnectNone)
        {
            if(Network == null)
            {
                return;
            }
            Network.TryConnect();
        }
    }

    public void Disconnect()
    {
        if (_Socket != null)
        {
            _Socket.DoDisconnect();
        }
    }

    /// <summary>
    /// After disconnecting, an unstable drop also shows a dialog asking the player to log in again.
    /// </summary>
    public void Disconnect(bool isUnstableDisconnect)
    {
        _Socket.DoDisconnect();

        if (isUnstableDisconnect)
        {
            MessageDialog.Show("連線不穩定，請重新登入");
        }
    }
    #endregion

    #region packet handle

    #region server phase A

    #region Login Uic

    /// <summary>
    /// Polls once per frame until the game tables are loaded, then hides every UI, closes the
    /// launch UI and shows the login UI, in that order.
    /// </summary>
    IEnumerator CoroutineWaitLoginRequirements()
    {
        while(GameTableLoader.Instance.IsFinished == false)
        {
            yield return null;
        }

        UIStation.Instance.HideAllUI();
        GameLaunchTask.Instance.CloseLaunchUI();

        UIStation.Class<LoginUI>().Show();

    }

    /// <summary>
    /// Returns at once; the login UI appears later, when the coroutine stops waiting.
    /// </summary>
    public void GotoServerSelect()
    {
        StartCoroutine(CoroutineWaitLoginRequirements());
    }
    #endregion
    #endregion

    #region server phase

    public bool IsNetworkConnected
    {
        get { return _Socket.IsConnected; }
    }

    /// <summary>
    /// Common exit point for the Send methods. The fields encoded into PlayerPacket just before the
    /// call travel with the given main and sub kind, so reordering Encode calls changes the message
    /// layout.
    /// </summary>
    public void SendToServer(byte mainKind, byte subKind)
    {
        _Socket.SendToServer(mainKind, subKind);
    }

    /// <summary>
    /// Each value is cast to one byte by SendLoginOffline and forms the whole payload of kind 1/5.
    /// </summary>
    public enum GameExitType
    {
        Normal = 25,
        InBattle = 34,
        HomeButton = 67,
    }

    #region Login
    /// <summary>
    /// Writes login way, a fixed byte, account type, account, password, platform ID as 32 bits and
    /// the device IMEI in that order. It sends kind 1/1, then shows the connect loading screen.
    /// </summary>
    public void SendLogin(string vAccount, string vPassword, LOGIN_WAY vLoginWay)
    {      
        PlayerPacket.EncodeUInt8((byte)vLoginWay);
        PlayerPacket.EncodeUInt8(152);
        PlayerPacket.EncodeUInt8((byte)Login.Instance.LoginAccountType);
        PlayerPacket.EncodeString(vAccount);
        PlayerPacket.EncodeString(vPassword);
        int platfromID = (AppSettings.ClientPlatformID);
        PlayerPacket.EncodeUInt32((uint)platfromID);
        PlayerPacket.EncodeString(Client.Instance.DeviceIMEI);
        SendToServer(1, 1);
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, true);
    }

    #region 接受失敗往前推

    /// <summary>
    /// 登入接續本來應該在回執中做, 但是因為效能會卡設計在回執後做, 所以重新送資料
    /// </summary>
    public void SendFailPackets()
    {
        _Socket.HandleAfterLogin();
    }
    #endregion

    #region 選角色
    /// <summary>
    /// Reads every field from the shared CharacterEdit object rather than from parameters; the
    /// birth year takes 16 bits, while month and day take one byte each.
    /// </summary>
    public void Send_RoleEdit()
    {
        CharacterEdit charEdit = CommonObject<CharacterEdit>.Object;

        string name = charEdit.AliasName;
        byte gender = charEdit.Gender;
        R_Date birth = charEdit.Birth;
        byte star = charEdit.Star;
        byte area = charEdit.Area;
        string intro = charEdit.Introduction;

        PlayerPacket.EncodeString(name);
        PlayerPacket.EncodeUInt8(gender);
        PlayerPacket.EncodeUInt16(birth.Year);
        PlayerPacket.EncodeUInt8(birth.Month);
        PlayerPacket.EncodeUInt8(birth.Day);
        PlayerPacket.EncodeUInt8(star);
        PlayerPacket.EncodeUInt8(area);
        PlayerPacket.EncodeString(intro);
        SendToServer(1, 2);
    }

    
    /// <summary>
    /// Carries no payload; the kind alone tells the server what to do.
    /// </summary>
    public void Send_AutoCreateRole()
    {
        SendToServer(1, 3);
    }
    #endregion

    #region 結束遊戲
    public void SendLoginOffline(GameExitType exitType)
    {
        PlayerPacket.EncodeUInt8((byte)exitType);
        SendToServer(1, 5);
    }
    #endregion

    #region

        public void Send_Login_6()
        {
            //發送之前要接受IP和聊天室伺服器ID 但是之前不可能上伺服器 所以無法使用
        }

    #region 改名
    /// <summary>
    /// The new name is the only field encoded.
    /// </summary>
    public void Send_Login_7(string aName)
    {
        PlayerPacket.EncodeString(aName);
        SendToServer(1, 7);
    }

    public void Send_Login_8()
    {
        SendToServer(1, 8);
    }
    #endregion

    #region fb登入
    /// <summary>
    /// Builds the alias from the Facebook user name by dropping whitespace and keeping at most
    /// eight of the remaining characters. Example: "A B CD EFGHIJ" becomes "ABCDEFGH". The trimmed
    /// value is stored in PlayerData before it is sent, and HasSendFacebookUserName is set
    /// afterwards.
    /// </summary>
    public void Send_MyFBName()
    {
        StringBuilder limitSB = new StringBuilder();
        string clearFBName = FacebookClient.UserName;

        for(int i=0; i<clearFBName.Length; ++i)
        {
            if(!char.IsWhiteSpace(clearFBName[i]))
            {
                // The length check comes before Append, so the ninth non-whitespace character ends
                // the loop.
                if(limitSB.Length >= 8)
                {
                    break;
                }
                limitSB.Append(clearFBName[i]);
            }
        }

        clearFBName = limitSB.ToString();
        PlayerData.AliasName = clearFBName;

        PlayerPacket.EncodeString(clearFBName);
        SendToServer(1, 10);

        HasSendFacebookUserName = true;
    }
    #endregion

    #region 電話登入
    /// <summary>
    /// The phone number and real name both come from the shared PhoneLogin object.
    /// </summary>
    public void Send_PhoneNumber_Tie()
    {
        PhoneLogin phoneLogin = CommonObject<PhoneLogin>.Object;
        PlayerPacket.EncodeString(phoneLogin.PhoneNumber);
        PlayerPacket.EncodeString(phoneLogin.TrueName);
        SendToServer(1, 11);
    }

    /// <summary>
    /// The verification code goes out as a 32-bit value.
    /// </summary>
    public void Send_PhoneNumber_Verify()
    {
        PhoneLogin phoneLogin = CommonObject<PhoneLogin>.Object;
        PlayerPacket.EncodeUInt32(phoneLogin.VerifyCode);
        SendToServer(1, 12);
    }
    #endregion

    public void Send_DeviceToken(string token)
    {
        PlayerPacket.EncodeString(token);
        SendToServer(1, 13);
    }

    public void Send_Facebook_ShareLink_GetExp()
    {
        SendToServer(1, 14);        
    }

    public void Send_CompleteUploadImage(byte kind)
    {
        PlayerPacket.EncodeUInt8(kind);
        SendToServer(1, 15);
    }

    /// <summary>
    /// Sends the device model and the operating system's major version as one byte. The "Android OS
    /// " prefix is removed, the text is cut at the first space and the part before the first dot is
    /// parsed. For "Android OS 10.1 / API-29" that gives 10; when parsing fails, TryParse leaves 0.
    /// </summary>
    public void Send_DeviceName()
    {
        string deviceName = UnityEngine.SystemInfo.deviceModel;
        byte majorVersion = 0;

        string OSVersions = UnityEngine.SystemInfo.operatingSystem;
        OSVersions = OSVersions.Replace("Android OS ", string.Empty);
        int firstFullEmptyPos = OSVersions.IndexOf(' ');
        OSVersions = OSVersions.Substring(0, firstFullEmptyPos);
        byte.TryParse(OSVersions.Split(new char[] { '.' })[0], out majorVersion);

        PlayerPacket.EncodeString(deviceName);
        PlayerPacket.EncodeUInt8(majorVersion);

        SendToServer(1, 16);
    }
    #endregion

    #endregion

    #region server phase C

    public void Send_ChangeMask(ushort iMaskID)
    {
        PlayerPacket.EncodeUInt16(iMaskID);
        SendToServer(2, 9);
    }

    /// <summary>
    /// Field order is city as one byte, country as 16 bits, then address and email.
    /// </summary>
    public void Send_SetMemberInfo(byte CityID, ushort CountryID, string Address, string email)
    {
        PlayerPacket.EncodeUInt8(CityID);
        PlayerPacket.EncodeUInt16(CountryID);
        PlayerPacket.EncodeString(Address);
        PlayerPacket.EncodeString(email);
        SendToServer(2, 10);
    }

    /// <summary>
    /// Both amounts travel as 32-bit values, the diamond count first.
    /// </summary>
    public void Send_Diamoond2Coin(uint iDiamondNum, uint iCoinNum)
    {
        Debug.Log("Send_Diamoond2Coin");
        PlayerPacket.EncodeUInt32(iDiamondNum);
        PlayerPacket.EncodeUInt32(iCoinNum);
        SendToServer(2, 11);
    }

    public void Send_ChangeLevelPicID(ushort iLevelPicID)
    {
        Debug.Log("Send_ChangeLevelPicID");
        PlayerPacket.EncodeUInt16(iLevelPicID);
        SendToServer(2, 12);
    }

    /// <summary>
    /// 查個人的粉絲列表
    /// </summary>
    public void Send_Character_GetFansList()
    {
        // Card ID and seek position come from the shared Packet_Character holder, so it has to be
        // filled before this call.
        Packet_Character_GetFans fans = CommonObject<Packet_Character>.Object.GetFans;

        PlayerPacket.EncodeUInt32(fans.CardID);
        PlayerPacket.EncodeUInt32(fans.SeekPos);
        SendToServer(2, 13);
    }

    /// <summary>
    /// Same payload and same GetFans holder as the fans list; only the sub kind differs.
    /// </summary>
    public void Send_Character_GetTrackList()
    {
        Packet_Character_GetFans fans = CommonObject<Packet_Character>.Object.GetFans;

        PlayerPacket.EncodeUInt32(fans.CardID);
        PlayerPacket.EncodeUInt32(fans.SeekPos);
        SendToServer(2, 14);
    }

    /// <summary>
    /// The bool goes out as 1 when tracking and 0 otherwise.
    /// </summary>
    public void Send_Character_SetTrack()
    {
        Packet_Character_SetTrack track = CommonObject<Packet_Character>.Object.SetTrack;

        PlayerPacket.EncodeUInt32(track.CardID);
        PlayerPacket.EncodeUInt8(track.IsTrack ? (byte)1 : (byte)0);
        SendToServer(2, 15);
    }

    /// <summary>
    /// 查詢一個人資料
    /// 別人: cardID -> 透過卡ID查詢
    /// 自己: facebook使用者ID( FB會提供)
    /// </summary>
    public void Send_Character_GetPersonalData()
    {
        Packet_Character_GetPersonalData personalData = CommonObject<Packet_Character>.Object.GetPersonalData;

        PlayerPacket.EncodeUInt32(personalData.CardID);

        // A card ID of zero switches the lookup to the Facebook user ID, which then follows the
        // zero; a non-zero ID is sent alone.
        if (personalData.CardID == 0)
        {
            //非數字請參考fb facebook user id
            PlayerPacket.EncodeString(personalData.FacebookUserID);
        }

        SendToServer(2, 16);
    }

    public void Send_Character_GetGifts()
    {
        Packet_Character_GetGifts gifts = CommonObject<Packet_Character>.Object.GetGifts;
       
        PlayerPacket.EncodeUInt32(gifts.CardID);    
        SendToServer(2, 17);
    }

    public void Send_Character_GetSearch()
    {
        Packet_Character_GetSearch search = CommonObject<Packet_Character>.Object.GetSearch;
        PlayerPacket.EncodeUInt32(search.CardID);
        
        // Same rule as the personal-data query: when the ID is zero, the alias name follows it.
        if(search.CardID == 0)
        {
            PlayerPacket.EncodeString(search.AliasName);
        }

        SendToServer(2, 18);
    }

    /// <summary>
    /// Searches by song name alone, read from the same GetSearch holder.
    /// </summary>
    public void Send_Character_GetSearch_SongName()
    {      
        Packet_Character_GetSearch search = CommonObject<Packet_Character>.Object.GetSearch;
        PlayerPacket.EncodeString(search.SongName);
        SendToServer(2, 19);
    }

    #endregion

    #region server phase D

    /// <summary>
    /// The selected doll ID comes from the shared CharacterDoll object.
    /// </summary>
    public void Send_Character_Doll_Select()
    {
        CharacterDoll cd = CommonObject<CharacterDoll>.Object;
        PlayerPacket.EncodeUInt16(cd.SelectID);
        SendToServer(3, 5);
    }

    public void Send_Character_Doll_CancelNew(ushort dollID)
    {
        CharacterDoll cd = CommonObject<CharacterDoll>.Object;
        PlayerPacket.EncodeUInt16(dollID);
        SendToServer(3, 6);
    }

    #endregion

    #region server phase I

    public void Send_Ask_Contest()
    {
        SendToServer(4, 1);
    }

    public void Send_OpenVoting_Contest()
    {
        SendToServer(4, 3);
    }

    /// <summary>
    /// The slot number goes as one byte ahead of the singer's 32-bit card ID.
    /// </summary>
    public void Send_Vote_for_Singer(byte no, uint iCardID)
    {
        PlayerPacket.EncodeUInt8(no); 
        PlayerPacket.EncodeUInt32(iCardID);

        SendToServer(4, 4);
    }

    public void Send_OpenSup_Contest(byte open)
    {
        PlayerPacket.EncodeUInt8(open);
        SendToServer(4, 5);
    }

    /// <summary>
    /// 更新電視牆公仔
    /// </summary>
    public void Send_TV_RefreshDoll()
    {
        SendToServer(4, 8);
    }    

    /// <summary>
    /// 電視牆發送彈幕訊息
    /// msg_len : 0~16
    /// </summary>
    /// <param name="text"></param>
    public void Send_TV_BarrageMessage(string text)
    {
        PlayerPacket.EncodeString(text);
        SendToServer(4, 9);
    }

    public void Send_TV_Answer(byte ans,byte AdNo)
    {
        PlayerPacket.EncodeUInt8(ans);
        PlayerPacket.EncodeUInt8(AdNo);
        SendToServer(4, 15);
    }

    /// <summary>
    /// 詢問決賽是否開始
    /// </summary>
    public void Send_Ask_Arena()
    {
        SendToServer(4, 21);
    }

    public void Send_Finals_BetChoice(byte choice)
    {
        PlayerPacket.EncodeUInt8(choice);
        SendToServer(4, 25);
    }

    public void Send_Ask_Video(byte Check)
    {
        PlayerPacket.EncodeUInt8(Check);
        SendToServer(4, 27);
    }

    public void Send_Ask_VideoResult(byte OnLine)
    {
        PlayerPacket.EncodeUInt8(OnLine);
        SendToServer(4, 28);
    }

    public void Send_Finals_Barrage(byte effect, string msg)
    {
        PlayerPacket.EncodeUInt8(effect);
        PlayerPacket.EncodeString(msg);
        SendToServer(4, 29);
    }

    /// <summary>
    /// 查詢SUP來賓名單
    /// </summary>
    public void Send_GetSupSingerList()
    {
        SendToServer(4, 31);
    }

    #endregion

    #region server phase G
        
    /// <summary>
    /// Because the count is a byte, only zero is rejected, and then nothing is encoded or sent.
    /// </summary>
    public void Send_GiftToStage(byte iGiftID, byte iNum, uint iCardID)
    {
        if(iNum <= 0)
        {
            return;
        }
        
        PlayerPacket.EncodeUInt8(iGiftID);
        PlayerPacket.EncodeUInt8(iNum);
        PlayerPacket.EncodeUInt32(iCardID);

        SendToServer(6, 1);
    }

    public void Send_GetTicket(byte idx)
    {
        PlayerPacket.EncodeUInt8(idx);
        SendToServer(6, 2);
    }

    public void Send_Turn_Roulette()
    {
        SendToServer(6, 3);
    }

    /// <summary>
    /// Same zero-count rule as Send_GiftToStage; item ID and index travel as 16-bit values between
    /// the gift ID and the count.
    /// </summary>
    public void Send_ItemToStage(byte iGiftID, ushort iItem, ushort Idx, byte iNum, uint iCardID)
    {
        if(iNum <= 0)
        {
            return;
        }

        PlayerPacket.EncodeUInt8(iGiftID);
        PlayerPacket.EncodeUInt16(iItem);
        PlayerPacket.EncodeUInt16(Idx);
        PlayerPacket.EncodeUInt8(iNum);
        PlayerPacket.EncodeUInt32(iCardID);

        SendToServer(6, 4);
    }

    public void Send_First_Item()
    {
        SendToServer(6, 5);
    }    

    #endregion

    #region server phase H

    /// <summary>
    /// Claims the bonus of the mail whose ID is currently held in the shared MailBox object.
    /// </summary>
    public void Mail_GetBonus()
    {
        MailBox mb = CommonObject<MailBox>.Object;
        PlayerPacket.EncodeUInt32(mb.MailID);
        SendToServer(8, 3);
    }

    #endregion

    #region server phase J

    public void PersonalStage_View_1(uint CardID)
    {
        PlayerPacket.EncodeUInt32(CardID);
        SendToServer(9, 1);
    }

    public void Send_MessageBoard_View(uint CardID, ulong No, byte way)
    {
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeUInt64(No);
        SendToServer(9, 2);
    }

    public void SendMessageBoard_Send(uint CardID, string message)
    {
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeString(message);
        SendToServer(9, 3);
    }

    /// <summary>
    /// The wire order differs from the parameter order: the reply card ID is written before the
    /// message text.
    /// </summary>
    public void SendMessageBoard_Reply(uint CardID, ulong MessageIndex, string Message, uint ReplyCardID)
    {
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeUInt64(MessageIndex);
        PlayerPacket.EncodeUInt32(ReplyCardID);
        PlayerPacket.EncodeString(Message);
        SendToServer(9, 4);
    }

    public void SendMessageBoard_ViewReply(uint CardID, ulong MessageIndex, ulong ReplyIndex)
    {
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeUInt64(MessageIndex);
        PlayerPacket.EncodeUInt64(ReplyIndex);
        SendToServer(9, 5);
    }

    public void SendMessageBoard_Delete(ulong MessageNo)
    {
        PlayerPacket.EncodeUInt64(MessageNo);
        SendToServer(9, 6);
    }

    public void SendVote(uint CardID, byte ActID)
    {
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeUInt8(ActID);
        SendToServer(9, 7);
    }

    public void Send_GetVotingRecentList()
    {
        SendToServer(9, 8);
    }

    #endregion

    #region server phase K
    public void SendSignUp(string iName, string iLink)
    {
        PlayerPacket.EncodeString(iName);
        PlayerPacket.EncodeString(iLink);

        SendToServer(10, 1);
    }

    /// <summary>
    /// Same fields as SendSignUp, prefixed with the index of the entry being edited.
    /// </summary>
    public void SendEdit(byte idx, string iName, string iLink)
    {
        PlayerPacket.EncodeUInt8(idx);
        PlayerPacket.EncodeString(iName);
        PlayerPacket.EncodeString(iLink);

        SendToServer(10, 2);
    }

    public void Send_SetMasterSong(byte index)
    {
        PlayerPacket.EncodeUInt8(index);
        SendToServer(10, 3);
    }

    #endregion

    #region server phase L
    
    /// <summary>
    /// The kind argument becomes the sub kind itself. Only kind 7 carries a payload, the 16-bit
    /// max; any other kind is sent without fields.
    /// </summary>
    public void Send_VidwBoard(byte kind, ushort max)
    {
        if (kind == 7)
        {
            //一段影片
            PlayerPacket.EncodeUInt16(max);
        }

        _Socket.SendToServer(11, kind);
    }
    
    /// <summary>
    /// Here the kind travels in the payload, and the sub kind is fixed at 5.
    /// </summary>
    public void Send_AskBoardVideo(byte kind)
    {
        PlayerPacket.EncodeUInt8(kind);
        
        SendToServer(11, 5);
    }

    /// <summary>
    /// 讀取影片推薦列表
    /// </summary>
    public void Send_ViewRecommendList()
    {
        SendToServer(11, 6);
    }

    #endregion

    #region server phase M

    public void Send_GetNewcbParty()
    {
        SendToServer(12, 1);
    }

    public void Send_CreateChatRoom(string iTitle)
    {
        PlayerPacket.EncodeString(iTitle);
        SendToServer(12, 2);
    }

    public void Send_AddChatRoom(byte sn, uint CardID)
    {
        PlayerPacket.EncodeUInt8(sn);
        PlayerPacket.EncodeUInt32(CardID);
        SendToServer(12, 3);
    }

    public void Send_RandomImageDoll(byte sn)
    {
        PlayerPacket.EncodeUInt8(sn);
        SendToServer(12, 5);
    }

    public void Send_ChatRoomTalk(byte sn, string iMsg)
    {
        PlayerPacket.EncodeUInt8(sn);
        PlayerPacket.EncodeString(iMsg);
        SendToServer(12, 6);
    }

    public void Send_GetSomeoneInfo(uint CardID)
    {
        PlayerPacket.EncodeUInt32(CardID);
        SendToServer(12, 7);
    }

    /// <summary>
    /// Uses the same kind, 2/15, and the same layout as Send_Character_SetTrack, but takes card ID
    /// and flag as arguments instead of reading the shared holder.
    /// </summary>
    public void Send_SetTrack_Someone(uint CardID, bool IsTrack)
    {
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeUInt8((byte)(IsTrack ? 1 : 0));
        SendToServer(2, 15);
    }

    public void Send_SetHide_Someone(byte sn, uint CardID, byte IsShielded)
    {
        PlayerPacket.EncodeUInt8(sn);
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeUInt8(IsShielded);
        SendToServer(12, 9);
    }

    public void Send_GetHideData(byte sn)
    {
        PlayerPacket.EncodeUInt8(sn);
        SendToServer(12, 10);
    }

    public void Send_ExitChatRoom(byte kind, byte sn)
    {
        PlayerPacket.EncodeUInt8(kind);
        PlayerPacket.EncodeUInt8(sn);
        SendToServer(12, 11);
    }

    public void Send_MicroRecord(byte[] bytesData)
    {
    }

    public void Send_GetMicroRecord()
    {
    }
    
    public void Send_EmoticonsID(byte sn, ushort EmoticonsID)
    {
        PlayerPacket.EncodeUInt8(sn);
        PlayerPacket.EncodeUInt16(EmoticonsID);
        SendToServer(12, 13);
    }

    /// <summary>
    /// The flag is inverted on the wire: true sends 0 and false sends 1.
    /// </summary>
    public void Send_SetChatRoomMsg(bool MsgIsOn)
    {
        PlayerPacket.EncodeUInt8((byte)(MsgIsOn ? 0 : 1));
        SendToServer(12, 15);
    }

    public void Send_GetMyFansList()
    {
        SendToServer(12, 19);
    }

    public void Send_SetSpreadMsg(byte sn, uint CardID, string iMsg)
    {
        PlayerPacket.EncodeUInt8(sn);
        PlayerPacket.EncodeUInt32(CardID);
        PlayerPacket.EncodeString(iMsg);
        SendToServer(12, 20);
    }

    #endregion

    #region server phase N

    public void Send_AskDownloadMission()
    {
        SendToServer(13, 1);
    }

    public void Send_AskAllowSign(byte Idx)
    {
        PlayerPacket.EncodeUInt8(Idx);
        SendToServer(13, 2);
    }

    public void Send_AskEndSign(byte Idx)
    {
        PlayerPacket.EncodeUInt8(Idx);
        SendToServer(13, 3);
    }

    /// <summary>
    /// Keeps a reference to the caller's list, so later removals also shorten that list. The first
    /// entry is sent at once.
    /// </summary>
    public void DoFinishedAsk(List<R_admission> data)
    {
        Finished = data;
        ProcessFinishData();
    }

    public bool NeedProcessFinishData
    {
        get { return Finished != null && Finished.Count > 0; }
    }

    /// <summary>
    /// Expects at least one pending entry, which is what NeedProcessFinishData tests. Each call
    /// sends one end-sign request for the head of the list and then removes it.
    /// </summary>
    public void ProcessFinishData()
    {
        Send_AskEndSign((byte)Finished[0].Idx);
        Finished.RemoveAt(0);                
    }

    /// <summary>
    /// After index and right-answer count, the number of answers is written as one byte. Each
    /// answer then follows as its 1-based position in 16 bits and its idx in one byte. Example:
    /// answers with idx 3 and 1 encode as 1,3 then 2,1.
    /// </summary>
    public void Send_QAMission(byte Idx, byte rightNum, List<SelectionItem> resList)
    {
        PlayerPacket.EncodeUInt8(Idx);
        PlayerPacket.EncodeUInt8(rightNum);
        PlayerPacket.EncodeUInt8((byte)resList.Count);

        for (int i = 0; i < resList.Count; i++)
        {
            PlayerPacket.EncodeUInt16((ushort)(i + 1));
            PlayerPacket.EncodeUInt8((byte)resList[i].idx);
        }

        SendToServer(13, 4);
    }

    public void Send_ChallengeCardGame(byte stage)
    {
        Debug.Log("Parse Byte "+stage);
        PlayerPacket.EncodeUInt8(stage);
        SendToServer(13, 6);
    }

    /// <summary>
    /// The layout is stage, entry count as one byte, then one ID and bingo-score byte pair per
    /// entry, then the 32-bit total and password values.
    /// </summary>
    public void Send_FinishCardGame(byte stage, List<SingleStageScore> cardGameData, uint totalBingo, uint password)
    {
        PlayerPacket.EncodeUInt8(stage);
        PlayerPacket.EncodeUInt8((byte)cardGameData.Count);

        for(int i=0; i<cardGameData.Count; ++i)
        {
            PlayerPacket.EncodeUInt8(cardGameData[i].ID);
            PlayerPacket.EncodeUInt8(cardGameData[i].BingoScore);
        }

        PlayerPacket.EncodeUInt32(totalBingo);
        PlayerPacket.EncodeUInt32(password);

        SendToServer(13, 7);
    }

    public void Send_SeeLeaderBoard(byte stage)
    {
        PlayerPacket.EncodeUInt8(stage);
        SendToServer(13, 8);
    }

    #endregion

    #region server phase O

    public void Send_OpenLiveList()
    {
       SendToServer(14, 1);
    }

    public void Send_CreateLiveEvent(string theme)
    {
        PlayerPacket.EncodeString(theme);
        SendToServer(14, 2);
    }

    public void Send_CreateLiveSuccess(string url)
    {
        PlayerPacket.EncodeString(url);
        SendToServer(14, 3);
    }

    public void Send_JoinLive(uint CardID)
    {
        PlayerPacket.EncodeUInt32(CardID);      //來賓的卡ID
        SendToServer(14, 4);
    }

    public void Send_RefreshDoll()
    {
        SendToServer(14, 5);
    }

    public void Send_LiveAddMessage(string msg)
    {
        PlayerPacket.EncodeString(msg);       //訊息
        SendToServer(14, 7);
    }

    public void Send_RequestDataFrame(uint CardID)
    {
        PlayerPacket.EncodeUInt32(CardID);
        SendToServer(14, 8);
    }

    public void Send_ShieldSomeone(uint CardID, byte state)
    {
        PlayerPacket.EncodeUInt32(CardID);  //要被屏蔽/取消屏蔽的卡ID
        PlayerPacket.EncodeUInt8(state);     //0:解除, 1:屏蔽
        SendToServer(14, 9);
    }

    public void Send_OpenShieldList()
    {
        SendToServer(14, 10);
    }

    public void Send_LiveRoomAct(byte state)
    {
        PlayerPacket.EncodeUInt8(state);
        SendToServer(14, 11);
    }

    public void Send_SendEmoji(ushort id)
    {
        PlayerPacket.EncodeUInt16(id);
        SendToServer(14, 12);
    }

    public void Send_LiveReward()
    {
        SendToServer(14, 14);
    }

    public void Send_RefreshLiveID(string id)
    {
        PlayerPacket.EncodeString(id);
        SendToServer(14, 15);
    }

    #endregion

    #region server phase Q

    /// <summary>
    /// Target card, selected field position and item ID all come from the shared ItemSendControl
    /// object, so it must hold a selection before this call.
    /// </summary>
    public void Send_Item_Send()
    {
        ItemSendControl isc = CommonObject<ItemSendControl>.Object;

        uint target = isc.TargetCardID;
        ushort itemPos = isc.SelectField.Pos;
        ushort itemID = isc.SelectField.ID;

        PlayerPacket.EncodeUInt32(target);
        PlayerPacket.EncodeUInt16(itemPos);
        PlayerPacket.EncodeUInt16(itemID);
        SendToServer(15, 1);
    }

    /// <summary>
    /// Position and item ID go as 16 bits each, followed by the count as one byte.
    /// </summary>
    public void Send_Item_SellOrDelete(ushort itemPos, ushort itemID, byte count)
    {
        PlayerPacket.EncodeUInt16(itemPos);
        PlayerPacket.EncodeUInt16(itemID);
        PlayerPacket.EncodeUInt8(count);
        SendToServer(15, 2);
    }

    public void Send_Item_ParcelOpen()
    {
        SendToServer(15, 3);
    }

    public void Send_Item_ParcelGet(byte pos, ushort itemID)
    {
        PlayerPacket.EncodeUInt8(pos);
        PlayerPacket.EncodeUInt16(itemID);
        SendToServer(15, 4);
    }


    #endregion

    #region server phase R

    public void Send_OpenGacha()
    {
        SendToServer(16, 1);
    }

    public void Send_GetGachaInfo(ushort No)
    {
        PlayerPacket.EncodeUInt16(No);
        SendToServer(16, 2);
    }

    /// <summary>
    /// Gacha number in 16 bits, then the number of draws as one byte.
    /// </summary>
    public void Send_OpenGaacha(ushort No, byte Num)
    {
        PlayerPacket.EncodeUInt16(No);
        PlayerPacket.EncodeUInt8(Num);
        SendToServer(16, 3);
    }

    public void Send_CloseGacha()
    {
        SendToServer(16, 4);
    }
    #endregion

    #region server Phase S

    public void Send_GetJBReward(byte No)
    {
        PlayerPacket.EncodeUInt8(No);
        SendToServer(17, 1);
    }

    public void Send_ShareSuccess()
    {
        SendToServer(17, 2);
    }
    #endregion

    #region server Phase T

    /// <summary>
    /// Shares main kind 17 with the phase S messages, using sub kind 3 and no payload.
    /// </summary>
    public void Send_WatchAD()
    {
        SendToServer(17, 3);
    }

    #endregion

    #endregion
    #endregion
}
