/*
 * A thin static layer over the Facebook Unity SDK. Login initialises the SDK when needed and then
 * asks for profile and friends read permissions. Later Graph API calls fill UserName and
 * FacebookFriendList, which are parsed with LitJson. Token and user id read as empty strings while
 * logged out, and Logout clears the cached name and friends.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;

// Facebook 功能 (登入、個人資料、好友、分享、邀請)
public static class FacebookClient
{
    // Graph API 的好友名單
    public class FriendList
    {
        /// <summary>
        /// Field names match the Graph API JSON keys, so JsonMapper can fill them by name.
        /// </summary>
        public Friend[] data;
    }

    public class Friend
    {
        public string id;
        public string name;
    }

    const string INVITE_MESSAGE = "Come and play with me!";

    static readonly List<string> READ_PERMISSIONS = new List<string> { "public_profile", "user_friends" };

    public static FriendList FacebookFriendList;

    public static string UserName = string.Empty;

    public static bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    public static string AccessToken
    {
        get { return FB.IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.TokenString : string.Empty; }
    }

    public static string UserId
    {
        get { return FB.IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.UserId : string.Empty; }
    }

    // 登入 (尚未初始化時先初始化)，結束後不論成功與否都回呼
    public static void Login(Action callback)
    {
        if (!FB.IsInitialized)
        {
            // Calls Login again from the init callback, so callers need not initialise first.
            FB.Init(() => Login(callback));
            return;
        }
        // The result is discarded, so success, cancel and failure all look the same to the
        // callback; IsLoggedIn tells them apart.
        FB.LogInWithReadPermissions(READ_PERMISSIONS, result => callback());
    }

    public static void Logout()
    {
        FB.LogOut();
        FacebookFriendList = null;
        UserName = string.Empty;
    }

    // 取得名稱後回呼
    public static void RequestGetProfile(Action callback)
    {
        FB.API("/me?fields=id,name", HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                // On error UserName keeps its previous value, but the callback still runs.
                UserName = JsonMapper.ToObject(result.RawResult)["name"].ToString();
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void RequestGetFriends(Action callback)
    {
        FB.API("/me/friends?fields=id,name", HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                // A failed request leaves the previous list in place, which may be null.
                FacebookFriendList = JsonMapper.ToObject<FriendList>(result.RawResult);
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void ShareLink(string link, string title, string description, string picture, FacebookDelegate<IShareResult> callback, Action onShared)
    {
        // An empty picture passes null instead of a Uri; link must be absolute, or new Uri throws.
        FB.ShareLink(new Uri(link), title, description, string.IsNullOrEmpty(picture) ? null : new Uri(picture), result =>
        {
            if (callback != null)
            {
                callback(result);
            }
            if (onShared != null)
            {
                onShared();
            }
        });
    }

    public static void InviteFriends()
    {
        // Only the message is set; every other argument is null.
        FB.AppRequest(INVITE_MESSAGE, null, null, null, null, null, null, null);
    }
}
