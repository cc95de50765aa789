/*
 * Shared enums and one plain struct used across the client. They cover observer message IDs,
 * connection state, dialog kinds and results, menu and category codes, install states and loading
 * flags. Several enums set explicit numbers, and ranges are meant to line up. GameObserver uses
 * 0–4 and names 5 as CLIENT_INIT_OBSERVER_ID, the same value ClientObserver starts from with
 * INIT_ID. Since most values are implicit, inserting a member in the middle of an enum shifts
 * every later value.
 */
using System;
using System.Collections;
using UnityEngine;

internal enum ADStep
{
    Ask,
    End
}

public enum APP_BUILD
{
    APP_DEVELOP = 0,    //開發版
    APP_RELEASE = 1     //正式版
    
}


/// <summary>
/// ASS載入格式. 非壓縮/自訂塊壓縮/整塊壓縮(可大幅降低assetbundle大小，但會拖慢載入速度)
/// </summary>
public enum AssetBundleFormat
{        
    Uncompressed,
    ChunkBasedCompression,
    Compression    
}
public enum BackGroundType
{
    Default,
    Chamber,
    SelectStage,
    /// <summary>
    /// Fight is given 2, the same value SelectStage receives implicitly, so the two names hold
    /// equal values.
    /// </summary>
    Fight = 2
}
public enum BarDailyKind : byte
{
    /// <summary>
    /// This enum is byte-backed and starts at 1, so Shop is 2 and Gashapon is 3; 0 has no name.
    /// </summary>
    LeaderBoard = 1, Shop, Gashapon
}
public enum BarMissionKind : byte
{
    Daily = 1, Achieve
}
public enum CharacterSearchType
{
    AliasName, ID, SongName
}
public enum ClientObserver
{
    /// <summary>
    /// Values count up from 5: PlayerTeamLv is 6, PlayerDiamond is 10, and ServerSignUpdateEvent
    /// ends at 34.
    /// </summary>
    INIT_ID = 5,
    PlayerTeamLv,
    PlayerExp,
    PlayerStamina,
    PlayerEnergy,
    PlayerDiamond,
    PlayerGold,
    PlayerPoint,
    UpdateCountSign,
    Roulette,
    RouletteReward,
    MeiliUpdate,
    FansNumUpdate,
    TrackNumUpdate,
    GiftNumUpdate,
    GSTimeUpdate,
    Notice,
    GetGiftLight,
    DownloadList,
    GiftTicket,
    BuyGiftResult,
    BarMission,
    BarReflash,
    BuildFriend,
    FinalMovie,
    FinalBanner,
    CardGameCanGetIn,
    CardGameResult,
    CardGameLeaderBoard,
    ServerSignUpdateEvent,
}


public enum ClientState : int
{
    ConnectNone = 1,
    Connecting = 2,
    Entered = 3
}
public enum ContactTargets
{
    需要幫忙, 廠商合作
}
/// <summary>
/// The constructor copies each argument into its field as given, with no range checks on month, day
/// or time fields.
/// </summary>
public struct DecimalTime
{
    public UInt16 Year;
    public byte Month;
    public byte Day;
    public byte Hour;
    public byte Minute;
    public byte Second;

    public DecimalTime(UInt16 year, byte month, byte day, byte hour, byte minute, byte second)
    {
        Year = year;
        Month = month;
        Day = day;
        Hour = hour;
        Minute = minute;
        Second = second;
    }
}
public enum DecodeToByteResult
{
    Success = 0,
    Fail,
    Error
}
public enum DollActiveMode : byte
{
    Idle,
    Move,
    Shake,
    Jump
}
public enum FAQ_Categories
{
    /// <summary>
    /// The first group runs 1–6 and 最大值 is 20. The second group starts at 103 and counts up to 111
    /// for 消費相關.
    /// </summary>
    管理規章 = 1, 使用者合約, 隱私權, APP相關, 活動相關, 節目相關,
    最大值 = 20,
    驗證的隱私權 = 103, 會員權益, APP開發, 節目介紹, 交易安全, 購買須知, 防詐騙提醒, 取消交易規則, 消費相關
}
public enum FinalsFrame
{
    /// <summary>
    /// 獲得積分 is 2, and 押注開始 jumps to 4, so 3 has no name. The rest follow on from there to 廣告結束 at
    /// 9.
    /// </summary>
    等待 = 1, 獲得積分, 押注開始 = 4, 押注結果, 押注結束, 押注結算,
    廣告開始, 廣告結束
}
public enum GameObserver
{
    FPS_VALUE,
    FPS_LOW,
    FPS_LOW_TO_NORMAL,
    PlayerDiamond,
    PlayerGold, 
    CLIENT_INIT_OBSERVER_ID = 5
}
public enum GameStage
{
    Card, SpeedMonster, SpeedDoll
}
public enum GameState
{
    NoGame = 0, Ready, Playing, EndGame
}
public enum GiftLight : byte
{
    Null = 0, none, Tail1, Tail2, Sp1, Sp2, Sp3, Sp4, Sp5
}
public enum InstallStateType
{
    None,
    GetA_App_Android,
    GetB_App_Android,
    GetC_App_Android,
    /// <summary>
    /// The Android "Get" states are 1–3 and their "Once" forms are 11, 22 and 33; the iOS states
    /// below use 6–8 and 66, 77 and 88.
    /// </summary>
    OnceGetA_App_Android = 11,
    OnceGetB_App_Android = 22,
    OnceGetC_App_Android = 33,

    // IPHONE
    GetA_App_IOS = 6,
    GetB_App_IOS,
    GetC_App_IOS,
    OnceGetA_App_IOS = 66,
    OnceGetB_App_IOS = 77,
    OnceGetC_App_IOS = 88
}

public interface IBackGroundListener
{
    void PicID();
}


/// <summary>
/// Coroutine Base
/// </summary>
public interface ICoroutineBase : IEnumerator
{
    bool IsDone { get; }
}
public enum LOGIN_WAY
{
    NORMAL, RECONNECT
}
/// <summary>
/// Because this is a Flags enum, ReadData | Connect combines to 3.
/// </summary>
[Flags]
public enum LoadingKind
{
    None = 0,
    ReadData = 1,
    Connect = 2    
}
public enum LoadingStage
{
    APP, DATA
}

public enum MailKind : byte
{
    NoReward,
    Coin,
    Gold,
    Item,
    Supply
}

public enum MailNoticeID : byte
{
    留言 = 1, 回覆, 追蹤, 送禮, 投票, 影片
}
/// <summary>
/// 飄浮字的模式
/// </summary>
public enum MessageDialogKind
{
    None = 0,    
    OneButton = 1,
    TwoButton = 2,
    FloatText = 3,
    /// <summary>
    /// Warning and 重新連線 both hold 6, so they are the same value under two names.
    /// </summary>
    Warning = 6,//重新連線
    重新連線 = 6,
    Quit = 7
}


public enum MessageDialogResult
{
    Yes,
    No
}
