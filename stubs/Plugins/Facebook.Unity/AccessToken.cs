// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the signed-in user's token; nobody signs in, so there is none
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; }

        public string TokenString { get; }
        public string UserId { get; }
    }
}
