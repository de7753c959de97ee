/*
 * Turns one button into a pause/continue toggle. The first click sends a pause request, and the
 * next click sends a continue request. The paused flag is cleared by any RequestContinueGameEvent,
 * whether this view sent it or not, so the next click pauses again.
 */
using UnityEngine;

namespace Renrevel
{
    public class GamePauseView : IView
    {
        private const int OPTION_PAUSE = 1;

        private bool _gamePaused;

        private void OnEnable()
        {
            EventManager.Subscribe<Events.RequestContinueGameEvent>(OnGameContinueRequested);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.RequestContinueGameEvent>(OnGameContinueRequested);
        }

        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            if(elementID == OPTION_PAUSE)
            {
                if (!_gamePaused)
                {
                    // Only set here; it is cleared by OnGameContinueRequested, not in the else
                    // branch.
                    _gamePaused = true;
                    EventManager.Invoke<Events.RequestPauseGameEvent>();
                }
                else
                {
                    EventManager.Invoke<Events.RequestContinueGameEvent>();
                }
            }
        }

        private void OnGameContinueRequested(Events.RequestContinueGameEvent evt)
        {
            _gamePaused = false;
        }
    }
}
