/*
 * Keeps each player's mail in PlayerPrefs under a key built from the current CardID, read on every
 * access, so PlayerData must be set before any call. LoadList replaces PlayerData.MailList with
 * the saved mails and restores the read count. SaveList writes the list back as JSON. OpenUI
 * treats every current mail as read, marks notices read, broadcasts Notice and shows MailBoxUI.
 * ResponseGetBonus shows the server message and, on success, removes the claimed mail and saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 信箱：信件(PlayerData.MailList)的存檔、未讀數與領取附件，依玩家 CardID 存在 PlayerPrefs
/// </summary>
public class MailBox
{
    private const string PREFS_KEY = "MailBox";

    /// <summary>
    /// MailBoxUI sets this before it requests the bonus, and ResponseGetBonus removes the mails
    /// carrying it.
    /// </summary>
    public uint MailID;     //要領取附件的信件
    /// <summary>
    /// Holds the mail count at the last open; any mails beyond it count as new.
    /// </summary>
    private int _readNum;
    private MailBoxUI _UI;

    string Key
    {
        get { return PREFS_KEY + PlayerControl.CurrentControl.PlayerData.CardID.ToString(); }
    }

    List<MailItem> MailList
    {
        get { return PlayerControl.CurrentControl.PlayerData.MailList; }
    }

    // 開啟信箱畫面，信件與通知標為已讀
    public void OpenUI()
    {
        _readNum = MailList.Count;
        // The read count is saved at once, so it survives even if SaveList is never called.
        PlayerPrefs.SetInt(Key + "Read", _readNum);
        CommonObject<MailNotice>.Object.MarkRead();
        CommonObject<ClientListener>.Object.Send(ClientObserver.Notice);
        if (!_UI)
        {
            _UI = UIStation.Class<MailBoxUI>();
        }
        _UI.Show();
    }

    // 關閉信箱，從信箱開啟的客服頁一起關閉
    public void CloseUI()
    {
        CommonObject<Contact>.Object.CloseUI();
        if (_UI)
        {
            _UI.Hide();
        }
    }

    public void LoadList()
    {
        MailMsgList saved = new MailMsgList();
        saved.items = new List<MailItem>();
        // Fields missing from the stored JSON keep the values set here, so items starts as an
        // empty list.
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(Key, string.Empty), saved);
        PlayerControl.CurrentControl.PlayerData.MailList = saved.items;
        _readNum = PlayerPrefs.GetInt(Key + "Read", 0);
    }

    public void SaveList()
    {
        MailMsgList saved = new MailMsgList();
        saved.items = MailList;
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(saved));
    }

    public int GetNewNum()
    {
        // For example, 7 mails with 5 read gives 2; if removals leave only 4 mails, the result is
        // clamped to 0.
        return Math.Max(0, MailList.Count - _readNum);
    }

    // 領取附件的結果，成功就移除該信
    public void ResponseGetBonus(string msg, bool success)
    {
        MessageDialog.Show(msg);
        if (!success)
        {
            return;
        }
        // Removes every mail with that ID, including duplicates, and saves straight away.
        MailList.RemoveAll(mail => mail.ID == MailID);
        SaveList();
    }
}
