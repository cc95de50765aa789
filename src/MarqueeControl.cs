/// <summary>
/// 伺服器系統訊息交給跑馬燈播放
/// </summary>
public class MarqueeControl
{
    private static MarqueeControl _instance;

    /// <summary>
    /// The instance is created lazily on first access.
    /// </summary>
    public static MarqueeControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MarqueeControl();
            }
            return _instance;
        }
    }

    public void SetServerSystemMessage(MarqueeData data)
    {
        // If no Marquee instance exists, the message is dropped rather than queued.
        if (Marquee.Instance)
        {
            Marquee.Instance.Run(data.Content);
        }
    }
}
