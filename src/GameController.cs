/*
 * Provides the shared game session for the sudoku-style grid screens. Start resets the Grid, asks
 * the subclass's GetPuzzle for puzzle, solution, user values and candidates, fills the cells
 * through SetCellValues, and raises GameReadyEvent. Board clicks become command events, and every
 * cell change checks whether all 27 units are solved. Subclasses reuse RequestPermissionToLoadGame
 * and IsSaveDataValid to resume saves. They override the restart, next-level and leave hooks to
 * manage saves and scenes. The timer only runs between SetCellValues marking the game ready and
 * the game finishing, and it stops while paused.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

using Renrevel.Locale;

namespace Renrevel
{
    public abstract class GameController : SingleInstance
    {
        protected bool _gameIsReady;
        protected bool _gameIsFinished;
        protected bool _gameIsPaused;
        /// <summary>
        /// -1 means no best time is known, so any finish counts as a new record.
        /// </summary>
        protected float _bestTime = -1f;
        protected float _timePassed;
        /// <summary>
        /// Holds the palette value applied by board clicks. Constants.NONE disables cell edits.
        /// </summary>
        protected int _selectedColor = Constants.NONE;

        protected GameController() : base()
        {
        }

        protected virtual void OnEnable()
        {
            EventManager.Subscribe<Events.RequestPauseGameEvent>(OnGamePaused);
            EventManager.Subscribe<Events.GameFinishedEvent>(OnGameFinished);
            EventManager.Subscribe<Events.RequestContinueGameEvent>(OnGameContinue);
            EventManager.Subscribe<Events.CellValueChangedEvent>(OnCellValueChanged);
            EventManager.Subscribe<Events.RequestLeaveGameEvent>(OnGameLeaveRequested);
            EventManager.Subscribe<Events.RequestRestartGameEvent>(OnGameRestartRequested);
            EventManager.Subscribe<Events.RequestStartNextLevelEvent>(OnNextLevelRequested);
            EventManager.Subscribe<Events.ColorPaletteClickedEvent>(OnColorPaletteClicked);
            EventManager.Subscribe<Events.BoardUnitClickedEvent>(OnBoardUnitClicked);
        }

        protected virtual void OnDisable()
        {
            EventManager.Unsubscribe<Events.GameFinishedEvent>(OnGameFinished);
            EventManager.Unsubscribe<Events.RequestPauseGameEvent>(OnGamePaused);
            EventManager.Unsubscribe<Events.RequestContinueGameEvent>(OnGameContinue);
            EventManager.Unsubscribe<Events.CellValueChangedEvent>(OnCellValueChanged);
            EventManager.Unsubscribe<Events.RequestLeaveGameEvent>(OnGameLeaveRequested);
            EventManager.Unsubscribe<Events.RequestRestartGameEvent>(OnGameRestartRequested);
            EventManager.Unsubscribe<Events.RequestStartNextLevelEvent>(OnNextLevelRequested);
            EventManager.Unsubscribe<Events.ColorPaletteClickedEvent>(OnColorPaletteClicked);
            EventManager.Unsubscribe<Events.BoardUnitClickedEvent>(OnBoardUnitClicked);
        }

        protected virtual void Start()
        {
            Analytics.CustomEvent("GameStart", new System.Collections.Generic.Dictionary<string, object>
            {
                { "Version", Application.version },
                { "Type", GetType().Name },
                { "Level", Settings.CurrentLevel },
                { "Social", Social.localUser.authenticated }
            });

            // The grid is reset before the puzzle request, because the callback may arrive frames
            // later.
            Grid.Reset();

            GetPuzzle((puzzleValueInput, solutionValueInput, userValueInput, userCandidateValueInput) =>
            {
                // If the player chose to continue, CallbackA in RequestPermissionToLoadGame has
                // already restored _timePassed. The ready event below therefore carries the loaded
                // time.
                SetCellValues(puzzleValueInput, solutionValueInput, userValueInput, userCandidateValueInput);
                EventManager.Invoke(new Events.GameReadyEvent { GameTime = _timePassed, PuzzleString = puzzleValueInput, SolutionString = solutionValueInput});
            });
        }

        protected virtual void Update()
        {
            if (_gameIsReady && !_gameIsPaused && !_gameIsFinished)
            {
                // Counts only while ready, unpaused and unfinished. The elapsed time in the popup
                // before SetCellValues runs is not counted.
                _timePassed += Time.deltaTime;
            }
        }

        protected abstract void GetPuzzle(Action<string, string, string, string> callback);

        protected void RequestPermissionToLoadGame(string puzzle, string solution, string userValues, string userCandidates, float time, Action<string, string, string, string> callback)
        {
            EventManager.Invoke(new Events.RequestPopupWindowEvent
            {
                Message = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_PLAY_LOADED_GAME),
                ButtonAText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_CONTINUE),
                ButtonBText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_RESTART),
                CallbackA = () =>
                {
                    // The saved time is restored before the callback, so Start's GameReadyEvent
                    // reports it.
                    _timePassed = time;
                    callback(puzzle, solution, userValues, userCandidates);
                },
                CallbackB = () =>
                {
                    // Restart keeps the puzzle but discards the user's progress. The stored save
                    // is not deleted here.
                    callback(puzzle, solution, string.Empty, string.Empty);
                },
                ImageType = PopupImageType.SAVE_GAME
            });
        }

        protected bool IsSaveDataValid(string json, out string puzzleValues, out string candidateValues, out float timePassed)
        {
            PuzzleSaveData data;
            try
            {
                data = JsonUtility.FromJson<PuzzleSaveData>(json);
            }
            catch
            {
                // JSON that fails to parse gives empty outputs and false, which callers treat as
                // no save.
                puzzleValues = string.Empty;
                candidateValues = string.Empty;
                timePassed = 0f;
                return false;
            }

            // There must be exactly 81 digits for the cells, and 81 groups of nine digits
            // separated by commas for the candidates. For example, 80 groups or an eight-digit
            // group fails.
            bool isValid =
                Regex.IsMatch(data.PuzzleValues, "^[0-9]{81}$") &&
                Regex.IsMatch(data.CandidateValues, "^([0-9]{9},){80}[0-9]{9}$");

            if (!isValid)
            {
                Logger.LogWarning("SAVEDATA IS MALFORMED");
                Logger.LogWarning("VALUES " + data.PuzzleValues);
                Logger.LogWarning("CANDIDATES " + data.CandidateValues);
            }

            // The outputs are filled only when both patterns match. Otherwise they are cleared, so
            // a partly valid save is never used.
            puzzleValues = isValid ? data.PuzzleValues : string.Empty;
            candidateValues = isValid ? data.CandidateValues : string.Empty;
            timePassed = isValid ? data.TimePassed : 0f;

            return isValid;
        }

        protected void SetCellValues(string puzzleInput, string solutionInput, string userInput = null, string candidateInput = null)
        {
            for (int i = 0; i < puzzleInput.Length; i++)
            {
                // Digits are stored one higher than cell values. '0' becomes -1, meaning empty,
                // and '7' becomes 6. Empty puzzle cells are the only mutable ones.
                int puzzleValue = int.Parse(puzzleInput[i].ToString()) - 1;
                int solutionValue = int.Parse(solutionInput[i].ToString()) - 1;

                Grid.CellAt(i).SetCellMutablity(puzzleValue == -1 ? true : false);
                Grid.CellAt(i).SetCellSolution(solutionValue);
                Grid.CellAt(i).SetCellValue(puzzleValue, false);
            }

            if (!string.IsNullOrEmpty(userInput))
            {
                for (int i = 0; i < userInput.Length; i++)
                {
                    int userValue = int.Parse(userInput[i].ToString()) - 1;

                    // User values never overwrite given cells, and a '0' leaves the cell empty.
                    if (!Grid.Cells[i].IsMutable || userValue == -1)
                    {
                        continue;
                    }

                    Grid.CellAt(i).SetCellValue(userValue, false);
                }
            }

            if (!string.IsNullOrEmpty(candidateInput))
            {
                string[] array = candidateInput.Split(new char[] { ',' });

                for (int i = 0; i < array.Length; i++)
                {
                    for (int n = 0; n < array[i].Length; n++)
                    {
                        // Each digit d in a cell's group names candidate slot d - 1. A '0' marks
                        // an unused slot and is skipped.
                        int candidateValue = int.Parse(array[i][n].ToString()) - 1;

                        if (!Grid.Cells[i].IsMutable || candidateValue == -1)
                        {
                            continue;
                        }

                        // This works as a toggle: a slot that is already set is cleared, and an
                        // empty slot gets its own index. For group "020000000" on a cell with all
                        // slots at -1, slot 1 becomes 1.
                        int newValue = (Grid.CellAt(i).UserCandidates[candidateValue] > -1) ? -1 : candidateValue;

                        Grid.CellAt(i).SetCellUserCandidate(candidateValue, newValue, false);
                    }
                }
            }

            // Setting this flag starts the timer in Update.
            _gameIsReady = true;
        }

        protected virtual void OnGamePaused(Events.RequestPauseGameEvent evt)
        {
            _gameIsPaused = true;
        }

        protected virtual void OnGameContinue(Events.RequestContinueGameEvent evt)
        {
            _gameIsPaused = false;
        }

        protected virtual void OnCellValueChanged(Events.CellValueChangedEvent evt)
        {
            int solvedUnits = Grid.UnitsSolved;

            // 27 is the count of units in a 9×9 grid: 9 rows, 9 columns and 9 boxes. The game
            // finishes only when every one of them is solved.
            if (solvedUnits == 27)
            {
                _gameIsFinished = true;
                // The finish time is compared with _bestTime. For example, a best of 120 and a
                // time of 95 marks a new record.
                EventManager.Invoke(new Events.GameFinishedEvent { GameTime = _timePassed, IsNewRecord = _bestTime < 0f || _timePassed < _bestTime });
            }
        }

        protected virtual void OnColorPaletteClicked(Events.ColorPaletteClickedEvent evt)
        {
            _selectedColor = evt.ButtonValue;
        }

        protected virtual void OnBoardUnitClicked(Events.BoardUnitClickedEvent evt)
        {
            Cell cell = Grid.CellAt(evt.UnitID);

            // Clicks do nothing when no palette value is selected or the cell is a given.
            if (_selectedColor == Constants.NONE || !cell.IsMutable)
            {
                return;
            }

            // A long click toggles a candidate on an empty cell and never sets a value. It does
            // nothing on a filled cell.
            if (evt.IsLongClick)
            {
                if (!cell.IsSet)
                {
                    EventManager.Invoke(new Events.RequestExecuteCommandEvent { Command = new SetCellUserCandidateCommand(cell, _selectedColor) });
                }
                return;
            }

            // Clicking with the cell's own value clears it. Clearing skips the conflict search
            // below.
            int value = cell.CellValue == _selectedColor ? Constants.NONE : _selectedColor;
            // Searches the cell's row, column and box for another cell that already holds the
            // value. The cell itself is excluded so it cannot conflict with itself.
            Cell conflict = value == Constants.NONE ? null : cell.Row.Cells.Concat(cell.Column.Cells).Concat(cell.Box.Cells).FirstOrDefault(c => c != cell && c.CellValue == value);

            if (conflict != null)
            {
                // On a conflict, the cell stays unchanged and only the conflict pair is reported.
                EventManager.Invoke(new Events.BoardUnitConflictEvent { ID = cell.CellID, ConflictID = conflict.CellID });
                return;
            }

            // Changes are applied through a command event rather than directly on the cell.
            EventManager.Invoke(new Events.RequestExecuteCommandEvent { Command = new SetCellValueCommand(cell, value) });
        }

        protected virtual void OnGameFinished(Events.GameFinishedEvent evt)
        {
            EventManager.Invoke(new Events.RequestSoundFx { SoundName = string.Format("GameFinished") } );

            Analytics.CustomEvent("GameFinished", new System.Collections.Generic.Dictionary<string, object>
            {
                { "Version", Application.version },
                { "Type", GetType().Name },
                { "Level", Settings.CurrentLevel },
                { "Social", Social.localUser.authenticated }
            });
        }

        protected virtual void OnGameRestartRequested(Events.RequestRestartGameEvent evt)
        {
        }

        protected virtual void OnNextLevelRequested(Events.RequestStartNextLevelEvent evt)
        {
        }

        protected virtual void OnGameLeaveRequested(Events.RequestLeaveGameEvent evt)
        {
            Analytics.CustomEvent("GameLeave", new System.Collections.Generic.Dictionary<string, object>
            {
                { "Version", Application.version },
                { "Type", GetType().Name },
                { "Level", Settings.CurrentLevel },
                { "Time", _timePassed },
                { "Social", Social.localUser.authenticated },
                { "GameFinished", Grid.UnitsSolved == 27 }
            });
        }

        protected virtual void OnApplicationQuit()
        {
        }
    }
}
