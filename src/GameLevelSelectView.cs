/*
 * Shows the level selection list, unlocking one button per reached level, then scrolls to the
 * highest reached level and pops it in. When the local user is signed in, it first reads the
 * online save through SocialManager under a loading popup. It merges the saved max level into
 * Settings.MaxOnlineLevel before it lays out the buttons. The scroll waits for the scroll sound to
 * be created and fades that sound with the remaining distance. Once the scroll ends,
 * PopupLastLevel scales the newest level button up from zero. A later social sign-in repeats the
 * whole setup, and an orientation change snaps the scroll to the same level again.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Renrevel
{
    public class GameLevelSelectView : IView
    {
        [SerializeField]
        private UnityEngine.UI.ScrollRect scrollRect;

        [SerializeField]
        private RectTransform contentPanel;

        /// <summary>
        /// Level buttons in level order; index i stands for level i. First and last are the ends
        /// used for the scroll fraction.
        /// </summary>
        [SerializeField]
        private RectTransform[] buttonPositions;

        [SerializeField]
        private AnimationCurve motionCurve;

        [SerializeField]
        private AnimationCurve popupCurve;

        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        private float _topYPosition;

        private void OnEnable()
        {
            EventManager.Subscribe<Events.SocialSignedInEvent>(OnSocialSignIn);
            EventManager.Subscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.SocialSignedInEvent>(OnSocialSignIn);
            EventManager.Unsubscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        private void Start()
        {
            InitializeLevelSelect();
        }

        /// <summary>
        /// The signed-in and signed-out branches end with the same button and scroll logic; in the
        /// signed-in branch it runs only after the save read calls back.
        /// </summary>
        private void InitializeLevelSelect()
        {
            if (UnityEngine.Social.localUser.authenticated)
            {
                EventManager.Invoke(new Events.RequestPopupWindowEvent()
                {
                    Message = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_LOADING_GAME),
                    ButtonAText = string.Empty,
                    ButtonBText = string.Empty,
                    CallbackA = null,
                    CallbackB = null,
                    ImageType = PopupImageType.SAVE_GAME
                });

                SingleInstance<SocialManager>.Instance.ReadSaveGame("SFP", (bool success, float time, string maxLevel) =>
                {
                    if (success)
                    {
                        //parse maxlevel data
                        int num;
                        // A parsed value can only raise MaxOnlineLevel, never lower it. Text that
                        // does not parse, or a failed read, resets it to 0.
                        if (int.TryParse(maxLevel, out num))
                        {
                            Settings.MaxOnlineLevel = Mathf.Max(num, Settings.MaxOnlineLevel);
                        }
                        else
                        {
                            Settings.MaxOnlineLevel = 0;
                        }
                    }
                    else
                    {
                        Settings.MaxOnlineLevel = 0;
                    }

                    EventManager.Invoke<Events.RequestPopupWindowCloseEvent>();

                    for (int i = 0; i < buttonPositions.Length; i++)
                    {
                        // Buttons up to and including Settings.MaxLevel are active: with MaxLevel
                        // 2, buttons 0, 1 and 2 show.
                        if(buttonPositions[i].gameObject != null)
                            buttonPositions[i].gameObject.SetActive(i <= Settings.MaxLevel);
                    }

                    // Guards the index; if MaxLevel is past the last button, no scroll or popup
                    // happens.
                    if (buttonPositions.Length > Settings.MaxLevel)
                    {
                        CenterToItem(buttonPositions[Settings.MaxLevel]);
                    }
                });
            }
            else
            {
                for (int i = 0; i < buttonPositions.Length; i++)
                {
                    if(buttonPositions[i].gameObject != null)
                        buttonPositions[i].gameObject.SetActive(i <= Settings.MaxLevel);
                }

                if (buttonPositions.Length > Settings.MaxLevel)
                {
                    CenterToItem(buttonPositions[Settings.MaxLevel]);
                }
            }
        }

        private void OnSocialSignIn(Events.SocialSignedInEvent evt)
        {
            if (evt.Success)
            {
                InitializeLevelSelect();
            }
        }

        /// <summary>
        /// Starts over: StopAllCoroutines cancels any running scroll or popup before a new one
        /// begins.
        /// </summary>
        private void CenterToItem(RectTransform target)
        {
            if (target == null)
            {
                return;
            }

            StopAllCoroutines();
            // Forces a layout pass so the anchored positions read below are current.
            Canvas.ForceUpdateCanvases();

            float vpos = CalculateVerticalScrollPosition(target);
            EventManager.Invoke(new Events.RequestSoundFx()
            {
                SoundName = "LevelSelectScroll",
                Callback = (Sound s) =>
                {
                    // The target button is hidden by scaling it to zero until PopupLastLevel grows
                    // it back after the scroll.
                    buttonPositions[Settings.MaxLevel].localScale = Vector3.zero;
                    StartCoroutine(ScrollToPosition(vpos, s, () =>
                    {
                        StartCoroutine(PopupLastLevel());
                    }));
                }
            });
        }

        /// <summary>
        /// Gives target's place between the first and last button as a 0..1 fraction. With first y
        /// 0, last y -2000 and target y -500, it yields 0.25, which is clamped to 0..1.
        /// </summary>
        private float CalculateVerticalScrollPosition(RectTransform target)
        {
            Vector2 startPos = buttonPositions.First().anchoredPosition;
            Vector2 endPos = buttonPositions.Last().anchoredPosition;
            float n = (target.anchoredPosition.y - startPos.y) / (endPos.y - startPos.y);
            return Mathf.Clamp01(n);
        }

        private void OnDeviceOrientationChanged(Events.DeviceOrientationChangeEvent evt)
        {
            if (evt.IsInitialOrientation)
            {
                return;
            }

            // Clamps the index to 0..69 before using it as an index into buttonPositions.
            int clampedMax = Mathf.Clamp(Settings.MaxLevel, 0, 69);
            RectTransform target = buttonPositions[clampedMax];
            scrollRect.verticalNormalizedPosition = CalculateVerticalScrollPosition(target);
        }

        /// <summary>
        /// The stopwatch duration equals the scroll distance in normalized units, so a scroll over
        /// the full range gets duration 1. The sound volume starts at that same distance and fades
        /// to 0. For example, a scroll of 0.4 begins at volume 0.4.
        /// </summary>
        private IEnumerator ScrollToPosition(float vpos, Sound sound, System.Action callback = null)
        {
            float start = scrollRect.verticalNormalizedPosition;
            float swtime = Mathf.Abs(start - vpos);

            // Below 0.01 of travel there is no animation, and the sound is muted at once.
            if (swtime > 0.01f)
            {
                Stopwatch sw = new Stopwatch(swtime);
                while (!sw.Expired)
                {
                    scrollRect.verticalNormalizedPosition = Mathf.Lerp(start, vpos, motionCurve.Evaluate(sw.Progress));
                    if (sound != null)
                    {
                        sound.SetVolume(Mathf.Lerp(swtime, 0f, sw.Progress));
                    }
                    yield return null;
                }
            }
            else if (sound != null)
            {
                sound.SetVolume(0f);
            }

            // Snaps to the exact end value, since the last animated frame may fall short of vpos.
            scrollRect.verticalNormalizedPosition = vpos;
            callback?.Invoke();
        }

        private IEnumerator PopupLastLevel()
        {
            EventManager.Invoke(new Events.RequestSoundFx()
            {
                SoundName = "LevelUnlock"
            });

            int clampedMax = Mathf.Clamp(Settings.MaxLevel, 0, 69);
            Stopwatch sw = new Stopwatch(0.5f);
            while (!sw.Expired)
            {
                // LerpUnclamped lets popupCurve go above 1 for an overshoot before the scale
                // settles at one.
                buttonPositions[clampedMax].localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, popupCurve.Evaluate(sw.Progress));
                yield return null;
            }
            buttonPositions[clampedMax].localScale = Vector3.one;
        }

        /// <summary>
        /// elementValue is the index of the chosen level. The scene title adds 1 and pads to two
        /// digits, so index 4 shows as "05" after the localized level label.
        /// </summary>
        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            StopAllCoroutines();

            Settings.CurrentLevel = elementValue;
            SingleInstance<SceneManager>.Instance.LoadScene("03_Singleplayer", $"{SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_LEVEL)} {Settings.CurrentLevel + 1:D2}");
        }
    }
}
