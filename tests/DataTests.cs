// The shipped data: puzzles agree with valid solutions, every language file holds the same keys.
using System;
using System.IO;
using System.Linq;
using Renrevel.Locale;
using UnityEngine;
using Xunit;

namespace Renrevel.Tests
{
    public class DataTests
    {
        [Theory]
        [InlineData(false, 70)]
        [InlineData(true, 365)]
        public void PuzzlesAgreeWithValidSolutions(bool daily, int count)
        {
            // Each index re-reads and parses the JSON file twice, once for the puzzle and once for
            // the solution. The count of 70 single-player or 365 daily levels must not exceed the
            // file, or indexing throws.
            var items = Enumerable.Range(0, count).Select(i => (Puzzle: GameSession.Puzzle(i, daily), Solution: GameSession.Solution(i, daily))).ToArray();

            // Comparing the distinct count with the level count fails as soon as two levels share
            // the same solution grid.
            Assert.Equal(count, items.Select(i => i.Solution).Distinct().Count());
            foreach (var item in items)
            {
                // A '0' marks an empty cell. Any other character is a given, and it must equal the
                // solution digit in that same cell.
                Assert.All(Enumerable.Range(0, 81), i => Assert.True(item.Puzzle[i] == '0' || item.Puzzle[i] == item.Solution[i]));
                for (int unit = 0; unit < 9; unit++)
                {
                    // Row check: `unit` is the row and i walks its columns, so row 2 covers cells
                    // 18 to 26.
                    Assert.Equal("123456789", Sorted(item.Solution, i => unit * 9 + i));
                    // Column check: i walks the rows of column `unit`, stepping by 9.
                    Assert.Equal("123456789", Sorted(item.Solution, i => i * 9 + unit));
                    // Box check: `unit` picks the box and i the cell inside it. For example, unit
                    // 4 with i 5 gives (3 + 1) * 9 + 3 + 2 = 41, which is row 4, column 5 in the
                    // centre box.
                    Assert.Equal("123456789", Sorted(item.Solution, i => (unit / 3 * 3 + i / 3) * 9 + unit % 3 * 3 + i % 3));
                }
            }
            // Without the daily flag this reads the single-player file. It pins cell 9, the first
            // cell of the second row of level 1, as empty.
            Assert.Equal('0', GameSession.Puzzle(1)[9]);
        }

        /// <summary>
        /// Gathers the nine characters at the cells the mapping yields and sorts them. The result
        /// equals "123456789" only when each digit appears exactly once.
        /// </summary>
        private static string Sorted(string grid, Func<int, int> cell)
        {
            return string.Concat(Enumerable.Range(0, 9).Select(i => grid[cell(i)]).OrderBy(c => c));
        }

        [Fact]
        public void EveryLanguageFileHoldsTheKeysOfTheEnglishOne()
        {
            // The file name comes from the enum member's name, so Language.UK reads Locale/UK.json
            // from the streaming assets folder.
            LocalizationItem[] Load(Language language) => JsonUtility.FromJson<LocalizationData>(
                File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Locale", language + ".json"))).items;
            var english = Load(Language.UK).Select(i => i.key).OrderBy(k => k).ToArray();

            Assert.Contains(LocalizationKey.UI_LEAVE_GAME_CONFIRM, english);
            Assert.All(Enum.GetValues<Language>(), language =>
            {
                LocalizationItem[] items = Load(language);
                // Both key lists are sorted and compared element by element. A missing, extra or
                // duplicated key in any language fails the test.
                Assert.Equal(english, items.Select(i => i.key).OrderBy(k => k));
                Assert.All(items, i => Assert.False(string.IsNullOrWhiteSpace(i.value)));
                // First() throws if the file lacks this key. The value must keep the {0}
                // placeholder so the message can be formatted.
                Assert.Contains("{0}", items.First(i => i.key == LocalizationKey.UI_FAILED_SOCIAL_LOGIN).value);
            });
        }
    }
}
