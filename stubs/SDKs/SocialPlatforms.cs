// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): no social platform (Game Center) is here, so the local user never signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    internal sealed class UnavailableLocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // Named by aliases in the game; nothing in them is called.
    public class Achievement
    {
    }

    public class Leaderboard
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser _localUser = new UnavailableLocalUser();

        public static ILocalUser localUser
        {
            get { return _localUser; }
        }
    }
}
