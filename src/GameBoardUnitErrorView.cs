/*
 * When a mistake-reveal event arrives, marks each board cell whose entered value differs from its
 * solution by placing an error prefab over it. It then refreshes the cached view of that layer.
 * The dictionary keeps each marked cell's index and the value it had when checked, so later
 * redraws drop marks on cells the player has since changed. When no mistakes are found, it posts a
 * localized message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrevel.Events;
using Renrevel.Locale;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
	public class GameBoardUnitErrorView : IBoardTextureView
	{
		#region Unity - Editor exposed references
		[SerializeField]
		Image boardNodeInErrorPrefab;
		#endregion

		#region Private Fields

		/// <summary>
		/// Maps cell index to the value that was found wrong at reveal time.
		/// </summary>
		Dictionary<int, int> _boardNodesInError = new Dictionary<int, int>();

		#endregion

		#region Unity API

		protected override void OnEnable ()
		{
			base.OnEnable ();
			EventManager.Subscribe<RequestMistakeRevealEvent> (OnErrorCheckRequested);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			EventManager.Unsubscribe<RequestMistakeRevealEvent> (OnErrorCheckRequested);
		}
		#endregion

		#region Private API
		void OnErrorCheckRequested (RequestMistakeRevealEvent evt)
		{
			bool errorsFound = false;

			_boardNodesInError.Clear ();

			for (int i = 0; i < Constants.BOARD_SIZE; ++i)
			{
				// Empty cells, whose value is not above NONE, never count as mistakes.
				if (Grid.Cells [i].CellValue > Constants.NONE && Grid.Cells [i].CellValue != Grid.Cells [i].CellSolution)
				{
					_boardNodesInError.Add (i, Grid.Cells [i].CellValue);
					errorsFound = true;
				}
			}
			RedrawBoard ();
			UpdateCacheView ();

			if (!errorsFound)
			{
				EventManager.Invoke<RequestMessageEvent> (new RequestMessageEvent () { Message = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue (LocalizationKey.UI_NO_ERRORS) });
			}
		}
		
		protected override void RedrawBoard ()
		{
			List<int> nodesToRemove = new List<int> ();

			// Destroys every child of the board rect, not only markers made here, before placing
			// fresh markers.
			foreach (Transform child in boardRect.transform)
			{
				GameObject.Destroy (child.gameObject);
			}
		
			for (int i = 0; i < _boardNodesInError.Count; ++i)
			{
				int index = _boardNodesInError.ElementAt (i).Key;
				int value = _boardNodesInError.ElementAt (i).Value;

				// A cell whose value changed since the check loses its marker. For example, cell
				// 12 marked with 3 but now holding 5 is dropped from the dictionary.
				if (Grid.Cells [index].CellValue == value)
				{
					Image node = GameObject.Instantiate<Image> (boardNodeInErrorPrefab, boardRect.transform, false);
					node.transform.localPosition = CalculatePositionForCell (index);
				} else
				{
					nodesToRemove.Add (index);
				}
			}
			// Removal waits until after the loop because the loop reads the dictionary by
			// position.
			foreach (int node in nodesToRemove)
			{
				_boardNodesInError.Remove (node);
			}
		}

		protected override void EmitTextureReadyEvent ()
		{
			EventManager.Invoke<GameBoardTextureReadyEvent<GameBoardUnitErrorView>> (new GameBoardTextureReadyEvent<GameBoardUnitErrorView> () { Texture = _cachedView });
		}

		protected override void OnDeviceOrientationChanged (DeviceOrientationChangeEvent evt)
		{
			RedrawBoard ();
		}

		#endregion

		#region IView Impl

		protected override void OnUIElementClicked (int elementID, int elementValue)
		{
			//no Op
		}

		#endregion
	}
}
