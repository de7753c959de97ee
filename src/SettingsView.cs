/*
 * Settings screen that shows three boolean settings on toggle buttons and flips each one when
 * clicked. Each toggle writes the static Settings value and raises SettingsChangedEvent so that
 * listeners can react. Back closes this view and reopens the main menu if one exists; the colours
 * button switches to the colour selection view. Opening and closing finish at once.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Renrevel
{
	public class SettingsView : IView
	{
		[SerializeField] private IButton settingsButton02 = null;
		[SerializeField] private IButton settingsButton03 = null;
		[SerializeField] private IButton settingsButton04 = null;

		private void OnEnable()
		{
			UpdateButtons();
		}

		/// <summary>
		/// Runs on every enable so the toggles match values that were changed elsewhere; each
		/// serialized IButton must be a UIToggleButton or the cast throws InvalidCastException.
		/// </summary>
		private void UpdateButtons()
		{
			((UIToggleButton)settingsButton02).SetToggleState(Settings.HighlightCellsEnabled);
			((UIToggleButton)settingsButton03).SetToggleState(Settings.ShapeModeEnabled);
			((UIToggleButton)settingsButton04).SetToggleState(Settings.ScreenRotationLockEnabled);
		}

		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			const int SM_BTN_BACK           = -1;
			const int SM_BTN_SHAPEMODE      = 1;
			const int SM_BTN_ALLOW_ROTATION = 2;
			const int SM_BTN_CELLHIGHLIGHT  = 3;
			const int SM_BTN_SET_COLORS     = 4;

			if(elementID == SM_BTN_BACK)
			{
				viewController.CloseView<SettingsView>(false);

				if(viewController.HasView<MainMenuView>())
				{
					viewController.OpenView<MainMenuView>(false);
				}
			}
			else if(elementID == SM_BTN_SHAPEMODE)
			{
				Settings.ShapeModeEnabled = !Settings.ShapeModeEnabled;
				EventManager.Invoke<Events.SettingsChangedEvent>();
			}
			else if(elementID == SM_BTN_ALLOW_ROTATION)
			{
				Settings.ScreenRotationLockEnabled = !Settings.ScreenRotationLockEnabled;
				EventManager.Invoke<Events.SettingsChangedEvent>();
			}
			else if(elementID == SM_BTN_CELLHIGHLIGHT)
			{
				Settings.HighlightCellsEnabled = !Settings.HighlightCellsEnabled;
				EventManager.Invoke<Events.SettingsChangedEvent>();
			}
			else if(elementID == SM_BTN_SET_COLORS)
			{
				// The colour view is opened before this one is closed.
				viewController.OpenView<ColorSelectionView>(false);
				viewController.CloseView<SettingsView>(false);
			}
		}

		protected override IEnumerator OpenView(Action callback)
		{
			if(callback != null)
			{
				callback();
			}

			yield return null;
		}

		protected override IEnumerator CloseView(Action callback)
		{
			if(callback != null)
			{
				callback();
			}

			yield return null;
		}
	}
}
