/*
 * Downloads web images into RawImage components and caches each Texture2D by its URL. LoadTexture
 * uses a cached texture at once and otherwise starts a download coroutine for any non-empty URL. A
 * failed download destroys its texture and caches nothing, so a later request tries again.
 * ChangeCardImage puts a new texture into a player's picture slot, and UnloadUnusedAssets empties
 * the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 網路圖片 (玩家頭像、影片縮圖) 的下載與快取
public class ImageManager : MonoBehaviour
{
    const string FACEBOOK_PICTURE_URL = "https://graph.facebook.com/{0}/picture?type=large";

    private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

    // 玩家頭像網址：有 Facebook 帳號用 Facebook 大頭貼，否則用檔案伺服器上傳的照片
    public static string GetSharedPictureUrl(uint cardID, string fbID)
    {
        if (!string.IsNullOrEmpty(fbID))
        {
            return GetFacebookPictureUrl(fbID);
        }

        List<FileServerData> servers = GameLaunchTask.Instance.FileServerList;
        // With no fbID and no file server the URL is empty, which LoadTexture then ignores.
        if (servers.Count == 0)
        {
            return string.Empty;
        }
        return servers[0].Url(GlobalPath.DIR_FILE_TARGET + "/" + GlobalPath.DIR_IMAGE + cardID + GlobalPath.EXT_JPG);
    }

    public static string GetFacebookPictureUrl(string fbID)
    {
        return string.Format(FACEBOOK_PICTURE_URL, fbID);
    }

    // 讀取網路圖片到 RawImage (已下載過的直接使用)
    public void LoadTexture(RawImage image, string url)
    {
        Texture2D texture;
        if (_textures.TryGetValue(url, out texture))
        {
            image.texture = texture;
        }
        else if (!string.IsNullOrEmpty(url))
        {
            StartCoroutine(DownloadTexture(image, url));
        }
    }

    IEnumerator DownloadTexture(RawImage image, string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // The 0x0 size is temporary, because LoadImage resizes the texture to the decoded image.
        Texture2D texture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
        if (!string.IsNullOrEmpty(www.error) || !texture.LoadImage(www.bytes))
        {
            Destroy(texture);
            yield break;
        }
        _textures[url] = texture;
        // The RawImage may have been destroyed during the download; Unity's bool check skips it,
        // but the texture is still cached.
        if (image)
        {
            image.texture = texture;
        }
    }

    // 玩家更換照片後替換快取
    public void ChangeCardImage(uint cardID, string fbID, Texture2D texture)
    {
        // This uses the same key GetSharedPictureUrl produces, so later LoadPersonalImage calls
        // get the new texture without a download.
        _textures[GetSharedPictureUrl(cardID, fbID)] = texture;
    }

    // 清除快取的圖片
    public void UnloadUnusedAssets()
    {
        _textures.Clear();
    }
}
