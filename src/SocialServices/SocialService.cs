/*
 * Abstract component defining what a social platform backend provides: a dependency check, setup,
 * sign-in and sign-out, saved-game read, write and delete by file name, and per-level score
 * lookup. Results come back through callbacks.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

namespace Renrevel.SocialServices
{
    public abstract class SocialService : MonoBehaviour
    {
        public abstract string Name { get; }

        public abstract KeyValuePair<string, DependencyStatus> GetDependencyStatus();
        public abstract void InitializeService(Action<bool> callback);
        public abstract void SignIn(Action<bool> callback);
        public abstract void SignOut();
        /// <summary>
        /// The callback receives success, seconds played and the saved text, as GooglePlayService
        /// supplies them.
        /// </summary>
        public abstract void ReadSaveGame(string filename, Action<bool, float, string> callback = null);
        public abstract void WriteSaveGame(string filename, string saveData, float timePassed, Action<bool, string> callback = null);
        public abstract void DeleteSaveGame(string filename, Action<bool> callback = null);
        public abstract void GetPlayerScore(int level, Action<PlayerScoreData> callback);
    }
}
