/*
 * Switch-style button: each click flips isOn and slides the Slider between 0 and 1 over 0.2
 * seconds along an inspector curve, then snaps to the exact end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class UISliderButton : IButton
    {
        [SerializeField]
        private Slider slider;

        [SerializeField]
        private AnimationCurve slidingCurve;

        private bool isOn = false;

        private IEnumerator animateSlider()
        {
            // Start is the opposite end of the new state, not the slider's current value, so an
            // interrupted slide restarts from the far end. StopAllCoroutines keeps only one slide
            // running.
            var start = isOn ? 0 : 1;
            var end = isOn ? 1 : 0;

            var sw = new Stopwatch(0.2f);
            while (!sw.Expired)
            {
                slider.value = Mathf.LerpUnclamped(start, end, slidingCurve.Evaluate(sw.Progress));
                yield return null;
            }

            slider.value = isOn ? 1 : 0;
        }

        protected override void OnButtonClicked(int buttonID, int buttonValue)
        {
            isOn = !isOn;
            StopAllCoroutines();
            StartCoroutine(animateSlider());
        }
    }
}
