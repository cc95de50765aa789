/// <summary>
/// 與遊戲伺服器的連線狀態: PlayerSocket 連線中為 Connecting, 斷線為 ConnectNone, 收到 PLAYER_ENTER 為 Entered。
/// </summary>
public class ClientTask
{
    public static readonly ClientTask Instance = new ClientTask();

    public ClientState State = ClientState.ConnectNone;
}
