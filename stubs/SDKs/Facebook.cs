// Stand-in for the Facebook SDK for Unity (Facebook.Unity): there is no Facebook here, so the SDK never initializes, login is always cancelled and requests return nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET,
    }

    public interface ILoginResult
    {
    }

    public interface IGraphResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppLinkResult
    {
        string Url { get; }
    }

    public class AccessToken
    {
        private AccessToken()
        {
        }

        /// <summary>
        /// Always null: no one is logged in.
        /// </summary>
        public static AccessToken CurrentAccessToken
        {
            get { return null; }
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized
        {
            get { return false; }
        }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        /// <summary>
        /// Reports completion at once with IsInitialized still false.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Reports a cancelled login at once.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(new CancelledLoginResult());
            }
        }

        /// <summary>
        /// Reports a result with no texture at once.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (callback != null)
            {
                callback(new EmptyGraphResult());
            }
        }

        /// <summary>
        /// Reports a result with no URL at once.
        /// </summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null)
            {
                callback(new EmptyAppLinkResult());
            }
        }

        private sealed class CancelledLoginResult : ILoginResult
        {
        }

        private sealed class EmptyGraphResult : IGraphResult
        {
            public Texture2D Texture
            {
                get { return null; }
            }
        }

        private sealed class EmptyAppLinkResult : IAppLinkResult
        {
            public string Url
            {
                get { return string.Empty; }
            }
        }
    }
}
