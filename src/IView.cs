/*
 * Base for UI panels under a camera and a view controller: it routes clicks from child buttons and
 * dropdowns to the subclass and slides the panel in from the left and out to the right. Awake
 * finds the parent camera and controller, hooks every child button and dropdown, including
 * inactive ones, to a shared click delegate, and records the three positions Open and Close use.
 * Open and Close stop running coroutines first, so a new transition cuts off the previous one.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Renrevel
{
	public abstract class IView : MonoBehaviour
	{
        protected Vector3 startPosition;
        protected Vector3 visiblePosition;
        protected Vector3 endPosition;

        protected Camera UICamera;
        protected IViewController viewController;

        protected abstract void OnUIElementClicked(int elementID, int elementValue);

        /// <summary>
        /// Starts with an empty handler so Invoke works before any listener is added; listeners are
        /// added here but never removed.
        /// </summary>
        private Action<int,int> UIElementInViewClicked = (x,y) => {};

		/// <summary>
		/// Reaches 1 a third of the way in; the tangents at the later keys can take values past 1
		/// between keys, which LerpUnclamped turns into travel beyond the visible position.
		/// </summary>
		protected AnimationCurve motionCurveIn = new AnimationCurve(
                new Keyframe(0.0f, 0.0f, 0.0f, 0.0f),
                new Keyframe(0.33f, 1.0f, 45.0f * Mathf.Deg2Rad, 45.0f * Mathf.Deg2Rad),
                new Keyframe(0.66f, 1.0f, 25.0f * Mathf.Deg2Rad, 25.0f * Mathf.Deg2Rad),
                new Keyframe(0.9f, 1.0f, 10.0f * Mathf.Deg2Rad, 10.0f * Mathf.Deg2Rad),
                new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
		protected AnimationCurve motionCurveOut = new AnimationCurve(
				new Keyframe(0.0f, 0.0f, 0.0f, 0.0f),
				new Keyframe(0.33f, 1.0f, 45.0f * Mathf.Deg2Rad, 45.0f * Mathf.Deg2Rad),
                new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));

        protected virtual void Awake()
        {
            UICamera = GetComponentInParent<Camera>();
            viewController = GetComponentInParent<IViewController>();
            if (UICamera == null)
            {
                Logger.LogError("NO UICamera IN PARENT TREE FOUND.");
            }
            if (viewController == null)
            {
                Logger.LogError("NO ViewController IN PARENT TREE FOUND.");
            }

		    foreach (var button in GetComponentsInChildren<IButton>(true))
		    {
		        button.AddClickListener(OnUIElementClickedInner);
		    }
		    foreach (var button in GetComponentsInChildren<IDropdown>(true))
		    {
		        button.AddClickListener(OnUIElementClickedInner);
		    }

			AddUIElementClickListener(OnUIElementClicked);

            // The off-screen positions are one screen width left and right of the layout position,
            // for example 1080 units each way on a screen 1080 pixels wide.
            startPosition = GetComponent<RectTransform>().localPosition + Vector3.left * Screen.width;
            visiblePosition = GetComponent<RectTransform>().localPosition;
            endPosition = GetComponent<RectTransform>().localPosition + Vector3.right * Screen.width;
		}

        private void OnUIElementClickedInner(int id, int value)
        {
            UIElementInViewClicked.Invoke(id, value);
        }

		public void Open()
		{
			StopAllCoroutines();
			gameObject.SetActive(true);
	        StartCoroutine(OpenView());
		}

		public void Close()
		{
			StopAllCoroutines();
            // The callback deactivates the panel only after the close animation finishes.
            StartCoroutine(CloseView(() => gameObject.SetActive(false)));
		}

		public void AddUIElementClickListener(Action<int, int> callback)
		{
			UIElementInViewClicked += callback;
		}

		protected virtual IEnumerator OpenView(Action callback = null)
		{
		    RectTransform rt = GetComponent<RectTransform>();
            // Devices flagged as low on memory skip the 0.7 second slide and snap into place.
            if (DeviceProfile.DeviceHasEnoughMemory)
            {
                Stopwatch sw = new Stopwatch(0.7f);
                while (!sw.Expired)
                {
                    rt.localPosition = Vector3.LerpUnclamped(startPosition, visiblePosition, motionCurveIn.Evaluate(sw.Progress));
                    yield return null;
                }
            }
            
            rt.localPosition = visiblePosition;
		    // One extra frame passes at the final position before the callback runs.
		    yield return null;

            if (callback != null)
            {
                callback();
            }
		}

        protected virtual IEnumerator CloseView(Action callback = null)
        {
            RectTransform rt = GetComponent<RectTransform>();
            if (DeviceProfile.DeviceHasEnoughMemory)
            {
                Stopwatch sw = new Stopwatch(0.7f); 
                while (!sw.Expired)
                {
                    rt.localPosition = Vector3.LerpUnclamped(visiblePosition, endPosition, motionCurveOut.Evaluate(sw.Progress));
                    yield return null;
                }
            }

            rt.localPosition = endPosition;
            yield return null;

            if (callback != null)
            {
                callback();
            }
        }
	}
}
