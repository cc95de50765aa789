/// <summary>
/// Holds one score exchange in a lazily created shared instance: the bingo total the client sends
/// and the result, total and rank the server returns. ResetServerData leaves the receive flag
/// alone, and no reset clears serverBackResult or the send time.
/// </summary>
public class CalScore
{ 
    public int clientToTotalBingo;
    public int serverBackResult;
    public int serverBackTotalBingo;
    public int serverBackRank;
    public bool receiveServerRank;
    public System.DateTime sentScoreToServerTime;

    public void ResetClientData()
    {
        clientToTotalBingo = 0;
    }

    public void ResetServerData()
    {
        serverBackTotalBingo = 0;
        serverBackRank = 0;
    }

    public void ResetAllData()
    {
        clientToTotalBingo = 0;
        serverBackTotalBingo = 0;
        serverBackRank = 0;
        receiveServerRank = false;
    }

    #region

    private static CalScore _instance;

    public static CalScore Instance
    {
        get { return _instance ?? (_instance = new CalScore()); }
    }

    #endregion
}
