// Stand-in for the Google Play Games plug-in (GooglePlayGames): there are no Play services here, so sign-in always fails.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public Builder RequestIdToken()
            {
                return this;
            }

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    // Named by an alias in the game; nothing in it is called.
    public class PlayGamesLocalUser
    {
        private PlayGamesLocalUser()
        {
        }
    }

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance = new PlayGamesPlatform();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get { return _instance; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return _instance;
        }

        /// <summary>
        /// Reports failure at once: no account can be signed in here.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        /// <summary>
        /// Null, as for a player who is not signed in.
        /// </summary>
        public string GetServerAuthCode()
        {
            return null;
        }

        public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
        {
            if (callback != null)
            {
                callback(null);
            }
        }
    }
}
