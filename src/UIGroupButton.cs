/*
 * Button that scales to 1.2 when a click carries its own value and back to 1 otherwise, easing
 * over 0.2 seconds through an inspector curve. Its own clicks and those the view reports from
 * other IDs share that rule; LerpUnclamped lets curve values beyond 1 overshoot before the final
 * snap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    [RequireComponent(typeof(Button))]
    public class UIGroupButton : IButton
    {
        private Vector3 buttonMinSize = Vector3.one, buttonMaxSize = Vector3.one * 1.2f;

        [SerializeField]
        private AnimationCurve scaleCurve;

        protected override void Awake()
        {
            base.Awake();
            _view.AddUIElementClickListener(OnButtonInGroupClicked);
        }

        private void animateButtonToSize(Vector3 size)
        {
            // Stops any scale still running so only one coroutine writes localScale; the new one
            // starts from whatever scale was reached.
            StopAllCoroutines();
            StartCoroutine(scaleButton(size));
        }
            
        private IEnumerator scaleButton(Vector3 stop)
        {
            var rt = this.GetComponent<RectTransform>();
            var start = rt.localScale;

            var sw = new Stopwatch(0.2f);
            while (!sw.Expired)
            {
                rt.localScale = Vector3.LerpUnclamped(start, stop, scaleCurve.Evaluate(sw.Progress));
                yield return null;
            }

            rt.localScale = stop;
        }

        protected override void OnButtonClicked(int buttonID, int buttonValue)
        {
            var endScale = buttonValue == _buttonValue ? buttonMaxSize : buttonMinSize;
            animateButtonToSize(endScale);
        }

        private void OnButtonInGroupClicked(int buttonID, int buttonValue)
        {
            // Own clicks already reach OnButtonClicked through base Awake. If this button's value
            // is 4, a report of (7, 4) grows it and (7, 2) shrinks it.
            if (buttonID != _buttonID)
            {
                OnButtonClicked(buttonID, buttonValue);
            }
        }
    }

}
