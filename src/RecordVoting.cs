/*
 * Records this session's own votes, newest first. Response_GetVotingItems merges them with the
 * server's recent list into MixList, keeping one entry per CardID and placing local votes first.
 * It then sets IsGetDone and asks an open UI to show board 0. LoadVotingInfo clears the lists,
 * counters and IsGetDone before a new request.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 投票紀錄的控制，畫面為 RecordVotingUI
/// </summary>
public class RecordVoting
{
    private RecordVotingUI _UI;
    private List<VotingInfo> _votingInfos = new List<VotingInfo>();    //本次登入後自己投的票，新的在前

    public List<VotingItem> Items = new List<VotingItem>();     //目前顯示的清單
    public List<VotingItem> MixList = new List<VotingItem>();   //最近紀錄：本地投票加上伺服器紀錄
    public int ListCount;
    public uint SeekPos;
    public bool IsGetDone;
    public UnityAction EmptyUI;     //尚無投票時按鈕的動作

    public RecordVoting()
    {
        // EmptyUI starts as CloseUI; being a public field, callers may replace it.
        EmptyUI = CloseUI;
    }

    public static RecordVoting Instance
    {
        get { return CommonObject<RecordVoting>.Object; }
    }

    public void OpenUI(uint cardID)
    {
        if (!_UI)
        {
            _UI = UIStation.Class<RecordVotingUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        _UI = null;
    }

    public void AddVotingInfo(uint cardID, string fbID, string name)
    {
        // Each local vote is recorded with ticket count 1 and the current local time.
        _votingInfos.Insert(0, new VotingInfo(cardID, fbID, name, 1, DateTime.Now));
    }

    // 重新取紀錄前清空
    public void LoadVotingInfo()
    {
        IsGetDone = false;
        Items.Clear();
        MixList.Clear();
        ListCount = 0;
        SeekPos = 0;
    }

    public void Response_GetVotingItems()
    {
        MixList.Clear();
        for (int i = 0; i < _votingInfos.Count; i++)
        {
            VotingInfo info = _votingInfos[i];
            // A card voted for several times appears once, with its newest entry. For example,
            // votes A, B, then A again give A, B.
            if (MixList.Exists(item => item.CardID == info.CardID))
            {
                continue;
            }
            MixList.Add(new VotingItem { CardID = info.CardID, FacebookUserID = info.FacebookUserID, AliasName = info.Name, TicketNum = info.TicketNum });
        }
        VotingItem[] recent = CommonObject<Packet_Character>.Object.GetRecordVotings.RecentList;
        for (int i = 0; i < recent.Length; i++)
        {
            VotingItem item = recent[i];
            // Server rows whose CardID is already in MixList are skipped, whether the match came
            // from a local vote or an earlier server row.
            if (!MixList.Exists(mix => mix.CardID == item.CardID))
            {
                MixList.Add(item);
            }
        }
        IsGetDone = true;
        if (_UI)
        {
            _UI.OpenBoard(0);
        }
    }
}
