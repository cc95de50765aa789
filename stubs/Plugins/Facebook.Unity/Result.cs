// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result every request ends with here (cancelled, or an error)
namespace Facebook.Unity
{
    internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        internal static readonly Result Cancelled = new Result(null, "{\"cancelled\":true}");
        internal static readonly Result NotLoggedIn = new Result("An active access token must be used to query information about the current user.", null);

        Result(string error, string rawResult)
        {
            Error = error;
            RawResult = rawResult;
        }

        public string Error { get; private set; }
        public string RawResult { get; private set; }
    }
}
