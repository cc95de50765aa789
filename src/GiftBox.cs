/*
 * Loads the gift list for one card ID into a gift box UI. Opening stores the card ID and shows the
 * UI, and the show callback initialises the UI and then requests gifts through the shared GetGifts
 * packet object. The response handler copies the gift count and items from that packet only while
 * the UI is open. IsGetDone is false from the request until that copy is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftBox
{
    GiftBoxUI _UI;
    uint _CardID;
    uint _Gifts;

    public List<GiftBoxItem> _items = new List<GiftBoxItem>();

    public bool IsGetDone { get; private set; }

    public uint CardID { get { return _CardID; } }
    public uint Gifts { get { return _Gifts; } }
    public List<GiftBoxItem> Items { get { return _items; } }

    #region Gift Box

    /// <summary>
    /// 開啟禮物盒
    /// </summary>
    void OpenUI()
    {
        if (!_UI)
        {
            _UI = UIStation.Class<GiftBoxUI>();
        }

        // The request is sent only after the UI has finished showing and has been initialised.
        _UI.Show(() =>
        {
            _UI.InitUI();
            Send_GetGifts();
        });
    }

    /// <summary>
    /// 開啟禮物盒
    /// </summary>
    public void OpenUI(uint cardID)
    {
        _CardID = cardID;

        OpenUI();
    }

    /// <summary>
    /// 關閉禮物盒
    /// </summary>
    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }

        _UI = null;

        _CardID = 0;

        _items.Clear();
    }
    #endregion

    #region Send Get Gift

    /// <summary>
    /// 送出取得禮物
    /// </summary>
    void Send_GetGifts()
    {
        Send_GetGifts(_CardID);
    }

    /// <summary>
    /// 送出取得禮物
    /// </summary>
    public void Send_GetGifts(uint cardID)
    {
        IsGetDone = false;

        var sendInfo = CommonObject<Packet_Character>.Object.GetGifts;
        sendInfo.CardID = cardID;
        PlayerControl.CurrentControl.Send_Character_GetGifts();
    }

    #endregion

    #region Response Get Gift

    /// <summary>
    /// 回應取得禮物
    /// </summary>
    public void Response_GetGifts()
    {
        if (_UI == null)
        {
            return;
        }

        UpdateData();
        _UI.UpdateUI();
    }

    /// <summary>
    /// 更新資料
    /// </summary>
    void UpdateData()
    {
        var getGifts = CommonObject<Packet_Character>.Object.GetGifts;
        _Gifts = getGifts.Gifts;
        // Each response replaces the whole list rather than merging with earlier entries.
        _items.Clear();
        _items.AddRange(getGifts.Items);

        IsGetDone = true;
    }
    #endregion
}
