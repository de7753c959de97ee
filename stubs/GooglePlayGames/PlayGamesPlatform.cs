// Stand-in for the Play Games plugin and its service: saved games, scores and achievements kept in
// PlayGames.json under Application.persistentDataPath (not the plugin's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser, ISavedGameClient
    {
        static PlayGamesPlatform s_Instance;
        static readonly List<string> s_Achievements = new List<string>();
        static string s_Path;
        static Store s_Store;

        public static bool StandInRefuseSignIn;

        bool m_SignedIn;

        PlayGamesPlatform() { }

        public static PlayGamesPlatform Instance
        {
            get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (s_Instance == null) s_Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        // The achievement ids the console holds for this game.
        public static void StandInRegisterAchievements(IEnumerable<string> ids)
        {
            foreach (var id in ids) if (!s_Achievements.Contains(id)) s_Achievements.Add(id);
        }

        class Save
        {
            public byte[] Data { get; set; } = new byte[0];
            public TimeSpan Played { get; set; }
            public string Description { get; set; } = "";
        }

        class Store
        {
            public Dictionary<string, Save> Saves { get; set; } = new Dictionary<string, Save>();
            public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>();
            public List<string> Unlocked { get; set; } = new List<string>();
        }

        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayGames.json");
                if (path != s_Path)
                {
                    s_Path = path;
                    try { s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null; }
                    catch (Exception e) { Debug.LogWarning("PlayGames.json unreadable: " + e.Message); s_Store = null; }
                    if (s_Store == null) s_Store = new Store();
                }
                return s_Store;
            }
        }

        static void Keep()
        {
            var store = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllText(s_Path, JsonSerializer.Serialize(store));
        }

        public void Authenticate(Action<bool, string> callback, bool silent)
        {
            // Sign-in succeeds at once unless StandInRefuseSignIn is set, and the silent flag is
            // ignored; no account or network is involved as with the plugin.
            m_SignedIn = !StandInRefuseSignIn;
            if (callback != null) callback(m_SignedIn, m_SignedIn ? "" : "refused");
        }

        public void SignOut() { m_SignedIn = false; }

        public ILocalUser localUser { get { return this; } }
        bool ILocalUser.authenticated { get { return m_SignedIn; } }

        public ISavedGameClient SavedGame { get { return this; } }

        // Scores are times: the smaller one is kept.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = m_SignedIn && !string.IsNullOrEmpty(board);
            if (ok)
            {
                long kept;
                if (!Data.Scores.TryGetValue(board, out kept) || score < kept) { Data.Scores[board] = score; Keep(); }
            }
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = m_SignedIn && s_Achievements.Contains(achievementID);
            if (ok && progress >= 100 && !Data.Unlocked.Contains(achievementID)) { Data.Unlocked.Add(achievementID); Keep(); }
            if (callback != null) callback(ok);
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            var list = m_SignedIn ? s_Achievements.Select(a => (IAchievement)new Achievement { id = a, percentCompleted = Data.Unlocked.Contains(a) ? 100 : 0 }).ToArray() : new IAchievement[0];
            if (callback != null) callback(list);
        }

        class Score : IScore
        {
            public long value { get; set; }
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            long kept = 0;
            // The start, rowCount, collection and timeSpan arguments are ignored, so the board's
            // single kept score comes back for any span, where the service returns the rows for
            // the requested span and collection.
            bool scored = m_SignedIn && Data.Scores.TryGetValue(leaderboardId ?? "", out kept);
            if (callback != null)
                callback(new LeaderboardScoreData { Valid = m_SignedIn, PlayerScore = scored ? new Score { value = kept } : null });
        }

        void PrintBoard(string board)
        {
            long kept;
            Console.WriteLine("LEADERBOARD " + board + ": " + (Data.Scores.TryGetValue(board, out kept) ? kept.ToString() : "no score"));
        }

        public void ShowLeaderboardUI(string leaderboardId, LeaderboardTimeSpan span, Action<UIStatus> callback)
        {
            // The board is printed to the console rather than shown in the plugin's leaderboard
            // UI.
            if (m_SignedIn) PrintBoard(leaderboardId);
            if (callback != null) callback(m_SignedIn ? UIStatus.Valid : UIStatus.NotAuthorized);
        }

        public void ShowLeaderboardUI()
        {
            if (!m_SignedIn) return;
            Console.WriteLine("LEADERBOARDS");
            foreach (var board in Data.Scores.Keys.OrderBy(k => k, StringComparer.Ordinal)) PrintBoard(board);
        }

        public void ShowAchievementsUI()
        {
            if (!m_SignedIn) return;
            // Achievements are listed on the console instead of in the plugin's achievements UI.
            Console.WriteLine("ACHIEVEMENTS");
            foreach (var a in s_Achievements) Console.WriteLine("ACHIEVEMENT " + a + ": " + (Data.Unlocked.Contains(a) ? "unlocked" : "locked"));
        }

        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }

        static Metadata Meta(string name, bool open)
        {
            var save = Data.Saves[name];
            return new Metadata { IsOpen = open, Filename = name, TotalTimePlayed = save.Played };
        }

        // Opening a missing saved game creates it empty.
        void ISavedGameClient.OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The source and resolutionStrategy arguments are ignored, because the saves live in
            // one local file and never conflict; the only checks are sign-in and a name of 1 to
            // 100 characters.
            if (!m_SignedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (string.IsNullOrEmpty(filename) || filename.Length > 100) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            if (!Data.Saves.ContainsKey(filename)) { Data.Saves[filename] = new Save(); Keep(); }
            callback(SavedGameRequestStatus.Success, Meta(filename, true));
        }

        SavedGameRequestStatus Check(ISavedGameMetadata metadata)
        {
            if (!m_SignedIn) return SavedGameRequestStatus.AuthenticationError;
            if (metadata == null || !metadata.IsOpen) return SavedGameRequestStatus.BadInputError;
            return Data.Saves.ContainsKey(metadata.Filename) ? SavedGameRequestStatus.Success : SavedGameRequestStatus.InternalError;
        }

        void ISavedGameClient.ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var status = Check(metadata);
            completedCallback(status, status == SavedGameRequestStatus.Success ? (byte[])Data.Saves[metadata.Filename].Data.Clone() : null);
        }

        // Committing closes the metadata, as the real service does.
        void ISavedGameClient.CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var status = updatedBinaryData == null ? SavedGameRequestStatus.BadInputError : Check(metadata);
            if (status != SavedGameRequestStatus.Success) { callback(status, null); return; }
            var save = Data.Saves[metadata.Filename];
            save.Data = (byte[])updatedBinaryData.Clone();
            if (updateForMetadata.UpdatedDescription != null) save.Description = updateForMetadata.UpdatedDescription;
            if (updateForMetadata.UpdatedPlayedTime.HasValue) save.Played = updateForMetadata.UpdatedPlayedTime.Value;
            Keep();
            var m = metadata as Metadata;
            if (m != null) m.IsOpen = false;
            callback(SavedGameRequestStatus.Success, Meta(metadata.Filename, false));
        }

        void ISavedGameClient.Delete(ISavedGameMetadata metadata)
        {
            if (m_SignedIn && metadata != null && Data.Saves.Remove(metadata.Filename)) Keep();
        }
    }
}
