/*
 * Base for buttons that report a fixed ID and value. Awake caches the Button, finds an IView on
 * this object or above it, and subscribes the subclass's OnButtonClicked first. Because a virtual
 * method group binds to the most derived override, each OnClick call runs that override and then
 * any listeners added later, in the order they were added.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    [RequireComponent(typeof(Button))]
    public abstract class IButton : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The emitted ID when the button is pressed.")]
        protected int _buttonID = -1;

        [SerializeField]
        [Tooltip("The emitted value when the button is pressed.")]
        protected int _buttonValue = -1;

        [SerializeField]
        protected KeyCode keyboardInputCode;

        protected IView _view;

        private Button _button;

        protected abstract void OnButtonClicked(int buttonID, int buttonValue);

        /// <summary>
        /// Starts as an empty lambda, so OnClick can invoke it without a null check even when
        /// nothing else subscribes.
        /// </summary>
        private System.Action<int, int> _clickDelegate = (x, y) => { };

        protected virtual void Awake()
        {
            _button = GetComponent<Button>();
            _view = GetComponentInParent<IView>();
            if (_view == null)
            {
                throw new UnityException("An IButton element requires and IView in its parent tree.");
            }

            AddClickListener(OnButtonClicked);
        }

        public void OnClick()
        {
            _clickDelegate(_buttonID, _buttonValue);
        }

        public void AddClickListener(System.Action<int, int> callback)
        {
            _clickDelegate += callback;
        }

        public int ButtonID
        {
            get { return _buttonID; }
        }

        public int ButtonValue
        {
            get { return _buttonValue; }
        }

        /// <summary>
        /// Reads and writes the Button cached in Awake, so it fails if used before Awake has run.
        /// </summary>
        public bool Interactable
        {
            get { return _button.interactable; }
            set { _button.interactable = value; }
        }
    }
}
