// Jobs 4-10 and 19: level select, play, saves, finished view, daily, help tools, pause, solver.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Renrevel.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Re-reads the single-player file on each access.
        /// </summary>
        private static string Level0 => GameSession.Puzzle(0);

        /// <summary>
        /// Returns the cell index of the `skip`-th empty cell whose solution digit is colour plus
        /// one. The solution used is always level 0's, so every caller passes Level0, and First()
        /// throws when no such cell exists.
        /// </summary>
        private static int Empty(string puzzle, int colour, int skip = 0)
        {
            string solution = puzzle == Level0 ? GameSession.Solution(0) : null;
            return Enumerable.Range(0, 81).Where(i => puzzle[i] == '0' && solution[i] - '1' == colour).Skip(skip).First();
        }

        [Fact]
        public void LevelSelectShowsUnlockedLevelsAndOpensTheChosenOne()
        {
            // With MaxOfflineLevel set to 3, the buttons for indices 0 through 3 show, labelled 01
            // to 04, and 05 stays hidden.
            using (var game = new GameSession(beforeStart: () => PlayerPrefs.SetInt("MaxOfflineLevel", 3)))
            {
                string sounds = game.Run("click MainMenuView 0", "frames 24");
                Assert.Contains("SOUND LevelSelectScroll", sounds);
                Assert.Contains("SOUND LevelUnlock", sounds);
                Assert.Contains("[3] | 04", game.ViewLine("GameLevelSelectView"));
                Assert.DoesNotContain("05", game.ViewLine("GameLevelSelectView"));

                game.Run("click GameLevelSelectView 2", "frames 24");
                Assert.Equal(2, Settings.CurrentLevel);
                Assert.StartsWith("scene 03_Singleplayer | title Level 03", game.Screen);
                Assert.Equal(GameSession.Puzzle(2), Grid.CellsAsString);

                // Escape opens a confirm popup and button 1 accepts. The first round returns to
                // level select and the second to the main menu.
                game.Run("key escape", "click PopupView 1", "frames 24", "key escape", "click PopupView 1", "frames 24");
                Assert.StartsWith("scene 01_MainMenu", game.Screen);
            }
        }

        [Fact]
        public void BoardClicksPaintClearMarkAndReportClashes()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                // `cell` and `other` are the first and second empty cells whose answer is 1.
                int cell = Empty(Level0, 0), other = Empty(Level0, 0, 1);
                int given = Level0.IndexOf('1');
                // Palette colour 0 paints digit '1'.
                game.Run("click GameColorPaletteSelectionView 0", "tap " + cell);
                Assert.Equal('1', Grid.CellsAsString[cell]);

                // Picks another empty cell in the same row. For cell 12 the row starts at 9.
                // Painting '1' there would repeat the row's '1', so the tap plays the wrong sound
                // and leaves the cell empty.
                int rowmate = cell / 9 * 9 + Enumerable.Range(0, 9).First(c => Level0[cell / 9 * 9 + c] == '0' && cell / 9 * 9 + c != cell);
                Assert.Contains("SOUND Wrong", game.Run("tap " + rowmate));
                Assert.Equal('0', Grid.CellsAsString[rowmate]);

                // Tapping a given keeps its digit, and tapping a cell that already holds the
                // selected colour clears it.
                game.Run("tap " + given, "tap " + cell);
                Assert.Equal('1', Grid.CellsAsString[given]);
                Assert.Equal('0', Grid.CellsAsString[cell]);

                // Holding marks a candidate rather than painting: slot 0 now holds colour 0, while
                // CellValue stays -1 (empty).
                game.Run("hold " + other);
                Assert.Equal(0, Grid.CellAt(other).UserCandidates[0]);
                Assert.Equal(-1, Grid.CellAt(other).CellValue);
                // Input mode 1 swaps the gestures, so a tap toggles the candidate off and a hold
                // paints. CellValue is the 0-based colour, not the digit character.
                game.Run("click InputModeView 1", "tap " + other, "hold " + cell);
                Assert.Equal(-1, Grid.CellAt(other).UserCandidates[0]);
                Assert.Equal(0, Grid.CellAt(cell).CellValue);
            }
        }

        [Fact]
        public void FillingTheBoardFinishesTheLevel()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                game.PaintAll(Level0, GameSession.Solution(0));

                Assert.Equal(GameSession.Solution(0), Grid.CellsAsString);
                Assert.Contains("SOUND GameFinished", game.Output);
                // The regex expects the finished view to show Level 01 and a time below ten
                // minutes.
                Assert.Matches(@"Level completed! \| Level 01 \| Time \| 0\d:\d\d", game.ViewLine("GameFinishedView"));
                Assert.Equal(1, Settings.MaxLevel);
                // Saves are stored under the puzzle string, and finishing the level empties that
                // entry.
                Assert.Equal(string.Empty, Settings.Puzzle.Get(Level0));
            }
        }

        [Fact]
        public void LeavingSavesTheGameAndOpeningItAgainOffersToContinue()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                // Colour 2 is digit '3'. `marked` is the second empty cell with that answer.
                int cell = Empty(Level0, 2), marked = Empty(Level0, 2, 1);
                // The 48 frames let the timer run before the game is left through options 1 and 7.
                // Leaving writes the save.
                game.Run("click GameColorPaletteSelectionView 2", "tap " + cell, "hold " + marked, "frames 48", "click GameOptionsView 1", "click GameOptionsView 7", "frames 24");
                Assert.StartsWith("scene 02_LevelSelect", game.Screen);
                Assert.Contains("PuzzleValues", Settings.Puzzle.Get(Level0));

                game.Run("click GameLevelSelectView 0", "frames 24");
                Assert.Contains("Continue your saved game?", game.ViewLine("PopupView"));
                game.Run("click PopupView 1");
                Assert.Equal('3', Grid.CellsAsString[cell]);
                Assert.Equal(2, Grid.CellAt(marked).UserCandidates[2]);
                // The restored timer continues from the saved time, which must read between 3 and
                // 9 seconds.
                Assert.Matches("GameTimerView: 00:0[3-9]", game.ViewLine("GameTimerView"));

                // After leaving again, PopupView 2 declines the continue offer, so the level opens
                // on its untouched puzzle.
                game.Run("key escape", "click PopupView 1", "frames 24", "click GameLevelSelectView 0", "frames 24", "click PopupView 2");
                Assert.Equal(Level0, Grid.CellsAsString);
            }
        }

        /// <summary>
        /// One save is not JSON at all. The other is JSON with only 3 puzzle characters.
        /// </summary>
        [Theory]
        [InlineData("not json")]
        [InlineData("{\"PuzzleValues\":\"123\",\"CandidateValues\":\"\",\"TimePassed\":4}")]
        public void MalformedSavedGamesAreIgnored(string save)
        {
            using (var game = new GameSession(beforeStart: () => PlayerPrefs.SetString(Level0, save)))
            {
                game.OpenLevel(0);
                Assert.Equal(string.Empty, game.ViewLine("PopupView"));
                Assert.Equal(Level0, Grid.CellsAsString);
                // Both saves are skipped without a continue popup, but only the JSON-shaped one
                // logs the malformed message.
                Assert.Equal(save.StartsWith("{"), game.Output.Contains("SAVEDATA IS MALFORMED"));
            }
        }

        [Fact]
        public void FinishedViewSharesRestartsAndStartsTheNextLevel()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                game.Run("solve");
                // Share is button 4, and PopupView 1 agrees to the storage permission. Two frames
                // let the screenshot be written.
                Assert.Contains("PERMISSION REQUEST android.permission.WRITE_EXTERNAL_STORAGE", game.Run("click GameFinishedView 4", "click PopupView 1", "frames 2"));
                Assert.Contains("[1] | Share via | [-1]", game.ViewLine("GameShareScreenshotView"));
                // Exactly one PNG must end up in the session's data folder.
                Assert.Single(Directory.GetFiles(game.DataFolder, "*.png"));
                Assert.Contains("INTENT android.intent.action.SEND type=image/png", game.Run("click GameShareScreenshotView 1"));

                // Closing the share view and pressing Restart (2) resets the board. Solving again
                // and pressing Next (3) opens level 02.
                game.Run("click GameShareScreenshotView -1", "click GameFinishedView 2", "frames 24");
                Assert.Equal(Level0, Grid.CellsAsString);
                game.Run("solve", "click GameFinishedView 3", "frames 24");
                Assert.StartsWith("scene 03_Singleplayer | title Level 02", game.Screen);
            }
        }

        [Fact]
        public void DeclinedPermissionSharesTextAndLeaveReturnsToLevelSelect()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                game.Run("solve");
                // Declining the permission (PopupView 2) shares plain text with the level number
                // and time instead of an image.
                string shared = game.Run("click GameFinishedView 4", "click PopupView 2");
                Assert.Matches("INTENT android.intent.action.SEND type=text/plain .*I solved level 1 in 00:0", shared);
                game.Run("click GameFinishedView 1", "frames 24");
                Assert.StartsWith("scene 02_LevelSelect", game.Screen);
            }
        }

        [Fact]
        public void DailyPuzzleSavesResumesAndFinishes()
        {
            int day = Mathf.Clamp(System.DateTime.Now.DayOfYear - 1, 0, 364);
            string puzzle = GameSession.Puzzle(day, true);
            string solution = GameSession.Solution(day, true);
            using (var game = new GameSession())
            {
                game.Run("click MainMenuView 4", "frames 24", "click GameColorPaletteSelectionView 4");
                int cell = Enumerable.Range(0, 81).First(i => puzzle[i] == '0' && solution[i] == '5');
                // Paints one cell, leaves through the escape popup, reopens the daily and accepts
                // the continue offer, so the painted '5' must survive the save.
                game.Run("tap " + cell, "key escape", "click PopupView 1", "frames 24", "click MainMenuView 4", "frames 24", "click PopupView 1");
                Assert.Equal('5', Grid.CellsAsString[cell]);

                // Undo reverts the painted cell, and the solve command then finishes the daily
                // board.
                game.Run("click GameUndoView 1", "frames 12", "solve");
                Assert.Matches(@"DailyGameFinishedView: Daily puzzle \| 00:0\d \| \[1\]", game.ViewLine("DailyGameFinishedView"));
                game.Run("click DailyGameFinishedView 1", "frames 24");
                Assert.StartsWith("scene 01_MainMenu", game.Screen);
                // Finishing the daily clears its save, which is keyed by the daily puzzle string.
                Assert.Equal(string.Empty, Settings.Puzzle.Get(puzzle));
            }
        }

        [Fact]
        public void HelpToolsSpendCreditsAndAnAdRefillsThem()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                // Undo with nothing recorded plays the unable sound.
                Assert.Contains("SOUND HelpUnableToExecute", game.Run("click GameUndoView 1"));
                int cell = Empty(Level0, 0);
                // Picks the first other colour still listed as a candidate, where Candidates[c] ==
                // c. Painting it is allowed but wrong, because the cell's answer is colour 0.
                int wrong = Enumerable.Range(1, 8).First(c => Grid.CellAt(cell).Candidates[c] == c);
                game.Run("click GameColorPaletteSelectionView " + wrong, "tap " + cell, "click GameUndoView 1", "frames 6");
                Assert.Equal(-1, Grid.CellAt(cell).CellValue);
                // Credits read 14 after this single undo.
                Assert.Equal(14, Settings.HelpCredits);

                string none = game.Run("click GameRevealMistakesView 1", "frames 6", "screen");
                Assert.Contains("GameMessageView: No mistakes found", none);
                // The cell is painted wrong again, so this reveal shows one error marker. The two
                // reveals together take credits from 14 to 4.
                game.Run("tap " + cell, "click GameRevealMistakesView 1", "frames 6");
                Assert.Equal(1, Object.FindObjectOfType<GameBoardUnitErrorView>().transform.GetChild(0).childCount);
                Assert.Equal(4, Settings.HelpCredits);

                // With 4 credits the candidate reveal opens the paint popup. Accepting plays an ad
                // that sets credits to 15, and the reveal then spends all 15.
                Assert.Contains("Not enough paint", game.Run("click GameRevealCandidatesView 1", "screen"));
                Assert.Contains("AD SHOWN", game.Run("click PopupView 1"));
                Assert.Equal(15, Settings.HelpCredits);
                game.Run("click GameRevealCandidatesView 1", "frames 6");
                Assert.Equal(0, Settings.HelpCredits);
                // After the reveal, the player's marks on a sample empty cell equal its computed
                // candidates.
                Assert.Equal(Grid.CellAt(Empty(Level0, 1)).Candidates, Grid.CellAt(Empty(Level0, 1)).UserCandidates);
            }
        }

        [Fact]
        public void PauseStopsTheTimerUntilTheGameContinues()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                // Options 1 opens the menu and pause button 1 stops the clock. The line captured
                // right after must not change over the next 48 frames.
                game.Run("frames 48", "click GameOptionsView 1", "click GamePauseView 1");
                string paused = game.ViewLine("GameTimerView");
                game.Run("frames 48");
                Assert.Equal(paused, game.ViewLine("GameTimerView"));
                game.Run("click GamePauseView 1", "frames 48");
                Assert.NotEqual(paused, game.ViewLine("GameTimerView"));
                // Once play continues, the options panel no longer lists its leave button.
                Assert.DoesNotContain("[7]", game.ViewLine("GameOptionsView"));
            }
        }

        [Fact]
        public void SolverChainSolvesOneStepOrTheWholeBoardThroughCommands()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                int open = Grid.CellsAsString.Count(c => c == '0');
                // One solver step fills exactly one empty cell and records an undo entry.
                game.Run("solve step");
                Assert.Equal(open - 1, Grid.CellsAsString.Count(c => c == '0'));
                Assert.True(SingleInstance<CommandManager>.Instance.HasUndos);

                game.Run("solve");
                Assert.Equal(GameSession.Solution(0), Grid.CellsAsString);
                Assert.Contains("Level completed", game.ViewLine("GameFinishedView"));
            }
        }
    }
}
