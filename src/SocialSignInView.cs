/*
 * Shows either a sign-in or a sign-out button, depending on whether the local user is
 * authenticated, and handles sign-in results. Start tries an automatic sign-in when needed.
 * SocialSignedInEvent, subscribed only while the view is enabled, restores the button label and
 * visibility. On failure it raises a popup request whose retry button runs service selection again
 * through SocialSelectionView. Clicks are ignored while _signingIn is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renrevel.Locale;

namespace Renrevel
{
	public class SocialSignInView : IView
	{
		[SerializeField] private UIButton signInButton   = null;
		[SerializeField] private UIButton signOutButton  = null;
		[SerializeField] private Text signInButtonText   = null;

		/// <summary>
		/// Set only by SignIn and cleared by OnSocialSignIn; while it is true, every click is
		/// ignored.
		/// </summary>
		private bool _signingIn;

		private void OnEnable()
		{
			EventManager.Subscribe<Events.SocialSignedInEvent>(OnSocialSignIn);
		}

		private void OnDisable()
		{
			EventManager.Unsubscribe<Events.SocialSignedInEvent>(OnSocialSignIn);
		}

		private void Start()
		{
			if(!Social.localUser.authenticated)
			{
				SingleInstance<SocialManager>.Instance.AutoSignIn();
			}

			// Reflects authentication at this moment; OnSocialSignIn updates the buttons when a
			// result event arrives.
			EnableSignInButton(!Social.localUser.authenticated);
		}

		private void OnSocialSignIn(Events.SocialSignedInEvent evt)
		{
			_signingIn = false;
			signInButtonText.text = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_SIGN_IN);
			// Success shows the sign-out button; failure shows the sign-in button again.
			EnableSignInButton(!evt.Success);

			if(!evt.Success)
			{
				// The failure message inserts the service name into a localized template; Try
				// Again runs the service-selection flow again, and Cancel does nothing.
				EventManager.Invoke(new Events.RequestPopupWindowEvent()
				{
					Message       = string.Format(SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_FAILED_SOCIAL_LOGIN), SingleInstance<SocialManager>.Instance.ServiceName),
					ButtonAText   = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_TRY_AGAIN),
					ButtonBText   = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_CANCEL),
					CallbackA     = () =>
					{
						if(viewController.HasView<SocialSelectionView>())
						{
							viewController.GetView<SocialSelectionView>().PrepareSocialService();
						}
					},
					CallbackB     = () =>
					{
					}
				});
			}
		}

		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			const int SM_BTN_SOCIAL_SIGN_OUT = 1;
			const int SM_BTN_SIGN_IN         = 2;

			if(_signingIn)
			{
				return;
			}

			if(elementID == SM_BTN_SOCIAL_SIGN_OUT)
			{
				SingleInstance<SocialManager>.Instance.SignOut();
				// Buttons switch immediately after SignOut, without waiting for any result.
				EnableSignInButton(true);
			}
			else if(elementID == SM_BTN_SIGN_IN)
			{
				if(viewController.HasView<SocialSelectionView>())
				{
					viewController.GetView<SocialSelectionView>().PrepareSocialService();
				}
			}
		}

		private void SignIn()
		{
			if(SingleInstance<SocialManager>.Instance.ServiceIsReady)
			{
				_signingIn = true;
				// Placeholder label while waiting; OnSocialSignIn restores the localized text.
				signInButtonText.text = " ... ";
				SingleInstance<SocialManager>.Instance.SignIn();
			}
			else
			{
				Logger.Log("SOCIAL SERVICE NOT READY");
			}
		}

		/// <summary>
		/// Exactly one of the two buttons is visible at any time.
		/// </summary>
		private void EnableSignInButton(bool signInActive)
		{
			signInButton.gameObject.SetActive(signInActive);
			signOutButton.gameObject.SetActive(!signInActive);
		}

		protected override IEnumerator OpenView(Action callback)
		{
			yield return null;
		}

		protected override IEnumerator CloseView(Action callback)
		{
			yield return null;
		}
	}
}
