/*
 * Opens the inspector-set href through Application.OpenURL each time the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel {
    public class UILink : IButton
    {
        [SerializeField]
        private string href;

        protected override void OnButtonClicked(int buttonID, int buttonValue)
        {
            Application.OpenURL(href);
        }
    }
}
