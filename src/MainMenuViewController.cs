/*
 * Leaving from the main menu quits the application.
 */
using UnityEngine;

namespace Renrevel
{
    public class MainMenuViewController : IViewController
    {
        protected override void OnLeaveRequested(Events.RequestLeaveGameEvent evt)
        {
            Application.Quit();
        }
    }
}
