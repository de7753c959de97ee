/*
 * A player's leaderboard score as read from the social service.
 */
using System;

namespace Renrevel
{
    [Serializable]
    public class PlayerScoreData
    {
        public long Score;
        public bool IsValid;
    }
}
