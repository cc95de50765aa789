// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result of a Graph API call
namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
    }
}
