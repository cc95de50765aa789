// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result of a login
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
    }
}
