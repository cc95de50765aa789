using UnityEngine;
using System;

#region 同城聊天
/// <summary>
/// 同城 開團/男女生團
/// </summary>
public class NewcbPartyData
{
    // 註:與chatroom(男女生團)不同用字 [count:剩餘團內席次]
    public byte SN;            // 序號[由0起算]
    public UInt32 CardID;      // 卡號
    public string FBID;        // FBID (Unity Key, 限20字)
    public string Title;       // 標題
    public string NickName;    // 暱稱
    public byte Gender;        // 性別 [0:男, 1:女]
    public byte Age;           // 分齡 [0:18+, 1:30+, 2:40+, 3:50+]
    public UInt32 Count;       // 剩餘 團內席次
    /// <summary>
    /// Only values 0 to 4 are defined; 4 means the player is already in the party.
    /// </summary>
    public byte Applied;       // 申請狀態 [0:無, 1:申請中, 2:特權限定申請, 3:已在有效申請中, 4:已接受(已在該團內)]

    /// <summary>
    /// Any Gender value other than 0 or 1 makes both IsBoy and IsGirl false.
    /// </summary>
    public bool IsBoy { get { return 0 == this.Gender; } }
    public bool IsGirl { get { return 1 == this.Gender; } }
}

/// <summary>
/// 同城 聊天室
/// </summary>
public class ChatRoomData
{    // 註:與party(同城開團)不同用字 [Count:目前團內人數]
    public byte SN;            // 序號[由0起算]
    public UInt32 CardID;      // 卡號
    public string FBID;        // FBID (Unity Key, 限20字)
    public string Title;       // 標題
    /// <summary>
    /// Current member count, unlike the seats left in NewcbPartyData.
    /// </summary>
    public UInt32 Count;       // 目前 團內人數
    public string NickName;    // 團長暱稱
}

/// <summary>
/// 同城 對話
/// </summary>
public class TalkData
{
    //主回應人
    public UInt32 CardID;      // 卡號
    public string FBID;        // FBID (Unity Key, 限20字)
    public string NickName;    // 暱稱
    public string Msg;         // 回應訊息
    //對話用
    public UInt16 EmojiNo;     // 表情 No (若無則為0)
    public byte Applied;       // 被加星注 [0:無, 1:有]
    //原回應人
    public UInt32 Singer_CardID;      // 卡號
    public string Singer_FBID;        // FBID
    public string Singer_NickName;    // 暱稱
}

/// <summary>
/// 同城 表情
/// </summary>
public class EmojiData
{
    public UInt32 CardID;      // 卡號
    public string FBID;        // FBID (Unity Key, 限20字)
    public string NickName;    // 暱稱
    public UInt16 No;          // 表情 No (若無則為0)
}

/// <summary>
/// 同城 FBIcon
/// </summary>
public class FbIcon
{
    public UInt32 CardID;             // 卡號
    public string FBID;		//FBID
}

/// <summary>
/// 同城 娃娃
/// </summary>
public class ImageDollData
{
    public UInt32 CardID;      // 卡號
    public UInt16 No;          // 表情 No (若無則為0)
    public string NickName;    // 暱稱
    public byte Applied;       // 被加星注 [0:無, 1:有]
}
#endregion

#region 受護名單
/// <summary>
/// 受護名單
/// </summary>
public class ShieldedData
{
    /// <summary>
    /// One entry in the shielded players list.
    /// </summary>
    public UInt32 CardID;         	//卡號
    public string FBID;			//FBID (Unity Key, 限20字)
    public string NickName;    		//暱稱
    public byte CityID;         	// 縣市 ID
    public byte Age;            	//歲數
    public bool IsOn;     //是否在線上
    public byte Applied;         //被配置?
}
#endregion
