/*
 * Plays the rewarded video ad placement and passes its show result to the caller's callback.
 */
using System;
using UnityEngine.Advertisements;

namespace Renrevel
{
    public class AdManager : SinglePersistentInstance
    {
        public void ShowAd(Action<ShowResult> callback)
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = callback });
        }
    }
}
