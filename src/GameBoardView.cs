/*
 * Turns pointer input over a 9×9 board rectangle into cell click events and displays the board's
 * rendered layers. OnEnable subscribes handlers that record game, pause, popup and palette state
 * in private flags and place incoming render textures into four RawImages; OnDisable removes the
 * same handlers. Each frame, Update reads those flags. Only when a palette colour is chosen, a
 * game has started, is not paused or finished, and no popup is open does it map the pointer to a
 * cell index. It then raises BoardUnitClickedEvent once per press, either as a tap on release or
 * as a hold after 0.4 seconds.
 */
using Renrevel.Locale;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

namespace Renrevel
{
    //===================================
    public class GameBoardView : IView
    {
        /// <summary>
        /// Rectangle that defines the board's screen area; Update hit-tests against it and divides
        /// its width by nine to size each cell, and Start may inset it on near-square screens.
        /// </summary>
        [SerializeField]
        private RectTransform boardRect;

		//********************************************************

		[Header("Render Textures"), SerializeField]
        private RawImage boardUnitErrorTexture;
        /// <summary>
        /// Each image gets its texture from a GameBoardTextureReadyEvent and is enabled when it
        /// arrives; the unit, selected and error images are also toggled by pause and continue,
        /// while the pointer-and-highlight image is not.
        /// </summary>
        [SerializeField]
        private RawImage boardUnitTexture;
		/// <summary>
		/// Besides its enabled flag, this image's GameObject is activated or deactivated by the
		/// highlight-cells setting, in Start and on each SettingsChangedEvent.
		/// </summary>
		[SerializeField]
        private RawImage boardUnitSelectedTexture;
        [SerializeField]
		private RawImage pointersAndHighlightsTexture;

		//********************************************************

		[Header("Touch indicator"), SerializeField]
		private BoardUnitTouchIndicator nodeTouchIndicatorPrefab;
        [SerializeField]
		private RectTransform nodeTouchIndicatorParent;
		/// <summary>
		/// Time.time of the press that began the current gesture; holding more than 0.40 s past it
		/// fires the long-press event.
		/// </summary>
		private float _boardTouchTimestamp;
		/// <summary>
		/// Cell index under the pointer when the press began; hold and release only fire while the
		/// pointer is still on this cell. Stored as a float but compared with int indices 0..80,
		/// which it holds exactly.
		/// </summary>
		private float _boardUnitID;
		/// <summary>
		/// Set once an event has fired for the current press, so later frames of the same gesture
		/// emit nothing more.
		/// </summary>
		private bool _boardUnitTouchEmitted;
		/// <summary>
		/// Set when the pointer leaves the board or slides onto another cell; the gesture then
		/// fires nothing until the next press.
		/// </summary>
		private bool _boardUnitTouchCanceled;

        //=============================================
        private bool _gameIsPaused;
		private bool _gameIsStarted;
		private bool _gameIsFinished;

		private bool _popupOpened;
        private bool _highlightCells;
		/// <summary>
		/// Colour chosen in the palette view; -1 means none, and Update then ignores all board
		/// input.
		/// </summary>
		private int _selectedColorPalette = -1;

		/// <summary>
		/// Long-press indicator for the current gesture; created lazily during a hold and asked to
		/// remove itself when the gesture fires, is cancelled or leaves the board.
		/// </summary>
		private BoardUnitTouchIndicator _touchIndicator;

		//===================================
		#region Methods
		//===================================

		//===================================
		private void Start()
		{
			_highlightCells = Settings.HighlightCellsEnabled;
			boardUnitSelectedTexture.gameObject.SetActive( _highlightCells );

			// Takes the larger of height/width and width/height, so the ratio is at least 1 in
			// either orientation: 1920×1080 gives 1.78, 1024×768 gives 1.33.
			var aspectRatio = ((float)Screen.height / Screen.width > (float)Screen.width / Screen.height) 
                ? (float)Screen.height / Screen.width 
                : (float)Screen.width / Screen.height;

			// Near-square screens (below 1.4, such as 4:3 at 1.33) shrink the board by 150 units
			// on every side; wider screens keep the authored layout.
			if (aspectRatio < 1.4f)
            {
                boardRect.offsetMin = new Vector2(150, 150);
                boardRect.offsetMax = new Vector2(-150, -150);
            }	
		}
		//********************************************************

