using System;
using UnityEngine;

/// <summary>
/// 玩家頭像更新後通知伺服器
/// </summary>
public class ApplicationUpload
{
    // Facebook 頭像
    public static void UploadPlayerPicture()
    {
        PlayerControl.CurrentControl.Send_CompleteUploadImage(0);
    }

    // 自選圖片
    public static void UploadPlayerPicture(Texture2D picture, byte[] bytes, Action onDone)
    {
        if (onDone != null)
            onDone();
        PlayerControl.CurrentControl.Send_CompleteUploadImage(1);
    }
}
