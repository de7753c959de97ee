/*
 * Lets the player choose a social sign-in service when more than one is available, then sets it up
 * and signs in through SocialManager. PrepareSocialService takes one of three paths: ask the
 * player, set up a service without naming one, or sign in directly when the service is already
 * ready. A pending choice is stored as a one-shot _callback, and showing viewBackgroundPanel
 * displays the picker. Any click on this view passes the selection to that callback, clears it and
 * hides the panel.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Renrevel
{
	public class SocialSelectionView : IView
	{
		[SerializeField] private RectTransform[] viewAnimationElements = null;
		[SerializeField] private AnimationCurve viewElementAnimationMotionCurve = null;
		[SerializeField] private GameObject viewBackgroundPanel = null;

		/// <summary>
		/// One-shot continuation for the picker; it is cleared after the first click.
		/// </summary>
		private Action<string> _callback;
		private string _selectedSocialService = string.Empty;

		public void PrepareSocialService()
		{
			if(SingleInstance<SocialManager>.Instance.HasMultipleServices)
			{
				// Sign-in happens only if SetupService reports success; a failed setup ends the
				// attempt without any further action here.
				SelectSocialService((socialService) =>
				{
					SingleInstance<SocialManager>.Instance.SetupService(socialService, (success) =>
					{
						if(success)
						{
							SingleInstance<SocialManager>.Instance.SignIn();
						}
					});
				});
			}
			else if(!SingleInstance<SocialManager>.Instance.ServiceIsReady)
			{
				// With a single service, setup is requested without a service name.
				SingleInstance<SocialManager>.Instance.SetupService(string.Empty, (success) =>
				{
					if(success)
					{
						SingleInstance<SocialManager>.Instance.SignIn();
					}
				});
			}
			else
			{
				SingleInstance<SocialManager>.Instance.SignIn();
			}
		}

		private void SelectSocialService(Action<string> callback)
		{
			_callback = callback;
			_selectedSocialService = string.Empty;
			viewBackgroundPanel.SetActive(true);
		}

		private IEnumerator AnimateButtons()
		{
			if(DeviceProfile.DeviceHasEnoughMemory)
			{
				Stopwatch sw = new Stopwatch(0.4f);

				while(!sw.Expired)
				{
					for(int i = 0; i < viewAnimationElements.Length; i++)
					{
						// Element i lags the stopwatch by 0.05 × i; for example, at Progress 0.5
						// element 2 evaluates the curve at 0.4, so the elements pop in one after
						// another.
						viewAnimationElements[i].localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, viewElementAnimationMotionCurve.Evaluate(sw.Progress - 0.05f * i));
					}

					yield return null;
				}
			}

			// Snaps every element to full size, because the lagging elements have not reached the
			// curve's end when the 0.4 s stopwatch expires.
			for(int i = 0; i < viewAnimationElements.Length; i++)
			{
				viewAnimationElements[i].localScale = Vector3.one;
			}
			yield return null;
		}

		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			const int ULTRASIMPLE_ELEM_SELECT_GOOGLEPLAY = 1;
			const int ULTRASIMPLE_ELEM_SELECT_FACEBOOK   = 2;

			if(elementID == ULTRASIMPLE_ELEM_SELECT_GOOGLEPLAY)
			{
				_selectedSocialService = Constants.SocialServices.GooglePlay;
			}
			else if(elementID == ULTRASIMPLE_ELEM_SELECT_FACEBOOK)
			{
				_selectedSocialService = Constants.SocialServices.Facebook;
			}

			// Reached for any element id; an unmatched id passes the cleared empty selection to
			// the callback.
			if(_callback != null)
			{
				_callback(_selectedSocialService);
			}

			_callback = null;
			_selectedSocialService = string.Empty;
			viewBackgroundPanel.SetActive(false);
		}

		protected override IEnumerator OpenView(Action callback)
		{
			yield return null;

			if(callback != null)
			{
				callback();
			}
		}

		protected override IEnumerator CloseView(Action callback)
		{
			yield return null;

			if(callback != null)
			{
				callback();
			}
		}
	}
}
