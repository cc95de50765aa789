/*
 * Model and controller for a profile card, either the player's own or another player's. OpenUI
 * takes a card number or a Facebook ID; for the player's own card it copies the fields from
 * PlayerData at once, and otherwise it shows the screen and asks the server for the data. Server
 * replies arrive through the Response methods, which read shared packet objects from
 * CommonObject<Packet_Character> and refresh CharacterUI only while the screen is open. Send
 * methods fill those same shared packets before asking PlayerControl to send them, and charm can
 * be stored per card in PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Collections;
public class Character
{
    private CharacterUI _UI;

    /// <summary> 玩家所操控的角色 </summary>
    public bool IsSelf;

    /// <summary> 角色是否編輯過 </summary>
    public bool IsEdited;

    /// <summary> 角色是否申請過 </summary>
    public bool IsApplied;

    /// <summary> 取得是否完成 </summary>
    public bool IsGetDone { get; private set; }


    /// <summary> FB ID </summary>
    public string FacebookUserID;

    /// <summary> 卡號ID </summary>
    public uint CardID;

    /// <summary> 顯示名稱 </summary>
    public string AliasName;

    /// <summary> 性別 </summary>
    public byte Gender;

    /// <summary> 生日 </summary>
    public R_Date Birth;

    /// <summary> 城市ID </summary>
    public byte CityID;

    /// <summary> 年齡 </summary>
    public byte Age;

    /// <summary> 星座ID </summary>
    public byte Star;

    /// <summary> 累積登入 </summary>
    public uint LoginNum;

    /// <summary> 魅力 </summary>
    public uint Meili;

    /// <summary> 粉絲數 </summary>
    public uint Fans;

    /// <summary> 追蹤數 </summary>
    public uint Tracks;

    /// <summary> 等級 </summary>
    public ushort Lv;

    /// <summary> 經驗 </summary>
    public uint Exp;

    /// <summary> 稱號ID </summary>
    public ushort TitleID;

    /// <summary> 禮物總數 </summary>
    public uint Gifts;

    /// <summary> 已追蹤 </summary>
    public bool IsTrack;

    /// <summary> 公仔ID </summary>
    public ushort DollID;

    #region UI的開關

    public void OpenUI()
    {
        // Reopens the card already held; nothing happens when CardID is 0, which CloseUI sets.
        if (CardID > 0)
            OpenUI(CardID);
    }

    public void OpenUI(uint cardID)
    {
        OpenUI(cardID, string.Empty);
    }

    public void OpenUI(string facebookUserID)
    {
        OpenUI(0, facebookUserID);
    }

    private void OpenUI(uint cardID, string facebookUserID)
    {
        CardID = cardID;
        FacebookUserID = facebookUserID;

        // Self is decided only by card number; for self the data is copied locally and marked
        // done, and otherwise IsGetDone stays false until Response_GetPersonalData runs.
        this.IsSelf = cardID == PlayerControl.CurrentControl.PlayerData.CardID;
        if (IsSelf)
        {
            LoadPlayerData();
            IsEdited = CheckIsEdited(IsSelf);
            IsGetDone = true;
        }
        else
        {
            IsEdited = false;
            IsGetDone = false;
        }

        // Fetches CharacterUI lazily; CloseUI clears this field, so the next open fetches it
        // again.
        if (!_UI)
        {
            _UI = UIStation.Class<CharacterUI>();
        }

        // The request is sent from the Show callback, after UpdateUI has drawn the screen with the
        // fields as they stand before any reply.
        _UI.Show(() =>
        {
            _UI.UpdateUI();
            if (!IsSelf)
            {
                // 向伺服器要求對方個人資料
                Send_GetPersonalData(cardID, facebookUserID);
            }
        });

        _UI.transform.SetAsLastSibling();
    }

    public void CloseUI()
    {
        if (_UI)
            _UI.Hide();
        _UI = null;
        // Zeroing CardID makes the parameterless OpenUI do nothing until a card is set again.
        CardID = 0;
    }

    #endregion

    /// <summary> 城市名稱 </summary>
    public string CityName { get { return CStr.CityName[CityID]; } }

    /// <summary> 星座名稱 </summary>
    public string StarName { get { return CStr.StarName[Star]; } }

    /// <summary> 升級所需經驗(戳資料庫來決定) </summary>
    public uint MaxExp { get { return R_Lv.GetExp(Lv); } }

    /// <summary> 稱號圖示名稱 </summary>
    public string TitleImage { get { return R_Title.GetImage(TitleID); } }

    /// <summary> 讀取玩家資料 </summary>
    private void LoadPlayerData()
    {
        PlayerData player = PlayerControl.CurrentControl.PlayerData;
        IsApplied = player.IsApplied;
        FacebookUserID = player.FacebookUserID;
        AliasName = player.AliasName;
        Gender = player.Gender;
        Birth = player.Birth;
        CityID = player.CityID;
        Age = player.Age;
        Star = player.Star;
        CardID = player.CardID;
        Meili = player.Meili;
        LoginNum = player.LoginNum;
        Fans = player.Fans;
        Tracks = player.Tracks;
        Gifts = player.Gifts;
        Lv = player.Lv;
        Exp = player.Exp;
        TitleID = player.TitleID;
        DollID = player.DollID;
    }

    /// <summary> 檢查角色是否編輯過(決定頁面是否翻轉) </summary>
    /// <param name="isSelf">是。角色是玩家自己</param>
    /// <returns>是。角色被編輯過</returns>
    private bool CheckIsEdited(bool isSelf)
    {
        // Any filled alias, nonzero city, age or star counts as edited, and isSelf is not
        // consulted; for example, an empty alias, CityID 0 and Age 25 return true.
        if (!string.IsNullOrEmpty(AliasName))
            return true;
        if (CityID > 0)
            return true;
        if (Age > 0)
            return true;
        if (Star > 0)
            return true;

        return false;
    }

    #region 更新畫面、設置或讀取PlayerPrefs

    /// <summary>
    /// Reopens through CoUpdate on the next frame, and only if the screen is still open at that
    /// point.
    /// </summary>
    public void UpdateBack() {
        if (_UI)
            _UI.StartCoroutine(CoUpdate());
    }

    public IEnumerator CoUpdate()
    {
        yield return null;
        if (_UI)
            OpenUI();
    }

    /// <summary> 記下魅力 </summary>
    public void SetPrefs_Meili()
    {
        // The key embeds the card, so card 1234 gives PLAYERID_1234_Character_Meili and each card
        // keeps its own stored charm.
        string key = string.Format(SetKey_CharacterMeili, CardID);
        PlayerPrefs.SetString(key, Meili.ToString());
    }

    /// <summary> 取出魅力 </summary>
    /// <returns>魅力</returns>
    public uint GetPrefs_Meili()
    {
        string key = string.Format(SetKey_CharacterMeili, CardID);
        string value = PlayerPrefs.GetString(key, string.Empty);
        uint number = 0;
        // TryParse leaves number at 0 for a missing or non-numeric value, so the method returns 0.
        uint.TryParse(value, out number);
        return number;
    }

    #endregion
    private const string SetKey_CharacterMeili = "PLAYERID_{0}_Character_Meili";

    #region 發送訊息給伺服器

    public void Send_SetTrack(uint cardID, bool isTrack)
    {
        // The packet is a shared instance; Response_SetTrack reads the same object and ignores it
        // unless its CardID matches the card shown.
        Packet_Character_SetTrack packet = CommonObject<Packet_Character>.Object.SetTrack;
        packet.CardID = cardID;
        packet.IsTrack = isTrack;
        PlayerControl.CurrentControl.Send_Character_SetTrack();
    }

    public void Send_GetPersonalData(uint cardID)
    {
        Send_GetPersonalData(cardID, string.Empty);
    }

    public void Send_GetPersonalData(string facebookUserID)
    {
        Send_GetPersonalData(0, facebookUserID);
    }

    private void Send_GetPersonalData(uint cardID, string facebookUserID)
    {
        Packet_Character_GetPersonalData packet = CommonObject<Packet_Character>.Object.GetPersonalData;
        packet.CardID = cardID;
        packet.FacebookUserID = facebookUserID;
        PlayerControl.CurrentControl.Send_Character_GetPersonalData();
    }


    #endregion

    #region 伺服器回應

    public void Response_SetTrack()
    {
        if (!_UI) return;

        Packet_Character_SetTrack packet = CommonObject<Packet_Character>.Object.SetTrack;
        if (CardID != packet.CardID)
            return;

        IsTrack = packet.IsTrack;
        _UI.UpdateUI_Track();
    }

    public void Response_GetPersonalData()
    {
        if (_UI)
        {
            // Recomputes IsSelf from the stored CardID, then marks the data done and redraws;
            // replies that arrive while the screen is closed are dropped.
            IsSelf = CardID == PlayerControl.CurrentControl.PlayerData.CardID;
            IsEdited = CheckIsEdited(IsSelf);
            IsGetDone = true;
            _UI.UpdateUI();
        }
    }

    public void Response_UpdateDoll()
    {
        // Only the player's own card follows doll changes, taking the new value from PlayerData.
        if (_UI && IsSelf)
        {
            PlayerData player = PlayerControl.CurrentControl.PlayerData;
            DollID = player.DollID;
            _UI.UpdateUI_Doll();
        }
    }
    #endregion
}
