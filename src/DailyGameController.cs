/*
 * Runs the daily puzzle, building on the shared GameController flow. GetPuzzle fetches the daily
 * puzzle, lets a deeplinked puzzle replace it, and then looks for a saved game. It checks the
 * local settings store first and then the social cloud save, and offers to resume before handing
 * the strings to the base callback. _puzzle holds the puzzle string for the rest of the session
 * and keys both save stores. Finishing or restarting deletes the save. Leaving an unfinished game
 * saves it locally and, when signed in, to the cloud before returning to the main menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

using Renrevel.Locale;

namespace Renrevel
{
    public class DailyGameController : GameController
    {
        /// <summary>
        /// Stays empty until GetPuzzle's callback runs. The save and delete methods return early
        /// while it is empty.
        /// </summary>
        private string _puzzle = string.Empty;

        public DailyGameController() : base()
        {
        }

        protected override void GetPuzzle(System.Action<string, string, string, string> callback)
        {
            SingleInstance<PuzzleStore>.Instance.GetDaily((data =>
            {
                // The instance created here is replaced through the out parameter. The deeplink
                // only overrides puzzle and solution, so other fields of the daily data stay as
                // fetched.
                PuzzleDataCollection deeplinkData = new PuzzleDataCollection();
                if (SingleInstance<PuzzleStore>.Instance.HasDeeplinkPuzzle(out deeplinkData))
                {
                    data.Puzzle = deeplinkData.Puzzle;
                    data.Solution = deeplinkData.Solution;
                }

                float timePassed = 0f;

                string userValues = string.Empty;
                string userCandidates = string.Empty;

                _puzzle = data.Puzzle;

                // Records which puzzle was used as today's daily, including a deeplinked one.
                Settings.DailyPuzzle = data.Puzzle;

                // A deleted save is stored as an empty string, so a length of 0 means no local
                // save.
                string current = Settings.Puzzle.Get(data.Puzzle);

                // The local save wins over the cloud save. The cloud is only asked when no valid
                // local save exists.
                if (current.Length > 0 && IsSaveDataValid(current, out userValues, out userCandidates, out timePassed))
                {
                    RequestPermissionToLoadGame(data.Puzzle, data.Solution, userValues, userCandidates, timePassed, callback);
                }
                else if (Social.localUser.authenticated)
                {
                    // This loading popup has no buttons. It stays up until the cloud read answers.
                    EventManager.Invoke(new Events.RequestPopupWindowEvent
                    {
                        Message = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_LOADING_GAME),
                        ButtonAText = string.Empty,
                        ButtonBText = string.Empty,
                        CallbackA = null,
                        CallbackB = null,
                        ImageType = PopupImageType.SAVE_GAME
                    });

                    SingleInstance<SocialManager>.Instance.ReadSaveGame(data.Puzzle, ((success, playtime, savedData) =>
                    {
                        // A failed read, an empty payload and malformed JSON all fall through to a
                        // fresh game.
                        if (success && savedData.Length > 0 && IsSaveDataValid(savedData, out userValues, out userCandidates, out timePassed))
                        {
                            RequestPermissionToLoadGame(data.Puzzle, data.Solution, userValues, userCandidates, timePassed, callback);
                        }
                        else
                        {
                            // A fresh start passes empty user values and candidates. The loading
                            // popup is closed only on this path, because the success path raises
                            // the resume prompt instead.
                            callback(data.Puzzle, data.Solution, string.Empty, string.Empty);
                            EventManager.Invoke<Events.RequestPopupWindowCloseEvent>();
                        }
                    }));
                }
                else
                {
                    // This runs when there is no local save and the player is signed out. The game
                    // starts fresh without any popup.
                    callback(data.Puzzle, data.Solution, string.Empty, string.Empty);
                }
            }));
        }

        protected override void OnGameFinished(Events.GameFinishedEvent evt)
        {
            // Runs the base sound and analytics first, then clears the save so a finished daily is
            // not offered for resume.
            base.OnGameFinished(evt);
            AttemptDeleteSavedGame();
        }

        protected override void OnGameRestartRequested(Events.RequestRestartGameEvent evt)
        {
            AttemptDeleteSavedGame();
            // Restart reloads the daily scene, so GetPuzzle runs again and finds no save.
            SingleInstance<SceneManager>.Instance.LoadScene("04_SingleplayerDaily", string.Empty);
        }

        protected override void OnGameLeaveRequested(Events.RequestLeaveGameEvent evt)
        {
            base.OnGameLeaveRequested(evt);

            // Clears the deeplink before leaving, so the next daily load uses the regular daily
            // puzzle.
            SingleInstance<PuzzleStore>.Instance.UnsetDeeplinkPuzzle();

            if (!_gameIsFinished)
            {
                // AttemptSaveGame changes the scene itself once saving ends, so only the finished
                // branch loads the menu here.
                AttemptSaveGame();
            }
            else
            {
                SingleInstance<SceneManager>.Instance.LoadScene("01_MainMenu", string.Empty);
            }
        }

        private void AttemptDeleteSavedGame()
        {
            if (_puzzle == string.Empty)
            {
                return;
            }

            // An empty string is what GetPuzzle reads as no local save.
            Settings.Puzzle.Set(_puzzle, string.Empty);

            if (Social.localUser.authenticated)
            {
                // The cloud delete result is ignored. A failed delete may leave a cloud save that
                // a later load offers to resume.
                SingleInstance<SocialManager>.Instance.DeleteSaveGame(_puzzle, (success => { }));
            }
        }

        private void AttemptSaveGame()
        {
            if (_puzzle == string.Empty)
            {
                return;
            }

            string puzzle = _puzzle;

            PuzzleSaveData data = new PuzzleSaveData
            {
                PuzzleValues = Grid.CellsAsString,
                CandidateValues = string.Join(",", Grid.Cells.Select(c => string.Join(string.Empty, System.Array.ConvertAll<int, string>(c.UserCandidates, i => (i + 1).ToString()))).ToArray()),
                TimePassed = _timePassed
            };

            string jsonData = JsonUtility.ToJson(data);

            EventManager.Invoke(new Events.RequestPopupWindowEvent
            {
                Message = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_SAVING_GAME),
                ButtonAText = string.Empty,
                ButtonBText = string.Empty,
                CallbackA = null,
                CallbackB = null,
                ImageType = PopupImageType.SAVE_GAME
            });

            // The local copy is written before the cloud attempt, so it survives even if the cloud
            // write fails.
            Settings.Puzzle.Set(puzzle, jsonData);

            if (Social.localUser.authenticated)
            {
                // The scene changes only after the cloud write answers. Until then, the saving
                // popup stays visible.
                SingleInstance<SocialManager>.Instance.WriteSavegame(puzzle, jsonData, _timePassed, ((success, d) =>
                {
                    if (success)
                    {
                        SingleInstance<SceneManager>.Instance.LoadScene("01_MainMenu", string.Empty);
                    }
                    else
                    {
                        EventManager.Invoke(new Events.RequestPopupWindowEvent
                        {
                            Message = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_FAILED_SAVE_GAME),
                            ButtonAText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_RETRY),
                            ButtonBText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_CANCEL),
                            CallbackA = () => { AttemptSaveGame(); },
                            CallbackB = () => { SingleInstance<SceneManager>.Instance.LoadScene("01_MainMenu", string.Empty); },
                            ImageType = PopupImageType.SAVE_GAME
                        });
                    }
                }));
            }
            else
            {
                SingleInstance<SceneManager>.Instance.LoadScene("01_MainMenu", string.Empty);
            }
        }
    }
}
