/*
 * Lets the player view and edit the nine palette colors stored in settings. A selector panel shows
 * the swatches, and an editor panel edits one color through hue, saturation and value sliders. UI
 * element clicks switch between the panels, save, reset or revert. The HSV fields hold the
 * editor's working color and are written back to settings only when the editor is left through
 * element -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Renrevel.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
	public class ColorSelectionView : IView
	{
		#region Unity - Editor exposed references
		[SerializeField]
		Image colorImage;
		[SerializeField]
		Text colorName;
		[SerializeField]
		Image[] colors;
		[SerializeField]
		GameObject colorSelect;
		[SerializeField]
		GameObject colorEditor;
		[SerializeField]
		Slider hueSlider;
		[SerializeField]
		Slider satSlider;
		[SerializeField]
		Slider valSlider; 
		#endregion

		#region Private Fields
		float _hue = 0.5f;
		float _sat = 0.5f;
		float _val = 0.5f;
		/// <summary>
		/// Palette index open in the editor, or Constants.NONE while the selector is shown.
		/// </summary>
		int _selectedColorID = Constants.NONE;
		#endregion

		#region Unity API
		void OnEnable ()
		{
			hueSlider.onValueChanged.AddListener (OnHueChanged);
			satSlider.onValueChanged.AddListener (OnSatChanged);
			valSlider.onValueChanged.AddListener (OnValChanged);

			// Swatches are refreshed from settings every time the view is enabled.
			OpenColorSelector ();
		}

		void OnDisable ()
		{
			hueSlider.onValueChanged.RemoveListener (OnHueChanged);
			satSlider.onValueChanged.RemoveListener (OnSatChanged);
			valSlider.onValueChanged.RemoveListener (OnValChanged);
		} 
		#endregion

		#region Private API
		void OnHueChanged (float val)
		{
			_hue = val;
			UpdateMainColor ();
		}

		void OnSatChanged (float val)
		{
			_sat = val;
			UpdateMainColor ();
		}

		void OnValChanged (float val)
		{
			_val = val;
			UpdateMainColor ();
		}

		void OpenColorSelector ()
		{
			for (int i = 0; i < colors.Length; ++i)
			{
				colors [i].color = Settings.Colors.Get (i);
			}
		}

		void OpenColorEditor (int colorID)
		{
			_selectedColorID = colorID;
			// Seeds the working HSV values from the stored color before the sliders are moved.
			Color.RGBToHSV (Settings.Colors.Get (_selectedColorID), out _hue, out _sat, out _val);

			colorEditor.SetActive (true);
			colorSelect.SetActive (false);

			// Setting a slider value fires its change listener only if the value differs, so the
			// explicit UpdateMainColor below covers sliders that did not move.
			hueSlider.value = _hue;
			satSlider.value = _sat;
			valSlider.value = _val;

			UpdateMainColor ();
		}

		void UpdateMainColor ()
		{
			colorImage.color = Color.HSVToRGB (_hue, _sat, _val);
			colorName.text = GetColorName (colorImage.color);
		}

		string GetColorName (Color color)
		{
			// Gives a hex label such as "#FF0000" for pure red.
			return "#" + ColorUtility.ToHtmlStringRGB (color);
		} 
		#endregion

		#region IView Impl

		protected override void OnUIElementClicked (int elementID, int elementValue)
		{
			// Element -1 acts as back. In the editor it saves the working color and returns to the
			// selector. In the selector it switches to the settings view and requests a board
			// redraw so new colors appear.
			if (elementID == -1)
			{
				if (colorEditor.activeSelf)
				{
					Settings.Colors.Set (_selectedColorID, Color.HSVToRGB (_hue, _sat, _val));
					_selectedColorID = Constants.NONE;
					_hue = _sat = _val = 0f;

					colorEditor.SetActive (false);
					colorSelect.SetActive (true);

					OpenColorSelector ();
				} else
				{
					viewController.OpenView<SettingsView> (false);
					viewController.CloseView<ColorSelectionView> (false);
					EventManager.Invoke<RequestRedrawBoardEvent> ();
				}
			} else if (elementID > -1 && elementID < 9)
			{
				OpenColorEditor (elementID);
			} else if (elementID == 10)
			{
				Settings.Colors.ResetColorPreferences ();
				OpenColorSelector ();
			} else if (elementID == 11)
			{
				Color.RGBToHSV (Settings.Colors.Get (_selectedColorID), out _hue, out _sat, out _val);

				hueSlider.value = _hue;
				satSlider.value = _sat;
				valSlider.value = _val;

				UpdateMainColor ();
			}
		}

		protected override IEnumerator OpenView (Action callback)
		{
			if (callback != null)
				callback ();

			yield return null;
		}

		protected override IEnumerator CloseView (Action callback)
		{
			if (callback != null)
				callback ();

			yield return null;
		} 
		#endregion
	}
}
