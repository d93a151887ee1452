// Plain stand-in for the Facebook SDK (a sign-in and sharing service, not rebuilt here): only the
// members that GemFacebookController calls. Each call is printed; log-in succeeds with the
// permissions asked for, and every other call answers at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod { GET }
    public enum ShareDialogMode { FEED }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IGraphResult : IResult { IList<object> ResultList { get; } }
    public interface IAppInviteResult : IResult { }
    public interface IAppLinkResult : IResult { string Url { get; } }

    class Result : ILoginResult, IShareResult, IGraphResult, IAppInviteResult, IAppLinkResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; } = "";
        public string PostId { get; set; } = "";
        public IList<object> ResultList { get; set; } = new List<object>();
        public string Url { get; set; } = "";
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>
        /// Finishes at once here: onInitComplete runs before Init returns and onHideUnity is never
        /// called, whereas the SDK loads asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Engine.Print("FB.Init");
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Engine.Print("FB.ActivateApp");

        /// <summary>
        /// No dialog is shown here. Log-in always succeeds with every permission asked for and is
        /// never cancelled or failed, unlike the SDK, where the user can cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.Print("FB.LogInWithReadPermissions " + string.Join(", ", permissions));
            AccessToken.CurrentAccessToken = new AccessToken { UserId = "0", Permissions = permissions.ToList() };
            callback?.Invoke(new Result());
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Engine.Print("FB.ShareLink " + contentURL);
            callback?.Invoke(new Result { RawResult = contentURL.ToString() });
        }

        /// <summary>
        /// No Graph request is sent here; the callback gets an empty result at once.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            Engine.Print("FB.API " + method + " " + query);
            callback?.Invoke(new Result());
        }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }

            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Engine.Print("FB.Mobile.AppInvite " + appLinkUrl);
                callback?.Invoke(new Result());
            }
        }
    }
}
