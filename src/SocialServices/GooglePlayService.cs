/*
 * Implements the SocialService contract on Google Play Games: setup with saved games enabled,
 * sign-in, saved-game read, write and delete, leaderboard lookup, and a check that the needed
 * Google apps are present. Saved-game operations are chains of nested callbacks. Each one opens
 * the named file with automatic conflict resolution and, only on success, moves on to reading,
 * committing or deleting, calling the caller's callback at the end or on a failed step. Values
 * such as played time and the opened metadata are kept in locals shared by the lambdas of one
 * call. The dependency checks reach Android APIs through JNI.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

namespace Renrevel.SocialServices
{
    public class GooglePlayService : SocialService
    {
        public override string Name
        {
            get
            {
                return Constants.SocialServices.GooglePlay;
            }
        }

        public override void InitializeService(Action<bool> callback)
        {
            // The config is registered before Activate makes PlayGamesPlatform the active social
            // platform; the callback then reports true without any further check.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            if (callback != null)
            {
                callback(true);
            }
        }
        public override void SignIn(Action<bool> callback)
        {
            // The caller's callback receives the success flag before the platform message is
            // logged.
            PlayGamesPlatform.Instance.Authenticate((success, msg) =>
            {
                if (callback != null)
                {
                    callback(success);
                }
                Logger.Log("MSG : " + msg);
            }, false);
        }
        public override void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }
        public override void ReadSaveGame(string filename, Action<bool, float, string> callback = null)
        {
            // Shared by both lambdas: it is set from the opened file's metadata before the read
            // starts, so the read callback can report it. On earlier failures it stays 0.
            float timePlayed = 0;
            ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;

            // Final step: decodes the bytes as UTF-8 and passes on success, seconds played and
            // text. Exceptions thrown by the caller's callback are caught and logged here.
            Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (status, data) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    string savedData = Encoding.UTF8.GetString(data);
                    try
                    {
                        if (callback != null)
                        {
                            callback(true, timePlayed, savedData);
                        }
                    }
                    catch (Exception)
                    {
                        Logger.LogError("FAILED TO EXECUTE CALLBACK (1)");
                    }
                }
                else
                {
                    try
                    {
                        if (callback != null)
                        {
                            callback(false, timePlayed, string.Empty);
                        }
                    }
                    catch (Exception)
                    {
                        Logger.LogError("FAILED TO EXECUTE CALLBACK (2)");
                    }
                }
            };

            // Runs first, once the file is open; a failed open reports false with empty data.
            Action<SavedGameRequestStatus, ISavedGameMetadata> openFileCallback = (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    timePlayed = (float)game.TotalTimePlayed.TotalSeconds;

                    if (client != null)
                    {
                        client.ReadBinaryData(game, readBinaryCallback);
                    }
                    else
                    {
                        Logger.LogWarning("FAILED TO READ BINARY DATA. (CLIENT IS NULL)");
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false, timePlayed, string.Empty);
                    }
                }
            };

            if (client != null)
            {
                // Reads from the cache or the network, resolving conflicting versions
                // automatically without merging; the chain continues in openFileCallback.
                client.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseUnmerged, openFileCallback);
            }
            else
            {
                Logger.LogWarning("FAILED TO READ SAVE GAME. (CLIENT IS NULL)");
                if (callback != null)
                {
                    callback(false, timePlayed, string.Empty);
                }
            }
        }
        public override void WriteSaveGame(string filename, string saveData, float timePassed, Action<bool, string> callback = null)
        {
            // Set when the file opens, then passed to CommitUpdate, which needs the metadata of
            // the opened file.
            ISavedGameMetadata currentGame = null;
            ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;

            // Last step: reports whether the commit succeeded; the string argument is always
            // empty.
            Action<SavedGameRequestStatus, ISavedGameMetadata> writeCallback = (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    if (callback != null)
                    {
                        callback(true, string.Empty);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false, string.Empty);
                    }
                }
            };

            // The data read here is not used. A successful read only gates committing the new
            // UTF-8 bytes with an updated played time and a timestamped description.
            Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (status, data) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    byte[] newData = Encoding.UTF8.GetBytes(saveData);

                    SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
                        .WithUpdatedPlayedTime(TimeSpan.FromSeconds(timePassed))
                        .WithUpdatedDescription("Saved at: " + DateTime.Now)
                        .Build();

                    if (client != null)
                    {
                        client.CommitUpdate(currentGame, updatedMetadata, newData, writeCallback);
                    }
                    else
                    {
                        Logger.LogWarning("FAILED TO WRITE SAVE GAME. (CLIENT IS NULL)");
                    }
                }
                else if (callback != null)
                {
                    callback(false, string.Empty);
                }
            };

            Action<SavedGameRequestStatus, ISavedGameMetadata> openFileCallback = (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    currentGame = game;

                    if (client != null)
                    {
                        client.ReadBinaryData(game, readBinaryCallback);
                    }
                    else
                    {
                        Logger.LogWarning("FAILED TO READ BINARY DATA. (CLIENT IS NULL)");
                    }
                }
                else if (callback != null)
                {
                    callback(false, string.Empty);
                }
            };

            if (client != null)
            {
                client.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseUnmerged, openFileCallback);
            }
            else if (callback != null)
            {
                Logger.LogWarning("FAILED TO READ SAVE GAME. (CLIENT IS NULL)");
                callback(false, string.Empty);
            }
        }
        public override void DeleteSaveGame(string filename, Action<bool> callback = null)
        {
            ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;

            Action<SavedGameRequestStatus, ISavedGameMetadata> openFileCallback = (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    if (client != null)
                    {
                        // Delete takes no callback here, so success is reported as soon as the
                        // file has opened, not when deletion finishes.
                        client.Delete(game);
                    }

                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else if (callback != null)
                {
                    callback(false);
                }
            };

            if (client != null)
            {
                client.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseUnmerged, openFileCallback);
            }
            else
            {
                Logger.LogWarning("FAILED TO DELETE SAVE GAME. (CLIENT IS NULL)");
            }
        }
        public override void GetPlayerScore(int level, Action<PlayerScoreData> callback)
        {
            // Requests one entry, centred on the player, from the public all-time leaderboard for
            // this level; level must be a valid index into Constants.leaderboard_level.
            PlayGamesPlatform.Instance.LoadScores(Constants.leaderboard_level[level],
                LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime, (score) =>
            {
                // A missing player score becomes 0, and IsValid carries the response's validity.
                var playerScoreData = new PlayerScoreData()
                {
                    Score = score.PlayerScore != null ? score.PlayerScore.value : 0,
                    IsValid = score.Valid
                };

                if (callback != null)
                {
                    callback(playerScoreData);
                }
            });
        }
        public override KeyValuePair<string, DependencyStatus> GetDependencyStatus()
        {
            // Checks run in order and stop at the first problem, returning that dependency's name.
            // An empty name with OK means both checks passed.
            var status = DependencyStatus.OK;

            // verify google play services
            status = VerifyGooglePlayServices();
            if (status != DependencyStatus.OK)
            {
                return new KeyValuePair<string, DependencyStatus>("Google Play Services", status);
            }

            // verify google play games
            status = VerifyGooglePlayGames();
            if (status != DependencyStatus.OK)
            {
                return new KeyValuePair<string, DependencyStatus>("Google Play Games", status);
            }

            return new KeyValuePair<string, DependencyStatus>(string.Empty, DependencyStatus.OK);
        }

        private DependencyStatus VerifyGooglePlayServices()
        {
            // Stays 0 if the JNI call throws, so a failed check reports OK.
            int statusCode = 0;

            try
            {
                AndroidJavaClass apiAvailability = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability");
                AndroidJavaObject instance = apiAvailability.CallStatic<AndroidJavaObject>("getInstance");
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                // Asks GoogleApiAvailability about the current Unity activity, which returns an
                // integer result code.
                statusCode = instance.Call<int>("isGooglePlayServicesAvailable", currentActivity);
            }
            catch (Exception)
            {
                Analytics.CustomEvent("CaughtException", new Dictionary<string, object>()
                {
                    { "method", "VerifyGooglePlayServices" }
                });
            }

            // Listed result codes map to specific statuses; any other code is treated as OK.
            switch (statusCode)
            {
                case 0: return DependencyStatus.OK;
                case 1: return DependencyStatus.MISSING;
                case 2: return DependencyStatus.UPDATE_REQUIRED;
                case 3: return DependencyStatus.DISABLED;
                case 9: return DependencyStatus.INVALID;
                case 18: return DependencyStatus.UPDATING;
                default: return DependencyStatus.OK;
            }
        }
        private DependencyStatus VerifyGooglePlayGames()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity =
              unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

            // Check if Google Play Games app is installed.
            AndroidJavaObject launchIntent = null;
            try
            {
                // A null launch intent means the package is not installed, which ends as MISSING
                // below.
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",
                  "com.google.android.play.games");
            }
            catch (Exception)
            {
                Analytics.CustomEvent("CaughtException", new Dictionary<string, object>()
                {
                    { "method", "VerifyGooglePlayGames Installed check" }
                });
            }

            try
            {
                // Verify we have a minimal version (52250036)
                if (launchIntent != null)
                {
                    AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>(
                      "getPackageInfo", "com.google.android.play.games", 0);
                    int versionCode = packageInfo.Get<int>("versionCode");

                    if (versionCode < 52250036)  // min version 52250036
                    {
                        return DependencyStatus.UPDATE_REQUIRED;
                    }
                }
            }
            catch (Exception)
            {
                // A failed version check is recorded and logged, and the result then rests on the
                // install check alone.
                Analytics.CustomEvent("CaughtException", new Dictionary<string, object>()
                {
                    { "method", "VerifyGooglePlayGames Version check" }
                });
                Logger.Log("FAILED TO VERIFY VERSIONCODE OF GOOGLE PLAY GAMES");
            }

            // Installed with a sufficient or unreadable version gives OK.
            return launchIntent != null ? DependencyStatus.OK : DependencyStatus.MISSING;
        }
    }
}
