/*
 * Supplies puzzle and solution strings to callers, either from a deeplink pair held in memory or
 * from a JSON puzzle list in streaming assets, picking one entry by index. File reads run as a
 * coroutine, so Get and GetDaily hand back their result later through a callback rather than
 * returning it.
 */
using System;
using System.Collections;
using System.IO;

using UnityEngine;

namespace Renrevel
{
    public class PuzzleStore : SinglePersistentInstance
    {
        private string _deeplinkPuzzle = string.Empty;
        private string _deeplinkSolution = string.Empty;

        public void SetDeeplinkPuzzle(string puzzle, string solution)
        {
            _deeplinkPuzzle = puzzle;
            _deeplinkSolution = solution;
        }

        public void UnsetDeeplinkPuzzle()
        {
            _deeplinkPuzzle = string.Empty;
            _deeplinkSolution = string.Empty;
        }

        public bool HasDeeplinkPuzzle(out PuzzleDataCollection puzzleCollection)
        {
            puzzleCollection = new PuzzleDataCollection()
            {
                Puzzle = _deeplinkPuzzle,
                Solution = _deeplinkSolution
            };
            // The out value is filled even when this returns false. For the deeplink to count,
            // both strings must be 81 characters long, one per cell of a 9×9 grid.
            return _deeplinkPuzzle.Length == 81 && _deeplinkSolution.Length == 81;
        }

        public void Get(int level, Action<PuzzleDataCollection> callback, bool isDaily = false)
        {
            string path = string.Empty;
            if(!isDaily)
            {
                path = Path.Combine(Application.streamingAssetsPath, "Puzzles/SinglePlayer.json");
            }
            else
            {
                path = Path.Combine(Application.streamingAssetsPath, "Puzzles/Daily.json");
            }

            StartCoroutine(ReadFile(path, (dataAsJson) =>
            {
                // When the read yields no text, the callback is never invoked. level indexes items
                // directly, so it must lie within the list.
                if(!string.IsNullOrEmpty(dataAsJson))
                {
                    PuzzelData jsonObject = JsonUtility.FromJson<PuzzelData>(dataAsJson);
                    var puzzleCollection = new PuzzleDataCollection()
                    {
                        Puzzle = jsonObject.items[level].puzzle,
                        Solution = jsonObject.items[level].solution
                    };

                    callback(puzzleCollection);
                }
            }));
        }

        public void GetDaily(Action<PuzzleDataCollection> callback)
        {
            // DayOfYear runs from 1 to 366; minus one and clamped to 364, 1 February gives 31, and
            // day 366 of a leap year reuses entry 364.
            int level = Mathf.Clamp(DateTime.Now.DayOfYear - 1, 0, 364);
            Get(level, callback, true);
        }

        IEnumerator ReadFile(string fileName, Action<string> callback)
        {
            using (var reader = new WWW(fileName))
            {
                // Waits until the request completes before its text is read.
                yield return reader;

                callback(reader.text);
            }
        }
    }
}
