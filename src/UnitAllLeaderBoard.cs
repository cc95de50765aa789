/// <summary>
/// A lazily created shared holder for leaderboard viewing state: a lock flag (false means not-see,
/// true means can-see), the chosen stage, and three stage-board slots that start as null.
/// </summary>
public class UnitAllLeaderBoard
{
    public bool leaderBoardLock;
    public int leaderBoardStageToSee;
    public UnitStageLeaderBoard[] singleLeaderBoard = new UnitStageLeaderBoard[3];
    private static UnitAllLeaderBoard _instance;
    public static UnitAllLeaderBoard Instance
    {
        get { return _instance ?? (_instance = new UnitAllLeaderBoard()); }
    }
    #region
    public const bool LADERBOARD_LOCK_NOT_SEE = false;
    public const bool LADERBOARD_LOCK_CAN_SEE = true;
    #endregion
}