		/// <summary>
		/// Subscribe to events
		/// </summary>
		//===================================
		private void OnEnable()
		{
			// Every subscription here has a matching Unsubscribe in OnDisable with the same
			// handler, so a disabled view stops reacting; the two lists must be kept in step.
			EventManager.Subscribe<Events.GameReadyEvent>(OnGameStarted);
			EventManager.Subscribe<Events.GameFinishedEvent>(OnGameFinished);

			EventManager.Subscribe<Events.RequestPauseGameEvent>(OnGamePaused);
			EventManager.Subscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
			EventManager.Subscribe<Events.RequestContinueGameEvent>(OnGameContinue);

			EventManager.Subscribe<Events.ViewOpenedEvent<PopupView>>(OnPopupOpened);
			EventManager.Subscribe<Events.ViewClosedEvent<PopupView>>(OnPopupClosed);
			EventManager.Subscribe<Events.BoardUnitConflictEvent>(OnBoardUnitConflict);
			EventManager.Subscribe<Events.ColorPaletteClickedEvent>(OnColorBucketClicked);
			EventManager.Subscribe<Events.RequestCandidateRevealEvent>(OnRevealCandidatesRequested);

			// The type parameter of each texture-ready event selects which of the four RawImages
			// receives that texture.
			EventManager.Subscribe<Events.GameBoardTextureReadyEvent<GameBoardUnitsView>>(OnGameBoardUnitTextureReady);
			EventManager.Subscribe<Events.GameBoardTextureReadyEvent<GameBoardUnitErrorView>>(OnGameBoardUnitErrorTextureReady);
			EventManager.Subscribe<Events.GameBoardTextureReadyEvent<GameBoardUnitSelectedView>>(OnGameBoardUnitSelectedTextureReady);
			EventManager.Subscribe<Events.GameBoardTextureReadyEvent<GameUnitPointerView>>(OnGamePointerTextureReady);
		}
		//********************************************************

		/// <summary>
		/// Unsubscribe to events
		/// </summary>
		//===================================
		private void OnDisable()
		{
			EventManager.Unsubscribe<Events.GameReadyEvent>(OnGameStarted);
			EventManager.Unsubscribe<Events.GameFinishedEvent>(OnGameFinished);

			EventManager.Unsubscribe<Events.RequestPauseGameEvent>(OnGamePaused);
			EventManager.Unsubscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
			EventManager.Unsubscribe<Events.RequestContinueGameEvent>(OnGameContinue);

			EventManager.Unsubscribe<Events.ViewClosedEvent<PopupView>>(OnPopupClosed);
			EventManager.Unsubscribe<Events.ViewOpenedEvent<PopupView>>(OnPopupOpened);
			EventManager.Unsubscribe<Events.BoardUnitConflictEvent>(OnBoardUnitConflict);
			EventManager.Unsubscribe<Events.ColorPaletteClickedEvent>(OnColorBucketClicked);
            EventManager.Unsubscribe<Events.RequestCandidateRevealEvent>(OnRevealCandidatesRequested);

			EventManager.Unsubscribe<Events.GameBoardTextureReadyEvent<GameBoardUnitsView>>(OnGameBoardUnitTextureReady);
			EventManager.Unsubscribe<Events.GameBoardTextureReadyEvent<GameBoardUnitErrorView>>(OnGameBoardUnitErrorTextureReady);
			EventManager.Unsubscribe<Events.GameBoardTextureReadyEvent<GameBoardUnitSelectedView>>(OnGameBoardUnitSelectedTextureReady);
			EventManager.Unsubscribe<Events.GameBoardTextureReadyEvent<GameUnitPointerView>>(OnGamePointerTextureReady);
		}
		//********************************************************

