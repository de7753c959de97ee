using Renrevel.Locale;
using System;
using Events = Renrevel.Events;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.Analytics;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;

namespace Renrevel
{
    //********************************************************
    public class GameFinishedView : IView 
    {
        [SerializeField]
        private Text timeText;
        [SerializeField]
        private Text viewLabelText;
        [SerializeField]
        private GameObject newRecord;
        [SerializeField]
        private GameObject nextLevelButton;
        
        public static bool _permissionGranted = false;

        private float _timeToSubmit;
        private string _timeStringFormat;
        private int _levelToSubmit;

        //*************************************************************

        /// <summary>
        /// Subscribe to events
        /// </summary>
        //===================================
        private void OnEnable()
        {  
			EventManager.Subscribe<Events.SocialSignedInEvent>(OnSocialSignIn);
        }
        //********************************************************

        /// <summary>
        /// Unsubscribe to events
        /// </summary>
        //===================================
        private void OnDisable()
        {
			EventManager.Unsubscribe<Events.SocialSignedInEvent>(OnSocialSignIn);
        }
        //********************************************************
        private void Update()
        {
            if(_permissionGranted)
            {
                _permissionGranted = false;
                viewController.OpenView<GameShareScreenshotView>(false);
                viewController.GetView<GameShareScreenshotView>().SetInfo(Settings.CurrentLevel + 1, _timeStringFormat);
            }
        }

        /// <summary>
        /// Sets the required information to display highscores 
        /// </summary>
        /// <param name="level">the game board's level number</param>
        /// <param name="time">the time taken when game was finished</param>
        /// <param name="isNewRecord">true if this is a new highscore else false</param>
        //===================================
        public void SetInfo(int level, float time, bool isNewRecord )
        {
            // We want to submit the score with level 0 index based.
            // When starting new level, the levelId is already incremented.
            _levelToSubmit = Settings.CurrentLevel;
            viewLabelText.text = string.Format("{0} {1:D2}", SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_LEVEL), level); 
            
            _timeStringFormat = TimeFormatter.FormatTime(time);
            timeText.text = _timeStringFormat;
            _timeToSubmit = time * 1000;
            SubmitScore(_timeToSubmit);

            newRecord.SetActive( isNewRecord ); 
            
            nextLevelButton.SetActive(level < 70);
        }
        //********************************************************
        private void SubmitScore(float time, Action<bool> callback = null) 
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(Convert.ToInt64(time), Constants.leaderboard_level[_levelToSubmit], (bool success) =>
                {
                    callback?.Invoke(success);
                });
            }
        }
	    //********************************************************

		//********************************************************
		//========================================
		protected override void OnUIElementClicked(int elementID, int elementValue)
		{
			if (elementID == 1)
			{
				EventManager.Invoke<Events.RequestLeaveGameEvent>();
			}
			else if (elementID == 2)
			{
				EventManager.Invoke<Events.RequestRestartGameEvent>();
			}
            else if (elementID == 3)
            {
                EventManager.Invoke<Events.RequestStartNextLevelEvent>();
            }
            else if (elementID == 4)
            {
#if UNITY_ANDROID
                    if (AndroidPermissionsManager.IsPermissionGranted("android.permission.WRITE_EXTERNAL_STORAGE"))
                    {
                        viewController.OpenView<GameShareScreenshotView>(false);
                        viewController.GetView<GameShareScreenshotView>().SetInfo(Settings.CurrentLevel + 1, _timeStringFormat);
                    }
                    else
                    {
                        EventManager.Invoke( new Events.RequestPopupWindowEvent
                        {
                            Message = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_PERMISSION_REQUESTED), 
                            ButtonAText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_YES),
                            ButtonBText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_NO),
                            CallbackA=()=>{
                                AndroidPermissionsManager.RequestPermission( new string[] {"android.permission.WRITE_EXTERNAL_STORAGE"},
				                    new AndroidPermissionCallback(
                                        permissionTemp =>
                                        {
                                            Logger.Log("PERMISSION TO WRITE_EXTERNAL_STORAGE GRANTED");
                                            _permissionGranted = true;
                                            Analytics.CustomEvent("WriteExternalStoragePermissionGranted");
                                        },
                                        permissionTemp =>
                                        {
                                            Logger.Log("PERMISSION TO WRITE_EXTERNAL_STORAGE DENIED");
                                            Analytics.CustomEvent("WriteExternalStoragePermissionDenied");
                                        }
                                    )
                                );
                            },
                                CallbackB=()=>{
                                Analytics.CustomEvent("ShareText",
                                    new Dictionary<string, object>
                                    {
                                        {"Version", Application.version},
                                        {"Language", Settings.Language.ToString()}
                                    });
                                SingleInstance<ShareManager>.Instance.ShareAsText(_levelToSubmit + 1, _timeStringFormat);
                                }
                        });
                    }
#elif UNITY_IOS
                    Analytics.CustomEvent("ShareText",
                        new Dictionary<string, object>
                        {
                            {"Version", Application.version},
                            {"Language", Settings.Language.ToString()}
                        });
                    SingleInstance<ShareManager>.Instance.ShareAsText(_levelToSubmit + 1, _timeStringFormat);
#endif
            }
			else if (elementID == 5)
			{
				if (Social.localUser.authenticated)
				{
					// The play games login is authenticated, no need to relogin
					OpenLeaderBoard();
				}
				else
				{
					DoSocialSignIn();
				}
			}
		}
        //********************************************************
        private void OpenLeaderBoard()
        {
                PlayGamesPlatform.Instance.ShowLeaderboardUI(Constants.leaderboard_level[Settings.CurrentLevel], LeaderboardTimeSpan.Daily, null);
        }
        //********************************************************
		private void DoSocialSignIn()
		{
			if( viewController.HasView<SocialSelectionView>())
			{
				// Let's open the social selection layout, 
				// it takes care of the login for us.
				viewController.GetView<SocialSelectionView>().PrepareSocialService();
			}
		}
        //********************************************************
		private void OnSocialSignIn(Events.SocialSignedInEvent evt)
		{
			if( evt.Success )
            {
                // Submit the score that was previously stored in SetInfo
                Settings.CurrentLevel = _levelToSubmit;
                SubmitScore(_timeToSubmit, (bool success) =>
                {
                    if(success)
                    {
                        OpenLeaderBoard();
                    }
                });	
			}
			else
			{
				EventManager.Invoke(new Events.RequestPopupWindowEvent{ 
					Message = string.Format( SingleInstance<LocalizationManager>.Instance.GetLocalizedValue( LocalizationKey.UI_FAILED_SOCIAL_LOGIN), 
					SingleInstance<SocialManager>.Instance.ServiceName),
			        ButtonAText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue( LocalizationKey.UI_TRY_AGAIN),
			        ButtonBText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue( LocalizationKey.UI_CANCEL),
                    CallbackA =()=>{ DoSocialSignIn(); },
                    CallbackB =()=>{ }});
			}
		}
        //**************************************
	}
}
