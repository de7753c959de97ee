/*
 * Runs the in-game options menu: a toggle button that expands or collapses five sub-buttons and a
 * background. It also handles music and sound effect toggles, opening settings or instructions,
 * and a leave request. Escape shows a leave confirmation popup, unless a popup is already open.
 * _menuOpened records the intended menu state. It flips at once when the toggle is clicked, while
 * a coroutine animates the sub-buttons between the shared start position and their own positions.
 * A RequestContinueGameEvent collapses an open menu, so the menu closes when the instructions view
 * is disabled or the game resumes.
 */
using System.Collections;
using UnityEngine;

namespace Renrevel
{
    public class GameOptionsView : IView
    {
        private const int OPTION_MENU = 1;
        private const int OPTION_SIDEFXS = 4;
        private const int OPTION_MUSIC = 5;
        private const int BUTTON_ID_INFO = 6;
        private const int BUTTON_ID_CLOSE = 7;
        private const int OPTION_SETTINGS = 8;

        [SerializeField]
        private RectTransform backgroundImage;

        /// <summary>
        /// Shared collapsed position of every sub-button; each one expands from here to its own
        /// position below.
        /// </summary>
        [SerializeField]
        private Vector2 subButtonsStartPos;

        [SerializeField]
        private AnimationCurve optionsMotionCurve;

        [Header("Sub menu buttons")]
        [SerializeField]
        private IButton subMenuButton01;
        [SerializeField]
        private Vector2 subMenuButton01Position;

        [Space(10)]
        [SerializeField]
        private IButton subMenuButton02;
        [SerializeField]
        private Vector2 subMenuButton02Position;

        [Space(10)]
        [SerializeField]
        private IButton subMenuButton03;
        [SerializeField]
        private Vector2 subMenuButton03Position;

        [Space(10)]
        [SerializeField]
        private IButton subMenuButton04;
        [SerializeField]
        private Vector2 subMenuButton04Position;

        [Space(10)]
        [SerializeField]
        private IButton subMenuButton05;
        [SerializeField]
        private Vector2 subMenuButton05Position;

        /// <summary>
        /// Target state rather than the animation state: it changes at the moment of the click.
        /// </summary>
        private bool _menuOpened;
        /// <summary>
        /// Set on the first close click and never cleared in this class, so RequestLeaveGameEvent
        /// is sent at most once per instance.
        /// </summary>
        private bool _requestedLeave;
        private RectTransform _rt1, _rt2, _rt3, _rt4, _rt5;

