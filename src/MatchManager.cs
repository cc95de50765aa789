/*
 * Lazily created singleton that holds the match state and forwards server messages to MatchUI.
 * Receive_StreamUrl is the entry point: it stores the URL, raises OpenEvent and shows MatchUI. The
 * other Receive methods store their data and call into _UI only while it exists. After
 * CloseMatchUI clears _UI, messages just update the stored fields until a new stream URL opens the
 * screen again. The Viewer setter pushes the count to the screen only while it is visible.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 電視牆比賽的控制，畫面為 MatchUI（直播推流為 OneByOneUI）
/// </summary>
public class MatchManager
{
    private static MatchManager _instance;
    /// <summary>
    /// OpenMatchUI sets this and CloseMatchUI clears it; every forwarding method checks it before
    /// touching the screen.
    /// </summary>
    public MatchUI _UI;

    public bool IsOpenLive;     //比賽進行中
    public bool CanSupHelp;
    public bool CanVote;
    public int VoteTime;        //投票倒數(秒)
    public string StreamURL;
    public string IP;           //推流位址
    public long ChkCode;
    public List<SingerData> SingerList = new List<SingerData>();
    public List<ImageDollData> DollList = new List<ImageDollData>();

    /// <summary>比賽畫面開啟時通知其他影片暫停</summary>
    public event Action OpenEvent;

    private uint _viewer;

    public static MatchManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MatchManager();
            }
            return _instance;
        }
    }

    public uint Viewer
    {
        get { return _viewer; }
        set
        {
            _viewer = value;
            // Only a visible screen is updated, but the value is still stored for later.
            if (_UI && _UI.Visible)
            {
                _UI.UpdateViewer();
            }
        }
    }

    void OpenMatchUI()
    {
        // Subscribers run before the match screen is shown.
        if (OpenEvent != null)
        {
            OpenEvent();
        }
        if (!_UI)
        {
            _UI = UIStation.Class<MatchUI>();
        }
        _UI.Show();
    }

    public void CloseMatchUI()
    {
        if (_UI)
        {
            _UI.Hide();
            // The big map's ShowOrder runs only if a match screen was actually open.
            UIStation.Class<BigMapUI>().ShowOrder();
        }
        // Once cleared, the next OpenMatchUI fetches MatchUI from UIStation again.
        _UI = null;
    }

    public void CloseOneByOneUI()
    {
        if (UIStation.Exist<OneByOneUI>())
        {
            UIStation.Class<OneByOneUI>().Hide();
        }
    }

    // 收到串流網址就進入比賽
    public void Receive_StreamUrl(string url)
    {
        StreamURL = url;
        OpenMatchUI();
    }

    public void Receive_Refresh_Url(string url)
    {
        StreamURL = url;
        if (_UI)
        {
            _UI.RefreshVideo();
        }
    }

    /// <summary>
    /// This replaces the list reference, and Receive_OpenSupView later updates entries of this list
    /// in place.
    /// </summary>
    public void Recieve_SingerList(List<SingerData> list)
    {
        SingerList = list;
    }

    public void Receive_SetCanVote(bool canVote, ushort time)
    {
        // VoteTime is only stored here; this class never counts it down.
        CanVote = canVote;
        VoteTime = time;
    }

    // 投票結束：直到伺服器再次開放投票 (TV_2 的 6) 前不再要求投票
    public void Receive_VotingResults(byte gameID, uint cardID, ushort paNo)
    {
        CanVote = false;
        VoteTime = 0;
    }

    // 應援面板：更新各演唱者票數與魅力
    public void Receive_OpenSupView(List<SingerData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Entries are matched by No. For example, if SingerList holds 1 and 2 and the update
            // holds 2 and 3, only singer 2's Votes and Meili change.
            SingerData singer = SingerList.Find(x => x.No == list[i].No);
            if (singer == null)
            {
                continue;
            }
            singer.Votes = list[i].Votes;
            singer.Meili = list[i].Meili;
        }
        if (_UI)
        {
            _UI.OpenSupView();
        }
    }

    public void Receive_Sup_Help(uint cardID, byte gameID, byte result)
    {
        if (_UI)
        {
            _UI.SetSupHelpLight(cardID, gameID, result);
        }
    }

    public void Receive_Reached(byte gameID, uint atCardID)
    {
        if (_UI)
        {
            _UI.SetReachedLight(gameID, atCardID);
        }
    }

    public void Receive_RefreshDoll(List<ImageDollData> list)
    {
        DollList = list;
        if (_UI)
        {
            _UI.RefreshDoll();
        }
    }

    public void AddBarrage(string text)
    {
        if (_UI)
        {
            _UI.AddBarrage(text);
        }
    }

    public void Receive_OneByOneInfo(string curSong, string lastSong)
    {
        if (_UI)
        {
            _UI.RunMarquee(curSong);
        }
    }

    public void Receive_Marquee(string text)
    {
        if (_UI)
        {
            _UI.RunMarquee(text);
        }
    }

    // 蓋台廣告
    public void Receive_ADResult(byte gameID, byte actID)
    {
        if (_UI)
        {
            _UI.SetCoverAD(actID);
        }
    }
}
