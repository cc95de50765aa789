/// <summary>
/// 推播：把裝置的推播 token 送給伺服器
/// </summary>
public class Notification
{
    private static Notification _instance;
    private string _token = string.Empty;

    /// <summary>
    /// Created on first access and kept for the rest of the run.
    /// </summary>
    public static Notification Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Notification();
            }
            return _instance;
        }
    }

    // 沒有推播服務時 token 為空字串
    public void Send_Token_To_Server()
    {
        // Goes through the current player connection, so one must exist when this is called.
        PlayerControl.CurrentControl.Send_DeviceToken(_token);
    }
}
