/*
 * Extension methods that put images onto Image and RawImage components. Sprites and textures
 * stored with the app come from Resources under DIR_IMAGE, and an empty name clears them. LoadDoll
 * looks up the doll's sprite name in the R_Doll table. Player photos and Facebook and YouTube
 * pictures are turned into URLs and handed to ImageManager.LoadTexture, which caches them.
 */
using UnityEngine;
using UnityEngine.UI;

// 圖片讀取擴充方法 (圖集圖片由 Resources 讀取，網路圖片交給 ImageManager)
public static class ImageManageExtension
{
    const string YOUTUBE_HD_PICTURE_URL = "https://img.youtube.com/vi/{0}/hqdefault.jpg";

    // 目前登入玩家的卡號
    public static uint PlayerCardID;

    // 空字串表示清除圖片
    public static void LoadSprite(this Image image, string spriteName)
    {
        // Resources.Load returns null for a missing asset, so a wrong name also clears the image.
        image.sprite = string.IsNullOrEmpty(spriteName) ? null : Resources.Load<Sprite>(GlobalPath.DIR_IMAGE + spriteName);
    }

    public static void LoadSprite(this RawImage image, string spriteName)
    {
        image.texture = string.IsNullOrEmpty(spriteName) ? null : Resources.Load<Texture>(GlobalPath.DIR_IMAGE + spriteName);
    }

    // 公仔圖片 (R_Doll)
    public static void LoadDoll(this Image image, ushort dollID)
    {
        R_Doll data = TableData.GetData<R_Doll>(dollID);
        // An unknown dollID clears the picture instead of leaving the previous one in place.
        image.LoadSprite(data == null ? null : data.SpriteName);
    }

    // 玩家頭像
    public static void LoadPersonalImage(this RawImage image, uint cardID, string fbID)
    {
        // With an empty fbID this resolves to the player's photo on the first file server.
        CommonObject<ImageManager>.Object.LoadTexture(image, ImageManager.GetSharedPictureUrl(cardID, fbID));
    }

    // Facebook 大頭貼
    public static void LoadFBSprite(this RawImage image, string fbUserID)
    {
        CommonObject<ImageManager>.Object.LoadTexture(image, ImageManager.GetFacebookPictureUrl(fbUserID));
    }

    // YouTube 影片高解析縮圖
    public static void LoadYoutubeHDSprite(this RawImage image, string youtubeID)
    {
        // The YouTube ID is inserted into the thumbnail URL without checks; an empty ID still
        // starts a download.
        CommonObject<ImageManager>.Object.LoadTexture(image, string.Format(YOUTUBE_HD_PICTURE_URL, youtubeID));
    }
}