		//===================================
		private void Update()
		{	
            // With no colour selected there is nothing to place, so input is ignored before any
            // other check.
            if( _selectedColorPalette == -1 )
                return;

			if( !_gameIsStarted  || _gameIsPaused || _gameIsFinished || _popupOpened )
				return;
			//****************************************************

			if( Input.touchCount > 0 )
			{
				var eventSystem = EventSystem.current;
				// A touch that lands on another UI element, such as the palette, is left to that
				// element.
				if( eventSystem.IsPointerOverGameObject( Input.GetTouch(0).fingerId ) )
					return;
			}
			//****************************************************

			var mouseClicked = Input.GetMouseButtonDown(0);
			// On the release frame GetMouseButton already returns false, so the held and released
			// branches below never run in the same frame.
			var mouseHeld = Input.GetMouseButton(0);
			var mouseReleased = Input.GetMouseButtonUp(0);
			//****************************************************

			if( !mouseClicked && !mouseReleased && !mouseHeld)
				return;
			//****************************************************

			var boardPosition = Vector2.zero;
			// With two or more touches the first touch's position is used; otherwise the mouse
			// position, cast from Vector3 to drop z.
			var pointerPosition = Input.touchCount > 1 
                ? Input.touches[0].position
                : (Vector2)Input.mousePosition;
			//****************************************************

            if( !RectTransformUtility.RectangleContainsScreenPoint( boardRect, pointerPosition, base.UICamera ) )
			{
				// Leaving the board cancels the whole gesture, so returning to the cell during the
				// same press fires nothing.
				_boardUnitTouchCanceled = true;
				if( _touchIndicator != null ) _touchIndicator.DestroyWhenPossible();
				return;
			}
			//****************************************************

			RectTransformUtility.ScreenPointToLocalPointInRectangle( boardRect, pointerPosition, base.UICamera, out boardPosition );
			//****************************************************

			var size = boardRect.rect.width/9;
			// Local coordinates are signed offsets from the rect's pivot; truncating toward zero
			// and taking Abs turns them into row and column. Example: width 900 gives size 100,
			// and local point (250, -430) yields column 2, row 4, unitID 4*9+2 = 38.
			var rowIndex = Mathf.Abs( (int)(boardPosition.y / size) );
			var columnIndex = Mathf.Abs((int)(boardPosition.x / size));
			var unitID = rowIndex * 9 + columnIndex;
			//****************************************************

			if( mouseClicked )
			{
				// A new press resets both flags and records the cell and time, starting a fresh
				// gesture.
				_boardUnitTouchEmitted = false;
				_boardUnitTouchCanceled = false;
				_boardTouchTimestamp = Time.time;
				_boardUnitID = unitID;
			}
			else
			{
				// After the gesture has fired or been cancelled, later held or release frames only
				// remove the indicator; this is also what clears the indicator left behind by a
				// long press.
				if( _boardUnitTouchEmitted || _boardUnitTouchCanceled )
				{
					if( _touchIndicator != null ) _touchIndicator.DestroyWhenPossible();
					return;
				}
				//************************************************************

				if (mouseHeld)
				{
					if (_boardUnitID == unitID)
					{
                        // One indicator per gesture: it is created on the first held frame over
                        // the pressed cell, tinted with the selected palette colour, and placed at
                        // the pointer in the parent's local space.
                        if( _touchIndicator == null )
						{
							var position = Vector2.zero;
							// Add touch indicator to show support of long press
							_touchIndicator = Instantiate( nodeTouchIndicatorPrefab, nodeTouchIndicatorParent, false );
							_touchIndicator.ShowIndicator( Settings.Colors.Get( _selectedColorPalette ));

							RectTransformUtility.ScreenPointToLocalPointInRectangle(
                                nodeTouchIndicatorParent, pointerPosition, base.UICamera, out position);
							// Update the local position
							_touchIndicator.transform.localPosition = position;
						}
						//********************************************************

						if( Time.time - _boardTouchTimestamp > 0.40f )
						{
							// A hold on the same cell longer than 0.40 s fires once with
							// IsLongClick equal to the value-input setting, while a tap fires with
							// the opposite value, so the setting swaps which gesture means which.
							EventManager.Invoke(new Events.BoardUnitClickedEvent{ 
								UnitID = unitID, IsLongClick = Settings.ValueInputModeEnabled});
							_boardUnitTouchEmitted = true;
						}
					}
					else
					{
						// Sliding onto a different cell while held cancels the gesture without
						// firing.
						_boardUnitTouchCanceled = true;
					}
				}
				else
				{
					// Release on the pressed cell before the hold fired counts as a tap; release
					// on any other cell fires nothing.
					if( mouseReleased && _boardUnitID == unitID)
					{
						if( _touchIndicator != null ) _touchIndicator.DestroyWhenPossible();
						EventManager.Invoke(new Events.BoardUnitClickedEvent{ 
							UnitID = unitID, IsLongClick = !Settings.ValueInputModeEnabled});
						
						_boardUnitTouchEmitted = true;
					}
				}
			}

			//****************************************************
		}
		//********************************************************

        /// <summary>
        /// Callback invoked when SettingsChangedEvent event is raised 
        /// </summary>
        /// <param name="evt">the SettingsChangedEvent event</param>
        //===================================
        private void OnSettingsChanged(Events.SettingsChangedEvent evt)
        {
            _highlightCells = Settings.HighlightCellsEnabled;
            boardUnitSelectedTexture.gameObject.SetActive( _highlightCells );
        }
        //********************************************************

		/// <summary>
		/// Callback invoked when user clicks any UI element
		/// </summary>
		/// <param name="elementID">the ui element's ID</param>
		/// <param name="elementValue">the ui element's value</param>
		//===================================
        protected override void OnUIElementClicked(int elementID, int elementValue) { }
        //********************************************************

