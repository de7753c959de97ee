// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): not the engine's code.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ILocalUser also has Authenticate, friends and underage, while this one has only
    /// authenticated.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    /// <summary>
    /// Unity's IAchievement also carries percentCompleted, hidden, lastReportedDate and
    /// ReportProgress.
    /// </summary>
    public interface IAchievement
    {
        string id { get; set; }
        bool completed { get; }
    }

    public interface IScore
    {
        long value { get; set; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The platform Social starts with: nobody signed in, every call answers false or nothing.
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return false; } }
        public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_Active;

        // Setting null goes back to the local platform.
        public static ISocialPlatform Active
        {
            get { return s_Active ?? (s_Active = new Local()); }
            set { s_Active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
