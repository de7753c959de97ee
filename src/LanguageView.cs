/*
 * Language picker: element -1 opens the panel and animates its buttons, and a non-negative element
 * requests that language from the languages array and closes the panel.
 */
using System.Collections;
using Renrevel.Locale;
using UnityEngine;
using Events = Renrevel.Events;

namespace Renrevel
{
	public class LanguageView : IView
	{
		[SerializeField] private Language[] languages;
		[SerializeField] private RectTransform[] languageSelectButtons;
		[SerializeField] private AnimationCurve languageSelectButtonMotionCurve;
		[SerializeField] private GameObject languagePanel;

		private IEnumerator AnimateButtons()
		{
		    if (DeviceProfile.DeviceHasEnoughMemory)
		    {
                Stopwatch sw = new Stopwatch(0.4f);
                while (!sw.Expired)
                {
                    // Each button starts 0.05 of progress later than the one before; at progress
                    // 0.2, button 2 evaluates the curve at 0.1.
                    for (int i = 0; i < languageSelectButtons.Length; i++)
                    {
                        languageSelectButtons[i].localScale = Vector3.LerpUnclamped(
                            Vector3.zero, Vector3.one, languageSelectButtonMotionCurve.Evaluate(sw.Progress - (0.05f * i)));
                    }

                    yield return null;
                }
            }

		    // The final loop sets every button to full size, including on low-memory devices that
		    // skip the animation.
		    for (int i = 0; i < languageSelectButtons.Length; i++)
		    {
		        languageSelectButtons[i].localScale = Vector3.one;
            }
            
            yield return null;
		}

	    protected override void OnUIElementClicked(int elementID, int elementValue)
	    {
	        if (elementID > -1)
	        {
	            // Element IDs index the languages array directly, so they must stay within its
	            // length.
	            EventManager.Invoke(new Events.RequestUILanguageChange {Language = languages[elementID]});
	        }

            // Any ID other than -1, including values below -1, closes the panel.
            languagePanel.SetActive(elementID == -1);
            
            if (elementID == -1)
            {
                StartCoroutine(AnimateButtons());
            }
        }
	}
}
