/*
 * Adds end-of-game handling to the shared view controller. When a game finishes, it opens
 * whichever finished view this scene contains, checking the regular one first, and then fills that
 * view with the game time. The base enable and disable hooks run first so the shared handlers stay
 * registered.
 */
namespace Renrevel
{
    public class GameViewController : IViewController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            EventManager.Subscribe<Events.GameFinishedEvent>(OnGameFinished);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventManager.Unsubscribe<Events.GameFinishedEvent>(OnGameFinished);
        }

        private void OnGameFinished(Events.GameFinishedEvent evt)
        {
            if (HasView<GameFinishedView>())
            {
                OpenView<GameFinishedView>(false);
                GetView<GameFinishedView>().SetInfo(Settings.CurrentLevel + 1, evt.GameTime, evt.IsNewRecord);
            }
            else if (HasView<DailyGameFinishedView>())
            {
                OpenView<DailyGameFinishedView>(false);
                GetView<DailyGameFinishedView>().SetInfo(evt.GameTime);
            }
        }
    }
}
