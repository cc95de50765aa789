// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result of an app request (invite)
namespace Facebook.Unity
{
    public interface IAppRequestResult : IResult
    {
    }
}
