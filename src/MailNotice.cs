/*
 * Stores the notice list and its read count together as one JSON value in PlayerPrefs, keyed by
 * the current CardID. LoadList replaces _Saved and points PlayerData.MailNoticeList at the loaded
 * items. SaveList copies the current list back before writing. MarkRead sets the read count to the
 * current notice count and saves at once. GetNewNum returns how many notices exceed that count,
 * never less than zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系統通知信(PlayerData.MailNoticeList)的存檔與未讀數，依玩家 CardID 存在 PlayerPrefs
/// </summary>
public class MailNotice
{
    [Serializable]
    public class Saved
    {
        public List<MailNoticeItem> items = new List<MailNoticeItem>();
        public int readNum;
    }
    private const string PREFS_KEY = "MailNotice";

    Saved _Saved = new Saved();

    string Key
    {
        get { return PREFS_KEY + PlayerControl.CurrentControl.PlayerData.CardID.ToString(); }
    }

    public void LoadList()
    {
        // Starting a fresh Saved drops the previous player's read count before the new player's
        // data loads.
        _Saved = new Saved();
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(Key, string.Empty), _Saved);
        PlayerControl.CurrentControl.PlayerData.MailNoticeList = _Saved.items;
    }

    public void SaveList()
    {
        _Saved.items = PlayerControl.CurrentControl.PlayerData.MailNoticeList;
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(_Saved));
    }

    public int GetNewNum()
    {
        return Math.Max(0, PlayerControl.CurrentControl.PlayerData.MailNoticeList.Count - _Saved.readNum);
    }

    public void MarkRead()
    {
        _Saved.readNum = PlayerControl.CurrentControl.PlayerData.MailNoticeList.Count;
        SaveList();
    }
}
