// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the method of a Graph API call
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
    }
}
