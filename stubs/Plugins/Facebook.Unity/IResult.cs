// Stand-in for the Facebook SDK for Unity (Facebook.Unity): what a finished request reports
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
}
