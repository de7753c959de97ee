/*
 * Highlights every board cell holding the value picked from the color palette, using a separate
 * prefab for cells the player cannot change. A palette click stores the value, rebuilds the
 * highlight images and refreshes the cached view. The list tracks the placed images so each redraw
 * destroys the previous set first.
 */
using System;
using System.Collections.Generic;
using Renrevel.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
	public class GameBoardUnitSelectedView : IBoardTextureView
	{
		#region Unity - Editor exposed references

		[SerializeField]
		Image boardNodeSelectedPrefab;
		[SerializeField]
		Image boardNodeSelectedLockedPrefab;

		#endregion

		#region Private Fields

		//Stores the value (of a specific unit) (or type of unit) we need to show on the selection layer
		int _selectedColorPalette = Constants.NONE;

		//Concrete prefabs put on the board
	
		List<Image> _boardNodesSelected = new List<Image> ();
	
		#endregion

		#region Unity API

		protected override void OnEnable ()
		{
			base.OnEnable ();

			EventManager.Subscribe<ColorPaletteClickedEvent> (OnBoardUnitSelectionChanged);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();

			EventManager.Unsubscribe<ColorPaletteClickedEvent> (OnBoardUnitSelectionChanged);
		}

		#endregion

		#region Private API


		void ClearBoard ()
		{
			for (int i = 0; i < _boardNodesSelected.Count; ++i)
			{
				// Skips entries already destroyed elsewhere; Unity's null check is true for
				// destroyed objects.
				if (_boardNodesSelected [i] != null)
				{
					GameObject.Destroy (_boardNodesSelected [i].gameObject);
				}
			}
			_boardNodesSelected.Clear ();
		}

		void OnBoardUnitSelectionChanged (ColorPaletteClickedEvent evt)
		{
			// ButtonValue is compared directly with cell values in RedrawBoard.
			_selectedColorPalette = evt.ButtonValue;

			RedrawBoard ();
			UpdateCacheView ();
		}

		protected override void RedrawBoard ()
		{
			ClearBoard ();

			for (int i = 0; i < Constants.BOARD_SIZE; ++i)
			{
				Vector2 pos = CalculatePositionForCell (i);

				// With no palette value selected, nothing is placed, so the layer stays empty
				// after clearing.
				if (_selectedColorPalette > Constants.NONE)
				{
					if (Grid.CellAt (i).CellValue == _selectedColorPalette)
					{
						// Cells that are not mutable get the locked variant.
						Image prefab = Grid.CellAt (i).IsMutable ? boardNodeSelectedPrefab : boardNodeSelectedLockedPrefab;

						Image node = GameObject.Instantiate<Image> (prefab, boardRect.transform, false);
						node.transform.localPosition = pos;
			
						_boardNodesSelected.Add (node);
					}
				}
			}
		}

		protected override void EmitTextureReadyEvent ()
		{
			EventManager.Invoke<GameBoardTextureReadyEvent<GameBoardUnitSelectedView>> (new GameBoardTextureReadyEvent<GameBoardUnitSelectedView> () { Texture = _cachedView });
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
