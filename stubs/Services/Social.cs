// Stand-in for UnityEngine.Social (Google Play sign-in, achievements, leaderboards): sign-in is not rebuilt, so nobody is signed in and every report answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get { return false; } }
        }

        static readonly LocalUser mLocalUser = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return mLocalUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }
    }
}
