// Stand-in for the Facebook SDK (Facebook.Unity): signs in the user that the setting FB_USER names
// ("id;first name;email", the e-mail may be empty); unset, the login is cancelled. Answers come a
// frame later, as from the network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IAppRequestResult : IResult { }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        static string[] user;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => user != null;

        internal static void Reset()
        {
            IsInitialized = false;
            user = null;
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            answer(onInitComplete);
        }

        public static void ActivateApp() { }

        static void answer(Action act) => Engine.After(Engine.step / 2, act);

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            string setting = Environment.GetEnvironmentVariable("FB_USER");
            Result result = new Result { Cancelled = setting == null };
            if (setting != null)
            {
                user = setting.Split(';');
                AccessToken.CurrentAccessToken = new AccessToken { UserId = user[0] };
                Debug.Log("Facebook: signed in as " + user[0]);
            }
            answer(() => callback(result));
        }

        public static void LogOut()
        {
            user = null;
            AccessToken.CurrentAccessToken = null;
            Debug.Log("Facebook: signed out");
        }

        // "/me/picture" answers a blank texture, any other "/me" query the user's fields; signed out, nothing is sent.
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            Result result = new Result { Cancelled = !IsLoggedIn };
            if (IsLoggedIn && query.StartsWith("/me/picture")) result.Texture = new Texture2D();
            else if (IsLoggedIn)
            {
                result.ResultDictionary["id"] = user[0];
                result.ResultDictionary["first_name"] = user[1];
                if (user.Length > 2 && user[2] != "") result.ResultDictionary["email"] = user[2];
            }
            answer(() => callback(result));
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, Action<IAppRequestResult> callback)
        {
            Result result = new Result { Cancelled = !IsLoggedIn, RawResult = IsLoggedIn ? "{\"from\":\"" + user[0] + "\",\"message\":\"" + message + "\"}" : "{\"cancelled\":true}" };
            answer(() => callback(result));
        }
    }
}
