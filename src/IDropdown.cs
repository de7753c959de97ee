/*
 * Dropdown counterpart of the button base: Awake requires an IView up the hierarchy and subscribes
 * the subclass's OnDropdownChanged. OnValueChanged records the chosen index, then passes the fixed
 * ID and that index to every listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    [RequireComponent(typeof(Dropdown))]
    public abstract class IDropdown : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The emitted ID when the dropdown is changed.")]
        protected int _buttonID;

        /// <summary>
        /// Holds the last index passed to OnValueChanged and reads 0 until the first change.
        /// </summary>
        private int _buttonValue;

        protected IView _view;

        protected abstract void OnDropdownChanged(int buttonID, int buttonValue);

        /// <summary>
        /// Empty default so invoking it never meets a null delegate.
        /// </summary>
        private System.Action<int, int> _clickDelegate = (x, y) => { };

        protected virtual void Awake()
        {
            _view = GetComponentInParent<IView>();
            if (_view == null)
            {
                throw new UnityException("An IDropdown element requires and IView in its parent tree.");
            }
            AddClickListener(OnDropdownChanged);
        }

        public void OnValueChanged(int value)
        {
            _buttonValue = value;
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
    }
}
