// Jobs 11-15: options menu, settings, colours, language, instructions and tutorials.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Renrevel.Tests
{
    /// <summary>
    /// Each test drives a GameSession with textual commands ("click View index", "frames n", "key",
    /// "tap", "hold", "slider") and then checks the rendered view lines, static Settings values or
    /// the session's output log. Sessions are disposed by using blocks. A second session built on
    /// the first one's DataFolder reloads whatever the first one stored.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void OptionsMenuTogglesMusicAndSoundAndOpensItsViews()
        {
            using (var game = new GameSession())
            {
                // The rendered line pairs each bracketed click index with its label, so index 5 is
                // the music toggle, 4 the sound toggle, 8 Settings, 6 instructions and 7 Leave.
                game.Run("click GameOptionsView 1");
                Assert.Contains("[5] | ♫ | on | [4] | ♪ | on | [8] | Settings | [6] | ? | [7] | Leave", game.ViewLine("GameOptionsView"));
                game.Run("click GameOptionsView 5", "click GameOptionsView 4");
                Assert.False(Settings.MusicEnabled);
                // Once the sound toggle is off, no Sound component may be alive in the scene.
                Assert.Empty(Object.FindObjectsOfType<Sound>());
                // The game enters a level and reopens the options menu, so the two off states must
                // survive the scene changes.
                game.Run("click MainMenuView 0", "frames 30", "click GameLevelSelectView 0", "frames 24", "click GameOptionsView 1");
                Assert.Contains("[5] | ♫ | off | [4] | ♪ | off", game.ViewLine("GameOptionsView"));

                game.Run("click GameOptionsView 6");
                Assert.Contains("Basics", game.ViewLine("GameInstructionsView"));
                game.Run("click GameInstructionsView -1", "click GameOptionsView 1", "click GameOptionsView 8");
                Assert.Contains("Highlight cells", game.ViewLine("SettingsView"));
                game.Run("click SettingsView -1", "click GameOptionsView 1");
                // After the instructions and settings round trips, the reopened menu must lack the
                // [7] Leave entry that the first check saw.
                Assert.DoesNotContain("[7]", game.ViewLine("GameOptionsView"));

                game.Run("key escape");
                Assert.Contains("Leave this game?", game.ViewLine("PopupView"));
                // Popup button 2 dismisses the leave prompt, since the options menu can be
                // reopened afterwards. Choosing Leave from the menu then lands on the level select
                // scene once its 24 frames of transition have run.
                game.Run("click PopupView 2", "click GameOptionsView 1", "click GameOptionsView 7", "frames 24");
                Assert.StartsWith("scene 02_LevelSelect", game.Screen);
                // From the level select, escape plus popup button 1 goes back one screen, and a
                // further escape there raises the quit prompt.
                game.Run("key escape", "click PopupView 1", "frames 24", "key escape");
                Assert.Contains("Quit the app?", game.ViewLine("PopupView"));
                game.Run("click PopupView 1");
                Assert.True(StandIn.QuitRequested);
            }
        }

        [Fact]
        public void SettingsTogglesPersistAndDriveTheBoardAndScreen()
        {
            string folder;
            using (var game = new GameSession())
            {
                folder = game.DataFolder;
                game.OpenLevel(0);
                // By default the rotation lock is on, so a simulated device rotation is refused.
                Assert.Contains("ORIENTATION LOCKED", game.Run("rotate"));
                // These three settings clicks together switch cell highlighting off, put the
                // palette into shape mode and release the orientation lock, as the three checks
                // below confirm.
                game.Run("click GameOptionsView 1", "click GameOptionsView 8", "click SettingsView 3", "click SettingsView 1", "click SettingsView 2");
                Assert.Contains("Highlight cells | off", game.ViewLine("SettingsView"));
                Assert.Contains("[0] | ● | [1] | ▲", game.ViewLine("GameColorPaletteSelectionView"));
                Assert.Contains("DEVICE TURNED", game.Run("rotate"));
                Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
                // Toggling the same entry again restores the lock, so the stored value ends up
                // true.
                game.Run("click SettingsView 2");
                Assert.Contains("ORIENTATION LOCKED", game.Run("rotate"));
            }
            // Reusing the folder makes the new session read the preferences the first one wrote.
            using (var game = new GameSession(dataFolder: folder))
            {
                Assert.False(Settings.HighlightCellsEnabled);
                Assert.True(Settings.ShapeModeEnabled);
                Assert.True(Settings.ScreenRotationLockEnabled);
            }
        }

        [Fact]
        public void ColourEditorSavesResetsAndRedrawsTheBoard()
        {
            string folder;
            using (var game = new GameSession())
            {
                folder = game.DataFolder;
                game.OpenLevel(0);
                int redraws = 0;
                // The counter records every board redraw request raised during the colour edits.
                // It is removed before the session ends so it does not keep counting afterwards.
                System.Action<Events.RequestRedrawBoardEvent> count = e => redraws++;
                EventManager.Subscribe(count);
                game.Run("click GameOptionsView 1", "click GameOptionsView 8", "click SettingsView 4", "click ColorSelectionView 3");
                Assert.Contains("Hue", game.ViewLine("ColorSelectionView"));
                // Hue 0 with the other two sliders at 1 is pure red, which the editor shows as
                // #FF0000.
                game.Run("slider ColorSelectionView 0 0", "slider ColorSelectionView 1 1", "slider ColorSelectionView 2 1");
                Assert.Contains("#FF0000", game.ViewLine("ColorSelectionView"));
                // Going back from the editor commits the edited colour to slot 3.
                game.Run("click ColorSelectionView -1");
                Assert.Equal("FF0000", ColorUtility.ToHtmlStringRGB(Settings.Colors.Get(3)));
                game.Run("click ColorSelectionView 4", "slider ColorSelectionView 0 0.5", "click ColorSelectionView 11");
                // The hue comes from the stored colour of slot 4. It is compared to the first
                // slider to three decimal places, so after button 11 the slider must reflect the
                // saved colour and not the 0.5 just dragged.
                Color.RGBToHSV(Settings.Colors.Get(4), out float hue, out float saturation, out float value);
                Assert.Equal(hue, Object.FindObjectOfType<ColorSelectionView>().GetComponentsInChildren<UnityEngine.UI.Slider>()[0].value, 3);
                game.Run("click ColorSelectionView -1", "click ColorSelectionView -1");
                Assert.Contains("Highlight cells", game.ViewLine("SettingsView"));
                // The whole edit sequence must raise exactly one redraw request.
                Assert.Equal(1, redraws);
                EventManager.Unsubscribe(count);
            }
            using (var game = new GameSession(dataFolder: folder))
            {
                // The red chosen in the earlier session is already drawn on the start screen.
                Assert.Contains("FF0000", game.Screen);
                game.Run("click GameOptionsView 1", "click GameOptionsView 8", "click SettingsView 4", "click ColorSelectionView 10");
                // ColorUtility.ToHtmlStringRGB returns hex without a leading '#', so one is
                // prepended to match the default table. Button 10 resets slot 3 to that default.
                Assert.Equal(Constants.DEFAULT_COLORS[3], "#" + ColorUtility.ToHtmlStringRGB(Settings.Colors.Get(3)));
            }
        }

        [Fact]
        public void BrokenColourPreferencesResetToDefaults()
        {
            using (var game = new GameSession())
            {
                // Slot 5 first gets a non-default colour, so the reset below has a visible effect
                // to check.
                Settings.Colors.Set(5, new Color(0.2f, 0.4f, 0.6f));
                PlayerPrefs.SetString("Colors", "{broken");
                // Reloading from the malformed "Colors" preference must log the reset notice and
                // restore the defaults instead of throwing.
                Settings.Colors.FetchColorPreferences();
                Assert.Contains("RESETTING TO DEFAULT COLOR SCHEME", game.Output);
                Assert.Equal(Constants.DEFAULT_COLORS[5], "#" + ColorUtility.ToHtmlStringRGB(Settings.Colors.Get(5)));
            }
        }

        [Fact]
        public void ChosenLanguageTranslatesEveryTextAndPersists()
        {
            string folder;
            using (var game = new GameSession())
            {
                folder = game.DataFolder;
                // The language list offers English at index 0 and Deutsch at 1. Index 7 selects
                // the code "RU".
                game.Run("click LanguageView -1");
                Assert.Contains("[0] | English | [1] | Deutsch", game.ViewLine("LanguageView"));
                game.Run("click LanguageView 7");
                Assert.Equal("RU", Settings.Language);
                // A successful switch writes no error to the output, and the list view closes, so
                // the English entry disappears.
                Assert.DoesNotContain("ERROR", game.Output);
                Assert.Contains("Играть", game.ViewLine("MainMenuView"));
                Assert.DoesNotContain("[0] | English", game.ViewLine("LanguageView"));
                game.Run("click MainMenuView 0", "frames 24", "click GameLevelSelectView 0", "frames 24");
                Assert.Contains("Уровень 01", game.Screen);
            }
            // A fresh session over the same data starts in the chosen language without any
            // missing-translation markers.
            using (var game = new GameSession(dataFolder: folder))
            {
                Assert.StartsWith("scene 01_MainMenu | title Добро пожаловать!", game.Screen);
                Assert.DoesNotContain("Localized text not found", game.Screen);
            }
        }

        [Fact]
        public void InstructionsPageThroughSetsWhileTheGamePauses()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                game.Run("click GameOptionsView 1", "click GameOptionsView 6", "click GameInstructionsView 3");
                // The timer text is captured while the instructions are open so it can be compared
                // later.
                string timer = game.ViewLine("GameTimerView");
                // The page counter starts at 1 of 7 with only Next. From the third page both Next
                // and Previous are offered.
                Assert.Contains("1/7 | [1] | Next", game.ViewLine("GameInstructionsView"));
                game.Run("click GameInstructionsView 1", "click GameInstructionsView 1");
                Assert.Contains("3/7 | [1] | Next | [2] | Previous", game.ViewLine("GameInstructionsView"));
                game.Run("click GameInstructionsView 2");
                Assert.Contains("2/7", game.ViewLine("GameInstructionsView"));
                // The timer has not moved while the instructions are shown, meaning the game stays
                // paused.
                Assert.Equal(timer, game.ViewLine("GameTimerView"));
                game.Run("click GameInstructionsView -1");
                Assert.Contains("[3] | Basics | [4]", game.ViewLine("GameInstructionsView"));
                game.Run("click GameInstructionsView -1", "frames 24");
                // A closed view renders as an empty line. After 24 frames with it closed, the
                // timer has advanced again.
                Assert.Equal(string.Empty, game.ViewLine("GameInstructionsView"));
                Assert.NotEqual(timer, game.ViewLine("GameTimerView"));
            }
        }

        [Fact]
        public void TutorialsOpenStepsAndAdvanceByNextOrByTheirCondition()
        {
            using (var game = new GameSession())
            {
                game.OpenLevel(0);
                Assert.Contains("Welcome!", game.ViewLine("TutorialView"));
                // After the opening step, five Next clicks reach a step without Next, which only
                // advances when its condition is met.
                game.Run("click TutorialView 3", "click TutorialView 2", "click TutorialView 2", "click TutorialView 2", "click TutorialView 2", "click TutorialView 2");
                Assert.DoesNotContain("[2] | Next", game.ViewLine("TutorialView"));
                game.Run("click GameColorPaletteSelectionView 0");
                Assert.Contains("tap an empty cell", game.ViewLine("TutorialView"));
                // The tapped cell is the index of the first '0' character in level 0's puzzle
                // string, which satisfies the "tap an empty cell" step.
                game.Run("tap " + GameSession.Puzzle(0).IndexOf('0'));
                game.Run("click TutorialView -1");
                Assert.DoesNotContain("[-1]", game.ViewLine("TutorialView"));
            }
            // The preference is written through beforeStart, ahead of the steps below that open
            // level 1 and later pick button 2 in the level select.
            using (var game = new GameSession(beforeStart: () => PlayerPrefs.SetInt("MaxOfflineLevel", 2)))
            {
                game.OpenLevel(1);
                Assert.Equal(new[] { -1, -1, -1, -1, 4, -1, 6, -1, -1 }, Grid.CellAt(9).UserCandidates);
                game.Run("click TutorialView 3", "click TutorialView 2", "click TutorialView 2", "click TutorialView 2", "click GameColorPaletteSelectionView 1", "hold 10");
                // Holding cell 10 with palette entry 1 must leave every candidate of that cell at
                // -1.
                Assert.Equal(-1, Grid.CellAt(10).UserCandidates.Max());
                string step = game.ViewLine("TutorialView");
                // IndexOf('0', 11) finds the first '0' at or after index 11. Holding that cell
                // meets the step's condition and moves the tutorial on.
                game.Run("hold " + GameSession.Puzzle(1).IndexOf('0', 11));
                Assert.NotEqual(step, game.ViewLine("TutorialView"));
                // Level 2's tutorial, after the opening and three Next clicks, shows a step
                // mentioning 15 that again waits on its condition rather than Next.
                game.Run("key escape", "click PopupView 1", "frames 24", "click GameLevelSelectView 2", "frames 24", "click TutorialView 3", "click TutorialView 2", "click TutorialView 2", "click TutorialView 2");
                Assert.Contains("15", game.ViewLine("TutorialView"));
                Assert.DoesNotContain("[2] | Next", game.ViewLine("TutorialView"));
            }
        }
    }
}
