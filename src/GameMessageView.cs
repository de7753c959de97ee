/*
 * Shows floating text messages on request. Each RequestMessageEvent clones the messageText
 * template under this view, so several messages can animate at once. Over one stopwatch period,
 * each clone fades in from transparent white to the template color, rises from 100 units below to
 * 100 units above the template, and grows from scale 1 to 1.2, each following its own curve. The
 * clone is then hidden, held for one frame and destroyed.
 */
using System.Collections;
using UnityEngine;

namespace Renrevel
{
    public class GameMessageView : IView
    {
        [SerializeField]
        private UnityEngine.UI.Text messageText;

        [SerializeField]
        private AnimationCurve messageMotionCurve;
        [SerializeField]
        private AnimationCurve messageScaleCurve;
        [SerializeField]
        private AnimationCurve messageFadeCurve;

        private void OnEnable()
        {
            EventManager.Subscribe<Events.RequestMessageEvent>(OnMessageRequested);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.RequestMessageEvent>(OnMessageRequested);
        }

        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            //do nothing
        }

        protected override IEnumerator OpenView(System.Action callback)
        {
            yield return null;
        }

        protected override IEnumerator CloseView(System.Action callback)
        {
            yield return null;
        }

        private void OnMessageRequested(Events.RequestMessageEvent evt)
        {
            StartCoroutine(AnimateMessage(evt.Message));
        }

        private IEnumerator AnimateMessage(string m)
        {
            // Clones the template so the serialized messageText itself is never changed or
            // destroyed.
            UnityEngine.UI.Text message = Instantiate(messageText, Vector3.zero, Quaternion.identity, transform);

            message.rectTransform.position = messageText.rectTransform.position;

            message.text = m;

            // Alpha 0 white is the fade start; endColor is taken from the clone, which carries the
            // template's color.
            Color startColor = new Color(1, 1, 1, 0);
            Color endColor = message.color;
            Vector3 startPos = messageText.rectTransform.localPosition + (Vector3.up * -100f);
            Vector3 endPos = messageText.rectTransform.localPosition + (Vector3.up * 100f);
            Vector3 startScale = Vector3.one;
            Vector3 endScale = Vector3.one * 1.2f;

            Stopwatch sw = new Stopwatch(1f);

            while (!sw.Expired)
            {
                message.color = Color.Lerp(startColor, endColor, messageFadeCurve.Evaluate(sw.Progress));
                // LerpUnclamped lets the motion and scale curves overshoot their end values;
                // Color.Lerp clamps the fade to its range.
                message.rectTransform.localPosition = Vector3.LerpUnclamped(startPos, endPos, messageMotionCurve.Evaluate(sw.Progress));
                message.rectTransform.localScale = Vector3.LerpUnclamped(startScale, endScale, messageScaleCurve.Evaluate(sw.Progress));
                yield return null;
            }

            // Made fully transparent before the final frame so the clone does not flash at full
            // color before it is destroyed.
            message.color = startColor;
            message.rectTransform.localPosition = endPos;

            yield return null;

            Destroy(message.gameObject);
        }
    }
}
