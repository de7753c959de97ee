/*
 * A saved game in progress: values, the player's candidates and the time played.
 */
using System;

namespace Renrevel
{
    [Serializable]
    public class PuzzleSaveData
    {
        public string PuzzleValues;
        public string CandidateValues;
        public float TimePassed;
    }
}
