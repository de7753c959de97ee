/*
 * Shows the colour palette buttons, tracks which colour is selected and announces each choice
 * through ColorPaletteClickedEvent. Two serialized bucket sets exist, one per orientation.
 * DeviceOrientationChangeEvent picks the active set, and until it arrives the bucket refresh
 * methods do nothing. Bucket i is painted with palette colour i and hides its paint once nine grid
 * cells hold value i. A separate indicator image is moved onto the selected button and recoloured
 * to match it, or pushed off-screen when nothing is selected.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Renrevel
{
    //===================================
    public class GameColorPaletteSelectionView : IView
    {
        /// <summary>
        /// One orientation's buckets; index i in paintBuckets serves both cell value i and palette
        /// colour i.
        /// </summary>
        [Serializable]
        public class DataFields
        {
            public ColorBucket[] paintBuckets;
        }

        [SerializeField]
        protected GameColorPaletteSelectionView.DataFields landscapeFields;
        [SerializeField]
        protected GameColorPaletteSelectionView.DataFields portraitFields;
        [SerializeField]
        private Image selectionIndicator;
        [SerializeField]
        private GameObject[] colorBlindIcons;

        /// <summary>
        /// Active bucket set, chosen on each orientation change; null until the first such event.
        /// </summary>
        protected GameColorPaletteSelectionView.DataFields _dataFields;

		//===================================
        private int _selectedColorPalette = -1;
        /// <summary>
        /// Indicator sizes applied to selectionIndicator on each orientation change.
        /// </summary>
        private Vector2 _selectorSizeLandscape = new Vector2(500f , 500f);
        private Vector2 _selectorSizePortrait = new Vector2(310f , 310f);


	    //*************************************************************
		#region Methods
		//*************************************************************

		/// <summary>
		/// Subscribe to events
		/// </summary>
		//===================================
		private void OnEnable()
        {
            EventManager.Subscribe<Events.GameReadyEvent>(OnGameReady);

			EventManager.Subscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
			EventManager.Subscribe<Events.CellValueChangedEvent>(OnCellValueChanged);
			EventManager.Subscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        	EventManager.Subscribe<Events.ViewClosedEvent<ColorSelectionView>>(OnColorSelectionViewClosed);

            // Bucket colours are refreshed on every enable, but this has no effect until an
            // orientation event has set _dataFields.
            SetColorBlindMode();
            UpdatePaletteColors();
		}
		//********************************************************

		/// <summary>
		/// Unsubscribe to events
		/// </summary>
		//===================================
		private void OnDisable()
        {
            EventManager.Unsubscribe<Events.GameReadyEvent>(OnGameReady);

			EventManager.Unsubscribe<Events.SettingsChangedEvent>(OnSettingsChanged);	    
			EventManager.Unsubscribe<Events.CellValueChangedEvent>(OnCellValueChanged);
			EventManager.Unsubscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
        	EventManager.Unsubscribe<Events.ViewClosedEvent<ColorSelectionView>>(OnColorSelectionViewClosed);
		}
		//********************************************************

		//===================================
		void OnRectTransformDimensionsChange()
		{
            // Unity calls this when the rect's size changes; the indicator is re-placed because
            // its position was copied from the button's world position.
            SetSelectionIndicatorToSelection();
		}
        //********************************************************

		//===================================
		private void OnColorSelectionViewClosed(Events.ViewClosedEvent<ColorSelectionView> evt)
        {
            // Palette colours may have been changed in that view, so the bucket colours and the
            // indicator colour are refreshed.
            UpdatePaletteColors();
            SetSelectionIndicatorToSelection();
        }
        //********************************************************

		/// <summary>
		/// Callback invoked when user clicks any UI element
		/// </summary>
		/// <param name="elementID">the ui element's ID</param>
		/// <param name="elementValue">the ui element's value</param>
		//===================================
        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            // Clicking the selected colour again clears the selection: with 3 selected, clicking 3
            // gives -1 and clicking 5 gives 5. The result, including -1, is broadcast so the board
            // view enables or disables its input.
            _selectedColorPalette = _selectedColorPalette != elementValue ? elementValue : -1;
            SetSelectionIndicatorToSelection();
            EventManager.Invoke<Events.RequestSoundFx>(new Events.RequestSoundFx{ SoundName = "FingerDip"});
            EventManager.Invoke<Events.ColorPaletteClickedEvent>(new Events.ColorPaletteClickedEvent{ ButtonValue = _selectedColorPalette});
        }
        //********************************************************

		//===================================
		private void OnCellValueChanged(Events.CellValueChangedEvent evt)
		{
			// Any cell change can complete or un-complete a value, so the counts are recomputed.
			UpdatePaletteSprites();
		}

		//===================================
		private void OnGameReady(Events.GameReadyEvent evt)
        {            
			UpdatePaletteSprites();
		}
		//********************************************************

		//===================================
		private void OnDeviceOrientationChanged(Events.DeviceOrientationChangeEvent evt)
		{             
            // Resizing, swapping the bucket set and recolouring happen together so the new layout
            // shows the current colours and indicator size.
            selectionIndicator.rectTransform.sizeDelta = evt.IsPortrait ? _selectorSizePortrait : _selectorSizeLandscape;

			_dataFields = evt.IsPortrait ? portraitFields : landscapeFields;

            // With no selection the indicator is not repositioned here.
            if (_selectedColorPalette > -1)
            {
                SetSelectionIndicatorToSelection();
            }

            UpdatePaletteColors();
		}
		//********************************************************

		//===================================
		private void OnSettingsChanged(Events.SettingsChangedEvent evt)
		{
			SetColorBlindMode();
		}
		//********************************************************

		//===================================
		private void UpdatePaletteColors()
		{
            if( _dataFields == null )
                return;
            //*********************************************          

            for( int i = 0; i < _dataFields.paintBuckets.Length; ++i)
            {
                _dataFields.paintBuckets[i].UpdateBucket( (Settings.Colors.Get(i)));
			} 
		}
		//*************************************************************

		//===================================
		private void UpdatePaletteSprites()
		{
            if (_dataFields == null)
                return;
            //*********************************************          

            for( int i = 0; i < _dataFields.paintBuckets.Length; ++i )
            {
                // Counts cells holding value i across the whole grid; only a count of exactly 9
                // hides the bucket's paint, and any other count shows it.
                var all = Grid.Cells.Count(c => c.CellValue == i );
                _dataFields.paintBuckets[i].SetBucketPaintVisibility( all != 9);
            } 
		}
		//********************************************************

		//===================================
		private void SetColorBlindMode()
		{
			// Shape icons follow the shape-mode setting; this runs on enable and on each settings
			// change.
			for( int i = 0; i < colorBlindIcons.Length; ++i)
				colorBlindIcons[i].SetActive(Settings.ShapeModeEnabled);
		}
		//********************************************************

		//===================================
		private void SetSelectionIndicatorToSelection()
		{
			// With -1 selected normally no button matches, so the else branch parks the indicator.
			var button = GetComponentsInChildren<UIButton>().FirstOrDefault(b => b.ButtonID == _selectedColorPalette); 

			if( button != null )
			{
				selectionIndicator.color = Settings.Colors.Get( _selectedColorPalette );
                // The indicator takes the button's world position (z dropped by the Vector2 cast)
                // and is then shifted 40 local units up so it sits above the button.
                selectionIndicator.rectTransform.position = (Vector2)button.GetComponent<RectTransform>().position;

                var position = selectionIndicator.rectTransform.localPosition; position.y += 40; 
                selectionIndicator.rectTransform.localPosition = (Vector2)position;
			}
			else
			{
				// Parking the indicator at (10000, 10000) moves it out of view instead of
				// disabling it.
				selectionIndicator.rectTransform.position = Vector2.one * 10000;
			}
		}
        //********************************************************

		//===================================
		protected override IEnumerator OpenView( Action callback)
		{
			// Opening and closing only wait one frame and run no transition.
			yield return null;
		}

        //===================================
		protected override IEnumerator CloseView( Action callback)
		{
			yield return null;
		}
        //********************************************************
		#endregion
    }
}