        /// <summary>
        /// Plays the error sound and requests a highlight between the conflicting cells
        /// </summary>
        //===================================
        void OnBoardUnitConflict(Events.BoardUnitConflictEvent evt)
		{
			EventManager.Invoke(new Events.RequestSoundFx{ SoundName = string.Format("Wrong")});
			//***********************************************

			var pointA = Grid.Cells[evt.ID].CalculatePositionForCell(false, (int)boardRect.rect.width);
			// Both endpoints come from CalculatePositionForCell using the board width truncated to
			// int, and the highlight takes the colour of the conflicting cell's value.
			var pointB = Grid.Cells[evt.ConflictID].CalculatePositionForCell(false, (int)boardRect.rect.width);
			//***********************************************

			EventManager.Invoke(new Events.RequestHighlightBoardUnitEvent{ From = pointA, 
				To = pointB, Color = Settings.Colors.Get( Grid.Cells[ evt.ConflictID].CellValue )});

		}

		//===================================
		private void OnColorBucketClicked(Events.ColorPaletteClickedEvent evt)
		{
            // The palette view sends -1 when its selection is cleared, which turns board input off
            // in Update.
            _selectedColorPalette = evt.ButtonValue;
		}

        //===================================
        private void OnGameFinished(Events.GameFinishedEvent evt)
        {
            // Nothing in this class clears this flag or _gameIsStarted, so board input stays off
            // for this instance once a game finishes.
            _gameIsFinished = true;
        }
        //********************************************************

		/// <summary>
		/// Callback invoked when GameReadyEvent is emitted
		/// </summary>
		/// <param name="evt">The emitted event</param>
		//===================================
		private void OnGameStarted(Events.GameReadyEvent evt) { _gameIsStarted = true; }
		//********************************************************
		private void OnPopupOpened(Events.ViewOpenedEvent<PopupView> evt) { _popupOpened = true; }
		//********************************************************

		private void OnPopupClosed(Events.ViewClosedEvent<PopupView> evt) { _popupOpened = false; }

		//********************************************************

		//===================================
		void OnGamePaused( Events.RequestPauseGameEvent evt)
		{
			// Pause hides the unit, selected and error layers but leaves the pointer-and-highlight
			// layer visible.
			_gameIsPaused = true;
            boardUnitTexture.enabled = false;
            boardUnitSelectedTexture.enabled = false;
            boardUnitErrorTexture.enabled = false;
		}

		//===================================
		void OnGameContinue( Events.RequestContinueGameEvent evt)
		{
			_gameIsPaused = false;
            // This re-enables the components only; the selected layer stays hidden if the
            // highlight setting has deactivated its GameObject.
            boardUnitTexture.enabled = true;
            boardUnitSelectedTexture.enabled = true;
            boardUnitErrorTexture.enabled = true;
		}
		//********************************************************
		void OnGameBoardUnitTextureReady(Events.GameBoardTextureReadyEvent<GameBoardUnitsView> evt)
		{ 
			// A newly arrived texture enables its image even while the game is paused.
			boardUnitTexture.texture = evt.Texture;
            boardUnitTexture.enabled = true;
        }
		//********************************************************
		void OnGameBoardUnitSelectedTextureReady(Events.GameBoardTextureReadyEvent<GameBoardUnitSelectedView> evt)
		{ 
			boardUnitSelectedTexture.texture = evt.Texture;
            boardUnitSelectedTexture.enabled = true;
		}
		//********************************************************

		//********************************************************
		void OnGameBoardUnitErrorTextureReady(Events.GameBoardTextureReadyEvent<GameBoardUnitErrorView> evt)
		{ 
            boardUnitErrorTexture.texture = evt.Texture;
            boardUnitErrorTexture.enabled = true;
		}
		//********************************************************

		//********************************************************
		
		//********************************************************
		void OnGamePointerTextureReady(Events.GameBoardTextureReadyEvent<GameUnitPointerView> evt)
		{	
			
			pointersAndHighlightsTexture.texture = evt.Texture;		
            pointersAndHighlightsTexture.enabled = true;
		}
		//********************************************************
        void OnRevealCandidatesRequested(Events.RequestCandidateRevealEvent evt)
        {
            // Candidates are revealed by wrapping a SetAllCellUserCandidatesCommand in an
            // execute-command request rather than by changing cells here.
            EventManager.Invoke(new Events.RequestExecuteCommandEvent{ Command = new SetAllCellUserCandidatesCommand()});
        }
		//********************************************************

		#endregion
	}
}
