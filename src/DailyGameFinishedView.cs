/*
 * Shows the finished time of a daily game, formatted by TimeFormatter, and raises a leave-game
 * request when element 1 is clicked.
 */
using Renrevel.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
	public class DailyGameFinishedView : IView
	{
		#region Unity - Editor exposed references
		[SerializeField]
		Text timeText;

		#endregion

		#region Public API

		public void SetInfo (float time)
		{
			timeText.text = TimeFormatter.FormatTime (time);
		}

		#endregion

		#region IView Impl

		protected override void OnUIElementClicked (int elementID, int elementValue)
		{
			if (elementID == 1)
			{
				EventManager.Invoke<RequestLeaveGameEvent> ();
			}
		}

		#endregion
	}
}
