// Stand-in for the Facebook SDK's results (Facebook.Unity.IResult, ILoginResult, IGraphResult):
// the raw JSON answer, its MiniJSON dictionary, and the error text when the call failed.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
    /// <summary>
    /// No Cancelled flag here, unlike the Facebook SDK's IResult.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    /// <summary>
    /// Empty here, whereas the Facebook SDK's login result also carries the AccessToken.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal sealed class FacebookResult : ILoginResult, IGraphResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }

        public static FacebookResult Success(Dictionary<string, object> answer)
        {
            string raw = Json.Serialize(answer);
            return new FacebookResult { RawResult = raw, ResultDictionary = (Dictionary<string, object>)Json.Deserialize(raw) };
        }

        public static FacebookResult Failure(string message, int code)
        {
            Dictionary<string, object> answer = new Dictionary<string, object>
            {
                { "error", new Dictionary<string, object> { { "message", message }, { "code", code } } }
            };
            string raw = Json.Serialize(answer);
            return new FacebookResult { Error = message, RawResult = raw, ResultDictionary = (Dictionary<string, object>)Json.Deserialize(raw) };
        }
    }
}
