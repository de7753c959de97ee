// Jobs 1-3: launch, deep-link launch with its validation, and the main menu.
using System;
using System.Text;
using UnityEngine;
using Xunit;

namespace Renrevel.Tests
{
    public class LaunchTests
    {
        private const string BaseUrl = "https://puzzle-links.example/.well-known/?";

        private static string Link(string data)
        {
            // The link query is the base64 of the UTF-8 payload, which is 81 puzzle characters
            // followed by 81 solution characters.
            return BaseUrl + Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }

        [Fact]
        public void LaunchLoadsTheMainMenuWithTheGreetingOfTheCurrentLanguage()
        {
            // The French language is stored before launch, so both the greeting and the button
            // text come from the French file.
            using (var game = new GameSession(beforeStart: () => PlayerPrefs.SetString("Language", "FR")))
            {
                Assert.Contains("DEFAULT GAME LAUNCH", game.Output);
                Assert.StartsWith("scene 01_MainMenu | title Bienvenue !", game.Screen);
                Assert.Contains("Jouer", game.ViewLine("MainMenuView"));
            }
        }

        [Fact]
        public void DeepLinkOpensTheDailySceneOnTheLinkedPuzzle()
        {
            string puzzle = GameSession.Puzzle(5), solution = GameSession.Solution(5);
            using (var game = new GameSession(Link(puzzle + solution)))
            {
                Assert.StartsWith("scene 04_SingleplayerDaily", game.Screen);
                Assert.Equal(puzzle, Grid.CellsAsString);
                Assert.Equal(solution, Grid.SolutionAsString);
            }
        }

        [Theory]
        [InlineData(1, "DATA LENGTH INCORRECT")]
        [InlineData(2, "PUZZLE UNEQUAL TO SOLUTION")]
        [InlineData(3, "DUPLICATE VALUE IN ROW")]
        [InlineData(4, "DUPLICATE VALUE IN COLUMN")]
        [InlineData(5, "DUPLICATE VALUE IN BOX")]
        [InlineData(6, "VALUE NOT AN INTEGER")]
        public void BadDeepLinksAreLoggedAndOpenTheMainMenu(int fault, string message)
        {
            string puzzle = GameSession.Puzzle(5), solution = GameSession.Solution(5);
            char given = puzzle[0];
            // Case 1 drops a solution character, giving 161 characters. Case 2 replaces the
            // puzzle's first character with a digit other than the given one. Case 6 puts 'x'
            // first in both grids. Cases 3 to 5 overwrite cell 1, 9 or 10 with the digit of cell
            // 0, and those cells share row 0, column 0 or box 0 with it. Twice then uses the
            // damaged grid as both puzzle and solution.
            string data = fault switch
            {
                1 => puzzle + solution.Substring(1),
                2 => (given == '1' ? "2" : "1") + puzzle.Substring(1) + solution,
                6 => "x" + puzzle.Substring(1) + "x" + solution.Substring(1),
                _ => Twice(solution.Remove(fault == 3 ? 1 : fault == 4 ? 9 : 10, 1).Insert(fault == 3 ? 1 : fault == 4 ? 9 : 10, solution.Substring(0, 1)))
            };
            using (var game = new GameSession(Link(data)))
            {
                // Each bad link must log its specific reason and fall back to the main menu rather
                // than opening a puzzle.
                Assert.Contains("DATA INVALID : " + message, game.Output);
                Assert.StartsWith("scene 01_MainMenu", game.Screen);
            }
        }

        private static string Twice(string grid)
        {
            return grid + grid;
        }

        [Fact]
        public void MainMenuOpensLevelSelectDailyAndAboutAndMarksANewDaily()
        {
            using (var game = new GameSession())
            {
                // The marker appears while today's daily has not been opened yet.
                Assert.Contains("New puzzle!", game.ViewLine("MainMenuView"));

                game.Run("click MainMenuView 2");
                // Button 2 opens About, and the main menu line disappears while About is shown.
                // About button 1 opens the link and -1 closes the panel.
                Assert.Equal(string.Empty, game.ViewLine("MainMenuView"));
                Assert.Contains("OPEN URL https://example.com/puzzles", game.Run("click AboutView 1"));
                game.Run("click AboutView -1");
                Assert.Equal(string.Empty, game.ViewLine("AboutView"));

                game.Run("click MainMenuView 4", "frames 24");
                Assert.StartsWith("scene 04_SingleplayerDaily", game.Screen);
                // The daily index is day of year minus one, clamped to 0 through 364. Day 366 of a
                // leap year therefore reuses puzzle 364.
                Assert.Equal(GameSession.Puzzle(Mathf.Clamp(DateTime.Now.DayOfYear - 1, 0, 364), true), Grid.CellsAsString);
                // Options button 1 opens the options and button 7 leaves the game. After
                // returning, the new-puzzle marker is gone.
                game.Run("click GameOptionsView 1", "click GameOptionsView 7", "frames 24");
                Assert.StartsWith("scene 01_MainMenu", game.Screen);
                Assert.DoesNotContain("New puzzle!", game.Screen);

                game.Run("click MainMenuView 0");
                Assert.StartsWith("scene 02_LevelSelect", game.Screen);
            }
        }
    }
}
