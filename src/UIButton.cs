/*
 * UIButton handles clicks with an empty body, so it only relays its ID and value to listeners.
 * UICheckBox flips an Enabled flag on every click and shows its check image only while that flag
 * is true, starting from the inspector default set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class UIButton : IButton
    {
        protected override void OnButtonClicked(int buttonID, int buttonValue)
        {}
    }

    public class UICheckBox : UIButton {

        public bool Enabled { get; private set; }

        [SerializeField]
        private bool enabledByDefault;

        [SerializeField]
        private Image checkBoxImage;

        protected override void Awake()
        {
            base.Awake();
            Enabled = enabledByDefault;
            checkBoxImage.enabled = Enabled;
        }

        protected override void OnButtonClicked(int buttonID, int buttonValue)
        {
            Enabled = !Enabled;
            checkBoxImage.enabled = Enabled;
            base.OnButtonClicked(buttonID, buttonValue);
        }
    }
}
