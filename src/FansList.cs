/*
 * Drives a paged list of fans or tracked players for one card ID. Opening the UI resets the paging
 * state, and the UI's show callback then requests the first page. Requests and responses share the
 * GetFans and SetTrack packet objects, so each send fills fields that the matching response
 * handler reads back later. UpdateList places every returned page into _items by its 1-based seek
 * position. IsGetDone stays false from a send until that placement finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FansList
{
    public enum ContentPage
    {
        Fans,
        Track,
    }

    FansListUI _UI;

    ContentPage _contentPage;
    uint _CardID;

    uint _SeekPos = 0;
    uint _ListCount = 0;

    public List<FansItem> _items = new List<FansItem>();
    bool _CanSend;

    public bool IsGetDone { get; private set; }

    const ushort MAX_GET_RECORD = 100;      //每次傳回的user數

    public ContentPage Page { get { return _contentPage; } }
    public bool IsSelf { get { return PlayerControl.CurrentControl.PlayerData.CardID == _CardID; } }

    public uint CardID { get { return _CardID; } }
    public uint SeekPos { get { return _SeekPos; } }
    public uint ListCount { get { return _ListCount; } }
    public List<FansItem> Items { get { return _items; } }

    public bool CanSendItem { get { return _CanSend; } }

    #region FansList

    /// <summary>
    /// 開啟粉絲頁面
    /// </summary>
    void OpenUI()
    {
        // Read once when the UI opens, so CanSendItem keeps this value until the next open.
        _CanSend = PlayerControl.CurrentControl.PlayerData.ItemBag.CanSend();

        if (!_UI)
        {
            _UI = UIStation.Class<FansListUI>();
        }

        // The first page, offset 0, is requested only after the UI has finished showing.
        _UI.Show(() =>
        {
            _UI.UpdateUI();
            Send_GetList(0);
        });

        // Moves the UI to the end of its parent's children so it draws above its siblings.
        _UI.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 開啟粉絲頁面
    /// </summary>
    public void OpenUI(ContentPage contentPage, uint cardID)
    {
        _contentPage = contentPage;
        _CardID = cardID;

        // Paging state is cleared before opening so entries from a previous card are not mixed
        // into the new list.
        _SeekPos = 0;
        _ListCount = 0;
        _items.Clear();

        OpenUI();
    }

    /// <summary>
    /// 關閉粉絲訊息頁面
    /// </summary>
    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }

        _UI = null;

        _CardID = 0;

        _SeekPos = 0;
        _ListCount = 0;
        _items.Clear();
    }
    #endregion

    #region Get FansList

    /// <summary>
    /// 送出取得粉絲訊息
    /// </summary>
    public void Send_GetList(int seekPos)
    {
        if (seekPos < 0)
        {
            seekPos = 0;
        }

        // Only page boundaries are requested: 0 and 100 pass, while 150 returns without sending.
        // The stored seek is 1-based, so 0 is sent as 1 and 100 as 101.
        if (seekPos % MAX_GET_RECORD != 0)
        {
            return;
        }

        _SeekPos = (uint)seekPos + 1;
        if (_contentPage == ContentPage.Fans)
        {
            Send_GetFans(_CardID, _SeekPos);
        }
        else if (_contentPage == ContentPage.Track)
        {
            Send_GetTracks(_CardID, _SeekPos);
        }
    }

    /// <summary>
    /// 送出取得粉絲
    /// </summary>
    public void Send_GetFans(uint cardID, uint seekPos)
    {
        IsGetDone = false;

        // Writes into the shared packet object rather than a new one; UpdateList later reads
        // SeekPos, ListCount and Items from this same object.
        var sendGetFans = CommonObject<Packet_Character>.Object.GetFans;

        sendGetFans.ConentPage = ContentPage.Fans;
        sendGetFans.CardID = cardID;
        sendGetFans.SeekPos = seekPos;
        PlayerControl.CurrentControl.Send_Character_GetFansList();
    }

    /// <summary>
    /// 送出取得追踪
    /// </summary>
    public void Send_GetTracks(uint cardID, uint seekPos)
    {
        IsGetDone = false;

        var sendGetFans = CommonObject<Packet_Character>.Object.GetFans;

        sendGetFans.ConentPage = ContentPage.Track;
        sendGetFans.CardID = cardID;
        sendGetFans.SeekPos = seekPos;
        PlayerControl.CurrentControl.Send_Character_GetTrackList();
    }
    /// <summary>
    /// 送出設定Track
    /// </summary>
    public void Send_SetTrack(FansItem item)
    {
        if (item == null || item.CardID == 0)
        {
            return;
        }

        var sendSetTrack = CommonObject<Packet_Character>.Object.SetTrack;
        sendSetTrack.CardID = item.CardID;
        // Asks for the opposite of the item's current state and keeps the item, so
        // Response_SetTrack can apply the result to that same object.
        sendSetTrack.IsTrack = !item.IsTrack;
        sendSetTrack.Item = item;

        PlayerControl.CurrentControl.Send_Character_SetTrack();
    }

    /// <summary>
    /// 回應取得粉絲列表
    /// </summary>
    public void Response_GetFans()
    {
        if (_UI == null)
        {
            return;
        }

        UpdateList();
        _UI.UpdateUI_GetList();
    }

    /// <summary>
    /// 回應取得追踪列表
    /// </summary>
    public void Response_GetTracks()
    {
        if (_UI == null)
        {
            return;
        }

        UpdateList();
        _UI.UpdateUI_GetList();
    }

    /// <summary>
    /// 更新列表
    /// </summary>
    void UpdateList()
    {
        var responseGetFans = CommonObject<Packet_Character>.Object.GetFans;

        _ListCount = responseGetFans.ListCount;

        // A seek of 1 or less marks the first page, and the list is rebuilt with ListCount default
        // entries so that later pages land at their own index. For example, ListCount 250 gives
        // 250 slots, and the first page then fills indices 0 to 99.
        if (responseGetFans.SeekPos <= 1)
        {
            _items.Clear();
            var fillFriends = new FansItem[_ListCount];
            _items.AddRange(fillFriends);
        }
        int n;
        for (int i = 0; i < responseGetFans.Items.Length; i++)
        {
            // Converts the 1-based seek to a list index. SeekPos 101 with three items writes
            // indices 100, 101 and 102; any entry past the end is appended instead.
            n = (int)responseGetFans.SeekPos + i - 1;
            if(n < _items.Count)
            {
                _items[n] = responseGetFans.Items[i];
            }
            else
            {
                _items.Add(responseGetFans.Items[i]);
            }
        }

        IsGetDone = true;
    }
    #endregion

    #region Set Track

    /// <summary>
    /// 回應設定Track
    /// </summary>
    public void Response_SetTrack()
    {
        if (_UI == null)
        {
            return;
        }

        var responseSetTrack = CommonObject<Packet_Character>.Object.SetTrack;

        if (responseSetTrack.CardID == 0 || responseSetTrack.Item == null)
        {
            return;
        }

        var item = responseSetTrack.Item;
        item.IsTrack = responseSetTrack.IsTrack;

        _UI.UpdateUI_Track();
        // Clearing the stored item makes a repeated response return early at the null check above.
        responseSetTrack.Item = null;
    }

    #endregion            
}
