/*
 * Declares the Facebook client operations. Login, profile, friends, sharing and invites return
 * IEnumerator for the caller to run as coroutines. The access token and the user ID and name are
 * exposed as strings.
 */
using Facebook.Unity;
using System.Collections;

public interface IFacebookClient
{
    void Init();
    IEnumerator Login(System.Action callback);
    void Logout();
    string AccessToken { get; }
    string UserId { get; }
    string UserName { get; }
    IEnumerator GetProfile();
    IEnumerator GetFriends();
    IEnumerator ShareLink(string link, string title, string description, string picture, FacebookDelegate<IShareResult> callback);
    IEnumerator InviteFriends(string message);
}
