// Stand-in for the Play Games plugin's API types (GooglePlayGames.BasicApi and .SavedGame): not the plugin's code.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }
    public enum LeaderboardStart { PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1 }
    public enum LeaderboardTimeSpan { Daily = 1, AllTime = 3 }
    public enum UIStatus { Valid = 1, NotAuthorized = -3 }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// EnableSavedGames records nothing in this stub, and Build returns a default
            /// configuration; the plugin's builder keeps the flag and passes it into the
            /// configuration it builds.
            /// </summary>
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class LeaderboardScoreData
    {
        public bool Valid { get; internal set; }
        public IScore PlayerScore { get; internal set; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseUnmerged }
    public enum SavedGameRequestStatus { Success = 1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            SavedGameMetadataUpdate m_Update;
            public Builder WithUpdatedDescription(string description) { m_Update.UpdatedDescription = description; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { m_Update.UpdatedPlayedTime = newPlayedTime; return this; }
            public SavedGameMetadataUpdate Build() { return m_Update; }
        }
    }
}
