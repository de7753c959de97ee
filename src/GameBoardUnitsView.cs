/*
 * Draws the number layer of the board. For each cell it places either one image for a filled value
 * or up to nine small candidate images in a 3 x 3 grid, colored from the palette settings. Shape
 * mode switches to the alternate sprite arrays, and a settings change triggers a redraw and cache
 * refresh only when that flag flips. Its texture-ready event is the one CaptureScreenshotView
 * copies into the screenshot collage.
 */
using System;
using System.Collections.Generic;
using Renrevel.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
	public class GameBoardUnitsView : IBoardTextureView
	{
		#region Unity - Editor exposed references

		[SerializeField]
		Image boardNodePrefab;
		[SerializeField]
		Image boardCandidateNodePrefab;

		/// <summary>
		/// Indexed directly by cell value, so entry i is the sprite for value i.
		/// </summary>
		[SerializeField]
		Sprite[] nodeImages = new Sprite[9];
		[SerializeField]
		Sprite[] nodeImagesColorBlind = new Sprite[9];
		[SerializeField]
		Sprite[] nodeShapesColorBlind = new Sprite[9];
		#endregion

		#region Private Fields
	
		//Concrete prefabs put on the board
		List<Image> _boardNodes = new List<Image> ();
		List<Image> _boardCandidateNodes = new List<Image> ();
		bool _colorBlindMode;
		/// <summary>
		/// Local offsets from the cell centre for candidate slots 0 to 8, row by row from the top
		/// left. Slot 4 sits on the centre, and slot 8 is 50 right and 50 down.
		/// </summary>
		Vector2[] _candidateOffset = new Vector2[]{ new Vector2(-50.0f, 50.0f), new Vector2(0.0f, 50.0f), new Vector2(50.0f, 50.0f),
							        				new Vector2(-50.0f, 0.0f), new Vector2(0.0f, 0.0f), new Vector2(50.0f, 0.0f),  
													new Vector2(-50.0f, -50.0f), new Vector2(0.0f, -50.0f), new Vector2(50.0f, -50.0f)};

		#endregion

		#region Unity API

		protected override void OnEnable ()
		{
			base.OnEnable ();

			EventManager.Subscribe<SettingsChangedEvent> (OnSettingsChanged);
			// Caches the flag so OnSettingsChanged can tell whether it changed.
			_colorBlindMode = Settings.ShapeModeEnabled;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();

			EventManager.Unsubscribe<SettingsChangedEvent> (OnSettingsChanged);
		}

		#endregion

		#region Private API

		void ClearBoard ()
		{
			for (int i = 0; i < _boardNodes.Count; ++i)
			{
				if (_boardNodes [i] != null)
				{
					GameObject.Destroy (_boardNodes [i].gameObject);
				}
			}

			for (int i = 0; i < _boardCandidateNodes.Count; ++i)
			{
				if (_boardCandidateNodes [i] != null)
				{
					GameObject.Destroy (_boardCandidateNodes [i].gameObject);
				}
			}

			_boardNodes.Clear ();
			_boardCandidateNodes.Clear ();
		}

		protected override void RedrawBoard ()
		{
			ClearBoard ();

			for (int i = 0; i < Constants.BOARD_SIZE; ++i)
			{
				Vector2 pos = CalculatePositionForCell (i);

				Sprite[] imagesArray = _colorBlindMode ? nodeImagesColorBlind : nodeImages;
				// Outside shape mode, candidates reuse the normal value sprites.
				Sprite[] shapesArray = _colorBlindMode ? nodeShapesColorBlind : nodeImages;
		
				if (Grid.CellAt (i).CellValue > Constants.NONE)
				{
					Image node = GameObject.Instantiate<Image> (boardNodePrefab, boardRect.transform, false);
					node.transform.localPosition = pos;
					//idx represents the actual Number here
					node.sprite = imagesArray [Grid.CellAt (i).CellValue];
					node.color = Settings.Colors.Get (Grid.CellAt (i).CellValue);

					_boardNodes.Add (node);
				} else
				{
					for (int j = 0; j < 9; ++j)
					{
						// A slot holds a candidate when its entry is above NONE. The sprite and
						// color come from the stored value, while the position comes from the slot
						// index j. For example, slot 2 holding 3 draws sprite 3 at the top-right
						// offset (50, 50).
						if (Grid.Cells [i].UserCandidates [j] > Constants.NONE)
						{
							Vector2 posWithOffset = pos + _candidateOffset [j];

							Image node = GameObject.Instantiate<Image> (boardCandidateNodePrefab, boardRect.transform, false);
							node.transform.localPosition = posWithOffset;
							node.sprite = shapesArray [Grid.Cells [i].UserCandidates [j]];
							node.color = Settings.Colors.Get (Grid.Cells [i].UserCandidates [j]);

							_boardCandidateNodes.Add (node);
						}
					}
				}
			}
		}

		protected override void EmitTextureReadyEvent ()
		{
			EventManager.Invoke<GameBoardTextureReadyEvent<GameBoardUnitsView>> (new GameBoardTextureReadyEvent<GameBoardUnitsView> () { Texture = _cachedView });
		}

		#endregion

		#region IView Impl

		protected override void OnUIElementClicked (int elementID, int elementValue)
		{
			//no Op
		}

		#endregion

		#region Private Callbacks

		void OnSettingsChanged (SettingsChangedEvent evt)
		{
			// Ignores settings changes that leave shape mode as it was, so no rebuild happens for
			// them.
			if (Settings.ShapeModeEnabled != _colorBlindMode)
			{
				_colorBlindMode = Settings.ShapeModeEnabled;
				RedrawBoard ();
				UpdateCacheView ();
			}
		}

		#endregion
	}
}
