/*
 * Drives one leaderboard button in a scrolling list: the cell index selects a definition row from
 * LeaderBoard.TargetBoardList, and a click requests that board, mapping board 2 to request 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardBtnCallBack : MonoBehaviour {
    public Button   Btn;
    public Image    Icon = null;
    public Text     BtnName = null;
    private LeaderBoardData boardData;
    private R_LeaderBoard   data;
    private int             Index;
    private void Awake() {
        Btn.onClick.AddListener(BtnClick);
    }

    /// <summary>
    /// Indexes TargetBoardList, so SetTargetBoardList must have filled it before cells are
    /// assigned.
    /// </summary>
    private void ScrollCellIndex(int idx) {
        Index = idx;
        data = LeaderBoard.Instance.TargetBoardList[idx];
        Icon.LoadSprite(data.BoardIcon);
    }
    private void BtnClick() {
        if( data.No == 2) LeaderBoard.Instance.SendProtocol_ViewBoard( 7 );
        else             LeaderBoard.Instance.SendProtocol_ViewBoard( data.No );
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
}
