// Jobs 16-18 and 20: social services, sound, popups and messages, UI controls.
using System.IO;
using Renrevel.Example;
using Renrevel.Locale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Renrevel.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void SignInAndOutSwapTheButtonsAndTheFailurePopupOffersTryAgain()
        {
            using (var game = new GameSession())
            {
                // Sign-in button 2 signs in, and the view then offers sign-out as button 1.
                game.Run("click SocialSignInView 2");
                Assert.Contains("[1] | Sign out", game.ViewLine("SocialSignInView"));
                Assert.Equal("GooglePlay", Settings.PreferedSocialService);
                Assert.Contains("LEADERBOARDS", game.Run("click GameLeaderboardsView 1"));
                Assert.Contains("ACHIEVEMENT achievement_level_01: locked", game.Run("click GameAchievementsView 1"));

                // Signs out, makes the platform refuse sign-in and tries again. The failure clears
                // the preferred service and shows the popup.
                game.Run("click SocialSignInView 1", "set refuse-signin on", "click SocialSignInView 2");
                Assert.Equal(string.Empty, Settings.PreferedSocialService);
                Assert.Equal("PopupView: [1] | Try again | [2] | Cancel | Sign-in to GooglePlay failed.", game.ViewLine("PopupView"));
                // Try again while sign-in is still refused brings the same popup back. After
                // refusal is turned off, it succeeds and closes the popup.
                game.Run("click PopupView 1");
                Assert.Contains("Try again", game.ViewLine("PopupView"));
                game.Run("set refuse-signin off", "click PopupView 1");
                Assert.Equal(string.Empty, game.ViewLine("PopupView"));
                Assert.True(Social.localUser.authenticated);
            }
        }

        [Theory]
        [InlineData("play-services", "1", "Google Play Services is missing on this device.")]
        [InlineData("play-services", "2", "Google Play Services needs an update.")]
        [InlineData("play-services", "3", "Google Play Services is disabled.")]
        [InlineData("play-games-version", "1", "Google Play Games needs an update.")]
        public void MissingDependenciesPopUpInsteadOfSigningIn(string knob, string value, string message)
        {
            using (var game = new GameSession())
            {
                // The knob overrides the default set in GameSession's constructor. The popup
                // replaces sign-in, and the user stays signed out.
                game.Run("set " + knob + " " + value, "click SocialSignInView 2");
                Assert.Equal("PopupView: [1] | OK | " + message, game.ViewLine("PopupView"));
                Assert.False(Social.localUser.authenticated);
            }
        }

        [Fact]
        public void SignedInPlayKeepsCloudSavesBestTimesAndAchievements()
        {
            string folder;
            // The folder outlives the first session so the second one can start on the same files.
            using (var game = new GameSession())
            {
                folder = game.DataFolder;
                game.Run("click SocialSignInView 2");
                game.OpenLevel(0);
                // Waits 48 frames so the best time is non-zero, solves level 0, then backs out
                // twice to the main menu.
                game.Run("frames 48", "solve", "key escape", "click PopupView 1", "frames 24", "key escape", "click PopupView 1", "frames 24");
                Assert.Contains("ACHIEVEMENT achievement_level_01: unlocked", game.Run("click GameAchievementsView 1"));
                // Written directly on Settings rather than through play, then checked on the level
                // select.
                Settings.MaxOnlineLevel = 3;
                game.Run("click MainMenuView 0", "frames 24");
                Assert.Contains("[3] | 04", game.ViewLine("GameLevelSelectView"));
            }
            // Deleting the local preferences file while keeping the folder leaves only what
            // signing in can recover.
            File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
            using (var game = new GameSession(dataFolder: folder))
            {
                game.Run("click SocialSignInView 2", "click MainMenuView 0", "frames 24");
                // After signing in again, the level select reaches 02 and level 1's best time
                // shows, though local preferences were deleted.
                Assert.Contains("[1] | 02", game.ViewLine("GameLevelSelectView"));
                game.Run("click GameLevelSelectView 0", "frames 24");
                Assert.Matches("My best time \\| 00:0[2-9]", game.ViewLine("GameTimerView"));

                // Opens level 1, paints its first empty cell and leaves, which saves the game.
                game.Run("key escape", "click PopupView 1", "frames 24", "click GameLevelSelectView 1", "frames 24", "click GameColorPaletteSelectionView 0",
                    "tap " + GameSession.Puzzle(1).IndexOf('0'), "key escape", "click PopupView 1", "frames 24");
                // The local save entry is emptied, yet the continue offer still appears, so the
                // save is restored from another source.
                Settings.Puzzle.Set(GameSession.Puzzle(1), string.Empty);
                game.Run("click GameLevelSelectView 1", "frames 24");
                Assert.Contains("Continue your saved game?", game.ViewLine("PopupView"));
            }
        }

        [Fact]
        public void SoundEffectsAndMusicFollowTheirSettings()
        {
            // Both sound effects and music are off before launch.
            using (var game = new GameSession(beforeStart: () => { PlayerPrefs.SetInt("SoundFX", 0); PlayerPrefs.SetInt("Music", 0); }))
            {
                game.Run("click MainMenuView 0", "frames 30");
                // After 30 frames the first level button sits at its resting scale of 1.
                Assert.Equal(Vector3.one, Object.FindObjectOfType<GameLevelSelectView>().GetComponentInChildren<UIButton>().transform.localScale);
                game.Run("click GameLevelSelectView 0", "frames 24", "click GameColorPaletteSelectionView 1");
                Assert.DoesNotContain("SOUND", game.Output);
                Assert.DoesNotContain("MUSIC", game.Output);

                // Options 4 and 5 turn effects and music back on. The next palette click then
                // plays its sound, and music is started.
                string loud = game.Run("click GameOptionsView 1", "click GameOptionsView 4", "click GameOptionsView 5", "click GameColorPaletteSelectionView 2");
                Assert.Contains("MUSIC Music", loud);
                Assert.Contains("SOUND FingerDip", loud);
            }
        }

        [Fact]
        public void PopupsKeepFollowUpsAndFloatingMessagesFadeAway()
        {
            using (var game = new GameSession())
            {
                // A popup with empty button texts shows only its message.
                EventManager.Invoke(new Events.RequestPopupWindowEvent { Message = "Saving", ButtonAText = string.Empty, ButtonBText = string.Empty });
                game.Run("frames 1");
                Assert.Equal("PopupView: Saving", game.ViewLine("PopupView"));
                int answers = 0;
                // Callback A raises a second popup. Clicking [1] on the first runs it, and the
                // second replaces the first.
                EventManager.Invoke(new Events.RequestPopupWindowEvent
                {
                    Message = "First", ButtonAText = "Again", ButtonBText = string.Empty,
                    CallbackA = () => EventManager.Invoke(new Events.RequestPopupWindowEvent { Message = "Second", ButtonAText = "OK", ButtonBText = "No", CallbackB = () => answers++ })
                });
                game.Run("click PopupView 1");
                Assert.Equal("PopupView: [1] | OK | [2] | No | Second", game.ViewLine("PopupView"));
                // Button [2] runs CallbackB exactly once and closes the popup.
                game.Run("click PopupView 2");
                Assert.Equal(1, answers);
                Assert.Equal(string.Empty, game.ViewLine("PopupView"));

                game.OpenLevel(0);
                game.Run("click GameRevealMistakesView 1", "frames 1");
                // The second Text child holds the message. It starts nearly opaque and is gone
                // after 24 frames.
                Text message = Object.FindObjectOfType<GameMessageView>().GetComponentsInChildren<Text>()[1];
                Assert.Equal("No mistakes found", message.text);
                Assert.True(message.color.a > 0.9f);
                game.Run("frames 24");
                Assert.Equal(string.Empty, game.ViewLine("GameMessageView"));
            }
        }

        [Fact]
        public void UiControlsBehaveAsTheirHeadersSay()
        {
            using (var game = new GameSession())
            {
                // Builds a scene by hand. The Scenes helpers take name and value pairs that set
                // each component's serialized fields.
                GameObject root = Scenes.Root("Controls");
                Scenes.Add<Camera>(root);
                Scenes.Add<MainMenuViewController>(root);
                GameObject view = Scenes.Node("View", root.transform);
                Scenes.Add<GameAchievementsView>(view);
                var reports = new System.Collections.Generic.List<string>();
                // Every control under the view reports its button id and value through this
                // listener, in click order.
                view.GetComponent<IView>().AddUIElementClickListener((id, value) => reports.Add(id + ":" + value));
                Image check = Scenes.Add<Image>(Scenes.Node("Check", view.transform));
                // The box starts enabled, and one click turns off both its state and its check
                // image.
                UICheckBox box = Scenes.Add<UICheckBox>(Scenes.Node("Box", view.transform), "_buttonID", 5, "_buttonValue", 7, "checkBoxImage", check, "enabledByDefault", true);
                Slider slider = Scenes.Add<Slider>(Scenes.Node("Slider", view.transform));
                UISliderButton sliding = Scenes.Add<UISliderButton>(Scenes.Node("Switch", view.transform), "_buttonID", 6, "slider", slider);
                UIGroupButton first = Scenes.Add<UIGroupButton>(Scenes.Node("A", view.transform), "_buttonID", 8, "_buttonValue", 1);
                UIGroupButton second = Scenes.Add<UIGroupButton>(Scenes.Node("B", view.transform), "_buttonID", 9, "_buttonValue", 2);
                UIDropdown dropdown = Scenes.Add<UIDropdown>(Scenes.Node("Dropdown", view.transform), "_buttonID", 10);
                Text label = Scenes.Add<Text>(Scenes.Node("Label", view.transform));
                Scenes.Add<LocalizedText>(label.gameObject, "key", LocalizationKey.UI_PLAY);
                root.SetActive(true);

                Assert.True(box.Enabled && check.enabled);
                box.OnClick();
                Assert.False(box.Enabled || check.enabled);
                // The switch animates its slider to 1 over a few frames and reports the value -1.
                sliding.OnClick();
                game.Run("frames 6");
                Assert.Equal(1f, slider.value);
                first.OnClick();
                game.Run("frames 6");
                // The clicked group button grows to 1.2 while its sibling stays at 1. The sibling
                // is never clicked, so id 9 never reports.
                Assert.Equal(Vector3.one * 1.2f, first.transform.localScale);
                Assert.Equal(Vector3.one, second.transform.localScale);
                dropdown.OnValueChanged(3);
                Assert.Equal(new[] { "5:7", "6:-1", "8:1", "10:3" }, reports);
                Assert.Equal("Play", label.text);
                // A language change event relabels localized text within two frames.
                EventManager.Invoke(new Events.RequestUILanguageChange { Language = Language.PL });
                game.Run("frames 2");
                Assert.Equal("Graj", label.text);
            }
        }
    }
}
