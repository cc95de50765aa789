// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the callback a request ends with
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
