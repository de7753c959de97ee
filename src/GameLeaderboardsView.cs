/*
 * Handles a leaderboard view with one button. If the local social user is signed in, the button
 * opens the platform leaderboard UI. Otherwise it asks a registered SocialSelectionView to set up
 * a social service. If neither applies, the click does nothing.
 */
using System.Collections;
using UnityEngine;

namespace Renrevel
{
    public class GameLeaderboardsView : IView
    {
        private const int BUTTON_ID_EXTERNAL = 1;

        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            if(elementID == BUTTON_ID_EXTERNAL)
            {
                if (UnityEngine.Social.localUser.authenticated)
                {
                    UnityEngine.Social.ShowLeaderboardUI();
                }
                else if (viewController.HasView<SocialSelectionView>())
                {
                    viewController.GetView<SocialSelectionView>().PrepareSocialService();
                }
            }
        }

        protected override IEnumerator OpenView(System.Action callback)
        {
            yield return null;
        }

        protected override IEnumerator CloseView(System.Action callback)
        {
            yield return null;
        }
    }

    public class GameOpponentsView
    {

    }

    public class GamePlayersView
    {
    }
}
