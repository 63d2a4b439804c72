// Stand-in for UnityEngine.SocialPlatforms: ISocialPlatform, ILocalUser and Local, Unity's own platform
// behind Social until another one (Play Games) is made active. Sign-in succeeds with a local player;
// reported achievement progress is kept (Local.reported) and printed; the UIs only print.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform
    {
        internal LocalUser user = new LocalUser();

        /// <summary>The progress reported so far, by achievement id (0 to 100).</summary>
        public readonly Dictionary<string, double> reported = new Dictionary<string, double>();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[Social] ReportProgress " + achievementID + " " + progress);
            reported[achievementID] = progress;
            if (callback != null)
                callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[Social] ReportScore " + board + " " + score);
            if (callback != null)
                callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[Social] ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[Social] ShowLeaderboardUI");
        }

        internal class LocalUser : ILocalUser
        {
            public bool authenticated { get; internal set; }

            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[Social] Authenticate: signed in");
                authenticated = true;
                callback(true);
            }
        }
    }
}
