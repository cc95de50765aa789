// 應用程式設定
public static class AppSettings
{
    // 登入時送出的平台編號
    public static int ClientPlatformID = 1;
    // 是否顯示帳號密碼登入
    public static bool enableUserAccount = true;
    // 開場影片(空字串不播放)
    public static string OpeningVideoID = string.Empty;
    public static string Version = "1.0.0";
    /// <summary>
    /// Kept as a plain string, so any Uri built from it needs an absolute, well-formed value.
    /// </summary>
    public static string FacebookShareUrl = "http://127.0.0.1:8380/";
    /// <summary>
    /// Static and writable, so code can change it at runtime.
    /// </summary>
    public static bool TestMoneyFlag = false;
}
