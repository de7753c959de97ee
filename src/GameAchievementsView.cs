/*
 * Opens the platform achievements screen through Unity's Social API when element 1 is clicked and
 * the local user is authenticated. Otherwise, if a social selection view is registered, it asks
 * that view to prepare a social service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Renrevel.Events;
using UnityEngine;

namespace Renrevel
{
	public class GameAchievementsView : IView
	{
		#region IView Impl
		protected override void OnUIElementClicked (int elementID, int elementValue)
		{
			if (elementID == 1)
			{
				if (UnityEngine.Social.localUser.authenticated)
				{
					UnityEngine.Social.ShowAchievementsUI ();
				} else if (viewController.HasView<SocialSelectionView> ())
				{
					viewController.GetView<SocialSelectionView> ().PrepareSocialService ();
				}
			}
		}

		protected override IEnumerator OpenView (Action callback)
		{
			yield return null;
		}

		protected override IEnumerator CloseView (Action callback)
		{
			yield return null;
		} 
		#endregion
	}
}
