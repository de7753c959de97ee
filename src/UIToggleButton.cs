/*
 * Shows exactly one of two images, A while toggled is true and B otherwise. Clicks flip the state,
 * and SetToggleState sets it directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class UIToggleButton : IButton
    {
        [SerializeField]
        private Image stateAImage, stateBImage;

        /// <summary>
        /// Neither image is changed until the first click or a SetToggleState call, and a first
        /// click shows B.
        /// </summary>
        private bool toggled = true;

        protected override void OnButtonClicked(int buttonID, int buttonValue)
        {
            toggled = !toggled;
            stateAImage.gameObject.SetActive(toggled);
            stateBImage.gameObject.SetActive(!toggled);
        }

        public void SetToggleState(bool toggled)
        {
            this.toggled = toggled;
            stateAImage.gameObject.SetActive(this.toggled);
            stateBImage.gameObject.SetActive(!this.toggled);
        }
    }
}
