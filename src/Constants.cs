/*
 * Game-wide constants; leaderboard and achievement ids are placeholders.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrevel
{
    public static class Constants
    {
        public const int BOARD_SIZE = 81;
        /// <summary>
        /// Marks an empty value, matching the -1 that Cell uses for unset values and unmarked
        /// candidates.
        /// </summary>
        public const int NONE = -1;

        public static readonly string[] DEFAULT_COLORS =
        {
            "#E53935", "#FB8C00", "#FDD835", "#43A047", "#00ACC1", "#1E88E5", "#8E24AA", "#EC407A", "#6D4C41"
        };

        public static class SocialServices
        {
            public const string GooglePlay = "GooglePlay";
            public const string Facebook = "Facebook";
        }

        /// <summary>
        /// Holds seventy ids, leaderboard_level_01 through leaderboard_level_70; index 0 belongs to
        /// level 1.
        /// </summary>
        public static readonly string[] leaderboard_level =
            Enumerable.Range(1, 70).Select(n => "leaderboard_level_" + n.ToString("00")).ToArray();

        /// <summary>
        /// Maps each milestone id to its level number, for example achievement_level_05 to 5.
        /// </summary>
        public static readonly Dictionary<string, int> achievement_level =
            new[] { 1, 5, 10, 20, 30, 40, 50, 60, 70 }.ToDictionary(n => "achievement_level_" + n.ToString("00"), n => n);
    }
}
