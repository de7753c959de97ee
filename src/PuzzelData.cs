/*
 * Shape of the puzzle files in StreamingAssets/Puzzles.
 */
using System;

namespace Renrevel
{
    [Serializable]
    public class PuzzelData
    {
        public Item[] items;

        [Serializable]
        public class Item
        {
            public string puzzle;
            public string solution;
        }
    }
}
