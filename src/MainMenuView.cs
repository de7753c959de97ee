/*
 * Main menu whose three buttons grow in on start, after which it asks the puzzle store for the
 * daily puzzle and shows a notice when that puzzle differs from the one saved in settings. Clicks
 * load the level select or daily scene, or swap to the about view; other IDs do nothing. Opening
 * and closing skip the base slide animation.
 */
namespace Renrevel
{
    using System;
    using System.Collections;
    using UnityEngine;
    using Events;

    public class MainMenuView : IView
	{
        [SerializeField] private GameObject newDailyGameNotification;

        [Space]
        
        [SerializeField] private RectTransform buttonATransform;
        [SerializeField] private RectTransform buttonBTransform;
        [SerializeField] private RectTransform buttonCTransform;

        [SerializeField] private AnimationCurve buttonAScaleCurve;
        [SerializeField] private AnimationCurve buttonBScaleCurve;
        [SerializeField] private AnimationCurve buttonCScaleCurve;

        private IEnumerator AnimateButtons()
        {
            // Each button has its own scale curve over the same 0.5 seconds, so their timing
            // differs only through the curves.
            Stopwatch sw = new Stopwatch(0.5f);
            while (!sw.Expired)
            {
                buttonATransform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, buttonAScaleCurve.Evaluate(sw.Progress));
                buttonBTransform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, buttonBScaleCurve.Evaluate(sw.Progress));
                buttonCTransform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, buttonCScaleCurve.Evaluate(sw.Progress));

                yield return null;
            }

            buttonATransform.localScale = Vector3.one;
            buttonBTransform.localScale = Vector3.one;
            buttonCTransform.localScale = Vector3.one;

            // The daily check starts only after the animation ends, and the notice is set in the
            // store's callback.
            SingleInstance<PuzzleStore>.Instance.GetDaily(data =>
            {
                newDailyGameNotification.SetActive(Settings.DailyPuzzle != data.Puzzle);
            });
        }

	    private void Start()
	    {
	        StartCoroutine(AnimateButtons());
	    }

		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			// Only IDs 0, 2 and 4 are handled; any other ID is ignored.
			if (elementID == 0)
			{
                SingleInstance<SceneManager>.Instance.LoadScene("02_LevelSelect", string.Empty);
			}
			else if (elementID == 2)
			{
                viewController.OpenView<AboutView>(false);
                viewController.CloseView<MainMenuView>(false);
			}
            else if(elementID == 4)
			{
                SingleInstance<SceneManager>.Instance.LoadScene("04_SingleplayerDaily", string.Empty); 
            }
		}

	    /// <summary>
	    /// Runs the callback at once, so Close deactivates the menu immediately with no slide.
	    /// </summary>
	    protected override IEnumerator OpenView(Action callback)
	    {
	        if (callback != null)
	        {
	            callback.Invoke();
	        }

	        yield return null;
	    }

	    protected override IEnumerator CloseView(Action callback)
	    {
	        if (callback != null)
	        {
	            callback.Invoke();
	        }

	        yield return null;
	    }
	}
}
