using UnityEngine;

namespace Renrevel
{
    public class MainMenuViewController : IViewController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            EventManager.Subscribe<Events.RequestLeaveGameEvent>(OnLeaveRequested);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventManager.Unsubscribe<Events.RequestLeaveGameEvent>(OnLeaveRequested);
        }

        private void OnLeaveRequested(Events.RequestLeaveGameEvent evt)
        {
            Application.Quit();
        }
    }
}
