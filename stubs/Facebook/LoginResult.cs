// Stand-in for Facebook.Unity's result types: what a sign-in attempt reports.
namespace Facebook.Unity
{
    /// <summary>
    /// Unlike the SDK's IResult, this one has no ResultDictionary.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    internal class FacebookLoginResult : ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }
}
