/*
 * Startup behaviour that chooses the first scene and its greeting. Awake reads the Android launch
 * intent. If its data contains the known base address, the remainder is Base64-decoded as UTF-8
 * and checked by ValidateInput. On success the puzzle goes to PuzzleStore and the target becomes
 * "04_SingleplayerDaily". Start then sets rendering limits, picks the greeting whose language
 * matches Settings.Language, and asks SceneManager to load the chosen scene. Unity runs Awake
 * before Start, so the scene choice is already made when Start reads it.
 */
using Renrevel.Locale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Renrevel
{
    public class FirstResponse : MonoBehaviour
    {
        /// <summary>
        /// Serializable so the Greetings array can be filled with one entry per language in the
        /// Unity inspector.
        /// </summary>
        [Serializable]
        private class Greeting
        {
            public string Text;
            public Language Language;
        }
        [SerializeField]
        private Greeting[] Greetings;
        /// <summary>
        /// Default target; Awake overwrites it only after a deeplink passes validation.
        /// </summary>
        private string _sceneToLoad = "01_MainMenu";

        private void Awake()
        {
            // Everything sits in one try block, so a failure such as malformed Base64
            // (FromBase64String throws FormatException) is only logged and the default scene
            // stays.
            try
            {
                // The using blocks dispose each Java object handle once the intent has been read.
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (var intent = currentActivity.Call<AndroidJavaObject>("getIntent"))
                {
                    var intentData = intent.Call<string>("getDataString");

                    Logger.Log("LINK : " + intentData);

                    // A null, empty or whitespace-only data string is treated as an ordinary
                    // launch.
                    if (string.IsNullOrEmpty(intentData) || intentData.Trim() == string.Empty)
                    {
                        Logger.Log("DEFAULT GAME LAUNCH");
                    }
                    else if (intentData.Contains(deeplinkBaseUrl))
                    {
                        Logger.Log("DEEPLINK GAME LAUNCH");

                        // Replace strips the base address wherever it occurs, leaving only the
                        // encoded payload.
                        var encoded = intentData.Replace(deeplinkBaseUrl, string.Empty);
                        var encodedBytes = Convert.FromBase64String(encoded);
                        var raw = Encoding.UTF8.GetString(encodedBytes);

                        Logger.Log("RAW DATA : " + raw);

                        if (ValidateInput(raw))
                        {
                            // The first 81 characters are the puzzle and the next 81 the solution,
                            // the same split ValidateInput checked.
                            SingleInstance<PuzzleStore>.Instance.SetDeeplinkPuzzle(
                                raw.Substring(0, 81),
                                raw.Substring(81, 81));

                            _sceneToLoad = "04_SingleplayerDaily";
                        }
                    }
                    else
                    {
                        Logger.LogWarning("LAUNCH INTENT NOT SUPPORTED");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("LAUNCH INTENT COULD NOT BE READ " + ex.Message);
            }
        }

        void Start()
        {
            // setup rendering
            QualitySettings.vSyncCount = 0;
            // A vSyncCount of 0 turns off vertical sync, which Unity requires for targetFrameRate
            // to apply; frames are then capped at 24 per second.
            Application.targetFrameRate = 24;

            // Static Game Init
            var greeting = string.Empty;
            // There is no break, so if two entries share a language the last one wins; with no
            // match the greeting stays empty.
            foreach(var text in Greetings)
            {
                if (text.Language.ToString() == Settings.Language) greeting = text.Text;
            }

            SingleInstance<SceneManager>.Instance.LoadScene(_sceneToLoad, greeting);
        }

        private string deeplinkBaseUrl = "https://puzzle-links.example/.well-known/?";

        /// <summary>
        /// Accepts exactly 162 characters, puzzle first and solution second. Each given puzzle
        /// digit must equal its solution digit, and each '0' in the puzzle needs a nonzero solution
        /// digit. Every solution character must parse as an integer, and no solution value may
        /// repeat within a row, column or 3x3 box.
        /// </summary>
        private bool ValidateInput(string data)
        {
            if (data.Length != 162) // 81 Puzzle + 81 Solution
            {
                Logger.Log("DATA INVALID : DATA LENGTH INCORRECT");
                return false;
            }

            int n = -1;
            var puzzle = data.Substring(0, 81);
            var solution = data.Substring(81, 81);

            Dictionary<int, List<int>> row = new Dictionary<int, List<int>>() { { 0, new List<int>() }, 
                                                                                { 1, new List<int>() },
                                                                                { 2, new List<int>() },
                                                                                { 3, new List<int>() },
                                                                                { 4, new List<int>() },
                                                                                { 5, new List<int>() },
                                                                                { 6, new List<int>() },
                                                                                { 7, new List<int>() },
                                                                                { 8, new List<int>() }};
            Dictionary<int, List<int>> column = new Dictionary<int, List<int>>() { { 0, new List<int>() },
                                                                                { 1, new List<int>() },
                                                                                { 2, new List<int>() },
                                                                                { 3, new List<int>() },
                                                                                { 4, new List<int>() },
                                                                                { 5, new List<int>() },
                                                                                { 6, new List<int>() },
                                                                                { 7, new List<int>() },
                                                                                { 8, new List<int>() }};
            Dictionary<int, List<int>> box = new Dictionary<int, List<int>>() { { 0, new List<int>() },
                                                                                { 1, new List<int>() },
                                                                                { 2, new List<int>() },
                                                                                { 3, new List<int>() },
                                                                                { 4, new List<int>() },
                                                                                { 5, new List<int>() },
                                                                                { 6, new List<int>() },
                                                                                { 7, new List<int>() },
                                                                                { 8, new List<int>() }};

            for (int index = 0; index < 81; index++)
            {
                // Invalid puzzle - given value differs from solution, or empty cell has no solution value
                if (puzzle[index] != solution[index] || puzzle[index] == '0') 
                {
                    if (puzzle[index] != '0' || solution[index] == '0')
                    {
                        Logger.Log("DATA INVALID : PUZZLE UNEQUAL TO SOLUTION");
                        return false;
                    }
                }
                
                // Invalid puzzle - is not an integer
                if (!int.TryParse(solution[index].ToString(), out n)) 
                {
                    Logger.Log("DATA INVALID : VALUE NOT AN INTEGER");
                    return false; 
                }

                // rows
                var rowIndex = index / 9;
                var columnIndex = index % 9;
                // Boxes are numbered left to right, top to bottom: index 40 gives row 4, column 4
                // and box 1*3+1 = 4, and index 80 gives box 8. The % 3 never changes the result,
                // because columnIndex / 3 is at most 2.
                var boxIndex = ((rowIndex / 3) * 3) + (columnIndex / 3 % 3);
                    
                // Invalid puzzle - duplicate number in row
                if (row[rowIndex].Contains(n))
                {
                    Logger.Log("DATA INVALID : DUPLICATE VALUE IN ROW");
                    return false;
                }

                // Invalid puzzle - duplicate number in column
                if (column[columnIndex].Contains(n))
                {
                    Logger.Log("DATA INVALID : DUPLICATE VALUE IN COLUMN");
                    return false; 
                }

                // Invalid puzzle - duplicate number in box
                if (box[boxIndex].Contains(n))
                { 
                    Logger.Log("DATA INVALID : DUPLICATE VALUE IN BOX");
                    return false; 
                }

                // add valid numbers
                row[rowIndex].Add(n);
                column[columnIndex].Add(n);
                box[boxIndex].Add(n);
            }

            // Reaching here means all 81 cells passed every check.
            return true;
        }
    }
}
