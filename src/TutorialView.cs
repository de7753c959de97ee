/*
 * Runs step-by-step interactive tutorials over the game board. After GameReadyEvent, and once an
 * orientation event has chosen the portrait or landscape layout (_dataFields), InitTutorials picks
 * a script from Settings.CurrentLevel and either opens it or assigns it to the take-tutorial
 * button. OpenTutorialAtIndex shows one TutorialStep: it positions the text, toggles the back,
 * next and close buttons, pulses one button, runs the step's OpenAction and sets the localized
 * text. A step with ProceedConditionsSatisfied hides Next and advances only when a cell, candidate
 * or palette event makes the condition true. Highlights are placed in highlightPointer's local
 * space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Renrevel.Tutorials;

namespace Renrevel
{
	public class TutorialView : IView
	{
		/// <summary>
		/// One set per orientation; OnDeviceOrientationChanged picks which one is active.
		/// </summary>
		[Serializable]
		public class DataFields
		{
			public Text TutorialText;
			public RectTransform TutorialParent;
			public RectTransform StartTutorialButton;
		}

		[SerializeField] private GameObject viewFirstChild       = null;
		[SerializeField] private GameObject startButtonFirstChild = null;

		[SerializeField] private DataFields landscapeFields = null;
		[SerializeField] private DataFields portraitFields  = null;

		[Header("Button configuration")]
		[SerializeField] private GameObject prevButton           = null;
		[SerializeField] private GameObject nextButton           = null;
		[SerializeField] private GameObject closeButton          = null;
		[SerializeField] private AnimationCurve buttonAnimationCurve = null;

		[Header("Highlight configuration")]
		[SerializeField] private RectTransform highlightPointer = null;
		[SerializeField] private RectTransform pointer          = null;
		[SerializeField] private Sprite circularHighlight       = null;
		[SerializeField] private Sprite squareHighlight         = null;
		[SerializeField] private RectTransform boardRect        = null;
		[SerializeField] private RectTransform[] boardNodes     = null;

		/// <summary>
		/// Current step; moving one past the last step closes the tutorial instead of showing a
		/// step.
		/// </summary>
		private int            _tutorialIndex;
		private bool           _tutorialIsOpen;
		private Quaternion     _pointerRotationReset;

		private DataFields     _dataFields;
		private TutorialStep[] _tutorialScript;

		private Action         _tutorialButtonCallback;

		public Vector3 StartTutorialButtonPosition
		{
			get{ return _dataFields.StartTutorialButton.position; }
		}

		public bool IsInLandscapeMode
		{
			get;
			private set;
		}

		/// <summary>
		/// Set by the board and palette events and cleared whenever a step opens, so step
		/// conditions see only what happened during the current step.
		/// </summary>
		public bool CellValueSet
		{
			get;
			private set;
		}

		public bool CellCandidateValueSet
		{
			get;
			private set;
		}

		public bool ColorHasBeenSelected
		{
			get;
			private set;
		}

		private void OnEnable()
		{
			EventManager.Subscribe<Events.GameReadyEvent>(OnGameReady);
			EventManager.Subscribe<Events.CellValueChangedEvent>(OnCellValueChanged);
			EventManager.Subscribe<Events.RequestHighlightRegion>(OnHighlightRequested);
			EventManager.Subscribe<Events.ColorPaletteClickedEvent>(OnColorPaletteClicked);
			EventManager.Subscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
			EventManager.Subscribe<Events.CellUserCandidateChangedEvent>(OnCellUserCandidateChanged);
		}

		private void OnDisable()
		{
			EventManager.Unsubscribe<Events.GameReadyEvent>(OnGameReady);
			EventManager.Unsubscribe<Events.CellValueChangedEvent>(OnCellValueChanged);
			EventManager.Unsubscribe<Events.RequestHighlightRegion>(OnHighlightRequested);
			EventManager.Unsubscribe<Events.ColorPaletteClickedEvent>(OnColorPaletteClicked);
			EventManager.Unsubscribe<Events.DeviceOrientationChangeEvent>(OnDeviceOrientationChanged);
			EventManager.Unsubscribe<Events.CellUserCandidateChangedEvent>(OnCellUserCandidateChanged);
		}

		private void Start()
		{
			_pointerRotationReset = pointer.localRotation;
			// Long side divided by short side, always at least 1: 2048×1536 gives 1.33, below 1.4,
			// so the board is inset 150 units on each side; 1920×1080 gives 1.78 and is left
			// alone.
			float ratio = Screen.height > Screen.width ? (float)Screen.height / (float)Screen.width : (float)Screen.width / (float)Screen.height;
			if(ratio < 1.4f)
			{
				boardRect.offsetMin = new Vector2(150, 150);
				boardRect.offsetMax = new Vector2(-150, -150);
			}
		}

		/// <summary>
		/// Unity calls this when the rect's size changes, so the open step is rebuilt for the new
		/// layout.
		/// </summary>
		private void OnRectTransformDimensionsChange()
		{
			ReopenTutorial();
		}

		/// <summary>
		/// Resets to the first step and shows the start button; it does not open a step.
		/// </summary>
		public void LoadTutorial(TutorialStep[] steps)
		{
			_tutorialIndex         = 0;
			_tutorialScript        = steps;
			startButtonFirstChild.SetActive(true);
		}

		public Vector2 GetPositionForCell(int cellID)
		{
			// boardNodes is indexed by cell id, so cellID must be within the array.
			return ConvertToHighlightLocalSpace(boardNodes[cellID].position);
		}

		public Vector2 ConvertToHighlightLocalSpace(Vector3 world)
		{
			return ConvertToHighlightLocalSpace((Vector2)world);
		}

		public Vector2 ConvertToHighlightLocalSpace(Vector2 world)
		{
			// Moves the highlight back to its parent's origin first, so the result is measured
			// from a fixed point and not from the last highlight's position; this also moves the
			// visible highlight.
			highlightPointer.position = Vector3.zero;
			highlightPointer.localPosition = Vector3.zero;
			highlightPointer.anchoredPosition = Vector3.zero;

			Vector3 localPos = highlightPointer.InverseTransformPoint((Vector2)world);
			return localPos;
		}

		private void InitTutorials()
		{
			const int TUTORIAL_LEVEL = 0;
			const int CREATING_FAKE_BOARD_LEVEL = 1;
			const int BONUS_LEVEL = 2;

			// Level 0 opens script 01 at once and assigns script 02 to the button; level 1
			// prepares the board and assigns script 03; level 2 assigns script 04; any other level
			// hides the tutorial and its start button.
			if(Settings.CurrentLevel == TUTORIAL_LEVEL)
			{
				LoadTutorial(new TutorialScript01().Steps);
				OpenTutorialAtIndex(0);

				_tutorialButtonCallback = () =>
				{
					LoadTutorial(new TutorialScript02().Steps);
					OpenTutorialAtIndex(0);
				};
			}
			else if(Settings.CurrentLevel == CREATING_FAKE_BOARD_LEVEL)
			{
				// Changes cell 9's candidates, then requests a redraw so that the board shows the
				// change.
				Grid.CellAt(9).SetCellUserCandidate(4, 4, false);
				Grid.CellAt(9).SetCellUserCandidate(6, 6, false);
				EventManager.Invoke<Events.RequestRedrawBoardEvent>();

				_tutorialButtonCallback = () =>
				{
					LoadTutorial(new TutorialScript03().Steps);
					OpenTutorialAtIndex(0);
				};
			}
			else if(Settings.CurrentLevel == BONUS_LEVEL)
			{
				_tutorialButtonCallback = () =>
				{
					LoadTutorial(new TutorialScript04().Steps);
					OpenTutorialAtIndex(0);
				};
			}
			else
			{
				viewFirstChild.SetActive(false);
				startButtonFirstChild.SetActive(false);
			}
		}

		private IEnumerator AnimateButton(RectTransform rt)
		{
			const float MAX_SIZE = 1.2f;

			Vector3 maxSize = Vector3.one * MAX_SIZE;

			while(true)
			{
				// PingPong(Time.time, 1) cycles 0→1→0 every 2 s; the curve maps this to a scale
				// between 1 and 1.2, overshooting if the curve goes above 1. It runs until
				// StopAllCoroutines.
				float progress = Mathf.PingPong(Time.time, 1f);
				rt.localScale = Vector3.LerpUnclamped(Vector3.one, maxSize, buttonAnimationCurve.Evaluate(progress));
				yield return null;
			}
		}

		private void OnCellValueChanged(Events.CellValueChangedEvent evt)
		{
			CellValueSet = true;

			// Checked only while a step is open; the condition receives this view so it can read
			// the flags. Advancing past the last step closes the tutorial through
			// OpenTutorialAtIndex.
			if(_tutorialIsOpen && _tutorialScript[_tutorialIndex].ProceedConditionsSatisfied != null && _tutorialScript[_tutorialIndex].ProceedConditionsSatisfied(this))
			{
				OpenTutorialAtIndex(++_tutorialIndex);
			}
		}

		private void OnCellUserCandidateChanged(Events.CellUserCandidateChangedEvent evt)
		{
			CellCandidateValueSet = true;

			if(_tutorialIsOpen && _tutorialScript[_tutorialIndex].ProceedConditionsSatisfied != null && _tutorialScript[_tutorialIndex].ProceedConditionsSatisfied(this))
			{
				OpenTutorialAtIndex(++_tutorialIndex);
			}
		}

		private void OnColorPaletteClicked(Events.ColorPaletteClickedEvent evt)
		{
			ColorHasBeenSelected = true;

			if(_tutorialIsOpen && _tutorialScript[_tutorialIndex].ProceedConditionsSatisfied != null && _tutorialScript[_tutorialIndex].ProceedConditionsSatisfied(this))
			{
				OpenTutorialAtIndex(++_tutorialIndex);
			}
		}

		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			const int TUTORIAL_CLOSE        = -1;
			const int TUTORIAL_BACK         = 1;
			const int TUTORIAL_NEXT         = 2;
			const int TUTORIAL_TAKE_TUTORIAL = 3;

			if(elementID == TUTORIAL_CLOSE)
			{
				CloseTutorial();
			}
			else if(elementID == TUTORIAL_BACK)
			{
				if(_tutorialScript != null && _tutorialIndex - 1 >= 0)
				{
					OpenTutorialAtIndex(--_tutorialIndex);
				}
			}
			else if(elementID == TUTORIAL_NEXT)
			{
				// Logged on every Next click, even on the last step; Step joins level and index
				// with no separator, so level 1, step 3 gives "13".
				Analytics.CustomEvent("InteractiveTutorialStep", new Dictionary<string, object> { { "Version", Application.version }, { "Step", string.Format("{0}{1}", Settings.CurrentLevel, _tutorialIndex) } });

				// Next never moves past the last step; closing ends the tutorial instead.
				if(_tutorialScript != null && _tutorialIndex + 1 < _tutorialScript.Length)
				{
					OpenTutorialAtIndex(++_tutorialIndex);
				}
			}
			else if(elementID == TUTORIAL_TAKE_TUTORIAL)
			{
				if(_tutorialButtonCallback != null)
				{
					_tutorialButtonCallback();
				}
			}
		}

		private void CloseTutorial()
		{
			_tutorialIsOpen = false;
			viewFirstChild.SetActive(false);
			EventManager.Invoke(new Events.RequestPointerAtCellEvent());
		}

		private void OpenTutorialAtIndex(int index)
		{
			// Does nothing until an orientation event has chosen a layout; WaitForDataFields holds
			// InitTutorials back for the same reason.
			if(_dataFields == null)
			{
				return;
			}

			// This path ends a tutorial whose last step advances by condition.
			if(index >= _tutorialScript.Length)
			{
				CloseTutorial();
				return;
			}

			// Cleared so that the new step's condition counts only actions taken after it opened.
			CellValueSet         = false;
			ColorHasBeenSelected = false;
			CellCandidateValueSet = false;
			_tutorialIsOpen      = true;
			_dataFields.TutorialParent.anchoredPosition = _tutorialScript[index].TextPosition;
			viewFirstChild.SetActive(true);

			bool hideNextButton = _tutorialScript[index].ProceedConditionsSatisfied != null;

			closeButton.SetActive(true);
			prevButton.SetActive(index > 0);
			// Next appears only when there is a later step and this step has no proceed condition.
			nextButton.SetActive(index + 1 < _tutorialScript.Length && _tutorialScript.Length > 1 && !hideNextButton);

			// Stops the previous pulse; the scales are reset because stopping it can leave a
			// button mid-pulse.
			StopAllCoroutines();
			nextButton.GetComponent<RectTransform>().localScale = Vector3.one;
			closeButton.GetComponent<RectTransform>().localScale = Vector3.one;

			// On a final step without a condition, Close pulses instead; steps with a condition
			// pulse neither button.
			if(nextButton.activeSelf)
			{
				StartCoroutine(AnimateButton(nextButton.GetComponent<RectTransform>()));
			}
			else if(!hideNextButton)
			{
				StartCoroutine(AnimateButton(closeButton.GetComponent<RectTransform>()));
			}

			// Runs after the buttons are set and before the text; this is where a step can request
			// highlights.
			if(_tutorialScript[index].OpenAction != null)
			{
				_tutorialScript[index].OpenAction(this);
			}

			_dataFields.TutorialText.text = SingleInstance<Locale.LocalizationManager>.Instance.GetLocalizedValue(_tutorialScript[index].TextKey);
		}

		private void OnGameReady(Events.GameReadyEvent evt)
		{
			// GameReadyEvent can arrive before the first orientation event, so initialization
			// waits, checking once per frame, until a layout exists.
			StartCoroutine(WaitForDataFields(() =>
			{
				InitTutorials();
			}));
		}

		private IEnumerator WaitForDataFields(Action callback)
		{
			while(_dataFields == null)
			{
				yield return null;
			}

			callback();
		}

		private void OnDeviceOrientationChanged(Events.DeviceOrientationChangeEvent evt)
		{
			IsInLandscapeMode = evt.IsLandscape;
			// IsPortrait chooses the layout, while IsLandscapeMode stores IsLandscape.
			_dataFields = evt.IsPortrait ? portraitFields : landscapeFields;

			// The initial orientation does not reopen anything; later changes rebuild the current
			// step in the new layout.
			if(!evt.IsInitialOrientation)
			{
				ReopenTutorial();
			}
		}

		private void OnHighlightRequested(Events.RequestHighlightRegion evt)
		{
			// Reset to the parent origin so that HighlightPosition plus HighlightOffset is applied
			// from a fixed point and not added to the previous position.
			highlightPointer.position = Vector3.zero;
			highlightPointer.localPosition = Vector3.zero;
			highlightPointer.anchoredPosition = Vector3.zero;
			pointer.gameObject.SetActive(!evt.HidePointer);
			highlightPointer.gameObject.SetActive(true);
			highlightPointer.localPosition = evt.HighlightPosition + evt.HighlightOffset;
			highlightPointer.sizeDelta = evt.HighlightSize;

			if(evt.HighlightIsCircular)
			{
				highlightPointer.GetComponent<Image>().sprite = circularHighlight;
			}
			else
			{
				highlightPointer.GetComponent<Image>().sprite = squareHighlight;
			}

			// Restoring the stored start rotation before rotating by HighlightAngle degrees around
			// Z keeps the angles from adding up across requests.
			pointer.localRotation = _pointerRotationReset;
			pointer.Rotate(new Vector3(0, 0, evt.HighlightAngle));
		}

		private void ReopenTutorial()
		{
			if(_tutorialIsOpen && _tutorialScript != null && _dataFields != null)
			{
				// Clears the pointer rotation and highlight position; reopening reruns the step's
				// OpenAction, which can place them again.
				pointer.rotation = Quaternion.identity;
				highlightPointer.position = Vector2.zero;
				OpenTutorialAtIndex(_tutorialIndex);
			}
		}
	}
}
