// Stand-in for Facebook.Unity.FB: sign-in as the user a setting names, or a cancelled sign-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public const string UserVariable = "FB_USER";
        public const string CancelVariable = "FB_CANCEL";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// Nothing to reach here, so the SDK is ready at once; a new run starts signed out (no session is kept).
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            AccessToken.CurrentAccessToken = null;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        /// FB_CANCEL=1 makes the user cancel; otherwise the user FB_USER (default "fbuser") signs in.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.Post(() =>
            {
                var result = new FacebookLoginResult();
                if (Environment.GetEnvironmentVariable(CancelVariable) == "1")
                {
                    result.Cancelled = true;
                    result.RawResult = "{\"cancelled\":true}";
                }
                else
                {
                    string user = Environment.GetEnvironmentVariable(UserVariable);
                    AccessToken.CurrentAccessToken = new AccessToken(string.IsNullOrEmpty(user) ? "fbuser" : user, permissions);
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.RawResult = "{\"user_id\":\"" + result.AccessToken.UserId + "\"}";
                }
                if (callback != null) callback(result);
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }
    }
}
