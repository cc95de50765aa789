/*
 * Keeps a single client-side leaderboard state: the static board definition rows loaded from table
 * data, the entries of the board currently shown, the player's own rank, and the leaderboard
 * window. UpdateBoardList receives server results, either replacing the entries or appending a
 * further page, picks the matching definition row and refreshes the window. SendProtocol_ViewBoard
 * makes the requests, and for board 7 it sends the count already held so the next page can follow.
 * LeaderBoardData wraps one board's definition row, name, main-page order and entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderBoard {
    private static LeaderBoard   _instance;
    private LeaderBoardUI        _UI;
    public R_LeaderBoard         TargetBoard;
    public byte                  LeaderIndex;
    private uint                 selfRank;
    private List<R_LeaderBoard>  r_leaderList = new List<R_LeaderBoard>();
    public List<R_LeaderBoard>   TargetBoardList = new List<R_LeaderBoard>();
    private List<LeaderData>     leaderList = new List<LeaderData>();
    private List<LeaderBoardData> leaderBoardList = new List<LeaderBoardData>();
    private List<LeaderBoardData> mainLeaderBoard = new List<LeaderBoardData>();
    public byte                  LatestKind;
    private ushort               MaxNum;
    /// <summary>
    /// The instance is created lazily on first access, so the definition rows are read from
    /// TableData then and not reloaded afterwards.
    /// </summary>
    private LeaderBoard() {
        r_leaderList.Clear();
        r_leaderList = TableData.GetList<R_LeaderBoard>();
        selfRank = 0;
    }
    public static LeaderBoard Instance {
        get {
            if (_instance == null) {
                _instance = new LeaderBoard();
            }
            return _instance;
        }
    }

    public void OpenUI() {
        if (!_UI) {
            _UI = UIStation.Class<LeaderBoardUI>();
        }
        _UI.Show();
        _UI.transform.SetAsLastSibling();
    }

    public void CloseUI() {
        if (_UI) {
            _UI.Hide();
        }
        _UI = null;
    }

    public List<R_LeaderBoard> R_LeaderLIst { get { return r_leaderList; } }

    public void SetTargetBoardList(int kind) {
        TargetBoardList = GetLeaderKind(kind);
    }
    /// <summary>
    /// Returns a new list each call, keeping table order; an unknown kind yields an empty list.
    /// </summary>
    public List<R_LeaderBoard> GetLeaderKind(int kind) {
        List<R_LeaderBoard> leaderborad = new List<R_LeaderBoard>();

        for (int i = 0; i < r_leaderList.Count; i++) {
            if (r_leaderList[i].Kind == kind) {
                leaderborad.Add(r_leaderList[i]);
            }
        }
        return leaderborad;

    }

    public uint SelfRank { get { return selfRank; } }
    public List<LeaderData> LeaderList { get { return leaderList; } }
    /// <summary>
    /// Pages accumulate only when this and the previous update are both Popular; any other
    /// combination discards earlier entries and resets MaxNum, which turns off the end-of-list
    /// check in SendProtocol_ViewBoard.
    /// </summary>
    public void UpdateBoardList(uint rank, List<LeaderData> list, byte kind, ushort NowMax) {
        selfRank = rank;
        int oldCount = 0;

        if (kind == (byte)eBoardType.Popular && LatestKind == (byte)eBoardType.Popular) {
            MaxNum = NowMax;
            oldCount = leaderList.Count - 1;
            leaderList.AddRange(list);
        } else {
            MaxNum = 0;
            leaderList.Clear();
            leaderList = list;
        }
        LatestKind = kind;
        // The loop does not stop at a match, so the last matching row wins; if none matches,
        // TargetBoard keeps its previous value.
        for (int i = 0; i < r_leaderList.Count; i++) {
            if (kind == (byte)eBoardType.Popular) {
                if (r_leaderList[i].No == (byte)eBoardType.Hot) {
                    TargetBoard = r_leaderList[i];
                }
            } else {
            if (r_leaderList[i].No == kind) {
                TargetBoard = r_leaderList[i];
            }
            }
        }
        if (_UI) {
            if (kind == (byte)eBoardType.Popular) {
                _UI.SetBoardView(NowMax);
            } else {
            _UI.RefreshBoardView();
            }
        } else {
            // When the window is not held, it is fetched and refreshed but not shown.
            _UI = UIStation.Class<LeaderBoardUI>();
            _UI.RefreshBoardView();
        }
    }
    /// <summary>
    /// Rebuilds the same shared list on every read, so a list returned earlier changes with the
    /// next read; entries with order 0 are left out.
    /// </summary>
    public List<LeaderBoardData> GetMainPageLeaderList {
        get {
            mainLeaderBoard.Clear();
            foreach (LeaderBoardData Data in leaderBoardList)
            {
                if (Data.MainPageOrder != 0) {
                    mainLeaderBoard.Add(Data);
                }
                
            }
            return mainLeaderBoard;
        }
    }

    /// <summary>
    /// Example: MaxNum 50 with 20 entries held and LatestKind 7 sends (7, 20) as the next page
    /// offset; once 50 are held, nothing is sent.
    /// </summary>
    public void SendProtocol_ViewBoard(byte No) {
        if (No == 7 && MaxNum != 0 && leaderList.Count == MaxNum) {
            return;
        }
        if (LatestKind == 7 && No == 7) {
            PlayerControl.CurrentControl.Send_VidwBoard(7, (ushort)leaderList.Count);
        } else {
            PlayerControl.CurrentControl.Send_VidwBoard(No, 0);
        }
    }
}

public class LeaderBoardData {
    private byte mainPageOrder;
    private R_LeaderBoard r_LeaderBoard;
    private string  m_LeaderName;
    private List<LeaderData> m_LeaderList = new List<LeaderData>();

    public LeaderBoardData() {

    }

    /// <summary>
    /// Must run before LeaderKind, ValueKind or ValueTitle are read, since those read through the
    /// looked-up row.
    /// </summary>
    public void SetLeaderBoardData(byte ID,string Name,byte Order, List<LeaderData> leaderList) {
        r_LeaderBoard   = TableData.GetData<R_LeaderBoard>(ID);
        m_LeaderName    = Name;
        mainPageOrder   = Order;
        m_LeaderList.Clear();
        m_LeaderList = leaderList;
    }

    public string LeaderName { get { return m_LeaderName; } }

    public byte LeaderKind { get { return r_LeaderBoard.Kind; } }

    public byte ValueKind { get { return r_LeaderBoard.ValueKind; } }

    public string ValueTitle { get { return r_LeaderBoard.ValueTitle; } }

    public byte MainPageOrder { get { return mainPageOrder; } }

    public List<LeaderData> LeaderList { get { return m_LeaderList; } }
}
