/*
 * Leaving the level select screen loads the main menu scene with an empty title.
 */
namespace Renrevel
{
    public class LevelSelectViewController : IViewController
    {
        protected override void OnLeaveRequested(Events.RequestLeaveGameEvent evt)
        {
            SingleInstance<SceneManager>.Instance.LoadScene("01_MainMenu", string.Empty);
        }
    }
}
