/*
 * Toggle for the value input mode setting, with one button per orientation. Both buttons are
 * synced from the setting on start and on orientation change, and any click flips the setting
 * whatever element was pressed.
 */
using UnityEngine;
using Events = Renrevel.Events;

namespace Renrevel
{
	public class InputModeView : IView
	{
        [SerializeField] private IButton inputModeButtonLandscape;
        [SerializeField] private IButton inputModeButtonPortrait;

        private void OnEnable()
        {
            EventManager.Subscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        }

        /// <summary>
        /// The hard casts require both assigned buttons to be UIToggleButton; otherwise an
        /// InvalidCastException is thrown.
        /// </summary>
        private void Start()
        {
            ((UIToggleButton)inputModeButtonLandscape).SetToggleState(Settings.ValueInputModeEnabled);
            ((UIToggleButton)inputModeButtonPortrait).SetToggleState(Settings.ValueInputModeEnabled);
        }

        private void OnDeviceOrientationChanged(Events.DeviceOrientationChangeEvent evt)
        {
            ((UIToggleButton)inputModeButtonLandscape).SetToggleState(Settings.ValueInputModeEnabled);
            ((UIToggleButton)inputModeButtonPortrait).SetToggleState(Settings.ValueInputModeEnabled);
        }

		/// <summary>
		/// The element ID is ignored; the buttons are re-synced to the setting only on start and on
		/// orientation change.
		/// </summary>
		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
            Settings.ValueInputModeEnabled = !Settings.ValueInputModeEnabled;
		}
	}
}
