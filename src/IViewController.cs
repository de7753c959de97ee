/*
 * Serves as the base for each scene's view controller. It collects the child views once, opens and
 * closes them by type, and announces each change as an event. It also reports the screen
 * orientation at start and whenever it flips, reapplies the rotation setting when settings change,
 * and shows or hides the shared popup on request. Subclasses extend the enable hooks and override
 * the leave handler.
 */
using System.Linq;
using UnityEngine;

namespace Renrevel
{
    public abstract class IViewController : MonoBehaviour
    {
        private IView[] _views;
        private bool _isPortrait;

        protected virtual void Awake()
        {
            // Inactive children are included, so views that are hidden at load can still be opened
            // later.
            _views = GetComponentsInChildren<IView>(true);
        }

        protected virtual void OnEnable()
        {
            EventManager.Subscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
            EventManager.Subscribe<Events.RequestLeaveGameEvent>(OnLeaveRequested);
            EventManager.Subscribe<Events.RequestPopupWindowEvent>(OnPopupWindowRequested);
            EventManager.Subscribe<Events.RequestPopupWindowCloseEvent>(OnPopupWindowCloseRequested);
        }

        protected virtual void OnDisable()
        {
            EventManager.Unsubscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
            EventManager.Unsubscribe<Events.RequestLeaveGameEvent>(OnLeaveRequested);
            EventManager.Unsubscribe<Events.RequestPopupWindowEvent>(OnPopupWindowRequested);
            EventManager.Unsubscribe<Events.RequestPopupWindowCloseEvent>(OnPopupWindowCloseRequested);
        }

        protected virtual void Start()
        {
            ApplyScreenRotationLock();
            // A square screen counts as portrait.
            _isPortrait = Screen.height >= Screen.width;
            // Reports the starting orientation once, flagged as initial, before Update begins
            // reporting changes.
            EventManager.Invoke(new Events.DeviceOrientationChangeEvent { IsPortrait = _isPortrait, IsLandscape = !_isPortrait, IsInitialOrientation = true });
        }

        protected virtual void Update()
        {
            // Polls every frame, but fires only when the orientation flips.
            if ((Screen.height >= Screen.width) != _isPortrait)
            {
                _isPortrait = !_isPortrait;
                EventManager.Invoke(new Events.DeviceOrientationChangeEvent { IsPortrait = _isPortrait, IsLandscape = !_isPortrait });
            }
        }

        public T GetView<T>() where T : IView
        {
            // Returns the first view of type T or a subclass of it, or null. OpenView and
            // CloseView require such a view to exist.
            return _views.OfType<T>().FirstOrDefault();
        }

        public bool HasView<T>() where T : IView
        {
            return GetView<T>() != null;
        }

        public bool IsViewOpen<T>() where T : IView
        {
            T view = GetView<T>();
            return view != null && view.gameObject.activeSelf;
        }

        public void OpenView<T>(bool immediate) where T : IView
        {
            GetView<T>().Open();
            EventManager.Invoke<Events.ViewOpenedEvent<T>>();
        }

        public void CloseView<T>(bool immediate) where T : IView
        {
            GetView<T>().Close();
            EventManager.Invoke<Events.ViewClosedEvent<T>>();
        }

        /// <summary>
        /// By default a leave request is ignored; subclasses decide what leaving means.
        /// </summary>
        protected virtual void OnLeaveRequested(Events.RequestLeaveGameEvent evt)
        {
        }

        private void ApplyScreenRotationLock()
        {
            // Restores autorotation when the lock setting is off; when the lock is on, the current
            // orientation value is assigned back.
            Screen.orientation = Settings.ScreenRotationLockEnabled ? Screen.orientation : ScreenOrientation.AutoRotation;
        }

        private void OnSettingsChanged(Events.SettingsChangedEvent evt)
        {
            ApplyScreenRotationLock();
        }

        private void OnPopupWindowRequested(Events.RequestPopupWindowEvent evt)
        {
            // The popup opens first, and then SetInfo fills in the message, buttons, callbacks and
            // image.
            OpenView<PopupView>(false);
            GetView<PopupView>().SetInfo(evt.Message, evt.ButtonAText, evt.ButtonBText, evt.CallbackA, evt.CallbackB, evt.ImageType);
        }

        private void OnPopupWindowCloseRequested(Events.RequestPopupWindowCloseEvent evt)
        {
            // A close request does nothing when the popup is not open.
            if (IsViewOpen<PopupView>())
            {
                CloseView<PopupView>(false);
            }
        }
    }
}
