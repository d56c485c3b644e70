// Stand-in for the Facebook SDK (Facebook.Unity): a plain sign-in that answers at once with the
// user id in FB.UserId; every call is kept, in order, in FB.Calls.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; private set; }
    }

    class LoginResult : ILoginResult
    {
        public string Error { get; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        // One line per call, e.g. "FB.LogInWithReadPermissions(public_profile)".
        public static readonly List<string> Calls = new List<string>();

        // The account a sign-in gives; null makes the sign-in come back cancelled. Tests may set it.
        public static string UserId = "100000000000001";

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Calls.Add(SdkLog.Line("FB.Init"));
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                // As the SDK does.
                throw new InvalidOperationException("FB.Init() has not been called");
            }
            Calls.Add(SdkLog.Line("FB.LogInWithReadPermissions", permissions == null ? "" : string.Join(" ", permissions)));
            callback?.Invoke(new LoginResult { Cancelled = UserId == null, AccessToken = UserId == null ? null : new AccessToken(UserId) });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Calls.Add(SdkLog.Line("FB.LogAppEvent", logEvent, valueToSum, parameters));
        }
    }
}
