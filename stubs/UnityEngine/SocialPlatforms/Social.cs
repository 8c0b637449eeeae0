// Stand-in for the Unity engine (UnityEngine.Social, UnityEngine.SocialPlatforms): the social API over the active platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only id here; Unity's IUserProfile also has userName, isFriend, state and image.
    /// </summary>
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool, string> callback);
    }

    public interface IScore
    {
        string userID { get; }

        long value { get; }
    }

    /// <summary>
    /// Declares just these six members, unlike Unity's ISocialPlatform, which also loads users,
    /// achievements and leaderboards.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void LoadScores(string leaderboardID, Action<IScore[]> callback);

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static ISocialPlatform active;

        // The local platform until another platform makes itself the active one.
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Active.LoadScores(leaderboardID, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
