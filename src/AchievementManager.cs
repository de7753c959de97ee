/*
 * Awards achievements when a game finishes. On each finished game, if the player is signed in to
 * the social platform, it loads the achievement list and reports full progress for every
 * incomplete achievement whose level entry in Constants.achievement_level is at or below the
 * highest unlocked level. Each award also sends an analytics event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

namespace Renrevel
{
    public class AchievementManager : SingleInstance
    {
        private void OnEnable()
        {
            EventManager.Subscribe<Events.GameFinishedEvent>(OnGameFinished);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.GameFinishedEvent>(OnGameFinished);
        }

        private void OnGameFinished(Events.GameFinishedEvent evt)
        {
            // Signed-out players get nothing here, and nothing is queued for later.
            if (Social.localUser.authenticated)
            {
                Social.LoadAchievements(achievements =>
                {
                    for (int i = 0; i < achievements.Length; i++)
                    {
                        if (achievements[i].completed == false)
                        {
                            // The unlock level is looked up by matching the achievement id against
                            // the keys of the table. For example, an entry at level 3 is awarded
                            // once Settings.MaxLevel reaches 3.
                            if (Constants.achievement_level.FirstOrDefault(a => a.Key == achievements[i].id).Value <= Settings.MaxLevel)
                            {
                                AwardAchievement(achievements[i].id);
                            }
                        }
                    }
                });
            }
        }

        private void AwardAchievement(string achievementID)
        {
            Analytics.CustomEvent("AchievementUnlocked", new System.Collections.Generic.Dictionary<string, object>
            {
                { "Version", Application.version },
                { "achievementID", achievementID }
            });

            // A value of 100 reports the achievement as complete. The result callback is ignored.
            Social.ReportProgress(achievementID, 100.00d, success => { });
        }
    }
}
