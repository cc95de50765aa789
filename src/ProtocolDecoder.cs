/*
 * Turns server packets into client state. Awake binds to the PlayerControl on the same GameObject,
 * clears PlayerPacket's handler table and registers one parameterless handler for each protocol
 * group and sub-id. Most handlers read their fields from PlayerPacket with sequential Decode
 * calls, so the call order is the wire layout. They then write the values into PlayerData, a
 * manager singleton or a CommonObject instance and tell that object to refresh. Some handlers
 * first compare the reply with a pending request object in Packet_Character and drop replies that
 * no longer match. Little state is shared between handlers: _IsLoginResponsed links the
 * login-result packet to the enter packet after it, _rcvContent builds the kick message, and
 * vServerUpdateTime detects hour changes between heartbeats.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Object = UnityEngine.Object;

/// <summary>
/// A MonoBehaviour that must share its GameObject with PlayerControl, because Awake reads that
/// component directly. The static Instance accessor likewise expects the decoder on
/// PlayerControl.CurrentControl's GameObject.
/// </summary>
public class ProtocolDecoder : MonoBehaviour
{
    #region field
    /// <summary>
    /// Cache for the Instance getter. It is filled on first access and filled again whenever Unity
    /// reports the cached component as null.
    /// </summary>
    static ProtocolDecoder _instance;
    /// <summary>
    /// Holds the text of the disconnect dialog built in Protocol_System_1. Every kick clears it
    /// before appending, and the cases that set Length to 0 suppress the shared dialog at the end
    /// of that handler.
    /// </summary>
    StringBuilder _rcvContent = new StringBuilder();
    /// <summary>
    /// Owner component, set in Awake. Handlers use it for disconnects, sends, server time and the
    /// heartbeat state.
    /// </summary>
    PlayerControl _control;
    /// <summary>
    /// The PlayerData that PlayerControl exposes, captured once in Awake so handlers can write
    /// player fields without going through CurrentControl.
    /// </summary>
    PlayerData _controlData;
    const float SERVER_RESPOND_TIME = 20f;
    /// <summary>
    /// Time from the previous heartbeat. It starts as default(DateTime) with Hour 0, so the first
    /// heartbeat sends GSTimeUpdate unless the server hour is also 0.
    /// </summary>
    DateTime vServerUpdateTime;

    #endregion

    //---------------------------------------------------------------------
    #region propert
    PlayerPacket PlayerPacket { get; set; }

    #endregion

    //---------------------------------------------------------------------
    #region MonoBehaviour

    void Awake()
    {
        // GetComponent returns null when no PlayerControl is attached, and the next line would
        // then throw. The decoder therefore cannot work on a GameObject without one.
        _control = gameObject.GetComponent<PlayerControl>();
        _controlData = _control.PlayerData;
        // PlayerPacket must be set before the two calls below, because the clear and every
        // registration both go through it.
        PlayerPacket = _control.PlayerPacket;

        // Clearing runs before registration, so whatever ClearProtocolEvent removes cannot include
        // the handlers this instance is about to add.
        PlayerPacket.ClearProtocolEvent();
        SetUpAllReceiveProtocol();
    }

    void OnDestroy()
    {
        // Empties the builder before the reference is dropped. A kick handler that ran after this
        // point would throw on the null builder.
        _rcvContent.Remove(0, _rcvContent.Length);

        _control = null;
        _rcvContent = null;
    }

    #endregion

    //---------------------------------------------------------------------
    #region Assist Method

    public static ProtocolDecoder Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed component as null. After the decoder is
            // destroyed, the next access repeats the lookup on whatever
            // PlayerControl.CurrentControl is at that time. If that object has no ProtocolDecoder,
            // null is returned and the lookup runs again on the next access.
            if (_instance == null)
            {
                _instance = PlayerControl.CurrentControl.GetComponent<ProtocolDecoder>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 建立所有接收封包處理
    /// </summary>
    public void SetUpAllReceiveProtocol()
    {
        //Login
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 1, Protocol_Login_1);
        // Each call binds a group constant and a sub-id to a parameterless handler that reads its
        // own fields from PlayerPacket, so the sub-id alone decides which decoding layout applies
        // to a packet. In this group, sub-ids 1 to 8 and 11 to 13 are bound.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 2, Protocol_Login_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 3, Protocol_Login_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 4, Protocol_Login_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 5, Protocol_Login_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 6, Protocol_Login_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 7, Protocol_Login_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 8, Protocol_Login_8);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 11, Protocol_Login_11);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 12, Protocol_Login_12);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_LOGIN, 13, Protocol_Login_13);

        //System
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 1, Protocol_System_1);
        // System sub-ids 1 to 11 go to the Protocol_System handlers. The same group constant
        // continues below with 13 to 19 for character data.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 2, Protocol_System_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 3, Protocol_System_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 4, Protocol_System_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 5, Protocol_System_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 6, Protocol_System_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 7, Protocol_System_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 8, Protocol_System_8);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 9, Protocol_System_9);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 10, Protocol_System_10);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 11, Protocol_System_11);

        //Character
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 13, Protocol_Character_GetFansList);
        // Character lookups share PROTOCOL_SYSTEM with the handlers above instead of having a
        // group of their own. A new system sub-id must therefore avoid 13 to 19.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 14, Protocol_Character_GetTrackList);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 15, Protocol_Character_SetTarck);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 16, Protocol_Character_GetPersonalData);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 17, Protocol_Character_GetGiftBox);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 18, Protocol_Character_GetSearch);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SYSTEM, 19, Protocol_Character_GetSearch_Song);

        //TV
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 1, Protocol_TV_1);
        // TV sub-ids 1 to 15 drive the live contest and 21 to 34 the later stage. Sub-id 30 is
        // bound to Protocol_TV_30 even though that method sits between TV_26 and TV_27 below.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 2, Protocol_TV_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 3, Protocol_TV_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 4, Protocol_TV_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 5, Protocol_TV_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 6, Protocol_TV_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 7, Protocol_TV_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 8, Protocol_TV_8);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 9, Protocol_TV_9);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 10, Protocol_TV_10);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 11, Protocol_TV_11);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 12, Protocol_TV_12);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 13, Protocol_TV_13);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 14, Protocol_TV_14);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 15, Protocol_TV_15);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 21, Protocol_TV_21);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 22, Protocol_TV_22);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 23, Protocol_TV_23);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 24, Protocol_TV_24);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 25, Protocol_TV_25);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 26, Protocol_TV_26);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 27, Protocol_TV_27);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 28, Protocol_TV_28);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 29, Protocol_TV_29);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 30, Protocol_TV_30);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 31, Protocol_TV_31);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 32, Protocol_TV_32);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 33, Protocol_TV_33);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_TV, 34, Protocol_TV_34);

        //Consume
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_CONSUME, 1, Protocol_CONSUME_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_CONSUME, 2, Protocol_CONSUME_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_CONSUME, 3, Protocol_CONSUME_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_CONSUME, 4, Protocol_CONSUME_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_CONSUME, 5, Protocol_CONSUME_5);

        //Player
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PLAYER_DATA, 1, Protocol_Player_Data_1);
        // Each player-data sub-id begins with a further type byte or a count, which the handler
        // itself decodes.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PLAYER_DATA, 2, Protocol_Player_Data_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PLAYER_DATA, 3, Protocol_Player_Data_3);

        //Mail
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_MAIL, 1, Protocol_Mail_1);
        // Mail sub-ids 1, 3 and 4 are bound here; no other mail sub-id gets a handler from this
        // method.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_MAIL, 3, Protocol_Mail_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_MAIL, 4, Protocol_Mail_4);

        //Stage
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 1, Protocol_Stage_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 2, Protocol_Stage_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 3, Protocol_Stage_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 4, Protocol_Stage_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 5, Protocol_Stage_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 6, Protocol_Stage_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 7, Protocol_Stage_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 8, Protocol_Stage_8);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_PERSONAL_STAGE, 9, Protocol_Stage_9);

        //SignUp
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SIGNUP, 1, Protocol_SignUp_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SIGNUP, 2, Protocol_SignUp_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SIGNUP, 3, Protocol_SignUp_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_SIGNUP, 4, Protocol_SignUp_4);

        //LeaderBoard
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 1, Protocol_Board_1);
        // Board sub-ids 1 to 4 and 7 pass their own number to LeaderBoard.UpdateBoardList so it
        // can tell the lists apart. Sub-ids 5 and 6 go to the map and the recommendation view
        // instead.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 2, Protocol_Board_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 3, Protocol_Board_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 4, Protocol_Board_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 5, Protocol_Board_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 6, Protocol_Board_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Board, 7, Protocol_Board_7);

        //ChatRoom 
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 1, Protocol_ChatRoom_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 2, Protocol_ChatRoom_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 3, Protocol_ChatRoom_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 4, Protocol_ChatRoom_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 5, Protocol_ChatRoom_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 6, Protocol_ChatRoom_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 7, Protocol_ChatRoom_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 8, Protocol_ChatRoom_8);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 9, Protocol_ChatRoom_9);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 10, Protocol_ChatRoom_10);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 11, Protocol_ChatRoom_11);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 12, Protocol_ChatRoom_12);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 13, Protocol_ChatRoom_13);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 14, Protocol_ChatRoom_14);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 15, Protocol_ChatRoom_15);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 16, Protocol_ChatRoom_16);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 17, Protocol_ChatRoom_17);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 18, Protocol_ChatRoom_18);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 19, Protocol_ChatRoom_19);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 20, Protocol_ChatRoom_20);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ChatRoom, 21, Protocol_ChatRoom_21);

        //Mission 
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 1, Protocol_Mission_1);
        // Mission sub-ids 1 to 4 and 6 to 8 are bound.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 2, Protocol_Mission_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 3, Protocol_Mission_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 4, Protocol_Mission_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 6, Protocol_Mission_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 7, Protocol_Mission_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Mission, 8, Protocol_Mission_8);

        //Live
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 1, Protocol_Live_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 2, Protocol_Live_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 3, Protocol_Live_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 4, Protocol_Live_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 5, Protocol_Live_5);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 6, Protocol_Live_6);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 7, Protocol_Live_7);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 8, Protocol_Live_8);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 9, Protocol_Live_9);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 10, Protocol_Live_10);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 11, Protocol_Live_11);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 12, Protocol_Live_12);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 13, Protocol_Live_13);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 14, Protocol_Live_14);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_Live, 15, Protocol_Live_15);

        //Item
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ITEM, 1, Protocol_Item_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ITEM, 2, Protocol_Item_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_ITEM, 3, Protocol_Item_3);

        //Gacha
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_GACHA, 1, Protocol_Gacha_1);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_GACHA, 2, Protocol_Gacha_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_GACHA, 3, Protocol_Gacha_3);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_GACHA, 4, Protocol_Gacha_4);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_GACHA, 5, Protocol_Gacha_5);

        //Bar
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_BAR, 1, PROTOCOL_BAR_1);
        // The bar handlers are named in capitals, PROTOCOL_BAR_n, unlike the others; these names
        // are referenced only here.
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_BAR, 2, PROTOCOL_BAR_2);
        PlayerPacket.AddProtocolCallback(GlobalConst.PROTOCOL_BAR, 3, PROTOCOL_BAR_3);
    }

    /// <summary>
    /// Null-tolerant bounds check, used wherever a server value becomes a list index. Callers
    /// subtract 1 first because those values are 1-based. A server value of 0 therefore becomes -1
    /// and is rejected, as is any value at or past Count.
    /// </summary>
    static bool IsValidIndex(ICollection list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    /// <summary>
    /// Disconnects before showing the dialog so no further packets arrive while it is open. The
    /// Connect loading indicator is hidden so it does not cover dialog 172, whose callback opens
    /// the store page.
    /// </summary>
    void ShowMessage_AppStoreUpdate()
    {
        _control.Network.DoDisconnect();
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
        MessageDialog.Show(172, CommonFunction.OpenGameStoreUrl);
    }

    /// <summary>
    /// Same sequence as the store variant, but the dialog text comes from CStr.HDSTR_0023 and its
    /// callback restarts the game.
    /// </summary>
    void ShowMessage_FileUpdate()
    {
        _control.Network.DoDisconnect();
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
        MessageDialog.Show(CStr.HDSTR_0023, CommonFunction.RestartGame);
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:1 登入系統

    #region field

    bool _IsLoginResponsed = false;

    #endregion

    /// <summary>
    /// 收到:PLAYER_LOGIN
    /// </summary>
    void Protocol_Login_1()
    {
        // The result is recorded on Login in every case. A non-success result disconnects first,
        // so Login sees the failure code with the connection already closed.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        if (rcvResult != (byte)LOGIN_RESULT.SUCCESS)
        {
            _control.Disconnect();
        }
        Login.Instance.LoginResult = rcvResult;
        Login.Instance.IsResponsed = true;
        // Normal and Fast accounts save their preferences whatever the result. Facebook accounts
        // act only on success, by sending the user's Facebook name to the server.
        switch (Login.Instance.LoginAccountType)
        {
            case Login.AccountType.Normal:
            case Login.AccountType.Fast:
                Login.Instance.SaveAccountPrefs();
                break;

            case Login.AccountType.Facebook:
                if (rcvResult == (byte)LOGIN_RESULT.SUCCESS)
                {
                    Login.Instance.SendUserFacebookName();     // Facebook 登入後要送出 Name 上去
                }
                break;
        }
        // Set last so that Protocol_Login_4, the enter packet, knows a login result came before it
        // and starts LoginCallback once for that result.
        _IsLoginResponsed = true;
    }

    /// <summary>
    /// 收到:PLAYER_CREATE
    /// </summary>
    void Protocol_Login_2()
    {
        // 我方不需要接收此封包
    }

    /// <summary>
    /// 收到:PLAYER_EDIT_RES
    /// </summary>
    void Protocol_Login_3()
    {
        // Code 0 does nothing, 9 shows dialog 20 and 10 hands off to CharacterEdit. Any other code
        // within the CreateCharacterResult SUCCESS..GENDER range indexes CStr.CreateRoleResults.
        // Codes outside that range show nothing.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        switch (rcvResult)
        {
            case 0:
                break;

            case 9:
                MessageDialog.Show(20);
                break;

            case 10:
                CommonObject<CharacterEdit>.Object.EditResult();
                break;

            default:
                // Cases 0, 9 and 10 are matched before this range test, so they never use the
                // CreateRoleResults text, even if they fall inside the range.
                if (rcvResult >= (byte)CreateCharacterResult.SUCCESS
                    && rcvResult <= (byte)CreateCharacterResult.GENDER)
                {
                    MessageDialog.Show(CStr.CreateRoleResults[rcvResult]);
                }
                break;
        }
    }

    /// <summary>
    /// 收到:PLAYER_ENTER
    /// </summary>
    void Protocol_Login_4()
    {
        // IsLogining and the Entered state are set before decoding, so they hold even when the try
        // block below fails.
        _control.IsLogining = true;

        ClientTask.Instance.State = ClientState.Entered;
        // Any exception while decoding is swallowed. PlayerData.Update is the last statement in
        // the try, so a short or bad packet leaves PlayerData untouched while the loading, login
        // flags and list loading below still run.
        try
        {
            #region 資料

            PlayerLoginData pd = new PlayerLoginData();
            // The Decode calls read fields in sequence, so this order must match the server layout
            // exactly; adding or moving one shifts every field after it. Birth year is 16-bit, and
            // Gold and StarBankNote are 64-bit.
            pd.LoginWay = PlayerPacket.DecodeUInt8();
            pd.CardID = PlayerPacket.DecodeUInt32();
            pd.Name = PlayerPacket.DecodeString();
            pd.Gender = PlayerPacket.DecodeUInt8();
            pd.CityID = PlayerPacket.DecodeUInt8();
            pd.AliasName = PlayerPacket.DecodeString();
            pd.PhoneNumber = PlayerPacket.DecodeString();
            pd.Age = PlayerPacket.DecodeUInt8();
            pd.Birth.Year = PlayerPacket.DecodeUInt16();
            pd.Birth.Month = PlayerPacket.DecodeUInt8();
            pd.Birth.Day = PlayerPacket.DecodeUInt8();
            pd.Star = PlayerPacket.DecodeUInt8();
            pd.Meili = PlayerPacket.DecodeUInt32();
            pd.Fans = PlayerPacket.DecodeUInt32();
            pd.Tracks = PlayerPacket.DecodeUInt32();
            pd.Gifts = PlayerPacket.DecodeUInt32();
            pd.Diamond = PlayerPacket.DecodeUInt32();
            pd.Gold = PlayerPacket.DecodeUInt64();
            pd.Lv = PlayerPacket.DecodeUInt16();
            pd.Exp = PlayerPacket.DecodeUInt32();
            pd.TitleID = PlayerPacket.DecodeUInt16();
            pd.Introduction = PlayerPacket.DecodeString();
            // Only the value 1 counts as tied; any other byte gives false.
            pd.PhoneIsTied = PlayerPacket.DecodeUInt8() == 1;
            pd.DownloadAppValue = PlayerPacket.DecodeUInt8();
            pd.HasAppValue = PlayerPacket.DecodeUInt8();
            pd.StarPoint = PlayerPacket.DecodeUInt32();
            pd.StarBankNote = PlayerPacket.DecodeUInt64();

            PlayerControl.CurrentControl.PlayerData.Update(pd);
            #endregion
        }
        catch (Exception)
        {
        }

        // 關閉連線 Lading
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);

        // 從離線變回可登入狀態
        if (_control.NeverLoginSuccessfully)
        {
            // The first successful entry after the never-logged-in state clears that flag and
            // hides all UI, so screens are rebuilt from the fresh PlayerData.
            _control.NeverLoginSuccessfully = false;
            UIStation.Instance.HideAllUI();        // 完全重建介面
        }

        // All three Login flags are set here even when decoding failed above.
        Login.Instance.IsResponsed = true;
        Login.Instance.IsLoginSucceed = true;
        Login.Instance.IsLogin = true;


        // 資訊
        CommonObject<MailNotice>.Object.LoadList();
        CommonObject<MailBox>.Object.LoadList();

        //取Device Notification Token
        Notification.Instance.Send_Token_To_Server();

        // LoginCallback starts only when Protocol_Login_1 has set the flag. The flag is cleared
        // first, so a repeated enter packet without a new login result does not start it again.
        if (_IsLoginResponsed)
        {
            _IsLoginResponsed = false;
            StartCoroutine(LoginCallback());
        }
    }

    IEnumerator LoginCallback()
    {
        yield return null; // Wait a frame, to allow everything is initialized.

        // Facebook 登入狀態偵測 更新玩家圖像
        if (!_controlData.StaticSign.HasSign((ushort)StaticSignType.FacebookCharUpdate)
            && FacebookClient.IsLoggedIn)
        {
            // The picture is uploaded only while the FacebookCharUpdate static sign is unset and
            // the Facebook client reports a login. StaticSign is filled by Protocol_Player_Data_1
            // target 8 and Protocol_Player_Data_3 case 1.
            ApplicationUpload.UploadPlayerPicture();
        }
        // 回傳設備名稱
        _control.Send_DeviceName();

        NoticeSave.Self.GetPrefs();

        // BigMapUI is shown last, after the device name is sent and notice preferences are read.
        // AskToArena waits for this map before it shows its dialog.
        UIStation.Class<BigMapUI>().Show();
    }

    /// <summary>
    /// 收到:HEARTBEAT
    /// </summary>
    void Protocol_Login_5()
    {
        DecimalTime tm;
        tm = new DecimalTime();
        // The heartbeat carries year, month, day, hour and minute; seconds are not read from the
        // packet.
        tm.Year = PlayerPacket.DecodeUInt16();
        tm.Month = PlayerPacket.DecodeUInt8();
        tm.Day = PlayerPacket.DecodeUInt8();
        tm.Hour = PlayerPacket.DecodeUInt8();
        tm.Minute = PlayerPacket.DecodeUInt8();
        // The DateTime constructor throws ArgumentOutOfRangeException for an impossible date such
        // as month 0. In that case neither vServerUpdateTime nor ServerTime changes.
        var serverTime = new DateTime(tm.Year, tm.Month, tm.Day, tm.Hour, tm.Minute, tm.Second);
        // Only the hour is compared. 13:59 followed by 14:00 sends GSTimeUpdate, but 13:10 on one
        // day followed by 13:10 the next day does not.
        if (vServerUpdateTime.Hour != serverTime.Hour)
        {
            CommonObject<ClientListener>.Object.Send(ClientObserver.GSTimeUpdate);
        }
        vServerUpdateTime = serverTime;

        _control.ServerTime = serverTime;
    }

    /// <summary>
    /// 收到:SERVER_HASTOBE_RESPONSE
    /// </summary>
    void Protocol_Login_6()
    {
        // Replies to the server with the same group and sub-id 6 before calling CheckResetPing on
        // the heartbeat state.
        _control.SendToServer(GlobalConst.PROTOCOL_LOGIN, 6);
        _control.HeartbeatState.CheckResetPing();
    }

    /// <summary>
    /// 收到:PLAYER_LOGIN_TIMEOUT
    /// </summary>
    void Protocol_Login_7()
    {
        byte rescode = PlayerPacket.DecodeUInt8();
        Debug.LogError("沒有實作功能");
    }

    /// <summary>
    /// 收到:SERVER_PINGPONG
    /// </summary>
    void Protocol_Login_8()
    {
        _control.HeartbeatState.CallbackPingCompleted();
    }

    /// <summary>
    /// 收到:CHANGE_MOBILE_REQUEST_RESPONSE
    /// </summary>
    void Protocol_Login_11()
    {

        byte rcvResult = PlayerPacket.DecodeUInt8();
        string[] rcvMsg = { "手機號碼尚未使用,請輸入驗證碼", "此手機號碼已被登錄過", "手機號碼資料錯誤", "今日綁訂手機號碼錯誤超過3次,明日再進行" };
        var phoneLogin = CommonObject<PhoneLogin>.Object;
        // Result must be set before Response_GetTie, which is where PhoneLogin acts on it.
        phoneLogin.Result = rcvResult;
        phoneLogin.Response_GetTie();
    }

    /// <summary>
    /// 收到:CHANGE_MOBILE_VERIFY_RESPONSE
    /// </summary>
    void Protocol_Login_12()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        string[] rcvMsg = { "成功", "驗證碼錯誤", "已過時 ,請重新綁定驗證" };

        var phoneLogin = CommonObject<PhoneLogin>.Object;
        // Same pattern as the tie request: the verify result is stored before Response_Verify
        // runs.
        phoneLogin.Result = rcvResult;
        phoneLogin.Response_Verify();
    }

    void Protocol_Login_13()
    {
        // Four doll lists arrive in a fixed order: green, red, blue, then other. Each is a count
        // byte followed by CardID, NickName, No and Applied per entry. Byte loop counters suffice
        // because each count is itself a byte.
        List<ImageDollData> rcvList_Green = new List<ImageDollData>();
        List<ImageDollData> rcvList_Red = new List<ImageDollData>();
        List<ImageDollData> rcvList_Blue = new List<ImageDollData>();
        List<ImageDollData> rcvList_Unknown = new List<ImageDollData>();

        // 已報名 - 綠色
        Byte rcvDolNum = PlayerPacket.DecodeUInt8();
        for (byte i = 0; i < rcvDolNum; ++i)
        {
            ImageDollData data = new ImageDollData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.NickName = PlayerPacket.DecodeString();
            data.No = PlayerPacket.DecodeUInt16();
            data.Applied = PlayerPacket.DecodeUInt8();
            rcvList_Green.Add(data);
        }

        // 可報名 - 紅色
        rcvDolNum = PlayerPacket.DecodeUInt8();
        for (byte index = 0; index < rcvDolNum; ++index)
        {
            ImageDollData _data = new ImageDollData();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.NickName = PlayerPacket.DecodeString();
            _data.No = PlayerPacket.DecodeUInt16();
            _data.Applied = PlayerPacket.DecodeUInt8();
            rcvList_Red.Add(_data);
        }

        // 已出局 - 藍色
        rcvDolNum = PlayerPacket.DecodeUInt8();
        for (byte i = 0; i < rcvDolNum; ++i)
        {
            ImageDollData data = new ImageDollData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.NickName = PlayerPacket.DecodeString();
            data.No = PlayerPacket.DecodeUInt16();
            data.Applied = PlayerPacket.DecodeUInt8();
            rcvList_Blue.Add(data);
        }

        // 其他暫定為紅色
        rcvDolNum = PlayerPacket.DecodeUInt8();
        for (byte i = 0; i < rcvDolNum; ++i)
        {
            ImageDollData data = new ImageDollData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.NickName = PlayerPacket.DecodeString();
            data.No = PlayerPacket.DecodeUInt16();
            data.Applied = PlayerPacket.DecodeUInt8();
            rcvList_Unknown.Add(data);
        }

        // Hard Code
        int _diff = 0;
        // 綠色
        if (rcvList_Green.Count < 3)
        {
            // The green, red and blue lists are each topped up to three entries by moving items
            // from the front of the other list, in that order. Example: green 1, red 3, blue 0 and
            // other 4 gives green 3 (two moved), red unchanged, blue 2 (two moved) and other
            // empty.
            _diff = 3 - rcvList_Green.Count;
            for (int i = 0; i < _diff; ++i)
            {
                if (rcvList_Unknown.Count == 0)
                    break;

                rcvList_Green.Add(rcvList_Unknown[0]);
                // Removes the entry just appended, which is the one taken from index 0 of the
                // other list.
                rcvList_Unknown.Remove(rcvList_Green[rcvList_Green.Count - 1]);
            }
        }
        // 紅色
        if (rcvList_Red.Count < 3)
        {
            _diff = 3 - rcvList_Red.Count;
            for (int r = 0; r < _diff; ++r)
            {
                if (rcvList_Unknown.Count == 0)
                    break;

                rcvList_Red.Add(rcvList_Unknown[0]);
                rcvList_Unknown.Remove(rcvList_Red[rcvList_Red.Count - 1]);
            }
        }
        // 藍色
        if (rcvList_Blue.Count < 3)
        {
            _diff = 3 - rcvList_Blue.Count;
            for (int b = 0; b < _diff; ++b)
            {
                if (rcvList_Unknown.Count == 0)
                    break;

                rcvList_Blue.Add(rcvList_Unknown[0]);
                rcvList_Unknown.Remove(rcvList_Blue[rcvList_Blue.Count - 1]);
            }
        }

        // MapManager receives a single list in the order green, red, blue, then any leftover other
        // entries, not four separate lists.
        rcvList_Green.AddRange(rcvList_Red);

        if (rcvList_Blue.Count != 0)
            rcvList_Green.AddRange(rcvList_Blue);

        if (rcvList_Unknown.Count != 0)
            rcvList_Green.AddRange(rcvList_Unknown);

        MapManager.Instance.SetDollList(rcvList_Green);
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:2 系統

    /// <summary>
    /// 收到:SERVER_KICK
    /// </summary>
    void Protocol_System_1()
    {
        // The login screen's mask is lifted first so that a dialog shown below is not hidden
        // behind it.
        if (LoginUI.ObjectInstance && LoginUI.ObjectInstance.Visible)
        {
            LoginUI.ObjectInstance.SetMaskScreen(false);
        }

        // The message buffer is cleared for every kick; the reason code alone decides what it
        // holds next.
        _rcvContent.Remove(0, _rcvContent.Length);

        byte rcvResult = PlayerPacket.DecodeUInt8();

        // The raw code is stored on PlayerControl and Login before any branch, so even the
        // early-return cases keep it.
        _control.DisconnectRes = (NETWORK_DISCONNECT)rcvResult;

        string rcvMsg = string.Empty;
        // Only codes 1 to Length-1 of NETWORK_BROKENMSG_001 give text. Code 0 and larger codes
        // leave the message empty, which later means no generic dialog.
        if (rcvResult > 0 && rcvResult < CStr.NETWORK_BROKENMSG_001.Length)
        {
            rcvMsg = CStr.NETWORK_BROKENMSG_001[rcvResult];
        }
        Login.Instance.DisconnectResult = rcvResult;
        Login.Instance.IsResponsed = true;
        _rcvContent.Append(rcvMsg);

        switch ((NETWORK_DISCONNECT)rcvResult)
        {
            // Relogin empties the buffer and shows dialog 175 instead, then falls through to the
            // shared disconnect at the end.
            case NETWORK_DISCONNECT.RELOGIN:
                _control.Network.IsSendFail = false;
                CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                _rcvContent.Length = 0;
                MessageDialog.Show(175);
                Login.Instance.IsLogin = false;
                break;

            // A locked account shows the looked-up text itself and returns after its own
            // disconnect and state reset.
            case NETWORK_DISCONNECT.LOCK_ACCOUNT:
                MessageDialog.Hide();
                _control.Network.IsSendFail = false;
                CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                _control.Disconnect();
                ClientTask.Instance.State = ClientState.ConnectNone;
                MessageDialog.Show(_rcvContent.ToString());
                return;

            // With no second server address, the text is shown and the connection is left as it
            // is. With one, the client disconnects and logs in again, using the address
            // Protocol_System_3 stored.
            case NETWORK_DISCONNECT.LOGIN_PLAYER_MAX_NUM_FULL:
            case NETWORK_DISCONNECT.ChangeIP:
                if (string.IsNullOrEmpty(Login.Instance.ServerIP2))
                {
                    MessageDialog.Show(_rcvContent.ToString());
                }
                else
                {
                    _control.Disconnect();
                    Login.Instance.DoLogin(false);
                }
                return;

            // These codes return before any disconnect or dialog in this handler.
            case NETWORK_DISCONNECT.CLOSE_ICON:
            case NETWORK_DISCONNECT.NORMAL_EXIT:
                return;

            // Emptying the buffer suppresses the generic dialog, but the shared disconnect below
            // still runs.
            case NETWORK_DISCONNECT.CREATCHARACTEREXCEED:
            case NETWORK_DISCONNECT.NOTCBQUALIFER:
                _rcvContent.Length = 0;
                break;

            // Maintenance shows dialog 173 instead of the looked-up text and then disconnects
            // through the shared tail.
            case NETWORK_DISCONNECT.SYSTEM_MAINTAIN_69:
                {
                    CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                    _rcvContent.Length = 0;
                    MessageDialog.Show(173);
                    break;
                }

            // Code 70 disconnects and resets the state without showing anything.
            case NETWORK_DISCONNECT.DISCONNECT_70:
                Login.Instance.IsLogin = false;
                _control.Disconnect();
                ClientTask.Instance.State = ClientState.ConnectNone;
                return;
        }

        // The generic dialog appears only when text remains and no Connect loading is active. Any
        // dialog already open is hidden first so this one replaces it.
        if (_rcvContent.Length != 0 && !CommonObject<Loading>.Object.ContainsKind(LoadingKind.Connect))
        {
            MessageDialog.Hide();
            MessageDialog.Show(_rcvContent.ToString());
        }

        _control.Disconnect();
        ClientTask.Instance.State = ClientState.ConnectNone;
    }

    /// <summary>
    /// 收到:SERVER_BROADCAST
    /// </summary>
    void Protocol_System_2()
    {
        string txt = PlayerPacket.DecodeString();
        // An empty or null broadcast creates no marquee entry.
        if (!string.IsNullOrEmpty(txt))
        {
            MarqueeData data = new MarqueeData();
            data.Content = txt;
            data.Kind = (int)MarqueeKind.system;
            MarqueeControl.Instance.SetServerSystemMessage(data);
        }
    }

    /// <summary>
    /// 收到:SERVER_INTERNAL
    /// </summary>
    void Protocol_System_3()
    {
        string ip = PlayerPacket.DecodeString();
        // The same address goes into both ServerIP2 and ServerIP. A later full-server or ChangeIP
        // kick checks ServerIP2 to decide whether to reconnect.
        Login.Instance.ServerIP2 = ip;

        Login.Instance.ServerIP = ip;
    }

    /// <summary>
    /// 收到:SERVER_SETTING
    /// </summary>
    void Protocol_System_4()
    {
        // Two bytes in order: server number, then flow value.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        byte rcvResult2 = PlayerPacket.DecodeUInt8();

        PlayerControl.CurrentControl.PlayerData.ServerNo = rcvResult;
        PlayerControl.CurrentControl.PlayerData.ServerFlow = rcvResult2;
    }

    /// <summary>
    /// 收到:FORCE_UPDATE
    /// </summary>
    void Protocol_System_5()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        // Only 1 (file update and restart) and 2 (store update) act; any other value is read and
        // ignored.
        switch (rcvResult)
        {
            case 1://TOGB UPDATE
                ShowMessage_FileUpdate();
                break;

            case 2://TOAP STORE
                ShowMessage_AppStoreUpdate();
                break;
        }
    }

    /// <summary>
    /// 收到:PURCHASE_INFO_RESPONSE
    /// </summary>
    void Protocol_System_6()
    {
        byte rcvBuy = PlayerPacket.DecodeUInt8();
        byte rcvBonus = PlayerPacket.DecodeUInt8();
        byte rcvPhoneTieBestDeposit = PlayerPacket.DecodeUInt8();

        // Purchasing counts as open only when the first byte is 1; the bonus byte is stored as
        // received.
        PlayerControl.CurrentControl.PlayerData.IsBuyOpen = (rcvBuy == 1);
        PlayerControl.CurrentControl.PlayerData.DepositBonus = rcvBonus;
    }

    /// <summary>
    /// 收到:FORCE_MESSAGE
    /// </summary>
    void Protocol_System_7()
    {
        string msg = PlayerPacket.DecodeString();

        MessageDialog.Show(msg);
    }

    /// <summary>
    /// 收到:SERVER_BROADCAST 2
    /// </summary>
    void Protocol_System_8()
    {
        ushort no = PlayerPacket.DecodeUInt16();

        // The broadcast carries only a table number and the text comes from the R_Marquee table.
        // An absent row or empty content shows nothing.
        var messageRow = TableData.GetData<R_Marquee>(no);
        string txt = messageRow == null ? string.Empty : messageRow.Content;
        if (!string.IsNullOrEmpty(txt))
        {
            MarqueeData data = new MarqueeData();
            data.Content = txt;
            data.Kind = (int)MarqueeKind.system;
            MarqueeControl.Instance.SetServerSystemMessage(data);
        }
    }

    /// <summary>
    /// 收到:SERVER_BROADCAST 3
    /// </summary>
    void Protocol_System_9()
    {
        ushort no = PlayerPacket.DecodeUInt16();
        // Shows the dialog whose number the server sent.
        MessageDialog.Show(no);
    }

    /// <summary>
    /// 收到:DELIVERYINFO_RESPONSE
    /// </summary>
    void Protocol_System_10()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        string[] rcvMsg = { "成功", "地址長度過長", "E-Mail長度過長" };
    }

    void Protocol_System_11()
    {
        // The sub-type decides whether more fields follow. Only case 0 reads a 32-bit amount,
        // which is passed as a one-element string array: 3000000 becomes {"3000000"} with count 1
        // for dialog 337.
        switch (PlayerPacket.DecodeUInt8())
        {
            case 0:     //補贈300萬金幣
                {
                    var gold = PlayerPacket.DecodeUInt32();
                    var currentGoldBid = new[] { $"{gold}" };
                    MessageDialog.Show(337, (byte)currentGoldBid.Length, currentGoldBid);
                }
                break;

            case 1:    //24小時防沉迷
                MessageDialog.Show(338);
                break;

            case 2:    //金幣已達上限
                MessageDialog.Show("金幣已達上限");
                break;
        }
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:2 角色資料

    /// <summary>
    /// 收到:FAN_LIST_RESPONSE
    /// </summary>
    void Protocol_Character_GetFansList()
    {
        // The header holds owner card id, total list size, seek position and the 16-bit number of
        // entries in this page. Every entry is decoded before the stale-reply check, so the whole
        // packet is read either way.
        uint rcvCardId = PlayerPacket.DecodeUInt32();
        uint rcvListCount = PlayerPacket.DecodeUInt32();
        uint rcvSeekPos = PlayerPacket.DecodeUInt32();
        ushort rcvItemCount = PlayerPacket.DecodeUInt16();
        FansItem[] rcvFansItems = new FansItem[rcvItemCount];
        for (int i = 0; i < rcvItemCount; ++i)
        {
            rcvFansItems[i] = new FansItem();
            rcvFansItems[i].IsApplied = PlayerPacket.DecodeUInt8() == 1;
            rcvFansItems[i].FacebookUserID = PlayerPacket.DecodeString();
            rcvFansItems[i].CardID = PlayerPacket.DecodeUInt32();
            rcvFansItems[i].AliasName = PlayerPacket.DecodeString();
            rcvFansItems[i].Gender = PlayerPacket.DecodeUInt8();
            rcvFansItems[i].Age = PlayerPacket.DecodeUInt8();
            rcvFansItems[i].CityID = PlayerPacket.DecodeUInt8();
            rcvFansItems[i].IsTrack = PlayerPacket.DecodeUInt8() == 1;
        }

        Packet_Character_GetFans Packed = CommonObject<Packet_Character>.Object.GetFans;
        // A reply is applied only if it matches the pending request in Packet_Character.GetFans,
        // both by card id and by the Fans page. A reply for an earlier request or for the track
        // page is dropped.
        if (Packed.CardID != rcvCardId || Packed.ConentPage != FansList.ContentPage.Fans)
            return;

        Packed.CardID = rcvCardId;
        Packed.SeekPos = rcvSeekPos;
        Packed.ListCount = rcvListCount;
        Packed.Items = rcvFansItems;

        FansList Player = CommonObject<FansList>.Object;
        // FansList reads the fields just written to GetFans, so they must be set before this call.
        Player.Response_GetFans();
    }

    /// <summary>
    /// 收到:TRACK_LIST_RESPONSE
    /// </summary>
    void Protocol_Character_GetTrackList()
    {
        // Same layout as the fans list, plus an IsNewSong byte per entry.
        uint rcvCardId = PlayerPacket.DecodeUInt32();
        uint rcvListCount = PlayerPacket.DecodeUInt32();
        uint rcvSeekPos = PlayerPacket.DecodeUInt32();
        ushort rcvItemCount = PlayerPacket.DecodeUInt16();
        FansItem[] rcvFansItems = new FansItem[rcvItemCount];
        for (int i = 0; i < rcvItemCount; ++i)
        {
            rcvFansItems[i] = new FansItem();
            rcvFansItems[i].IsApplied = PlayerPacket.DecodeUInt8() == 1;
            rcvFansItems[i].FacebookUserID = PlayerPacket.DecodeString();
            rcvFansItems[i].CardID = PlayerPacket.DecodeUInt32();
            rcvFansItems[i].AliasName = PlayerPacket.DecodeString();
            rcvFansItems[i].Gender = PlayerPacket.DecodeUInt8();
            rcvFansItems[i].Age = PlayerPacket.DecodeUInt8();
            rcvFansItems[i].CityID = PlayerPacket.DecodeUInt8();
            rcvFansItems[i].IsTrack = PlayerPacket.DecodeUInt8() == 1;
            rcvFansItems[i].IsNewSong = PlayerPacket.DecodeUInt8() == 1;
        }

        Packet_Character_GetFans Packet = CommonObject<Packet_Character>.Object.GetFans;
        // Fans and track lists share the GetFans request object; the ContentPage check routes each
        // reply to the right view.
        if (Packet.CardID != rcvCardId || Packet.ConentPage != FansList.ContentPage.Track)
            return;

        Packet.CardID = rcvCardId;
        Packet.SeekPos = rcvSeekPos;
        Packet.ListCount = rcvListCount;
        Packet.Items = rcvFansItems;

        FansList Player = CommonObject<FansList>.Object;
        Player.Response_GetTracks();
    }

    /// <summary>
    /// 收到:SETTRACK_RESPONSE
    /// </summary>
    void Protocol_Character_SetTarck()
    {
        // Result, target card id and new track flag. The reply is dropped when the card id differs
        // from the pending SetTrack request.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        uint rcvCardId = PlayerPacket.DecodeUInt32();
        byte rcvIsTrack = PlayerPacket.DecodeUInt8();

        Packet_Character_SetTrack Packet = CommonObject<Packet_Character>.Object.SetTrack;
        if (Packet.CardID != rcvCardId)
            return;

        Packet.Result = rcvResult;
        Packet.IsTrack = rcvIsTrack == 1;

        // Character, FansList, PersonalStage and Live are each told to refresh, and all read the
        // same SetTrack result.
        Character Player = CommonObject<Character>.Object;
        Player.Response_SetTrack();

        FansList FansList = CommonObject<FansList>.Object;
        FansList.Response_SetTrack();

        PersonalStage.Instance.Response_SetTrack();
        Live.Instance.Response_SetTrack();
    }

    /// <summary>
    /// 收到:USER_INFO_RESPONSE
    /// </summary>
    void Protocol_Character_GetPersonalData()
    {
        // Fields are read into locals so the whole packet is consumed before the card check.
        // _reserved is read only to step past that field.
        bool _isApplied = PlayerPacket.DecodeUInt8() == 1;
        string _fbName = PlayerPacket.DecodeString();
        uint _cardID = PlayerPacket.DecodeUInt32();
        string _aliasName = PlayerPacket.DecodeString();
        byte _gender = PlayerPacket.DecodeUInt8();
        byte _cityID = PlayerPacket.DecodeUInt8();
        byte _age = PlayerPacket.DecodeUInt8();
        byte _star = PlayerPacket.DecodeUInt8();
        uint _reserved = PlayerPacket.DecodeUInt32();
        uint _meili = PlayerPacket.DecodeUInt32();
        uint _fans = PlayerPacket.DecodeUInt32();
        uint _track = PlayerPacket.DecodeUInt32();
        ushort _lv = PlayerPacket.DecodeUInt16();
        UInt32 _exp = PlayerPacket.DecodeUInt32();
        ushort _titleId = PlayerPacket.DecodeUInt16();
        UInt32 _gifts = PlayerPacket.DecodeUInt32();
        Byte _isTrack = PlayerPacket.DecodeUInt8();
        uint _loginNum = PlayerPacket.DecodeUInt32();
        UInt16 _dollID = PlayerPacket.DecodeUInt16();

        Packet_Character_GetPersonalData Packed = CommonObject<Packet_Character>.Object.GetPersonalData;
        // A pending request with CardID 0 accepts any reply; otherwise the reply must match it.
        if (Packed.CardID != 0 && Packed.CardID != _cardID)
            return;

        // The values go straight onto the Character object, not into the request packet, and
        // Response_GetPersonalData then refreshes from them.
        Character Player = CommonObject<Character>.Object;
        Player.IsApplied = _isApplied;
        Player.FacebookUserID = _fbName;
        Player.CardID = _cardID;
        Player.AliasName = _aliasName;
        Player.Gender = _gender;
        Player.CityID = _cityID;
        Player.Age = _age;
        Player.Star = _star;
        Player.Meili = _meili;
        Player.LoginNum = _loginNum;
        Player.Fans = _fans;
        Player.Tracks = _track;
        Player.Lv = _lv;
        Player.Exp = _exp;
        Player.TitleID = _titleId;
        Player.Gifts = _gifts;
        Player.IsTrack = _isTrack == 1;
        Player.DollID = _dollID;

        Player.Response_GetPersonalData();
    }

    /// <summary>
    /// 收到:GIFT_LIST_RESPONSE
    /// </summary>
    void Protocol_Character_GetGiftBox()
    {
        // The item count is sent as 16 bits, so a page holds at most 65535 entries of gift id and
        // amount.
        uint rcvCardId = PlayerPacket.DecodeUInt32();
        uint rcvGifts = PlayerPacket.DecodeUInt32();
        uint rcvItemCount = PlayerPacket.DecodeUInt16();
        GiftBoxItem[] rcvItems = new GiftBoxItem[rcvItemCount];
        for (int i = 0; i < (int)rcvItemCount; ++i)
        {
            rcvItems[i] = new GiftBoxItem();
            rcvItems[i].GiftID = PlayerPacket.DecodeUInt8();
            rcvItems[i].Count = PlayerPacket.DecodeUInt32();
        }

        Packet_Character_GetGifts Packed = CommonObject<Packet_Character>.Object.GetGifts;
        // Dropped if it belongs to a different card than the pending gift request.
        if (Packed.CardID != rcvCardId)
            return;

        Packed.CardID = rcvCardId;
        Packed.Gifts = rcvGifts;
        Packed.Items = rcvItems;

        GiftBox Player = CommonObject<GiftBox>.Object;
        Player.Response_GetGifts();
    }

    /// <summary>
    /// 收到:PARTY_LIST_RESPONSE
    /// </summary>
    void Protocol_Character_GetSearch()
    {

        // The result byte is read but every reply is applied. No request is matched here, so the
        // latest search reply replaces the earlier one.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        uint itemConut = PlayerPacket.DecodeUInt32();
        CharacterSearchItem[] items = new CharacterSearchItem[itemConut];
        for (uint i = 0; i < itemConut; ++i)
        {
            items[i] = new CharacterSearchItem();
            items[i].IsApplied = PlayerPacket.DecodeUInt8() == 1;
            items[i].FacebookUserID = PlayerPacket.DecodeString();
            items[i].CardID = PlayerPacket.DecodeUInt32();
            items[i].AliasName = PlayerPacket.DecodeString();
        }

        Packet_Character_GetSearch Packed = CommonObject<Packet_Character>.Object.GetSearch;
        Packed.Items = items;
        // SearchType tells CharacterSearch which layout the items use; the song variant below also
        // fills SongName.
        Packed.SearchType = CharacterSearchType.AliasName;

        CharacterSearch Player = CommonObject<CharacterSearch>.Object;
        Player.Response();
    }

    /// <summary>
    /// 收到:SEARCH_SONG_RESPONSE
    /// </summary>
    void Protocol_Character_GetSearch_Song()
    {
        // Same as the name search, with SongName added to each entry.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        uint itemConut = PlayerPacket.DecodeUInt32();
        CharacterSearchItem[] items = new CharacterSearchItem[itemConut];
        for (uint i = 0; i < itemConut; ++i)
        {
            items[i] = new CharacterSearchItem();
            items[i].IsApplied = PlayerPacket.DecodeUInt8() == 1;
            items[i].FacebookUserID = PlayerPacket.DecodeString();
            items[i].CardID = PlayerPacket.DecodeUInt32();
            items[i].AliasName = PlayerPacket.DecodeString();
            items[i].SongName = PlayerPacket.DecodeString();
        }

        Packet_Character_GetSearch Packed = CommonObject<Packet_Character>.Object.GetSearch;
        Packed.Items = items;
        Packed.SearchType = CharacterSearchType.SongName;

        CharacterSearch Player = CommonObject<CharacterSearch>.Object;
        Player.Response();
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:4 比賽

    /// <summary>
    /// 收到:TV_ON_OFF
    /// </summary>
    void Protocol_TV_1()
    {
        // Only 1 counts as open. ShowKind is set in every case, before the BigMapUI check.
        var openLive = PlayerPacket.DecodeUInt8();

        MatchManager.Instance.IsOpenLive = openLive == 1;
        MapManager.Instance.ShowKind = R_AD.Options.iOS;

        // While the map is not shown, only the map options are set and no advert opens; the open
        // case also clears AdvertiseControl.IsLoginOpen.
        if (!UIStation.Exist<BigMapUI>())
        {
            if (openLive == 1)
            {
                CommonObject<AdvertiseControl>.Object.IsLoginOpen = false;
                MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.Android;
            }
            else
            { MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.iOS; }
            return;
        }
        // With the map present, one of two adverts opens depending on the open flag.
        if (openLive == 1)
        {
            CommonObject<AdvertiseControl>.Object.ConditionOpen(R_AD.Options.複賽廣告);
        }
        else
        {
            CommonObject<AdvertiseControl>.Object.ConditionOpen(R_AD.Options.複賽宣傳);
        }
    }

    /// <summary>
    /// 收到:TV_UPDATE_ASK
    /// </summary>
    void Protocol_TV_2()
    {
        // The first byte picks which single field or list follows; an unknown sub-type reads
        // nothing more.
        switch (PlayerPacket.DecodeUInt8())
        {
            case 1:
                {
                    string streamUrl = PlayerPacket.DecodeString();
                    MatchManager.Instance.Receive_StreamUrl(streamUrl);
                }
                break;

            //演唱者
            case 2:
                {
                    // Singer entries are read as No, FBID, CardID, NickName.
                    byte num = PlayerPacket.DecodeUInt8();
                    SingerData data;
                    List<SingerData> list = new List<SingerData>();
                    for (int i = 0; i < num; ++i)
                    {
                        data = new SingerData();
                        data.No = PlayerPacket.DecodeUInt8();
                        data.FBID = PlayerPacket.DecodeString();
                        data.CardID = PlayerPacket.DecodeUInt32();
                        data.NickName = PlayerPacket.DecodeString();
                        list.Add(data);
                    }
                    MatchManager.Instance.Recieve_SingerList(list);
                }
                break;

            //Doll
            case 3:
                {
                    // Doll entries here are CardID, No, NickName with no Applied byte, a different
                    // order from Protocol_Login_13.
                    byte num = PlayerPacket.DecodeUInt8();
                    ImageDollData data;
                    List<ImageDollData> list = new List<ImageDollData>();
                    for (int i = 0; i < num; ++i)
                    {
                        data = new ImageDollData();
                        data.CardID = PlayerPacket.DecodeUInt32();
                        data.No = PlayerPacket.DecodeUInt16();
                        data.NickName = PlayerPacket.DecodeString();
                        list.Add(data);
                    }
                }
                break;

            //觀看人數
            case 4:
                uint num2 = PlayerPacket.DecodeUInt32();
                MatchManager.Instance.Viewer = num2;
                break;

            //是否可以聲援
            case 5:
                bool canSup = (PlayerPacket.DecodeUInt8() == 1) ? true : false;
                MatchManager.Instance.CanSupHelp = canSup;
                break;

            //是否可投票
            case 6:
                // The vote flag and a 16-bit vote time are passed on together.
                bool canVote = PlayerPacket.DecodeUInt8() == 1;
                ushort vtime = PlayerPacket.DecodeUInt16();
                MatchManager.Instance.Receive_SetCanVote(canVote, vtime);
                break;
        }
    }

    /// <summary>
    /// 收到:TV_VOTE_START
    /// </summary>
    void Protocol_TV_3()
    {
        // Vote window length comes first, then entries of singer number and vote count. Meili is
        // set to 0 because this packet carries none.
        ushort time = PlayerPacket.DecodeUInt16();

        int num = PlayerPacket.DecodeUInt8();
        SingerData data;
        List<SingerData> list = new List<SingerData>();
        for (int i = 0; i < num; ++i)
        {
            data = new SingerData();
            data.No = PlayerPacket.DecodeUInt8();
            data.Votes = PlayerPacket.DecodeUInt32();
            data.Meili = 0;
            list.Add(data);
        }

        MatchManager.Instance._UI._VotingUI.OpenVoteView(list, time);

        MatchManager.Instance.VoteTime = time;

        // A time of 0 opens the view without scheduling ShowIn. A time of 30 shows the voting UI
        // again after 30 seconds.
        if (time != 0)
        {
            StartCoroutine(VoteWaitSec(time));
        }
    }

    /// <summary>
    /// Runs on this MonoBehaviour, so Unity stops it if the decoder is destroyed or its GameObject
    /// is deactivated before the wait ends.
    /// </summary>
    IEnumerator VoteWaitSec(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        MatchManager.Instance._UI._VotingUI.ShowIn();
    }

    /// <summary>
    /// 收到:TV_VOTE_END
    /// </summary>
    void Protocol_TV_4()
    {
        byte gameID = PlayerPacket.DecodeUInt8();
        uint cardID = PlayerPacket.DecodeUInt32();
        ushort paNo = PlayerPacket.DecodeUInt16();
        MatchManager.Instance.Receive_VotingResults(gameID, cardID, paNo);
        // Results are always passed on, but the voting UI slides out only when gameID is 0.
        if (gameID == 0)
        {
            MatchManager.Instance._UI._VotingUI.ShowOut();
        }
    }

    /// <summary>
    /// 收到:TV_SUPPORT_VIEW
    /// </summary>
    void Protocol_TV_5()
    {
        // Support-view entries carry both votes and Meili, unlike the vote-start list.
        byte num = PlayerPacket.DecodeUInt8();
        SingerData data;
        List<SingerData> list = new List<SingerData>();
        for (int i = 0; i < num; ++i)
        {
            data = new SingerData();
            data.No = PlayerPacket.DecodeUInt8();
            data.Votes = PlayerPacket.DecodeUInt32();
            data.Meili = PlayerPacket.DecodeUInt32();
            list.Add(data);
        }
        MatchManager.Instance.Receive_OpenSupView(list);
    }

    /// <summary>
    /// 收到:TV_SUPPORT_RESULT
    /// </summary>
    void Protocol_TV_6()
    {
        uint cardId = PlayerPacket.DecodeUInt32();
        byte gameId = PlayerPacket.DecodeUInt8();
        byte result = PlayerPacket.DecodeUInt8();
        MatchManager.Instance.Receive_Sup_Help(cardId, gameId, result);
    }

    /// <summary>
    /// 收到:TV_GAME_RESULT
    /// </summary>
    void Protocol_TV_7()
    {
        byte gameID = PlayerPacket.DecodeUInt8();
        uint atCardID = PlayerPacket.DecodeUInt32();
        MatchManager.Instance.Receive_Reached(gameID, atCardID);
    }

    /// <summary>
    /// 收到:TV_DOLL_VIEW
    /// </summary>
    void Protocol_TV_8()
    {
        // Same CardID, No, NickName layout as TV_2 case 3.
        byte num = PlayerPacket.DecodeUInt8();
        ImageDollData data;
        List<ImageDollData> list = new List<ImageDollData>();
        for (int i = 0; i < num; ++i)
        {
            data = new ImageDollData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.No = PlayerPacket.DecodeUInt16();
            data.NickName = PlayerPacket.DecodeString();
            list.Add(data);
        }
        MatchManager.Instance.Receive_RefreshDoll(list);
    }

    /// <summary>
    /// 收到:TV_BARRAGE_MESSAGE
    /// </summary>
    void Protocol_TV_9()
    {
        string message = PlayerPacket.DecodeString();
        MatchManager.Instance.AddBarrage(message);
    }

    /// <summary>
    /// 收到:NEWCB_NOT_QUALIFIED
    /// </summary>
    void Protocol_TV_10()
    {
        // Dialog 471 is shown with GoContest as its third argument, and the map option is set as
        // in the open branch of TV_1.
        ushort id = 471;
        MessageDialog.Show(id, null, GoContest);
        MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.Android;
    }

    void GoContest()
    {
        PlayerControl.CurrentControl.Send_Ask_Contest();
    }

    /// <summary>
    /// 收到:TV_OFF
    /// </summary>
    void Protocol_TV_11()
    {
        // Resets the open flag and map option, then closes both the match UI and the one-by-one
        // UI.
        MatchManager.Instance.IsOpenLive = false;
        MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.iOS;
        MatchManager.Instance.CloseMatchUI();
        MatchManager.Instance.CloseOneByOneUI();
    }

    /// <summary>
    /// 收到:MVP_ANNOUNCE
    /// </summary>
    void Protocol_TV_12()
    {
        string txtCurSong = PlayerPacket.DecodeString();
        string txtLastSong = PlayerPacket.DecodeString();
        MatchManager.Instance.Receive_OneByOneInfo(txtCurSong, txtLastSong);
    }

    /// <summary>
    /// 收到:MVP_MARQUEE
    /// </summary>
    void Protocol_TV_13()
    {
        string marqueeTxt = PlayerPacket.DecodeString();
        MatchManager.Instance.Receive_Marquee(marqueeTxt);
    }

    /// <summary>
    /// 收到:TV_REFRESH_LINK
    /// </summary>
    void Protocol_TV_14()
    {
        string url = PlayerPacket.DecodeString();
        MatchManager.Instance.Receive_Refresh_Url(url);
    }

    /// <summary>
    /// 收到:TV_SUPPORT_ACT
    /// </summary>
    void Protocol_TV_15()
    {
        byte gameID = PlayerPacket.DecodeUInt8();
        byte actID = PlayerPacket.DecodeUInt8();
        MatchManager.Instance.Receive_ADResult(gameID, actID);
    }

    /// <summary>
    /// 收到:TV_ON_OFF 2
    /// </summary>
    void Protocol_TV_21()
    {
        // Same structure as Protocol_TV_1 for the second on/off packet. ShowKind is set to Android
        // here, and with the map present the open branch also sets ShowNotOnTimeMsg before opening
        // its advert.
        byte openFinal = PlayerPacket.DecodeUInt8();
        MapManager.Instance.ShowKind = R_AD.Options.Android;

        if (!UIStation.Exist<BigMapUI>())
        {
            if (openFinal == 1)
            {
                CommonObject<AdvertiseControl>.Object.IsLoginOpen = false;
                MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.Android;
            }
            else
            { MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.iOS; }
            return;
        }
        if (openFinal == 1)
        {
            MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.Android;
            CommonObject<AdvertiseControl>.Object.ConditionOpen(R_AD.Options.決賽廣告);
        }
        else
        {
            CommonObject<AdvertiseControl>.Object.ConditionOpen(R_AD.Options.決賽宣傳);
        }
    }

    /// <summary>
    /// 收到:F_NOT_QUALIFIED
    /// </summary>
    void Protocol_TV_22()
    {
        // Card game and playground screens are hidden before either path below runs.
        if (UIStation.Exist<CardGameUI>())
        {
            UIStation.Class<CardGameUI>().Hide();
        }

        if (UIStation.Exist<PlayGroundUI>())
        {
            UIStation.Class<PlayGroundUI>().Hide();
        }

        var isTied = PlayerControl.CurrentControl.PlayerData.PhoneIsTied;
        // Without a tied phone, the player goes through PhoneLogin with this method as its
        // callback. This method decodes nothing, so running it again reads no packet data and
        // reaches AskToArena once the tie is recorded.
        if (!isTied)
        {
            MessageDialog.Show(511, () =>
            {
              CommonObject<PhoneLogin>.Object.OpenUI(Protocol_TV_22);
            });
        }
        else
        { StartCoroutine(AskToArena()); }
    }

    IEnumerator AskToArena()
    {
        // FinalSet runs at once. The coroutine then polls every 3 seconds until BigMapUI exists
        // and every 0.5 seconds until its MapReady is true, with no time limit, before showing
        // dialog 513 with GoArena.
        QAManager.Instance.FinalSet();
        while (!UIStation.Exist<BigMapUI>())
        {
            yield return new WaitForSeconds(3);
        }
        while (!UIStation.Class<BigMapUI>().MapReady)
        {
            yield return new WaitForSeconds(.5f);
        }

        ushort MsgID513 = 513;
        MessageDialog.Show(MsgID513, GoArena);
        MapManager.Instance.ShowKind = R_AD.Options.Android;
        MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.Android;
    }

    void CancelArena()
    {
        MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.iOS;
    }

    /// <summary>
    /// 收到:FINAL_UPDATE_ASK
    /// </summary>
    void Protocol_TV_23()
    {
        // The type byte selects one FinalsControl update. Each case reads only its own fields, and
        // an unknown type reads nothing more.
        byte _type = PlayerPacket.DecodeUInt8();
        switch (_type)
        {
            // 大小影像
            case 1:
                // Stream type byte, then stream URL.
                byte _streamType = PlayerPacket.DecodeUInt8();
                string _streamUrl = PlayerPacket.DecodeString();

                CommonObject<FinalsControl>.Object.VideoUpdate(_streamType, _streamUrl);

                break;
            // 下注類型 (1 or 2)
            case 2:
                byte _optionType = PlayerPacket.DecodeUInt8();
                CommonObject<FinalsControl>.Object.BetUpdate_OptionType(_optionType);
                break;
            // 目前持有分數
            case 3:
                uint _curPoints = PlayerPacket.DecodeUInt32();
                CommonObject<FinalsControl>.Object.BetUpdate_CurrentPoints(_curPoints);
                break;
            // 押注項目ID, 押注分數
            case 4:
                // Option id and points, both 32-bit.
                uint _optionID = PlayerPacket.DecodeUInt32();
                uint _invPoints = PlayerPacket.DecodeUInt32();
                CommonObject<FinalsControl>.Object.BetUpdate_InvestPoints(_optionID, _invPoints);
                break;
            // 玩家是否可以繼續押注 (押注結果flag)
            case 5:
                bool _canInvest = PlayerPacket.DecodeUInt8() == 1;
                CommonObject<FinalsControl>.Object.BetUpdate_CanInvest(_canInvest);
                break;
            // 彈幕功能Can
            case 6:
                bool _enableBarrage = PlayerPacket.DecodeUInt8() == 1;
                CommonObject<FinalsControl>.Object.CanBarrage = _enableBarrage;
                break;
            // 扭蛋資格
            case 7:
                byte _state = PlayerPacket.DecodeUInt8();
                CommonObject<FinalsControl>.Object.Receive_Barrage_State(_state);
                break;
            // 當前歌曲資訊
            case 8:
                // Song data order: CardID, FBID, NickName, SongName.
                SingerSongData songData = new SingerSongData();
                songData.CardID = PlayerPacket.DecodeUInt32();
                songData.FBID = PlayerPacket.DecodeString();
                songData.NickName = PlayerPacket.DecodeString();
                songData.SongName = PlayerPacket.DecodeString();
                CommonObject<FinalsControl>.Object.BetUpdate_SongData(songData);
                break;
            // 導遊劇情彩蛋
            case 9:
                byte _rankLevel = PlayerPacket.DecodeUInt8();
                CommonObject<FinalsControl>.Object.BetUpdate_RankLevel(_rankLevel);
                break;
        }
    }

    /// <summary>
    /// 收到:FINAL_BET_START
    /// </summary>
    void Protocol_TV_24()
    {
        // The card id and times fields exist only when state is 2, so they are read conditionally.
        // For any other state both are 0 and nothing more is read.
        byte _state = PlayerPacket.DecodeUInt8();
        uint _SingerCardID = (_state == 2 ? PlayerPacket.DecodeUInt32() : 0);
        byte _Times = (_state == 2 ? PlayerPacket.DecodeUInt8() : (byte)0);

        CommonObject<FinalsControl>.Object.BetUpdate_State((FinalsFrame)_state, _SingerCardID, _Times);
    }

    /// <summary>
    /// 收到:FINAL_BET_END
    /// </summary>
    void Protocol_TV_25()
    {
        // The bet-end packet carries only the give-up byte.
        byte _isGiveUp = PlayerPacket.DecodeUInt8();
        CommonObject<FinalsControl>.Object.BetUpdate_State(FinalsFrame.押注結果, _isGiveUp);
    }

    /// <summary>
    /// 收到:FINAL_BET_BALANCE
    /// </summary>
    void Protocol_TV_26()
    {
        // State, the up-or-down byte and 32-bit winnings are passed on together.
        byte _state = PlayerPacket.DecodeUInt8();
        byte _upOrDown = PlayerPacket.DecodeUInt8();
        uint _winPoints = PlayerPacket.DecodeUInt32();
        CommonObject<FinalsControl>.Object.BetUpdate_State(FinalsFrame.押注結算, _state, _upOrDown, _winPoints);
    }

    /// <summary>
    /// 收到:FINAL_MARQUEE
    /// </summary>
    void Protocol_TV_30()
    {
        String _txt = PlayerPacket.DecodeString();
        // Empty or null text is ignored.
        if (!String.IsNullOrEmpty(_txt))
        {
            CommonObject<FinalsControl>.Object.MarqueeUpdate(_txt);
        }
    }

    /// <summary>
    /// Callback that AskToArena passes with dialog 513.
    /// </summary>
    void GoArena()
    {
        PlayerControl.CurrentControl.Send_Ask_Arena();
    }

    /// <summary>
    /// 收到:FINAL_CALLOUT
    /// </summary>
    void Protocol_TV_27()
    {
        // Picture name, then title text.
        string picName = PlayerPacket.DecodeString();
        string titleTxt = PlayerPacket.DecodeString();
        FinalsControl.Instance.Receive_CallOut(picName, titleTxt);
    }

    /// <summary>
    /// 收到:FINAL_SU_CLOSE
    /// </summary>
    void Protocol_TV_28()
    {
        UIStation.Class<FinalsUI>().CloseCallOut();
    }

    /// <summary>
    /// 收到:FINAL_BARRAGE_RESULT
    /// </summary>
    void Protocol_TV_29()
    {
        byte Result = PlayerPacket.DecodeUInt8();
        FinalsControl.Instance.Receive_Barrage_Result(Result);
    }

    /// <summary>
    /// 收到:FI_SU_OPEN
    /// </summary>
    void Protocol_TV_31()
    {
        // Open-list entries carry CardID, FBID, NickName, Score and Rank.
        byte SingersNum = PlayerPacket.DecodeUInt8();

        SupSingerData data;
        List<SupSingerData> list = new List<SupSingerData>();
        for (int i = 0; i < SingersNum; ++i)
        {
            data = new SupSingerData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.FBID = PlayerPacket.DecodeString();
            data.NickName = PlayerPacket.DecodeString();
            data.Score = PlayerPacket.DecodeUInt32();
            data.Rank = PlayerPacket.DecodeUInt8();
            list.Add(data);
        }
        CommonObject<FinalsControl>.Object.Receive_OpenFinalsSup(list);
    }

    /// <summary>
    /// 收到:FINAL_SU_SCORE
    /// </summary>
    void Protocol_TV_32()
    {
        // Score updates carry only CardID, Score and Rank, with no name or FBID.
        byte SingersNum = PlayerPacket.DecodeUInt8();
        SupSingerData data;
        List<SupSingerData> list = new List<SupSingerData>();

        for (int i = 0; i < SingersNum; ++i)
        {
            data = new SupSingerData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.Score = PlayerPacket.DecodeUInt32();
            data.Rank = PlayerPacket.DecodeUInt8();
            list.Add(data);
        }
        CommonObject<FinalsControl>.Object.Receive_UpdateSupScore(list);
    }

    /// <summary>
    /// 收到:FI_SU_RANK
    /// </summary>
    void Protocol_TV_33()
    {
        // Rank-list entries start with the rank byte, then CardID and FBID.
        byte SingersNum = PlayerPacket.DecodeUInt8();

        SupSingerData data;
        List<SupSingerData> list = new List<SupSingerData>();
        for (int i = 0; i < SingersNum; ++i)
        {
            data = new SupSingerData();
            data.Rank = PlayerPacket.DecodeUInt8();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.FBID = PlayerPacket.DecodeString();
            list.Add(data);
        }
        CommonObject<FinalsControl>.Object.Receive_SupRankList(list);
    }

    /// <summary>
    /// 收到:FINAL_CLOSE
    /// </summary>
    void Protocol_TV_34()
    {
        // Clears the open flag, resets the map option and closes the finals UI through its
        // coroutine.
        MatchManager.Instance.IsOpenLive = false;
        MapManager.Instance.ShowNotOnTimeMsg = R_AD.Options.iOS;
        CommonObject<FinalsControl>.Object.CloseUI_Coroutine();
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:6 CONSUME 消費

    /// <summary>
    /// 收到:MEILI_ADD_RESPONSE
    /// </summary>
    void Protocol_CONSUME_1()
    {
        // Result and Meili are both read before the switch, so the Meili field is consumed even on
        // failure; only SUCCESS applies it to the stage.
        ushort msgId = 111;
        byte rcvResult = PlayerPacket.DecodeUInt8();
        var rcvMeili = PlayerPacket.DecodeUInt32();
        switch (rcvResult)
        {
            case (byte)RETURN_RESULT.SUCCESS:
                PersonalStage.Instance.RefreshMeili(rcvMeili);
                break;

            // MONEY_ENOUGH shows dialog 111 with GoShop as its third argument; other codes do
            // nothing.
            case (byte)RETURN_RESULT.MONEY_ENOUGH:
                MessageDialog.Show(msgId, null, GoShop);
                break;
            default:
                break;
        }
    }

    void GoShop()
    {
        Debug.Log("去商城");
        // Opens the ticket shop UI.
        UIStation.Class<ShopTicketUI>().Show();
    }

    /// <summary>
    /// 收到:CONSUME_ROULETTE_FREE_RESPONSE
    /// </summary>
    void Protocol_CONSUME_2()
    {
        ushort msgId = 132;
        byte rcvResult = PlayerPacket.DecodeUInt8();

        // Any code other than SUCCESS shows dialog 132.
        switch (rcvResult)
        {
            case (byte)RETURN_RESULT.SUCCESS:
                ShopTicketManager.Instance.RcvTicket();
                break;
            default:
                MessageDialog.Show(msgId);
                break;
        }
    }

    /// <summary>
    /// 收到:CONSUME_SYNC_RESPONSE
    /// </summary>
    void Protocol_CONSUME_3()
    {
        byte rcvType = PlayerPacket.DecodeUInt8();

        // Type 1 carries today's free-spin reward index; type 2 carries the last free-spin time.
        // Other types read nothing more.
        switch (rcvType)
        {
            case 1:
                byte _rolledId = PlayerPacket.DecodeUInt8();
                ShopTicketManager.Instance.rewardIndex = _rolledId;  // 當日已免費獲得獎勵
                CommonObject<ClientListener>.Object.Send(ClientObserver.RouletteReward);
                break;

            case 2:
                DateTime time = new DateTime();
                ushort year = PlayerPacket.DecodeUInt16();    // 最後一次免費獲得獎勵時間
                byte month = PlayerPacket.DecodeUInt8();
                byte day = PlayerPacket.DecodeUInt8();
                byte hour = PlayerPacket.DecodeUInt8();
                byte min = PlayerPacket.DecodeUInt8();
                byte sec = PlayerPacket.DecodeUInt8();

                // Year 0 means no free spin recorded. The time is then set one day back, so at
                // 10:00 today it stores 10:00 yesterday. A non-zero but impossible date makes the
                // DateTime constructor throw.
                if (year != 0)
                {
                    time = new DateTime(year, month, day, hour, min, sec);
                    ShopTicketManager.Instance.SETRoulTime(time);
                }
                else
                {
                    time = DateTime.Now.AddDays(-1);
                    ShopTicketManager.Instance.SETRoulTime(time);
                }
                
                CommonObject<ClientListener>.Object.Send(ClientObserver.Roulette);
                break;
        }
    }

    /// <summary>
    /// 收到:TV_GIFT_RESPONSE
    /// </summary>
    void Protocol_CONSUME_4()
    {
        byte ack = PlayerPacket.DecodeUInt8();
        var meili = PlayerPacket.DecodeUInt32();
        // Only ack 0 applies the Meili value; other codes are read and ignored.
        switch (ack)
        {
            case 0:
                PersonalStage.Instance.RefreshMeili(meili);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 收到:TV_GIFT_TICKET
    /// </summary>
    void Protocol_CONSUME_5()
    {
        // The count is read, but listeners get only the GiftTicket notification.
        byte count = PlayerPacket.DecodeUInt8();
        CommonObject<ClientListener>.Object.Send(ClientObserver.GiftTicket);
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:3 玩家資料

    /// <summary>
    /// 收到:PLAYER_DATA1
    /// </summary>
    void Protocol_Player_Data_1()
    {
        // The target byte selects which player field follows. Each case reads only its own
        // payload, and a target that reaches default is logged without reading anything more.
        byte target = PlayerPacket.DecodeUInt8();
        switch (target)
        {
            case 1:
                _controlData.Diamond = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerDiamond);
                break;

            case 2:
                _controlData.Gold = PlayerPacket.DecodeUInt64();
                CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerGold);
                break;

            case 3:
                _controlData.Meili = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.MeiliUpdate);
                break;

            // Target 4 carries no payload here.
            case 4:
                break;

            // Level and experience arrive together and are stored without a notification.
            case 5:
                _controlData.Lv = PlayerPacket.DecodeUInt16();
                _controlData.Exp = PlayerPacket.DecodeUInt32();
                break;

            case 6:
                // Count signs use a 16-bit number and a 16-bit value. BarManager is told which
                // number changed so it can refresh its mark.
                UInt16 countSignNo = PlayerPacket.DecodeUInt16();
                UInt16 countSignValue = PlayerPacket.DecodeUInt16();
                _controlData.StaticSignCount.Update(countSignNo, countSignValue);
                CommonObject<ClientListener>.Object.Send(ClientObserver.UpdateCountSign);
                BarManager.Instance.CheckReflashMark(countSignNo);
                break;

            case 7:
                _controlData.TitleID = PlayerPacket.DecodeUInt16();
                break;

            case 8:
                // Static signs use a 16-bit number and an 8-bit value, stored in StaticSign rather
                // than StaticSignCount.
                UInt16 signNo = PlayerPacket.DecodeUInt16();
                Byte signValue = PlayerPacket.DecodeUInt8();
                _controlData.StaticSign.Update(signNo, signValue);
                CommonObject<ClientListener>.Object.Send(ClientObserver.ServerSignUpdateEvent);
                CommonObject<CharacterDoll>.Object.Response_UpdateDollNew();

                BarManager.Instance.CheckResetMark();                
                break;

            case 9:
                _controlData.Fans = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.FansNumUpdate);
                break;

            case 10:
                _controlData.Tracks = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.TrackNumUpdate);
                break;

            case 11:
                _controlData.Gifts = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.GiftNumUpdate);
                break;

            case 12:
                _controlData.CardGamePassword = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.GiftNumUpdate);
                break;

            case 15://目前配戴娃娃
                // The equipped doll id is stored before the two panels refresh from it.
                _controlData.DollID = PlayerPacket.DecodeUInt16();
                CommonObject<Character>.Object.Response_UpdateDoll();             //當前玩家角色面板
                CommonObject<CharacterDoll>.Object.Response_UpdateDoll();         //娃娃通用介面
                break;

            case 16://人偶強化數值
                // The state byte is cast to DollState and back to byte for storage.
                UInt16 DollStrengthenNo = PlayerPacket.DecodeUInt16();
                DollState DollStrengthenValue = (DollState)PlayerPacket.DecodeUInt8();
                _controlData.DollSign.Update(DollStrengthenNo, (byte)DollStrengthenValue);
                CommonObject<CharacterDoll>.Object.Response_UpdateDolls();                 //娃娃介面
                break;

            case 17://物品欄
                // One item-bag slot: position, item id and unlock flag, the layout that
                // Protocol_Player_Data_2 repeats for each slot.
                UInt16 ItemPos = PlayerPacket.DecodeUInt16();
                UInt16 ItemID = PlayerPacket.DecodeUInt16();
                Byte UnlockFlag = PlayerPacket.DecodeUInt8();
                _control.PlayerData.ItemBag.Set(ItemPos, ItemID, UnlockFlag);
                CommonObject<ItemControl>.Object.Response_UpdateItems();
                break;

            case 18: //玩家獲得歌手之星 更新
                _controlData.StarPoint = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerPoint);
                break;

            case 19: //玩家歌手之星銀行獎勵 更新
                // Stored without a notification.
                _controlData.StarBankNote = PlayerPacket.DecodeUInt64();
                break;


            default:
                CommonFunction.DebugError(string.Format("接收到玩家資料 S:3-1-{0}", target));
                break;
        }
    }

    /// <summary>
    /// 收到:PLAYER_DATA2
    /// </summary>
    void Protocol_Player_Data_2()
    {
        // Bulk item-bag load with a 16-bit slot count. Unlike target 17 of Protocol_Player_Data_1,
        // no UI refresh follows.
        UInt16 ItemCount = PlayerPacket.DecodeUInt16();
        ItemBag bag = _control.PlayerData.ItemBag;
        for (int i = 0; i < ItemCount; ++i)
        {
            UInt16 ItemPos = PlayerPacket.DecodeUInt16();
            UInt16 ItemID = PlayerPacket.DecodeUInt16();
            Byte UnlockFlag = PlayerPacket.DecodeUInt8();
            bag.Set(ItemPos, ItemID, UnlockFlag);
        }
    }

    /// <summary>
    /// 收到:PLAYER_DATA3
    /// </summary>
    void Protocol_Player_Data_3()
    {
        // Bulk sign loads with widths that differ by case. Case 1: 16-bit number, byte value into
        // StaticSign. Case 2: 16-bit number, 16-bit value into StaticSignCount. Case 4: byte count
        // and byte numbers into DollSign. Case 3 reads nothing.
        switch (PlayerPacket.DecodeUInt8())
        {
            case 1:
                {
                    int num = PlayerPacket.DecodeUInt16();
                    for (int i = 0; i < num; ++i)
                    {
                        UInt16 countSignNo = PlayerPacket.DecodeUInt16();
                        Byte countSignValue = PlayerPacket.DecodeUInt8();
                        _controlData.StaticSign.Update(countSignNo, countSignValue);
                    }
                }
                break;

            case 2:
                {
                    int num = PlayerPacket.DecodeUInt16();
                    for (int i = 0; i < num; ++i)
                    {
                        UInt16 signNo = PlayerPacket.DecodeUInt16();
                        UInt16 signCnt = PlayerPacket.DecodeUInt16();
                        _controlData.StaticSignCount.Update(signNo, signCnt);
                    }
                }
                break;

            case 3:
                break;

            case 4:
                {
                    int num = PlayerPacket.DecodeUInt8();
                    for (int i = 0; i < num; ++i)
                    {
                        // The sign number is sent as a byte here and widened to UInt16.
                        UInt16 signNo = PlayerPacket.DecodeUInt8();
                        Byte signValue = PlayerPacket.DecodeUInt8();
                        _controlData.DollSign.Update(signNo, signValue);
                    }
                }
                break;
        }
    }

    #endregion
    //---------------------------------------------------------------------
    #region S:8 郵件

    /// <summary>
    /// 收到:MAIL_LIST_RESPONSE
    /// </summary>
    void Protocol_Mail_1()
    {
        // Action 2 appends mail headers and action 3 appends mail bodies; other actions read
        // nothing more.
        byte action = PlayerPacket.DecodeUInt8();
        switch (action)
        {
            // 取信件id
            case 2:
                {
                    byte mail_num = PlayerPacket.DecodeUInt8();
                    for (int i = 0; i < mail_num; i++)
                    {
                        MailItem mail = new MailItem();
                        mail.ID = PlayerPacket.DecodeUInt32();
                        mail.DataID = PlayerPacket.DecodeUInt16();
                        // C# evaluates constructor arguments left to right, so the inline Decode
                        // calls read year, month, day, hour and minute in that order. Seconds are
                        // fixed at 0.
                        mail.Time = new DecimalTime(PlayerPacket.DecodeUInt16(),
                                                    PlayerPacket.DecodeUInt8(),
                                                    PlayerPacket.DecodeUInt8(),
                                                    PlayerPacket.DecodeUInt8(), PlayerPacket.DecodeUInt8(), 0);
                        // Entries are appended to MailList; this handler leaves earlier entries in
                        // place.
                        PlayerControl.CurrentControl.PlayerData.MailList.Add(mail);
                    }

                    CommonObject<ClientListener>.Object.Send(ClientObserver.Notice);
                }
                break;

            // 取信件資訊
            case 3:
                {
                    byte mail_num = PlayerPacket.DecodeUInt8();
                    for (int i = 0; i < mail_num; i++)
                    {
                        MailItem mail = new MailItem();
                        mail.Subject = PlayerPacket.DecodeString();
                        mail.Content = PlayerPacket.DecodeString();
                        mail.Time = new DecimalTime(PlayerPacket.DecodeUInt16(),
                                          PlayerPacket.DecodeUInt8(),
                                          PlayerPacket.DecodeUInt8(),
                                          PlayerPacket.DecodeUInt8(), PlayerPacket.DecodeUInt8(), 0);
                        PlayerControl.CurrentControl.PlayerData.MailList.Add(mail);
                    }
                    // The mailbox is saved only when at least one mail arrived, but Notice is sent
                    // either way.
                    if (mail_num > 0)
                    {
                        //MailBox
                        CommonObject<MailBox>.Object.SaveList();
                    }
                    CommonObject<ClientListener>.Object.Send(ClientObserver.Notice);
                }
                break;
        }
    }

    /// <summary>
    /// 收到:MAIL_BONUS_RESPONSE
    /// </summary>
    void Protocol_Mail_3()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        // Codes 0 to 8 map to MailBox.ResponseGetBonus with a text and a success flag that is true
        // only for 0. An unknown code skips MailBox, but Notice below is still sent.
        switch(rcvResult)
        {
            case 0:  //成功
                CommonObject<MailBox>.Object.ResponseGetBonus("領取成功", true);
                break;
            case 1:  //系統流水號錯誤
                CommonObject<MailBox>.Object.ResponseGetBonus("系統流水號錯誤", false);
                break;
            case 2:  //訊息已送出
                CommonObject<MailBox>.Object.ResponseGetBonus("訊息已送出", false);
                break;
            case 3:  //已達金幣上限
                CommonObject<MailBox>.Object.ResponseGetBonus("已達金幣上限", false);
                break;
            case 4:  //友情值已達上限
                CommonObject<MailBox>.Object.ResponseGetBonus("友情值已達上限", false);
                break;
            case 5:  //行動力值已達上限
                CommonObject<MailBox>.Object.ResponseGetBonus("行動力值已達上限", false);
                break;
            case 6:  //卡片資料有誤
                CommonObject<MailBox>.Object.ResponseGetBonus("卡片資料有誤", false);
                break;
            case 7:  //金流伺服器斷線中，稍後再試
                CommonObject<MailBox>.Object.ResponseGetBonus("金流伺服器斷線中，稍後再試", false);
                break;
            case 8:  //已達鑽石上限
                CommonObject<MailBox>.Object.ResponseGetBonus("鑽石已達上限", false);
                break;
        }
        CommonObject<ClientListener>.Object.Send(ClientObserver.Notice);
    }

    /// <summary>
    /// 收到:SYSTEM_MAIL_LIST
    /// </summary>
    void Protocol_Mail_4()
    {
        // Each notice carries a byte DataID, one 32-bit and three 64-bit parameters, sender data,
        // time and content, in that order.
        byte mail_num = PlayerPacket.DecodeUInt8();
        for (int i = 0; i < mail_num; ++i)
        {
            MailNoticeItem _item = new MailNoticeItem();
            _item.DataID = PlayerPacket.DecodeUInt8();
            _item.Param1 = PlayerPacket.DecodeUInt32();
            _item.Param2 = PlayerPacket.DecodeUInt64();
            _item.Param3 = PlayerPacket.DecodeUInt64();
            _item.Param4 = PlayerPacket.DecodeUInt64();
            _item.IsApplied = PlayerPacket.DecodeUInt8() == 1;
            _item.FacebookUserID = PlayerPacket.DecodeString();
            _item.AliasName = PlayerPacket.DecodeString();
            _item.Time = new DecimalTime(PlayerPacket.DecodeUInt16(),
                                            PlayerPacket.DecodeUInt8(),
                                            PlayerPacket.DecodeUInt8(),
                                            PlayerPacket.DecodeUInt8(),
                                            PlayerPacket.DecodeUInt8(), 0);
            _item.Content = PlayerPacket.DecodeString();

            string dateFormat = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}", _item.Time.Year, _item.Time.Month, _item.Time.Day, _item.Time.Hour, _item.Time.Minute);
            // Inserting at index 0 puts each new notice ahead of the older ones, so a batch A, B,
            // C ends up as C, B, A at the front of the list.
            PlayerControl.CurrentControl.PlayerData.MailNoticeList.Insert(0, _item);

            // 請將手機提供的禮物放到 Gift 禮物儲存區
            if (_item.DataID == 4)
            {
                // For DataID 4, Param2 is the gift id and Param3 is how many times it is queued:
                // Param2 7 with Param3 3 adds gift 7 three times. Param2 is cut to a byte and
                // Param3 to an int.
                for (int j = 0; j < (int)_item.Param3; ++j)
                {
                    GiftManager.Instance.SetGiftList((byte)_item.Param2);
                }
            }
        }
        // Saved only when the batch was not empty; both notifications go out regardless.
        if (mail_num > 0)
        {
            //MailNotice
            CommonObject<MailNotice>.Object.SaveList();
        }
        CommonObject<ClientListener>.Object.Send(ClientObserver.Notice);
        CommonObject<ClientListener>.Object.Send(ClientObserver.GetGiftLight);
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:9 個人舞台

    /// <summary>
    /// 收到:STG_USER_INFO_RESPONSE
    /// </summary>
    void Protocol_Stage_1()
    {
        // Type 1 is a full stage profile, 2 a view count and 3 a gift ranking; other values read
        // nothing more.
        byte rcvResult = PlayerPacket.DecodeUInt8();
        switch (rcvResult)
        {
            case 1:
                PersonalStageData data = new PersonalStageData();
                data.FBID = PlayerPacket.DecodeString();
                data.CardID = PlayerPacket.DecodeUInt32();
                data.Name = PlayerPacket.DecodeString();
                data.GenderID = PlayerPacket.DecodeUInt8();
                data.TitleID = PlayerPacket.DecodeUInt16();
                data.IsFollow = PlayerPacket.DecodeUInt8() == 1;
                data.Focus = PlayerPacket.DecodeUInt32();
                data.Introduce = PlayerPacket.DecodeString();

                // masterKey is the 1-based position of the primary video among those that follow.
                // It is compared with the loop position, not the video's Index field, so masterKey
                // 2 marks the second video and 0 marks none.
                byte masterKey = PlayerPacket.DecodeUInt8();
                byte videoCount = PlayerPacket.DecodeUInt8();
                VideoData videoData;
                List<VideoData> list = new List<VideoData>();
                for (int i = 0; i < videoCount; ++i)
                {
                    videoData = new VideoData();
                    videoData.Index = PlayerPacket.DecodeUInt8();
                    videoData.IsSubmit = PlayerPacket.DecodeUInt8();
                    videoData.URL = PlayerPacket.DecodeString();
                    videoData.Name = PlayerPacket.DecodeString();
                    videoData.Year = PlayerPacket.DecodeUInt16();
                    videoData.Month = PlayerPacket.DecodeUInt8();
                    videoData.Day = PlayerPacket.DecodeUInt8();
                    videoData.Hour = PlayerPacket.DecodeUInt8();
                    videoData.Min = PlayerPacket.DecodeUInt8();
                    videoData.IsMaster = (masterKey == i + 1);
                    list.Add(videoData);
                }
                data.Video = list;

                data.MessageCount = PlayerPacket.DecodeUInt32();
                data.GiftCount = PlayerPacket.DecodeUInt32();
                data.VoteCount = PlayerPacket.DecodeUInt32();

                // The stage opens as the player's own when its card id equals the local player's.
                bool mySelf = (data.CardID == PlayerControl.CurrentControl.PlayerData.CardID);
                PersonalStage.Instance.UpdateDataAndOpenUI(data, mySelf);
                break;

            case 2:
                uint count = PlayerPacket.DecodeUInt32();
                PersonalStage.Instance.SetViewCount(count);
                break;

            case 3:
                // 取禮物榜
                var giftCount = PlayerPacket.DecodeUInt8();
                DonationData donation;
                List<DonationData> donationDataList = new List<DonationData>();
                for (int i = 0; i < giftCount; ++i)
                {
                    donation = new DonationData();
                    donation.Rank = PlayerPacket.DecodeUInt8();
                    donation.IsApplied = PlayerPacket.DecodeUInt8() == 1;
                    donation.FBID = PlayerPacket.DecodeString();
                    donation.CardID = PlayerPacket.DecodeUInt32();
                    donation.NickName = PlayerPacket.DecodeString();
                    // Each donor lists gift kinds. CharmValue adds the table Charm of each gift
                    // times its amount, so a gift with Charm 5 sent 3 times adds 15.
                    byte donationKind = PlayerPacket.DecodeUInt8();
                    for (int j = 0; j < donationKind; ++j)
                    {
                        byte giftID = PlayerPacket.DecodeUInt8();
                        uint giftAmount = PlayerPacket.DecodeUInt32();
                        var giftData = new GiftData();
                        giftData.Gift = TableData.GetData<R_Gift>(giftID);
                        giftData.Count = giftAmount;

                        donation.CharmValue += giftData.Gift.Charm * giftData.Count;
                        donation.Gift.Add(giftData);
                    }
                    donationDataList.Add(donation);
                }
                CommonObject<Donation>.Object.UpdataDonation(donationDataList);
                break;
        }
    }

    /// <summary>
    /// 收到:STG_POST_RESPONSE
    /// </summary>
    void Protocol_Stage_2()
    {
        MessageData MessageData;
        // Page index and read number head the packet, followed by the posts and then one flat list
        // of replies.
        uint index = PlayerPacket.DecodeUInt32();
        ulong readno = PlayerPacket.DecodeUInt64();
        List<MessageBoardData> MessageBoardData = new List<MessageBoardData>();
        MessageBoardData _data;
        List<MessageData> _ReplyMessage = new List<MessageData>();

        uint number = PlayerPacket.DecodeUInt32();
        for (uint i = 0; i < number; ++i)
        {
            MessageData = new MessageData();
            _data = new MessageBoardData();
            _data.ReplyMessage = new List<MessageData>();
            // Posts carry a State byte and a MessageNo. Times have minute precision with seconds
            // set to 0.
            MessageData.State = PlayerPacket.DecodeUInt8();
            MessageData.MessageNo = PlayerPacket.DecodeUInt64();
            MessageData.IsApplied = PlayerPacket.DecodeUInt8() == 1;
            MessageData.FBID = PlayerPacket.DecodeString();
            MessageData.CardID = PlayerPacket.DecodeUInt32();
            MessageData.Name = PlayerPacket.DecodeString();
            MessageData.Message = PlayerPacket.DecodeString();
            ushort year = PlayerPacket.DecodeUInt16();
            byte month = PlayerPacket.DecodeUInt8();
            byte day = PlayerPacket.DecodeUInt8();
            byte hour = PlayerPacket.DecodeUInt8();
            byte min = PlayerPacket.DecodeUInt8();
            MessageData.Time = new DateTime(year, month, day, hour, min, 0);
            MessageData.ReplyEndNo = PlayerPacket.DecodeUInt64();
            _data.MainMessage = MessageData;
            MessageBoardData.Add(_data);
        }

        uint repnum = PlayerPacket.DecodeUInt32();
        for (uint i = 0; i < repnum; ++i)
        {
            MessageData = new MessageData();
            MessageData.State = PlayerPacket.DecodeUInt8();
            MessageData.ReplyNo = PlayerPacket.DecodeUInt64();
            MessageData.IsApplied = PlayerPacket.DecodeUInt8() == 1;
            MessageData.FBID = PlayerPacket.DecodeString();
            MessageData.CardID = PlayerPacket.DecodeUInt32();
            MessageData.Name = PlayerPacket.DecodeString();
            MessageData.Message = PlayerPacket.DecodeString();
            ushort year = PlayerPacket.DecodeUInt16();
            byte month = PlayerPacket.DecodeUInt8();
            byte day = PlayerPacket.DecodeUInt8();
            byte hour = PlayerPacket.DecodeUInt8();
            byte min = PlayerPacket.DecodeUInt8();
            MessageData.Time = new DateTime(year, month, day, hour, min, 0);
            // A reply belongs to the post whose MessageNo has the same quotient by 10000 as its
            // ReplyNo; 1230001 and 1230005 both give 123. A reply with no matching post is skipped
            // after its fields have been read.
            int ind = MessageBoardData.FindIndex(data => data.MainMessage.MessageNo / 10000 == MessageData.ReplyNo / 10000);
            if (ind < 0)
                continue;
            // The reply's MessageNo is set to its parent's, since the packet carries only ReplyNo.
            MessageData.MessageNo = MessageBoardData[ind].MainMessage.MessageNo;
            MessageBoardData[ind].ReplyMessage.Add(MessageData);
        }

        // Each post's replies are reversed, so their final order is the opposite of their order in
        // the packet.
        for (int i = 0; i < MessageBoardData.Count; ++i)
        {
            MessageBoardData[i].ReplyMessage.Reverse();
        }

        PersonalStage.Instance.SetMessageList(index, readno, MessageBoardData);
    }

    /// <summary>
    /// 收到:STG_NEW_POST
    /// </summary>
    void Protocol_Stage_3()
    {
        MessageBoardData Data = new MessageBoardData();
        Data.MainMessage = new MessageData();
        Data.ReplyMessage = new List<MessageData>();

        // A new post has no State byte, unlike the entries in Protocol_Stage_2. The leading id is
        // passed through to PersonalStage.
        uint id = PlayerPacket.DecodeUInt32();
        Data.MainMessage.MessageNo = PlayerPacket.DecodeUInt64();
        Data.MainMessage.IsApplied = PlayerPacket.DecodeUInt8() == 1;
        Data.MainMessage.FBID = PlayerPacket.DecodeString();
        Data.MainMessage.CardID = PlayerPacket.DecodeUInt32();
        Data.MainMessage.Name = PlayerPacket.DecodeString();
        Data.MainMessage.Message = PlayerPacket.DecodeString();
        ushort year = PlayerPacket.DecodeUInt16();
        byte month = PlayerPacket.DecodeUInt8();
        byte day = PlayerPacket.DecodeUInt8();
        byte hour = PlayerPacket.DecodeUInt8();
        byte min = PlayerPacket.DecodeUInt8();
        Data.MainMessage.Time = new DateTime(year, month, day, hour, min, 0);
        PersonalStage.Instance.AddMessage(id, Data);
    }

    /// <summary>
    /// 收到:STG_NEW_REPLY
    /// </summary>
    void Protocol_Stage_4()
    {
        uint id = PlayerPacket.DecodeUInt32();

        MessageData Data = new MessageData();
        // New replies carry both MessageNo and ReplyNo directly, so no matching by quotient is
        // needed.
        Data.MessageNo = PlayerPacket.DecodeUInt64();
        Data.ReplyNo = PlayerPacket.DecodeUInt64();
        Data.IsApplied = PlayerPacket.DecodeUInt8() == 1;
        Data.FBID = PlayerPacket.DecodeString();
        Data.CardID = PlayerPacket.DecodeUInt32();
        Data.Name = PlayerPacket.DecodeString();
        Data.Message = PlayerPacket.DecodeString();
        ushort year = PlayerPacket.DecodeUInt16();
        byte month = PlayerPacket.DecodeUInt8();
        byte day = PlayerPacket.DecodeUInt8();
        byte hour = PlayerPacket.DecodeUInt8();
        byte min = PlayerPacket.DecodeUInt8();
        Data.Time = new DateTime(year, month, day, hour, min, 0);
        PersonalStage.Instance.AddReplyMessage(id, Data);
    }

    /// <summary>
    /// 收到:STG_POST_REPLY_RESPONSE
    /// </summary>
    void Protocol_Stage_5()
    {
        uint id = PlayerPacket.DecodeUInt32();

        MessageData MessageData;
        List<MessageData> MessageDatalist = new List<MessageData>();

        // Every reply in this batch takes firstNo as its MessageNo, and firstNo is also passed to
        // AddMoreReply.
        ulong firstNo = PlayerPacket.DecodeUInt64();
        uint number = PlayerPacket.DecodeUInt32();
        for (uint i = 0; i < number; ++i)
        {
            MessageData = new MessageData();
            MessageData.State = PlayerPacket.DecodeUInt8();
            MessageData.ReplyNo = PlayerPacket.DecodeUInt64();
            MessageData.MessageNo = firstNo;
            MessageData.IsApplied = PlayerPacket.DecodeUInt8() == 1;
            MessageData.FBID = PlayerPacket.DecodeString();
            MessageData.CardID = PlayerPacket.DecodeUInt32();
            MessageData.Name = PlayerPacket.DecodeString();
            MessageData.Message = PlayerPacket.DecodeString();
            ushort year = PlayerPacket.DecodeUInt16();
            byte month = PlayerPacket.DecodeUInt8();
            byte day = PlayerPacket.DecodeUInt8();
            byte hour = PlayerPacket.DecodeUInt8();
            byte min = PlayerPacket.DecodeUInt8();
            MessageData.Time = new DateTime(year, month, day, hour, min, 0);
            MessageDatalist.Add(MessageData);
        }
        PersonalStage.Instance.AddMoreReply(id, MessageDatalist, firstNo);
    }

    /// <summary>
    /// 收到:STG_DELETE_POST_RESPONSE
    /// </summary>
    void Protocol_Stage_6()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        ulong no = PlayerPacket.DecodeUInt64();
        PersonalStage.Instance.Receive_DeleteMessage(rcvResult, no);
    }

    /// <summary>
    /// 收到:STG_VOTE_RESPONSE
    /// </summary>
    void Protocol_Stage_7()
    {
        uint therole = PlayerPacket.DecodeUInt32();
        byte ack = PlayerPacket.DecodeUInt8();
        uint votes = PlayerPacket.DecodeUInt32();
        // On ack 0 the new count goes to PersonalStage, and the vote success is reported to both
        // ChatRoom and Live. Other acks are read and ignored.
        if (ack == 0)
        {
            PersonalStage.Instance.Receive_VoteCount(therole, votes);
            ChatRoom.Instance.Receive_VoteSuccess();
            Live.Instance.Receive_VoteSuccess();
        }
    }

    /// <summary>
    /// 收到:STG_UPDATE_VOTE
    /// </summary>
    void Protocol_Stage_8()
    {
        // Each entry is an activity id, then a card id.
        byte count = PlayerPacket.DecodeUInt8();

        List<VoteInfo> list = new List<VoteInfo>();
        {
            VoteInfo info;
            for (int i = 0; i < count; ++i)
            {
                info = new VoteInfo();
                info.ActID = PlayerPacket.DecodeUInt8();
                info.CardID = PlayerPacket.DecodeUInt32();
                list.Add(info);
            }
        }
        PersonalStage.Instance.UpdateVoteInfo(list);
    }

    /// <summary>
    /// 收到:USER_VOTE_LOG_RESPONSE
    /// </summary>
    void Protocol_Stage_9()
    {
        // 取得目前的參照對象
        Packet_RecordVotings GetRecordVotings = CommonObject<Packet_Character>.Object.GetRecordVotings;

        // Frequent voters include a ticket count; the recent list after them does not. Both arrays
        // are written into the shared GetRecordVotings object before RecordVoting reads it.
        byte OftenNum = PlayerPacket.DecodeUInt8();
        VotingItem[] Often = new VotingItem[OftenNum];
        for (int i = 0; i < OftenNum; ++i)
        {
            Often[i] = new VotingItem();
            Often[i].FacebookUserID = PlayerPacket.DecodeString();
            Often[i].CardID = PlayerPacket.DecodeUInt32();
            Often[i].AliasName = PlayerPacket.DecodeString();
            Often[i].TicketNum = PlayerPacket.DecodeUInt32();
        }
        GetRecordVotings.OftenList = Often;

        byte Num = PlayerPacket.DecodeUInt8();
        VotingItem[] Recent = new VotingItem[Num];
        for (int i = 0; i < Num; ++i)
        {
            Recent[i] = new VotingItem();
            Recent[i].FacebookUserID = PlayerPacket.DecodeString();
            Recent[i].CardID = PlayerPacket.DecodeUInt32();
            Recent[i].AliasName = PlayerPacket.DecodeString();
        }
        GetRecordVotings.RecentList = Recent;

        RecordVoting Player = CommonObject<RecordVoting>.Object;
        Player.Response_GetVotingItems();
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:10 SignUp

    /// <summary>
    /// 收到:STG_NEW_SONG_RESPONSE
    /// </summary>
    void Protocol_SignUp_1()
    {
        // Only action 1 acts: it shows dialog 160, closes each open screen of the submission flow
        // that exists, and marks the player applied.
        byte action = PlayerPacket.DecodeUInt8();
        if (action == 1)  //OK，新增
        {
            MessageDialog.Show(160);

            if (UIStation.Exist<PersonalStageUI>())
            {
                PersonalStage.Instance.CloseUI();
            }
            if (UIStation.Exist<VideoPickUI>())
            {
                VideoPick.Instant.CloseUI();
            }
            if (UIStation.Exist<SignUpUI>())
            {
                UIStation.Class<SignUpUI>().Hide();
            }
            if (UIStation.Exist<RecordedVideoUI>())
            {
                RecordedVideo.Instant.CloseUI();
            }
            PlayerControl.CurrentControl.PlayerData.IsApplied = true;
            PlayerControl.CurrentControl.PlayerData.SignUpState = SIGNUP_FLAG.APPLY;
        }
    }

    /// <summary>
    /// 收到:STG_EDIT_SONG_RESPONSE
    /// </summary>
    void Protocol_SignUp_2()
    {
        byte action = PlayerPacket.DecodeUInt8();
        // On action 1, EditSongUI is notified and the stage is closed; the video pick, recorded
        // video and edit screens then close if present.
        if (action == 1)  //OK，更新
        {
            UIStation.Class<EditSongUI>().SubmitSuccess();

            PersonalStage.Instance.CloseUI();
            if (UIStation.Exist<VideoPickUI>())
            {
                VideoPick.Instant.CloseUI();
            }
            if (UIStation.Exist<RecordedVideoUI>())
            {
                RecordedVideo.Instant.CloseUI();
            }
            if (UIStation.Exist<EditSongUI>())
            {
                CommonObject<EditSong>.Object.Close();
            }
        }
    }

    /// <summary>
    /// 收到:SET_PRIMARY_SONG_RESPONSE
    /// </summary>
    void Protocol_SignUp_3()
    {
        var index = PlayerPacket.DecodeUInt8();

        CommonObject<EditSong>.Object.Receive_SetMaster(index);
    }

    /// <summary>
    /// 收到:STG_APPLY_UPDATE
    /// </summary>
    void Protocol_SignUp_4()
    {
        byte _state = PlayerPacket.DecodeUInt8();
        // IsApplied is false only for APPLY_STATE_UNAPPLIED, and the raw state is stored as well.
        PlayerControl.CurrentControl.PlayerData.IsApplied = (_state != SIGNUP_FLAG.APPLY_STATE_UNAPPLIED);
        PlayerControl.CurrentControl.PlayerData.SignUpState = _state;
    }

    #endregion
    //---------------------------------------------------------------------
    #region S:11 Board

    void Protocol_Board_1()
    {
        // A stamp and a byte count, then the entries. The last two UpdateBoardList arguments are
        // the board kind (1 here) and 0.
        uint stamp = PlayerPacket.DecodeUInt32();
        byte total = PlayerPacket.DecodeUInt8();
        LeaderData _data;
        List<LeaderData> _datalist = new List<LeaderData>();

        for (int i = 0; i < total; ++i)
        {
            _data = new LeaderData();
            _data.Rank = PlayerPacket.DecodeUInt8();
            _data.FBID = PlayerPacket.DecodeString();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.Name = PlayerPacket.DecodeString();
            _data.SongName = PlayerPacket.DecodeString();
            _data.TitleNo = PlayerPacket.DecodeUInt16();
            _data.Area = PlayerPacket.DecodeUInt8();
            _data.VoteCount = PlayerPacket.DecodeUInt32();
            _data.NewSong = PlayerPacket.DecodeUInt8() == 1;
            _datalist.Add(_data);
        }

        LeaderBoard.Instance.UpdateBoardList(stamp, _datalist, 1, 0);
    }

    void Protocol_Board_2()
    {
        uint stamp = PlayerPacket.DecodeUInt32();
        byte total = PlayerPacket.DecodeUInt8();
        LeaderData _data;
        List<LeaderData> _datalist = new List<LeaderData>();

        for (int i = 0; i < total; ++i)
        {
            _data = new LeaderData();
            _data.Rank = PlayerPacket.DecodeUInt8();
            _data.FBID = PlayerPacket.DecodeString();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.Name = PlayerPacket.DecodeString();
            _data.SongName = PlayerPacket.DecodeString();
            _data.TitleNo = PlayerPacket.DecodeUInt16();
            _data.Area = PlayerPacket.DecodeUInt8();
            _data.VoteCount = PlayerPacket.DecodeUInt32();
            _data.NewSong = PlayerPacket.DecodeUInt8() == 1;
            _datalist.Add(_data);
        }

        LeaderBoard.Instance.UpdateBoardList(stamp, _datalist, 2, 0);
    }

    void Protocol_Board_3()
    {
        uint stamp = PlayerPacket.DecodeUInt32();
        byte total = PlayerPacket.DecodeUInt8();
        LeaderData _data;
        List<LeaderData> _datalist = new List<LeaderData>();

        for (int i = 0; i < total; ++i)
        {
            _data = new LeaderData();
            _data.Rank = PlayerPacket.DecodeUInt8();
            _data.FBID = PlayerPacket.DecodeString();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.Name = PlayerPacket.DecodeString();
            _data.SongName = PlayerPacket.DecodeString();
            _data.TitleNo = PlayerPacket.DecodeUInt16();
            _data.Area = PlayerPacket.DecodeUInt8();
            // This board stores CharmCount where boards 1 and 2 store VoteCount.
            _data.CharmCount = PlayerPacket.DecodeUInt32();
            _data.NewSong = PlayerPacket.DecodeUInt8() == 1;
            _datalist.Add(_data);
        }

        LeaderBoard.Instance.UpdateBoardList(stamp, _datalist, 3, 0);
    }

    void Protocol_Board_4()
    {
        uint stamp = PlayerPacket.DecodeUInt32();
        byte total = PlayerPacket.DecodeUInt8();

        LeaderData _data;
        List<LeaderData> _datalist = new List<LeaderData>();

        for (int i = 0; i < total; ++i)
        {
            _data = new LeaderData();
            _data.Rank = PlayerPacket.DecodeUInt8();
            _data.FBID = PlayerPacket.DecodeString();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.Name = PlayerPacket.DecodeString();
            // Board 4 entries have no song name or new-song flag and carry DonateCount.
            _data.TitleNo = PlayerPacket.DecodeUInt16();
            _data.Area = PlayerPacket.DecodeUInt8();
            _data.DonateCount = PlayerPacket.DecodeUInt32();
            _datalist.Add(_data);
        }
        LeaderBoard.Instance.UpdateBoardList(stamp, _datalist, 4, 0);
    }

    void Protocol_Board_5()
    {
        byte _kind = PlayerPacket.DecodeUInt8();
        byte _num = PlayerPacket.DecodeUInt8();
        BoardVideoData _data;
        List<BoardVideoData> _list = new List<BoardVideoData>();
        for (int i = 0; i < _num; ++i)
        {
            _data = new BoardVideoData();
            // Ids are assigned from the position, starting at 1, and the kind byte from the header
            // is copied onto every entry.
            _data.Id = (byte)(i + 1);
            _data.kind = _kind;
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.YoutubeLink = PlayerPacket.DecodeString();
            _list.Add(_data);
        }
        MapManager.Instance.SetVideoData(_list);
    }

    void Protocol_Board_6()
    {
        byte _num = PlayerPacket.DecodeUInt8();
        RecommendData Data;
        LeaderData _data;
        List<RecommendData> _list = new List<RecommendData>();
        for (int i = 0; i < _num; ++i)
        {
            Data = new RecommendData();
            Data.Name = PlayerPacket.DecodeString();
            Data.PicID = PlayerPacket.DecodeUInt8();
            Data.Recommend = PlayerPacket.DecodeString();
            // Each recommendation carries exactly five entries with no count on the wire. They are
            // written into Data.LeaderData[0] to [4], so that array must have at least five slots.
            for (int j = 0; j < 5; ++j)
            {
                _data = new LeaderData();
                _data.FBID = PlayerPacket.DecodeString();
                _data.CardID = PlayerPacket.DecodeUInt32();
                _data.Name = PlayerPacket.DecodeString();
                _data.SongName = PlayerPacket.DecodeString();
                _data.Recommend = PlayerPacket.DecodeString();
                _data.TitleNo = PlayerPacket.DecodeUInt16();
                _data.Area = PlayerPacket.DecodeUInt8();
                _data.ViewCount = PlayerPacket.DecodeUInt32();
                Data.LeaderData[j] = _data;
            }
            _list.Add(Data);
        }
        Recommend.Instant.UpdateRecommendList(_list);
    }

    void Protocol_Board_7()
    {
        // Board 7 adds a 16-bit max before the stamp and reads Rank as 16-bit rather than a byte.
        // max is passed as the last UpdateBoardList argument.
        ushort max = PlayerPacket.DecodeUInt16();
        UInt32 stamp = PlayerPacket.DecodeUInt32();

        byte total = PlayerPacket.DecodeUInt8();
        LeaderData _data;
        List<LeaderData> _datalist = new List<LeaderData>();

        for (int i = 0; i < total; ++i)
        {
            _data = new LeaderData();
            _data.Rank = PlayerPacket.DecodeUInt16();
            _data.FBID = PlayerPacket.DecodeString();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.Name = PlayerPacket.DecodeString();
            _data.SongName = PlayerPacket.DecodeString();
            _data.TitleNo = PlayerPacket.DecodeUInt16();
            _data.Area = PlayerPacket.DecodeUInt8();
            _data.VoteCount = PlayerPacket.DecodeUInt32();
            _data.NewSong = PlayerPacket.DecodeUInt8() == 1;
            _datalist.Add(_data);
        }

        LeaderBoard.Instance.UpdateBoardList(stamp, _datalist, 7, max);
    }

    #endregion
    //---------------------------------------------------------------------
    #region S:12 ChatRoom

    void Protocol_ChatRoom_1()
    {
        byte num = PlayerPacket.DecodeUInt8();
        NewcbPartyData data;
        List<NewcbPartyData> list = new List<NewcbPartyData>();
        for (int i = 0; i < num; ++i)
        {
            data = new NewcbPartyData();
            data.SN = PlayerPacket.DecodeUInt8();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.FBID = PlayerPacket.DecodeString();
            data.Applied = PlayerPacket.DecodeUInt8();
            data.Title = PlayerPacket.DecodeString();
            data.NickName = PlayerPacket.DecodeString();
            data.Gender = PlayerPacket.DecodeUInt8();
            data.Age = PlayerPacket.DecodeUInt8();
            data.Count = PlayerPacket.DecodeUInt32();

            // Serial number 1 is the main room. It goes to SetMainChatRoom and is left out of the
            // party list.
            if (data.SN == 1)
            {
                ChatRoom.Instance.SetMainChatRoom(data);
                continue;
            }
            list.Add(data);
        }
        ChatRoom.Instance.SetNewcbPartyList(list);
    }

    void Protocol_ChatRoom_2()
    {
        byte index = PlayerPacket.DecodeUInt8();
        // 0 closes the sign-up UI using the returned FBID and serial; 1 to 5 show failure dialogs.
        switch (index)
        {
            case 0:
                string fbid = PlayerPacket.DecodeString();
                byte msn = PlayerPacket.DecodeUInt8();
                ChatRoom.Instance.CloseSignupChatRoomUI(fbid, msn);
                break;

            case 1:
                MessageDialog.Show(251);
                break;

            case 2:
                MessageDialog.Show(256);
                break;

            case 3:
                MessageDialog.Show(255);
                break;

            case 4:
                MessageDialog.Show("你沒報名過審");
                break;

            case 5:
                MessageDialog.Show("已經建立過");
                break;
        }
    }

    void Protocol_ChatRoom_3()
    {
        byte index = PlayerPacket.DecodeUInt8();
        switch (index)
        {
            case 0:
                ChatRoomData _data = new ChatRoomData();
                _data.SN = PlayerPacket.DecodeUInt8();
                _data.CardID = PlayerPacket.DecodeUInt32();
                _data.FBID = PlayerPacket.DecodeString();
                _data.NickName = PlayerPacket.DecodeString();
                _data.Title = PlayerPacket.DecodeString();
                _data.Count = PlayerPacket.DecodeUInt32();

                // Fan-icon entries are CardID and FBID.
                byte farnum = PlayerPacket.DecodeUInt8();
                FbIcon item;
                List<FbIcon> _fbicon = new List<FbIcon>();
                for (int i = 0; i < farnum; ++i)
                {
                    item = new FbIcon();
                    item.CardID = PlayerPacket.DecodeUInt32();
                    item.FBID = PlayerPacket.DecodeString();
                    _fbicon.Add(item);
                }

                byte fanarray = PlayerPacket.DecodeUInt8();
                TalkData _talk;
                List<TalkData> _talklist = new List<TalkData>();
                for (int j = 0; j < fanarray; ++j)
                {
                    _talk = new TalkData();
                    _talk.CardID = PlayerPacket.DecodeUInt32();
                    _talk.FBID = PlayerPacket.DecodeString();
                    _talk.Applied = PlayerPacket.DecodeUInt8();
                    _talk.NickName = PlayerPacket.DecodeString();
                    _talk.Msg = PlayerPacket.DecodeString();
                    _talk.EmojiNo = PlayerPacket.DecodeUInt16();
                    _talk.Singer_CardID = PlayerPacket.DecodeUInt32();
                    // The singer's FBID and nickname follow only when Singer_CardID is non-zero,
                    // so this read is conditional. Reading them every time would misalign every
                    // later talk entry.
                    if (_talk.Singer_CardID != 0)
                    {
                        _talk.Singer_FBID = PlayerPacket.DecodeString();
                        _talk.Singer_NickName = PlayerPacket.DecodeString();
                    }
                    _talklist.Add(_talk);
                }

                ChatRoom.Instance.SetChatRoomList(_data, _fbicon, _talklist);
                break;


            case 1:
                { MessageDialog.Show(254); }
                break;

            case 2:
                { MessageDialog.Show("聊天室已結束"); }
                break;
        }
    }

    void Protocol_ChatRoom_4()
    {
        // Replaces the room's people count.
        uint _num = PlayerPacket.DecodeUInt32();
        ChatRoom.Instance.SetChatRoomInFo_Count(_num);
    }

    void Protocol_ChatRoom_5()
    {
        // Doll entries here include the Applied byte after the nickname.
        byte riggDollNum = PlayerPacket.DecodeUInt8();
        ImageDollData fDollItem;
        List<ImageDollData> _list = new List<ImageDollData>();
        for (int i = 0; i < riggDollNum; ++i)
        {
            fDollItem = new ImageDollData();
            fDollItem.CardID = PlayerPacket.DecodeUInt32();
            fDollItem.No = PlayerPacket.DecodeUInt16();
            fDollItem.NickName = PlayerPacket.DecodeString();
            fDollItem.Applied = PlayerPacket.DecodeUInt8();
            _list.Add(fDollItem);
        }
        ChatRoom.Instance.SetImageDollItems(_list);
    }

    void Protocol_ChatRoom_6()
    {
        TalkData _talk = new TalkData();
        _talk.CardID = PlayerPacket.DecodeUInt32();
        _talk.FBID = PlayerPacket.DecodeString();
        _talk.Applied = PlayerPacket.DecodeUInt8();
        _talk.NickName = PlayerPacket.DecodeString();
        _talk.Msg = PlayerPacket.DecodeString();
        // Text messages set EmojiNo to 0; Protocol_ChatRoom_13 does the reverse with an empty
        // message.
        _talk.EmojiNo = 0;
        ChatRoom.Instance.AddOneTalk(_talk);
    }

    void Protocol_ChatRoom_7()
    {
        ShieldedData Shielded = new ShieldedData();
        Shielded.CardID = PlayerPacket.DecodeUInt32();
        Shielded.FBID = PlayerPacket.DecodeString();
        Shielded.Applied = PlayerPacket.DecodeUInt8();
        Shielded.NickName = PlayerPacket.DecodeString();
        Shielded.CityID = PlayerPacket.DecodeUInt8();
        Shielded.Age = PlayerPacket.DecodeUInt8();
        // IsOn comes from the packet here, whereas Protocol_ChatRoom_10 sets it to true for every
        // listed entry.
        Shielded.IsOn = PlayerPacket.DecodeUInt8() == 1;
        ChatRoom.Instance.SetAboutData(Shielded);
    }

    void Protocol_ChatRoom_8()
    {
    }

    void Protocol_ChatRoom_9()
    {
        byte index = PlayerPacket.DecodeUInt8();
        // Only result 0 carries a card id; the other codes show a dialog.
        switch (index)
        {
            case 0:  // 操作成功
                uint cardIdFK = PlayerPacket.DecodeUInt32();
                ChatRoom.Instance.SetShieldedLiastInfo(cardIdFK);
                break;

            case 1:  // 超過屏蔽數量上限
                MessageDialog.Show("已達屏蔽數量上限");
                break;

            case 2:  // 沒權限
                MessageDialog.Show("沒有權限");
                break;

            case 3:  // 操作失敗
                MessageDialog.Show("此人已經解除");
                break;

        }
    }

    void Protocol_ChatRoom_10()
    {
        byte _num = PlayerPacket.DecodeUInt8();
        ShieldedData _data;
        List<ShieldedData> Shielded = new List<ShieldedData>();
        for (int i = 0; i < _num; ++i)
        {
            _data = new ShieldedData();
            _data.CardID = PlayerPacket.DecodeUInt32();
            _data.FBID = PlayerPacket.DecodeString();
            _data.Applied = PlayerPacket.DecodeUInt8();
            _data.NickName = PlayerPacket.DecodeString();
            _data.CityID = PlayerPacket.DecodeUInt8();
            _data.Age = PlayerPacket.DecodeUInt8();
            _data.IsOn = true;
            Shielded.Add(_data);
        }
        ChatRoom.Instance.SetShieldedLiast(Shielded);
    }

    void Protocol_ChatRoom_11()
    {

        byte index = PlayerPacket.DecodeUInt8();  // 0 -> 一般人  1 -> MC
        // Dialog 264 appears only for index 1 when the local player is not the room's owner. Every
        // caller then leaves the room UI.
        if (index == 1 && ChatRoom.Instance._ChatRoomInfo.CardID != PlayerControl.CurrentControl.PlayerData.CardID)  //chatRoom已關閉
        {
            MessageDialog.Show(264);
        }
        ChatRoom.Instance.ExitChatRoomUI();
    }

    void Protocol_ChatRoom_12()
    {
        byte _num = PlayerPacket.DecodeUInt8();
        FbIcon farIcon;
        List<FbIcon> fbIcons = new List<FbIcon>();
        for (int i = 0; i < _num; ++i)
        {
            farIcon = new FbIcon();
            farIcon.CardID = PlayerPacket.DecodeUInt32();
            farIcon.FBID = PlayerPacket.DecodeString();
            fbIcons.Add(farIcon);
        }
        ChatRoom.Instance.SetChatRoomFbIcon(fbIcons);
    }

    void Protocol_ChatRoom_13()
    {
        TalkData _talk = new TalkData();
        _talk.CardID = PlayerPacket.DecodeUInt32();
        _talk.FBID = PlayerPacket.DecodeString();
        _talk.Applied = PlayerPacket.DecodeUInt8();
        _talk.NickName = PlayerPacket.DecodeString();
        _talk.Msg = string.Empty;
        _talk.EmojiNo = PlayerPacket.DecodeUInt16();
        ChatRoom.Instance.AddOneTalk(_talk);
    }

    /// <summary>
    /// 收到:CHATROOM_SEND_GIFT
    /// </summary>
    void Protocol_ChatRoom_14()
    {
        string nickName = PlayerPacket.DecodeString();
        byte giftID = PlayerPacket.DecodeUInt8();
        byte amount = PlayerPacket.DecodeUInt8();

        // Each gift is queued amount times. Unlike Protocol_Live_13, the sender's nickname is read
        // but not used to skip the player's own gifts.
        for (int i = 0; i < amount; ++i)
        {
            GiftManager.Instance.SetGiftList(giftID);
        }

        CommonObject<ClientListener>.Object.Send(ClientObserver.GetGiftLight);
    }

    void Protocol_ChatRoom_15()
    {
        MsgData message = new MsgData();
        message.SN = PlayerPacket.DecodeUInt8();
        message.CardID = PlayerPacket.DecodeUInt32();
        message.NickName = PlayerPacket.DecodeString();
        message.Title = PlayerPacket.DecodeString();
        // The message time is five seconds after local receipt, not a server value.
        message.Time = DateTime.Now.AddSeconds(5f);
        NewMessage.Instance.SetMsgDataList(message);
    }

    void Protocol_ChatRoom_16()
    {
        string txt = PlayerPacket.DecodeString();
        ChatRoom.Instance.SetQuestions(txt);
    }

    void Protocol_ChatRoom_17()
    {
        string txt = PlayerPacket.DecodeString();
        ChatRoom.Instance.SetAnswer(txt);
    }

    void Protocol_ChatRoom_18()
    {
        ChatRoom.Instance.Close_QA();
    }

    void Protocol_ChatRoom_19()
    {
        // The fan count is 16-bit here, so the list can exceed 255 entries.
        ushort num = PlayerPacket.DecodeUInt16();
        List<FbIcon> list = new List<FbIcon>();
        for (int i = 0; i < num; ++i)
        {
            FbIcon fans = new FbIcon();
            fans.CardID = PlayerPacket.DecodeUInt32();
            fans.FBID = PlayerPacket.DecodeString();
            list.Add(fans);
        }
        ChatRoom.Instance.SetMyFansList(list);
    }

    void Protocol_ChatRoom_20()
    {
        byte IsSend = PlayerPacket.DecodeUInt8();
        // Dialog 266 appears only when the send flag is 0.
        if (IsSend == 0)
        {
            MessageDialog.Show(266);
        }
    }

    void Protocol_ChatRoom_21()
    {
        // Field order differs from other talk packets: NickName comes before Applied, and the
        // singer fields are always present.
        TalkData _talk = new TalkData();
        _talk.CardID = PlayerPacket.DecodeUInt32();
        _talk.FBID = PlayerPacket.DecodeString();
        _talk.NickName = PlayerPacket.DecodeString();
        _talk.Applied = PlayerPacket.DecodeUInt8();
        _talk.Singer_CardID = PlayerPacket.DecodeUInt32();
        _talk.Singer_FBID = PlayerPacket.DecodeString();
        _talk.Singer_NickName = PlayerPacket.DecodeString();
        _talk.Msg = PlayerPacket.DecodeString();
        ChatRoom.Instance.AddOneTalk(_talk);
    }
    #endregion

    //---------------------------------------------------------------------
    #region S:13 Mission
    void Protocol_Mission_1()
    {
        // The download list is reset before the new ids are added, and listeners are notified
        // afterwards.
        QAManager.Instance.NewDownload();
        byte total = PlayerPacket.DecodeUInt8();
        for (int i = 0; i < total; ++i)
        {
            byte imm = PlayerPacket.DecodeUInt8();
            QAManager.Instance.SetDownload(imm);
        }
        CommonObject<ClientListener>.Object.Send(ClientObserver.DownloadList);
    }

    void Protocol_Mission_2()
    {
        byte _kind = PlayerPacket.DecodeUInt8();
        byte _progress = PlayerPacket.DecodeUInt8();
    }

    void Protocol_Mission_3()
    {
        byte _judge = PlayerPacket.DecodeUInt8();
        byte _kind = PlayerPacket.DecodeUInt8();
        // Kinds K11 and K111 return at once, skipping both the reward message and the
        // ProcessFinishData step below.
        if (_kind == (byte)QAManager.DloadKind.K11 || _kind == (byte)QAManager.DloadKind.K111)  //三星推薦或首次進入共用。
        { return; }
        // Judge 0 shows the reward and asks for the download mission list again. Any judge value
        // still reaches the finish-data check.
        if (_judge == 0)
        {
            QAManager.Instance.GetRewardMsg(_kind);
            PlayerControl.CurrentControl.Send_AskDownloadMission();
        }
        if (PlayerControl.CurrentControl.NeedProcessFinishData)
        {
            PlayerControl.CurrentControl.ProcessFinishData();
        }
    }

    void Protocol_Mission_4()
    {
        byte _judge = PlayerPacket.DecodeUInt8();
        byte _kind = PlayerPacket.DecodeUInt8();
        if (_judge == 0)
        {
            QAManager.Instance.GetRewardMsg(_kind);
            PlayerControl.CurrentControl.Send_AskDownloadMission();
        }
    }

    void Protocol_Mission_6()
    {
        // Stored on CardGameCanGetIn before its listeners are notified.
        byte _getIN = PlayerPacket.DecodeUInt8();
        CardGameCanGetIn.Instance.getIN = _getIN;
        CommonObject<ClientListener>.Object.Send(ClientObserver.CardGameCanGetIn);
    }

    void Protocol_Mission_7()
    {
        CalScore.Instance.serverBackResult = PlayerPacket.DecodeUInt8();
        // Total bingo and rank follow only when the result is 0. receiveServerRank is set after
        // the CardGameResult notification is sent.
        if (CalScore.Instance.serverBackResult == 0)
        {
            CalScore.Instance.serverBackTotalBingo = (int)PlayerPacket.DecodeUInt32();
            CalScore.Instance.serverBackRank = (int)PlayerPacket.DecodeUInt32();
        }
        CommonObject<ClientListener>.Object.Send(ClientObserver.CardGameResult);
        CalScore.Instance.receiveServerRank = true;
    }

    void Protocol_Mission_8()
    {
        int _stage = PlayerPacket.DecodeUInt8();
        // Stage numbers are 1-based: stage 3 uses index 2, and stage 0 gives -1 and fails the
        // check.
        int _stageIndex = _stage - 1;
        bool _validStage = IsValidIndex(UnitAllLeaderBoard.Instance.singleLeaderBoard, _stageIndex);
        // The slot is first reset to an empty board, then given the decoded board after all
        // entries are read.
        if (_validStage)
            UnitAllLeaderBoard.Instance.singleLeaderBoard[_stageIndex] = new UnitStageLeaderBoard();
        UnitStageLeaderBoard _myData = new UnitStageLeaderBoard();
        _myData.stage = _stage;
        _myData.myRank = (int)PlayerPacket.DecodeUInt32();
        _myData.length = PlayerPacket.DecodeUInt8();
        // length is a byte, so at most 255 entries. An out-of-range stage is still fully decoded
        // and the notification still goes out, but nothing is stored.
        for (int i = 0; i < _myData.length; i++)
        {
            _myData.Add(new CardLeaderBoard());
            _myData[i].CardID = PlayerPacket.DecodeUInt32();
            _myData[i].FBNo = PlayerPacket.DecodeString();
            _myData[i].NickName = PlayerPacket.DecodeString();
            _myData[i].HighestScore = PlayerPacket.DecodeUInt32();
        }
        if (_validStage)
            UnitAllLeaderBoard.Instance.singleLeaderBoard[_stageIndex] = _myData;
        CommonObject<ClientListener>.Object.Send(ClientObserver.CardGameLeaderBoard);
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:14 Live Phase-II

    /// <summary>
    /// 收到:LIVEROOM_LIST
    /// </summary>
    void Protocol_Live_1()
    {
        // Tracked rooms are added to both lists as the same objects, so the follow list is a
        // subset of the full list.
        ushort totalNum = PlayerPacket.DecodeUInt16();
        LiveListData _temp;
        List<LiveListData> _roomList = new List<LiveListData>();
        List<LiveListData> _followRoomList = new List<LiveListData>();
        for (int i = 0; i < totalNum; ++i)
        {
            _temp = new LiveListData();
            _temp.IsTrack = PlayerPacket.DecodeUInt8() == 1;
            _temp.CardID = PlayerPacket.DecodeUInt32();
            _temp.FBID = PlayerPacket.DecodeString();
            _temp.Applied = PlayerPacket.DecodeUInt8();
            _temp.Title = PlayerPacket.DecodeString();
            _temp.NickName = PlayerPacket.DecodeString();
            _temp.Age = PlayerPacket.DecodeUInt8();
            _temp.Gender = PlayerPacket.DecodeUInt8();
            _temp.People = PlayerPacket.DecodeUInt32();
            _temp.StartTime = PlayerPacket.DecodeUInt32();
            _roomList.Add(_temp);
            if (_temp.IsTrack)
            { _followRoomList.Add(_temp); }
        }
        Live.Instance.Receive_OpenLiveUI(_roomList, _followRoomList);
    }

    /// <summary>
    /// 收到:LIVE_FINISH
    /// </summary>
    void Protocol_Live_2()
    {
        byte kind = PlayerPacket.DecodeUInt8();
        Live.Instance.Receive_CreateLiveRoom(kind);
    }

    /// <summary>
    /// 收到:LIVE_URL
    /// </summary>
    void Protocol_Live_3()
    {
        byte kind = PlayerPacket.DecodeUInt8();
        string url = PlayerPacket.DecodeString();
        Live.Instance.Receive_SendLiveUrl(kind, url);
    }

    /// <summary>
    /// 收到:LIVEROOM_ENTER
    /// </summary>
    void Protocol_Live_4()
    {
        byte state = PlayerPacket.DecodeUInt8();
        // State is passed alongside the master data instead of being stored in it.
        LiveMasterData mData = new LiveMasterData();
        mData.CardID = PlayerPacket.DecodeUInt32();
        mData.UrlID = PlayerPacket.DecodeString();
        mData.People = PlayerPacket.DecodeUInt32();
        mData.IsTrack = PlayerPacket.DecodeUInt8() == 1;

        Live.Instance.Received_JoinLiveRoom(mData, state);
    }

    /// <summary>
    /// 收到:LIVEROOM_DOLLSELF
    /// </summary>
    void Protocol_Live_5()
    {
        // The room master's doll goes first in the rigged list, ahead of riggDollNum further
        // entries. The fan list follows with its own count.
        ImageDollData master = new ImageDollData();
        master.CardID = PlayerPacket.DecodeUInt32();
        master.No = PlayerPacket.DecodeUInt16();
        master.NickName = PlayerPacket.DecodeString();

        byte riggDollNum = PlayerPacket.DecodeUInt8();
        ImageDollData Doll;
        List<ImageDollData> rigg = new List<ImageDollData>();
        rigg.Add(master);
        for (int i = 0; i < riggDollNum; ++i)
        {
            Doll = new ImageDollData();
            Doll.CardID = PlayerPacket.DecodeUInt32();
            Doll.No = PlayerPacket.DecodeUInt16();
            Doll.NickName = PlayerPacket.DecodeString();
            rigg.Add(Doll);
        }

        byte fanDollNum = PlayerPacket.DecodeUInt8();
        List<ImageDollData> fanList = new List<ImageDollData>();
        for (int i = 0; i < fanDollNum; ++i)
        {
            Doll = new ImageDollData();
            Doll.CardID = PlayerPacket.DecodeUInt32();
            Doll.No = PlayerPacket.DecodeUInt16();
            Doll.NickName = PlayerPacket.DecodeString();
            fanList.Add(Doll);
        }
        Live.Instance.Receive_UpdateDoll(rigg, fanList);
    }

    /// <summary>
    /// 收到:MASTER_LEAVE
    /// </summary>
    void Protocol_Live_6()
    {
        uint masterCardID = PlayerPacket.DecodeUInt32();
    }

    /// <summary>
    /// 收到:LIVE_MESSAGE
    /// </summary>
    void Protocol_Live_7()
    {
        TalkData _talk = new TalkData();
        _talk.CardID = PlayerPacket.DecodeUInt32();
        _talk.FBID = PlayerPacket.DecodeString();
        _talk.Applied = PlayerPacket.DecodeUInt8();
        _talk.NickName = PlayerPacket.DecodeString();
        _talk.EmojiNo = 0;
        _talk.Msg = PlayerPacket.DecodeString();
        Live.Instance.Receive_AddMessage(_talk);
    }

    /// <summary>
    /// 收到:BLACKLIST_ENTRY_RESPONSE
    /// </summary>
    void Protocol_Live_8()
    {
        ShieldedData Shielded = new ShieldedData();
        Shielded.CardID = PlayerPacket.DecodeUInt32();
        Shielded.FBID = PlayerPacket.DecodeString();
        Shielded.Applied = PlayerPacket.DecodeUInt8();
        Shielded.NickName = PlayerPacket.DecodeString();
        Shielded.CityID = PlayerPacket.DecodeUInt8();
        Shielded.Age = PlayerPacket.DecodeUInt8();
        Shielded.IsOn = PlayerPacket.DecodeUInt8() == 1;
        Live.Instance.Receive_RequestDataFrame(Shielded);
    }

    /// <summary>
    /// 收到:LIVE_BLACKLIST_RESPONSE
    /// </summary>
    void Protocol_Live_9()
    {
        byte result = PlayerPacket.DecodeUInt8();
        uint cardId = PlayerPacket.DecodeUInt32();
        Live.Instance.Receive_ShieldOne(result, cardId);
    }

    /// <summary>
    /// 收到:LIVE_GET_BLACKLIST
    /// </summary>
    void Protocol_Live_10()
    {
        // Unlike Protocol_Live_8, these entries carry no IsOn byte.
        List<ShieldedData> list = new List<ShieldedData>();
        ShieldedData data;
        byte num = PlayerPacket.DecodeUInt8();
        for (int i = 0; i < num; ++i)
        {
            data = new ShieldedData();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.FBID = PlayerPacket.DecodeString();
            data.Applied = PlayerPacket.DecodeUInt8();
            data.NickName = PlayerPacket.DecodeString();
            data.CityID = PlayerPacket.DecodeUInt8();
            data.Age = PlayerPacket.DecodeUInt8();
            list.Add(data);
        }
        Live.Instance.Receive_OpenShieldList(list);
    }

    /// <summary>
    /// 收到:LIVEROOM_LEAVE
    /// </summary>
    void Protocol_Live_11()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        // Result 1 for a non-master shows dialog 410 and clears the room only when the dialog's
        // callback runs. Otherwise the room data is cleared and the live list reopened at once.
        if (rcvResult == 1 && !Live.Instance.IsMaster)
        {
            MessageDialog.Show(410, () =>
            {
                Live.Instance.ClearData();
                Live.Instance.Protocol_OpenLiveUI();
            });
        }
        else
        {
            Live.Instance.ClearData();
            Live.Instance.Protocol_OpenLiveUI();
        }
    }

    /// <summary>
    /// 收到:LIVE_EMOJI
    /// </summary>
    void Protocol_Live_12()
    {
        TalkData _talk = new TalkData();
        _talk.CardID = PlayerPacket.DecodeUInt32();
        _talk.FBID = PlayerPacket.DecodeString();
        _talk.Applied = PlayerPacket.DecodeUInt8();
        _talk.NickName = PlayerPacket.DecodeString();
        _talk.EmojiNo = PlayerPacket.DecodeUInt16();
        _talk.Msg = string.Empty;
        Live.Instance.Receive_AddMessage(_talk);
    }

    /// <summary>
    /// 收到:LIVE_SEND_GIFT
    /// </summary>
    void Protocol_Live_13()
    {
        string nickName = PlayerPacket.DecodeString();
        byte giftID = PlayerPacket.DecodeUInt8();
        byte amount = PlayerPacket.DecodeUInt8();

        // Gifts whose sender nickname equals the local PlayerData.Name are skipped before queuing.
        if (nickName == PlayerControl.CurrentControl.PlayerData.Name)
            return;

        for (int i = 0; i < amount; ++i)
        {
            GiftManager.Instance.SetGiftList(giftID);
        }
        CommonObject<ClientListener>.Object.Send(ClientObserver.GetGiftLight);
    }

    /// <summary>
    /// 收到:LIVE_REWARD
    /// </summary>
    void Protocol_Live_14()
    {
        byte num = PlayerPacket.DecodeUInt8();
        Live.Instance.Receive_Live_Reward(num);
    }

    /// <summary>
    /// 收到:LIVE_ROOM_STATE
    /// </summary>
    void Protocol_Live_15()
    {
        string roomID = PlayerPacket.DecodeString();
        Live.Instance.Receive_RefreshLiveID(roomID);
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:15 Item

    /// <summary>
    /// 收到:ITEM_DATA
    /// </summary>
    void Protocol_Item_1()
    {
        ItemParcelControl uiControl = CommonObject<ItemParcelControl>.Object;
        List<ItemParcelData> items = uiControl.Items;
        // One scratch object is reused for every row. Only its field values are copied into the
        // existing list entries, so the scratch object itself is never stored.
        ItemParcelData tempItem = new ItemParcelData();

        int Pos = 0;
        byte itemParcelRowNum = PlayerPacket.DecodeUInt8();
        for (int i = 0; i < itemParcelRowNum; ++i)
        {
            tempItem.Pos = PlayerPacket.DecodeUInt8();
            tempItem.ItemID = PlayerPacket.DecodeUInt16();
            tempItem.CardID = PlayerPacket.DecodeUInt32();
            tempItem.FacebookUserID = PlayerPacket.DecodeString();
            tempItem.IsApplied = PlayerPacket.DecodeUInt8() == 1;
            tempItem.AliasName = PlayerPacket.DecodeString();

            // Positions are 1-based: Pos 1 updates items[0]. Pos 0, or a position past the list,
            // is skipped after its fields are read.
            Pos = tempItem.Pos - 1;
            if (!IsValidIndex(items, Pos))
                continue;
            items[Pos].Pos = tempItem.Pos;
            items[Pos].ItemID = tempItem.ItemID;
            items[Pos].CardID = tempItem.CardID;
            items[Pos].FacebookUserID = tempItem.FacebookUserID;
            items[Pos].IsApplied = tempItem.IsApplied;
            items[Pos].AliasName = tempItem.AliasName;
        }

        uiControl.Response_UpdateItems();
        CommonObject<CharacterDoll>.Object.UpdateParcel();
    }

    /// <summary>
    /// 收到::ITEM_TRANSFER_RESPONSE
    /// </summary>
    void Protocol_Item_2()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        // Success and target-error end the send flow with a flag. NO_DELETE_PARCEL goes to
        // ItemControl and FUN_NO_OPEN shows dialog 283; other codes are ignored.
        switch (rcvResult)
        {
            case (byte)ItemReceiveResultType.SUCCESS:
                CommonObject<ItemSendControl>.Object.Response_Send(true);
                break;

            case (byte)ItemReceiveResultType.TARGET_ERROR:
                CommonObject<ItemSendControl>.Object.Response_Send(false);
                break;

            case (byte)ItemReceiveResultType.NO_DELETE_PARCEL:
                CommonObject<ItemControl>.Object.Response_SellOrDelete();
                break;

            case (byte)ItemReceiveResultType.FUN_NO_OPEN:
                MessageDialog.Show(283);
                break;
        }

    }

    /// <summary>
    /// 收到:ITEM_RECEIVE_RESPONSE
    /// </summary>
    void Protocol_Item_3()
    {
        byte rcvResult = PlayerPacket.DecodeUInt8();
        ushort itemId = PlayerPacket.DecodeUInt16();

        // Both the parcel view and the doll panel refresh after an item is received.
        CommonObject<ItemParcelControl>.Object.Response_GetItem(rcvResult, itemId);
        CommonObject<CharacterDoll>.Object.UpdateParcel();
    }
    #endregion
    //---------------------------------------------------------------------
    #region S:16  Gacha
    /// <summary>
    /// 收到:GACHA_INIT
    /// </summary>
    void Protocol_Gacha_1()
    {
        // Each machine entry has its number and remaining amount, then its own item list. The
        // items are read even when the machine number is not in GachaList.
        byte total = PlayerPacket.DecodeUInt8();
        UInt16 tempNo = 0;
        UInt16 tempR = 0;
        Byte itemTotal = 0;
        UInt16 tempItemNo = 0;
        UInt16 tempI = 0;
        for (int i = 0; i < total; ++i)
        // 扭蛋數量 (扭蛋編號、剩餘數量、項目家目)
        {
            tempNo = PlayerPacket.DecodeUInt16();
            tempR = PlayerPacket.DecodeUInt16();
            int index = GachaManager.Instance.GachaList.FindIndex(it => it.No == tempNo);
            if (index >= 0)
            {
                GachaManager.Instance.GachaList[index].Amount = tempR;
            }
            itemTotal = PlayerPacket.DecodeUInt8();
            // 項目數量 (項目編號、剩餘數量)
            for (int j = 0; j < itemTotal; ++j)
            {
                tempItemNo = PlayerPacket.DecodeUInt16();
                tempI = PlayerPacket.DecodeUInt16();
                // ItemList is indexed by item number minus one, so item 1 is ItemList[0]; numbers
                // outside the list are skipped.
                if (IsValidIndex(GachaManager.Instance.ItemList, tempItemNo - 1))
                {
                    GachaManager.Instance.ItemList[tempItemNo - 1].TotalNumber = tempI;
                }
            }
        }

        // The displayed machine becomes the first one with stock, or index 0 when none has any.
        GachaManager.Instance.index = 0;
        // 選出第一個 Amount 大於 0 的當預設顯示
        for (int i = 0; i < GachaManager.Instance.GachaList.Count; i++)
        {
            if (GachaManager.Instance.GachaList[i].Amount > 0)
            {
                GachaManager.Instance.index = i;
                break;
            }
        }

        GachaManager.Instance.SetData();
    }

    /// <summary>
    /// 收到:GACHA_UPDATE
    /// </summary>
    void Protocol_Gacha_2()
    {
        UInt16 tempNo = PlayerPacket.DecodeUInt16();
        UInt16 tempR = PlayerPacket.DecodeUInt16();
        Byte tempI = PlayerPacket.DecodeUInt8();
        UInt16 tempRidx = 0;
        UInt16 tempIidx = 0;

        int index = GachaManager.Instance.GachaList.FindIndex(it => it.No == tempNo);

        if (index >= 0)
        {
            GachaManager.Instance.GachaList[index].Amount = tempR;
        }

        for (int i = 0; i < tempI; ++i)
        {
            tempRidx = PlayerPacket.DecodeUInt16();
            tempIidx = PlayerPacket.DecodeUInt16();

            // Each item update goes both to R_List, found by No, and to ItemList, found by
            // position.
            int rIndex = GachaManager.Instance.R_List.FindIndex(it => it.No == tempRidx);
            if (rIndex >= 0)
            {
                GachaManager.Instance.R_List[rIndex].TotalNumber = tempIidx;
            }

            if (IsValidIndex(GachaManager.Instance.ItemList, tempRidx - 1))
            {
                GachaManager.Instance.ItemList[tempRidx - 1].TotalNumber = tempIidx;
            }

        }

        // SetData runs only when the update is for the machine currently displayed.
        if (GachaManager.Instance.GachaList[GachaManager.Instance.index].No == tempNo)  // 如果是顯示中的扭蛋才會刷新
            GachaManager.Instance.SetData();

    }

    /// <summary>
    /// 收到:GACHA_END
    /// </summary>
    void Protocol_Gacha_3()
    {
        UInt16 gachaNo = PlayerPacket.DecodeUInt16();
        byte itemCount = PlayerPacket.DecodeUInt8();
        // Results are kept in an array of 11. Extra content numbers are still read but dropped,
        // and the count is clamped: 13 received gives 11 passed on.
        UInt16[] gachaContentNo = new UInt16[11];
        for (int i = 0; i < itemCount; ++i)
        {
            UInt16 contentNo = PlayerPacket.DecodeUInt16();
            if (i < gachaContentNo.Length)
            {
                gachaContentNo[i] = contentNo;
            }
        }

        GachaManager.Instance.SetGetItem((byte)Math.Min(itemCount, gachaContentNo.Length), gachaContentNo);
    }

    /// <summary>
    /// 收到:GACHA_LIMIT
    /// </summary>
    void Protocol_Gacha_4()
    {
        byte type = PlayerPacket.DecodeUInt8();

        // Each limit code maps to a fixed message; unknown codes show nothing.
        switch (type)
        {
            case (byte)GachaLimitedResultType.NONE_AMOUNT:
                MessageDialog.Show("已無剩餘扭蛋");
                break;

            case (byte)GachaLimitedResultType.TYPE_NONE:
                MessageDialog.Show("無此扭蛋機");
                break;

            case (byte)GachaLimitedResultType.NO_GOLD:
                MessageDialog.Show("金幣不足");
                break;

            case (byte)GachaLimitedResultType.NO_DIAMOND:
                MessageDialog.Show("鑽石不足");
                break;

            case (byte)GachaLimitedResultType.NO_POINT:
                MessageDialog.Show("點數不足");
                break;

            case (byte)GachaLimitedResultType.NO_PARCEL:
                MessageDialog.Show("物品欄位已無足夠空間");
                break;

        }
    }

    /// <summary>
    /// 收到:GACHA_SEND
    /// </summary>
    void Protocol_Gacha_5()
    {
        UInt16 gachaNo = PlayerPacket.DecodeUInt16();
        byte count = PlayerPacket.DecodeUInt8();
        UInt16 idx = 0;
        UInt16 num = 0;

        // Same dual update of R_List and ItemList as Protocol_Gacha_2, without a machine amount or
        // a UI refresh.
        for (int i = 0; i < count; ++i)
        {
            idx = PlayerPacket.DecodeUInt16();
            num = PlayerPacket.DecodeUInt16();
            int rIndex = GachaManager.Instance.R_List.FindIndex(it => it.No == idx);
            if (rIndex >= 0)
            {
                GachaManager.Instance.R_List[rIndex].TotalNumber = num;
            }

            if (IsValidIndex(GachaManager.Instance.ItemList, idx - 1))
            {
                GachaManager.Instance.ItemList[idx - 1].TotalNumber = num;
            }
        }
    }

    #endregion

    //---------------------------------------------------------------------
    #region S:17  Bar
    /// <summary>
    /// 收到:BAR_COMPLETE
    /// </summary>
    void PROTOCOL_BAR_1()
    {
        // Exactly five bytes are read and zeros are dropped, so [3, 0, 5, 0, 1] becomes [3, 5, 1]
        // and the original positions are lost.
        List<byte> temp = new List<byte>();
        for (int i = 0; i < 5; ++i)
        {
            byte isComplete = PlayerPacket.DecodeUInt8();
            if (isComplete != 0)
                temp.Add(isComplete);
        }

        BarManager.Instance.SetDailyMission(temp);
    }

    /// <summary>
    /// 收到:BAR_MSG
    /// </summary>
    void PROTOCOL_BAR_2()
    {
        byte sn = PlayerPacket.DecodeUInt8();

        // Shows the bar message with the given serial.
        BarManager.Instance.ShowMsg(sn);
    }

    /// <summary>
    /// 收到:COUNTDOWN_TIME_RESPONSE
    /// </summary>
    void PROTOCOL_BAR_3()
    {
        DateTime time = new DateTime();
        ushort year = PlayerPacket.DecodeUInt16();
        byte month = PlayerPacket.DecodeUInt8();
        byte day = PlayerPacket.DecodeUInt8();
        byte hour = PlayerPacket.DecodeUInt8();
        byte min = PlayerPacket.DecodeUInt8();
        byte sec = PlayerPacket.DecodeUInt8();

        // Year 0 means no time set and gives one day before now, the same convention as
        // Protocol_CONSUME_3 type 2.
        if (year != 0)
        {
            time = new DateTime(year, month, day, hour, min, sec);
        }
        else
        { time = DateTime.Now.AddDays(-1); }

        MapManager.Instance.SetADtime(time);
    }
    #endregion
}