        /// <summary>
        /// Caches the sub-button RectTransforms that the animations use, syncs the two toggle
        /// visuals with Settings, and starts collapsed with the sub-buttons inactive.
        /// </summary>
        private void OnEnable()
        {
            _rt1 = subMenuButton01.GetComponent<RectTransform>();
            _rt2 = subMenuButton02.GetComponent<RectTransform>();
            _rt3 = subMenuButton03.GetComponent<RectTransform>();
            _rt4 = subMenuButton04.GetComponent<RectTransform>();
            _rt5 = subMenuButton05.GetComponent<RectTransform>();

            UpdateButtonToggleState();
            SetSubButtonsStartPosition();
            EventManager.Subscribe<Events.RequestContinueGameEvent>(OnGameContinueRequested);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.RequestContinueGameEvent>(OnGameContinueRequested);
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (viewController.IsViewOpen<PopupView>())
                {
                    return;
                }

                // The confirmation text depends on the controller type: one message on the main
                // menu, another in a game.
                Locale.LocalizationKey localKey = (viewController is MainMenuViewController) ? Locale.LocalizationKey.UI_LEAVE_CONFIRM : Locale.LocalizationKey.UI_LEAVE_GAME_CONFIRM;

                EventManager.Invoke(new Events.RequestPopupWindowEvent()
                {
                    Message = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(localKey),
                    ButtonAText = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_YES),
                    ButtonBText = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_NO),
                    CallbackA = () =>
                    {
                        EventManager.Invoke<Events.RequestLeaveGameEvent>();
                    },
                    CallbackB = () =>
                    {
                        //do nothing
                    }
                });
            }
        }

        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            if (elementID == OPTION_MENU)
            {
                // Opening is blocked while a popup is open, but closing is still allowed so the
                // menu cannot get stuck open.
                if (!_menuOpened && viewController.IsViewOpen<PopupView>())
                {
                    return;
                }

                // Stops any show or hide animation in progress so two coroutines do not move the
                // same buttons.
                StopAllCoroutines();

                if (_menuOpened)
                {
                    StartCoroutine(HideOptions());
                }
                else
                {
                    StartCoroutine(ShowOptions());
                }

                _menuOpened = !_menuOpened;
            }

            // These checks are separate from the OPTION_MENU check above. Each sub-button ID is
            // handled on its own and does not change _menuOpened.
            if (elementID == OPTION_MUSIC)
            {
                // Flips the stored setting and broadcasts SettingsChangedEvent; the toggle visuals
                // are only synced with Settings in OnEnable.
                Settings.MusicEnabled = !Settings.MusicEnabled;
                EventManager.Invoke<Events.SettingsChangedEvent>();
            }
            else if (elementID == OPTION_SIDEFXS)
            {
                Settings.SoundEffectsEnabled = !Settings.SoundEffectsEnabled;
                EventManager.Invoke<Events.SettingsChangedEvent>();
            }
            else if (elementID == OPTION_SETTINGS)
            {
                // Opens settings and, where this controller has a MainMenuView, closes it.
                viewController.OpenView<SettingsView>(false);
                if (viewController.HasView<MainMenuView>())
                {
                    viewController.CloseView<MainMenuView>(false);
                }
            }
            else if (elementID == BUTTON_ID_INFO)
            {
                viewController.OpenView<GameInstructionsView>(false);
            }
            else if (elementID == BUTTON_ID_CLOSE)
            {
                if (!_requestedLeave)
                {
                    EventManager.Invoke<Events.RequestLeaveGameEvent>();
                }
                _requestedLeave = true;
            }
        }

        protected override IEnumerator OpenView(System.Action callback)
        {
            yield return null;
        }

        protected override IEnumerator CloseView(System.Action callback)
        {
            yield return null;
        }

        /// <summary>
        /// Sub-buttons are made active first so they can be seen while moving. On devices that fail
        /// the memory check, the animation is skipped and the menu snaps open.
        /// </summary>
        private IEnumerator ShowOptions()
        {
            ActivateSubButtons();
            if (DeviceProfile.DeviceHasEnoughMemory)
            {
                Stopwatch sw = new Stopwatch(0.2f);
                while (!sw.Expired)
                {
                    // Vector3.LerpUnclamped with Vector2 values works through Unity's implicit
                    // Vector2/Vector3 conversions; unclamped so the curve can overshoot.
                    _rt1.anchoredPosition = Vector3.LerpUnclamped(subButtonsStartPos, subMenuButton01Position, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt2.anchoredPosition = Vector3.LerpUnclamped(subButtonsStartPos, subMenuButton02Position, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt3.anchoredPosition = Vector3.LerpUnclamped(subButtonsStartPos, subMenuButton03Position, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt4.anchoredPosition = Vector3.LerpUnclamped(subButtonsStartPos, subMenuButton04Position, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt5.anchoredPosition = Vector3.LerpUnclamped(subButtonsStartPos, subMenuButton05Position, optionsMotionCurve.Evaluate(sw.Progress));
                    backgroundImage.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, optionsMotionCurve.Evaluate(sw.Progress));
                    yield return null;
                }
            }
            // Final values are set directly, since the last animated frame may stop short of
            // progress 1.
            backgroundImage.localScale = Vector3.one;
            SetSubButtonsEndPosition();
            yield return null;
        }

        /// <summary>
        /// Mirrors ShowOptions. The end call to SetSubButtonsStartPosition also deactivates the
        /// sub-buttons once they are collapsed.
        /// </summary>
        private IEnumerator HideOptions()
        {
            if (DeviceProfile.DeviceHasEnoughMemory)
            {
                Stopwatch sw = new Stopwatch(0.2f);
                while (!sw.Expired)
                {
                    _rt1.anchoredPosition = Vector3.LerpUnclamped(subMenuButton01Position, subButtonsStartPos, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt2.anchoredPosition = Vector3.LerpUnclamped(subMenuButton02Position, subButtonsStartPos, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt3.anchoredPosition = Vector3.LerpUnclamped(subMenuButton03Position, subButtonsStartPos, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt4.anchoredPosition = Vector3.LerpUnclamped(subMenuButton04Position, subButtonsStartPos, optionsMotionCurve.Evaluate(sw.Progress));
                    _rt5.anchoredPosition = Vector3.LerpUnclamped(subMenuButton05Position, subButtonsStartPos, optionsMotionCurve.Evaluate(sw.Progress));
                    backgroundImage.localScale = Vector3.LerpUnclamped(Vector3.one, Vector3.zero, optionsMotionCurve.Evaluate(sw.Progress));
                    yield return null;
                }
            }
            backgroundImage.localScale = Vector3.zero;
            SetSubButtonsStartPosition();
            yield return null;
        }

        private void DeactivateSubButttons()
        {
            subMenuButton01.gameObject.SetActive(false);
            subMenuButton02.gameObject.SetActive(false);
            subMenuButton03.gameObject.SetActive(false);
            subMenuButton04.gameObject.SetActive(false);
            subMenuButton05.gameObject.SetActive(false);
        }

        private void ActivateSubButtons()
        {
            subMenuButton01.gameObject.SetActive(true);
            subMenuButton02.gameObject.SetActive(true);
            subMenuButton03.gameObject.SetActive(true);
            subMenuButton04.gameObject.SetActive(true);
            subMenuButton05.gameObject.SetActive(true);
        }

        /// <summary>
        /// Moves all sub-buttons to the collapsed position and deactivates them; used both when the
        /// view is enabled and at the end of HideOptions.
        /// </summary>
        private void SetSubButtonsStartPosition()
        {
            _rt1.anchoredPosition = subButtonsStartPos;
            _rt2.anchoredPosition = subButtonsStartPos;
            _rt3.anchoredPosition = subButtonsStartPos;
            _rt4.anchoredPosition = subButtonsStartPos;
            _rt5.anchoredPosition = subButtonsStartPos;

            DeactivateSubButttons();
        }

        private void SetSubButtonsEndPosition()
        {
            _rt1.anchoredPosition = subMenuButton01Position;
            _rt2.anchoredPosition = subMenuButton02Position;
            _rt3.anchoredPosition = subMenuButton03Position;
            _rt4.anchoredPosition = subMenuButton04Position;
            _rt5.anchoredPosition = subMenuButton05Position;
        }

        /// <summary>
        /// Assumes the first two sub-buttons are UIToggleButtons: the first shows the music setting
        /// and the second the sound effects setting. The cast fails for any other button type.
        /// </summary>
        private void UpdateButtonToggleState()
        {
            ((UIToggleButton)subMenuButton01).SetToggleState(Settings.MusicEnabled);
            ((UIToggleButton)subMenuButton02).SetToggleState(Settings.SoundEffectsEnabled);
        }

        /// <summary>
        /// Any continue request stops running animations and collapses the menu if it was meant to
        /// be open.
        /// </summary>
        private void OnGameContinueRequested(Events.RequestContinueGameEvent evt)
        {
            StopAllCoroutines();
            if (_menuOpened)
            {
                _menuOpened = false;
                StartCoroutine(HideOptions());
            }
        }
    }
}
