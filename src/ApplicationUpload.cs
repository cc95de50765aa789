/*
 * Tells the game server that a new avatar is in place. A Facebook picture is reported at once with
 * code 0. A chosen image is posted as raw bytes to the first file server's upload page, on a
 * coroutine hosted by App. Only when that post succeeds does it run the caller's callback and
 * report code 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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

    // 自選圖片：上傳到檔案伺服器的上傳頁，成功才換上新頭像並通知伺服器
    public static void UploadPlayerPicture(Texture2D picture, byte[] bytes, Action onDone)
    {
        App.Behaviour.StartCoroutine(Upload(bytes, onDone));
    }

    static IEnumerator Upload(byte[] bytes, Action onDone)
    {
        List<FileServerData> servers = GameLaunchTask.Instance.FileServerList;
        // Only the first file server is used; with an empty list the URL is an empty string.
        string url = servers.Count == 0 ? string.Empty : servers[0].Url(GlobalPath.UPLOAD_PICTURE_ASPX);
        WWW www = new WWW(url, bytes);
        yield return www;
        // On any error both the callback and the server notice are skipped.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(string.Format("{0}: {1}", url, www.error));
            yield break;
        }
        if (onDone != null)
        {
            onDone();
        }
        PlayerControl.CurrentControl.Send_CompleteUploadImage(1);
    }
}
