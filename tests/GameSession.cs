// Starts the game through the example host on a fresh data folder and captures what it prints.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Renrevel.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renrevel.Tests
{
    public sealed class GameSession : IDisposable
    {
        /// <summary>
        /// Holds the console writer as it was when this type loaded, so Dispose can put it back.
        /// Inside this class the name shadows System.Console, which is why the real class is always
        /// written out in full.
        /// </summary>
        private static readonly TextWriter Console = System.Console.Out;
        private readonly StringWriter _output = new StringWriter();

        public GameSession(string launchData = null, string dataFolder = null, Action beforeStart = null)
        {
            StandIn.Reset();
            // Each session gets its own temp folder named by a GUID in "N" form (32 hex digits, no
            // dashes). Passing an existing folder lets a later session reuse saved files.
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "renrevel-tests", Guid.NewGuid().ToString("N"));
            Application.StandInPersistentDataPath = DataFolder;
            // These lines put every platform knob back to its default: signed out, sign-in
            // allowed, Play Services status 0, permissions not denied and none granted.
            PlayGamesPlatform.Instance.SignOut();
            PlayGamesPlatform.StandInRefuseSignIn = false;
            Social.Active = null;
            AndroidStandIn.PlayServicesStatus = 0;
            AndroidStandIn.PlayGamesVersion = 52250036;
            AndroidPermissionsManager.StandInDeny = false;
            AndroidPermissionsManager.StandInGranted.Clear();
            Settings.Colors.FetchColorPreferences();
            // Output is redirected before beforeStart and Host.Start, so messages printed during
            // launch are captured in Output.
            System.Console.SetOut(_output);
            // This runs after the reset and before launch, so preferences set here are already in
            // place when the game starts.
            beforeStart?.Invoke();
            Host.Start(launchData);
        }

        public string DataFolder { get; }

        public string Output => _output.ToString();

        public string Screen => Host.DescribeScreen();

        public string Run(params string[] commands)
        {
            // Records the current length, so Run returns only the text that its own commands
            // printed.
            int start = _output.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                Host.Execute(command);
            }
            return _output.ToString().Substring(start);
        }

        public string ViewLine(string view)
        {
            // Screen holds one line per view, shaped "Name: ...". Matching on the name plus a
            // colon avoids prefixes of longer view names, and a view that isn't showing yields an
            // empty string.
            return Screen.Split(Environment.NewLine).FirstOrDefault(l => l.StartsWith(view + ":")) ?? string.Empty;
        }

        public void OpenLevel(int level)
        {
            // Opens level select from the main menu, clicks the level button and lets 24 frames
            // pass for the scene change.
            Run("click MainMenuView 0", "click GameLevelSelectView " + level, "frames 24");
        }

        public static string Solution(int level, bool daily = false)
        {
            return Puzzles(daily)[level].solution;
        }

        public static string Puzzle(int level, bool daily = false)
        {
            return Puzzles(daily)[level].puzzle;
        }

        private static PuzzelData.Item[] Puzzles(bool daily)
        {
            return JsonUtility.FromJson<PuzzelData>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Puzzles", daily ? "Daily.json" : "SinglePlayer.json"))).items;
        }

        /// <summary>
        /// Runs one pass per palette colour and taps every empty cell whose solution digit is that
        /// colour plus one. For example, solution '3' is painted with colour 2. The `except` cell
        /// is left blank, and the default of -1 matches no cell.
        /// </summary>
        public void PaintAll(string puzzle, string solution, int except = -1)
        {
            for (int colour = 0; colour < 9; colour++)
            {
                Run("click GameColorPaletteSelectionView " + colour);
                for (int cell = 0; cell < 81; cell++)
                {
                    if (puzzle[cell] == '0' && solution[cell] - '1' == colour && cell != except)
                    {
                        Run("tap " + cell);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Restores the console. The data folder is left on disk, which the reuse in
            // ServiceTests relies on.
            StandIn.Reset();
            System.Console.SetOut(Console);
        }
    }
}
