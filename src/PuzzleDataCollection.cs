/*
 * One puzzle and its solution as 81-digit strings.
 */
using System;

namespace Renrevel
{
    [Serializable]
    public class PuzzleDataCollection
    {
        public string Puzzle;
        public string Solution;
    }
}
