/*
 * Base for paid help buttons: a click spends help credits, plays effects and, after a short delay,
 * runs the subclass's help action. Subclasses supply the cost and the action, and can limit when
 * help may run. With too few credits, a popup offers an ad. A non-skipped ad, whether reported to
 * the popup callback or by an ad-closed event, sets credits to 15, announces the change and pulses
 * the button. Credit changes raise HelpUnitsUsedEvent, which refreshes the button sprite in the
 * layout chosen on orientation change.
 */
namespace Renrevel
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Advertisements;
    using UnityEngine.UI;
    using Events;

    public abstract class HelpView : IView
	{
        [Serializable]
        public class DataFields
        {
            public Button button;
        }

        [SerializeField] private DataFields landscapeFields;
        [SerializeField] private DataFields portraitFields;

        [SerializeField] private Sprite canExecuteSprite;
        [SerializeField] private Sprite cannotExecuteSprite;

        [SerializeField] private AnimationCurve buttonScaleCurve;

        [SerializeField] private ParticleSpawn particlePrefab;

        private DataFields _dataFields;

        protected abstract void HelpButtonClicked();
        protected abstract int HelpCost { get; }

        private void OnEnable()
		{
            EventManager.Subscribe<AdClosedEvent>(OnAdClosed);
            EventManager.Subscribe<HelpUnitsUsedEvent>(OnHelpUnitUsed);
            EventManager.Subscribe<DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
		}

		private void OnDisable()
		{
            EventManager.Unsubscribe<AdClosedEvent>(OnAdClosed);
            EventManager.Unsubscribe<HelpUnitsUsedEvent>(OnHelpUnitUsed);
            EventManager.Unsubscribe<DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        private void OnDeviceOrientationChanged(DeviceOrientationChangeEvent evt)
        {
            _dataFields = evt.IsPortrait ? portraitFields : landscapeFields;
            UpdateButtonIcon();
        }

        protected void OnHelpUnitUsed(HelpUnitsUsedEvent evt)
        {
            UpdateButtonIcon();
        }

        protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			//buttonClick
			if (elementID == 1)
			{
                // Credits are checked before CanExecuteHelp, so help that cannot run now, even
                // with enough credits, plays its own sound and costs nothing.
                if (Settings.HelpCredits >= HelpCost)
                {
                    if (!CanExecuteHelp)
                    {
                        EventManager.Invoke(new RequestSoundFx {SoundName = "HelpUnableToExecute"});
                        return;
                    }

                    // Credits are deducted and the change announced before the delayed action, so
                    // the sprite updates at once.
                    Settings.HelpCredits -= HelpCost;
                    EventManager.Invoke<HelpUnitsUsedEvent>();
                    
                    ParticleSpawn spawn = Instantiate(particlePrefab, transform, false);

                    EventManager.Invoke(new RequestSoundFx {SoundName = "HelpReveal"});

                    // The 0.2 second delay lets the reveal sound and particles start before the
                    // help action runs.
                    SingleInstance<DelayedCallback>.Instance.Callback(0.2f, () => 
                    { 
                        HelpButtonClicked(); 
                    });
                }
                else
                {
                    EventManager.Invoke(new RequestSoundFx {SoundName = "HelpUnavailable"});
                    EventManager.Invoke(new RequestPopupWindowEvent
                    {
                        Message = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_NOT_ENOUGH_PAINT),
                        ButtonAText = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_OK),
                        ButtonBText = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(Locale.LocalizationKey.UI_CANCEL),
                        CallbackA = () =>
                        {
                            // Option A plays an ad and only a result other than Skipped grants
                            // credits; option B just closes the popup.
                            SingleInstance<AdManager>.Instance.ShowAd((ShowResult result) =>
                            {
                                if (result != ShowResult.Skipped)
                                {
                                    // Credits are set to 15, not added, so a balance of 2 becomes
                                    // 15.
                                    Settings.HelpCredits = 15;
                                    EventManager.Invoke<HelpUnitsUsedEvent>();
                                    StartCoroutine(DoAnimateButton());
                                }
                            });
                        },
                        CallbackB = () => { },
                        ImageType = PopupImageType.VIDEO
                    });
                }
			}
		}

        private void UpdateButtonIcon()
        {
            // Shows the usable sprite when credits cover the cost, for example cost 1 with 1
            // credit, and the other sprite otherwise.
            _dataFields.button.image.sprite = HelpCost <= Settings.HelpCredits? canExecuteSprite : cannotExecuteSprite;
        }

		/// <summary>
		/// Same grant as the popup's ad callback, for ads whose end is reported as an event.
		/// </summary>
		private void OnAdClosed(AdClosedEvent evt)
		{
			if (evt.Result != ShowResult.Skipped)
			{
                Settings.HelpCredits = 15;
                EventManager.Invoke<HelpUnitsUsedEvent>();

				StartCoroutine(DoAnimateButton());
			}
		}

		private IEnumerator DoAnimateButton()
		{
			Stopwatch sw = new Stopwatch(0.8f);
			while (!sw.Expired)
			{
				// Over 0.8 seconds the scale follows the curve between 0.8 and 1.2; a curve value
				// of 0.5 gives 1.0, and the unclamped lerp lets values outside 0 to 1 go further.
				_dataFields.button.transform.localScale = Vector3.LerpUnclamped(Vector3.one*0.8f, Vector3.one*1.2f, buttonScaleCurve.Evaluate(sw.Progress));
				yield return null;
			}

			// Resets to normal size after the pulse, whatever the curve's last value was.
			_dataFields.button.transform.localScale = Vector3.one;
		}

        /// <summary>
        /// By default help runs whenever credits suffice; GameUndoView also requires undos to
        /// exist.
        /// </summary>
        protected virtual bool CanExecuteHelp { get { return true; } }
	}
}
