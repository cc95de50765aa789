// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initialises, nobody is logged in, a login, share or invite ends cancelled, Graph calls fail (so no profile, no friends)
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>
        /// Calls back at once as cancelled and shows nothing; the SDK first shows a login dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
                callback(Result.Cancelled);
        }

        public static void LogOut()
        {
        }

        /// <summary>
        /// Always fails as not logged in; the SDK sends the query to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (callback != null)
                callback(Result.NotLoggedIn);
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            if (callback != null)
                callback(Result.Cancelled);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            if (callback != null)
                callback(Result.Cancelled);
        }
    }
}
