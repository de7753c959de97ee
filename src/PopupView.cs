/*
 * Shows a modal message with up to two buttons and an optional faint background image, and closes
 * itself after a button is pressed. SetInfo fills in the text, callbacks and image, and increments
 * popupID. OnUIElementClicked sends element ids 1 and 2 to DoButtonAction. DoButtonAction compares
 * popupID before and after running the callback. On devices with enough memory, OpenView scales
 * the buttons in over 0.3 s; on others it snaps them to full size. All coroutines stop when the
 * object is disabled.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
	public class PopupView : IView
	{
		[System.Serializable]
		private class PopupImage
		{
			public PopupImageType Type;
			public Sprite Image;
		}

		[SerializeField] private Text message                   = null;
		[SerializeField] private Text buttonA                   = null;
		[SerializeField] private Text buttonB                   = null;
		[SerializeField] private RectTransform buttonATransform = null;
		[SerializeField] private RectTransform buttonBTransform = null;
		[SerializeField] private AnimationCurve buttonAScaleCurve = null;
		[SerializeField] private AnimationCurve buttonBScaleCurve = null;
		[SerializeField] private Image popupImage               = null;
		[SerializeField] private PopupImage[] popupImages       = null;

		private Action _buttonACallback;
		private Action _buttonBCallback;

		/// <summary>
		/// Incremented by every SetInfo call, so a change in value shows that the popup was
		/// refilled.
		/// </summary>
		private int popupID;

		private void OnDisable()
		{
			StopAllCoroutines();
		}

		private void DoButtonAction(Action callback)
		{
			// Captured before the callback runs: if the callback calls SetInfo to show a follow-up
			// popup, the ids differ, and the new content and callbacks are kept instead of being
			// cleared and closed.
			int id = popupID;

			if(callback != null)
			{
				callback();
			}

			if(id == popupID)
			{
				_buttonACallback = null;
				_buttonBCallback = null;
				viewController.CloseView<PopupView>(false);
			}
		}

		private IEnumerator AnimatePopupImage()
		{
			if(popupImage == null)
			{
				yield break;
			}

			// Alpha moves between 32/255 and 64/255; with Time.time/10 over a range of 32/255
			// (about 0.125), each rise or fall takes about 1.25 s.
			float minColor = 32/255f;
			float maxColor = 64/255f;
			Color color = popupImage.color;

			// Ends when a follow-up popup without an image clears the sprite, or through
			// StopAllCoroutines in OnDisable.
			while(popupImage.sprite != null)
			{
				color.a = Mathf.PingPong(Time.time/10, maxColor - minColor) + minColor;
				popupImage.color = color;
				yield return null;
			}
		}

		public void SetInfo(string messageText, string buttonAText, string buttonBText, Action callbackA = null, Action callbackB = null, PopupImageType imageType = PopupImageType.NONE)
		{
			popupID++;
			// Looked up for every type, but only the non-NONE branch reads it.
			PopupImage popupData = popupImages.FirstOrDefault(pi => pi.Type == imageType);

			if(imageType == PopupImageType.NONE)
			{
				popupImage.sprite = null;
				popupImage.color = new Color(0, 0, 0, 0);
			}
			else
			{
				popupImage.sprite = popupData.Image;
				popupImage.color = new Color(1, 1, 1, 32/255f);

				if(DeviceProfile.DeviceHasEnoughMemory)
				{
					StartCoroutine(AnimatePopupImage());
				}
			}

			message.text           = messageText;
			buttonA.text           = buttonAText;
			buttonB.text           = buttonBText;
			_buttonACallback       = callbackA;
			_buttonBCallback       = callbackB;
			// An empty label hides that button's parent object, so string.Empty gives a one-button
			// or button-less popup.
			buttonA.transform.parent.gameObject.SetActive(buttonAText != string.Empty);
			buttonB.transform.parent.gameObject.SetActive(buttonBText != string.Empty);
		}

		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			const int ELEMENT_BUTTON_A = 1;
			const int ELEMENT_BUTTON_B = 2;

			if(elementID == ELEMENT_BUTTON_A)
			{
				DoButtonAction(_buttonACallback);
			}
			else if(elementID == ELEMENT_BUTTON_B)
			{
				DoButtonAction(_buttonBCallback);
			}
		}

		protected override IEnumerator OpenView(Action callback)
		{
			if(DeviceProfile.DeviceHasEnoughMemory)
			{
				Stopwatch sw = new Stopwatch(0.3f);

				while(!sw.Expired)
				{
					// LerpUnclamped lets curve values above 1 overshoot full size, which gives a
					// bounce.
					buttonATransform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, buttonAScaleCurve.Evaluate(sw.Progress));
					buttonBTransform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, buttonBScaleCurve.Evaluate(sw.Progress));
					yield return null;
				}
			}
			else
			{
				buttonATransform.localScale = Vector3.one;
				buttonBTransform.localScale = Vector3.one;
				yield return null;
			}

			// Forces exact full size after the loop, whatever the curve's final value was.
			buttonATransform.localScale = Vector3.one;
			buttonBTransform.localScale = Vector3.one;

			if(callback != null)
			{
				callback();
			}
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
