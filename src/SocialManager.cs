/*
 * Fronts the social service components attached to the same object. It picks one by name, checks
 * its dependencies and initializes it, then forwards sign-in, save game and score calls to it.
 * SetupService must run before the other calls, because they use the chosen service without
 * checking for it. A successful sign-in stores the service name so AutoSignIn can set it up and
 * sign in again later, and signing out clears that name. Results reach callers through callbacks,
 * except sign-in, which is reported through an event.
 */
using System;
using System.Linq;
using Renrevel.Locale;
using Renrevel.SocialServices;

namespace Renrevel
{
    public class SocialManager : SinglePersistentInstance
    {
        private SocialService[] _services;
        private SocialService _service;
        private bool _serviceIsReady;

        protected override void Awake()
        {
            base.Awake();
            _services = GetComponents<SocialService>();
        }

        public bool HasMultipleServices
        {
            get { return _services.Length > 1; }
        }

        public bool ServiceIsReady
        {
            get { return _serviceIsReady; }
        }

        public string ServiceName
        {
            get { return _service != null ? _service.Name : string.Empty; }
        }

        public void SetupService(string serviceName, Action<bool> callback)
        {
            // An unknown name falls back to the first service; with no services at all, First
            // throws.
            _service = _services.FirstOrDefault(s => s.Name == serviceName) ?? _services.First();

            var dependency = _service.GetDependencyStatus();
            // A failed check shows a popup with dependency.Key inserted into the message, and the
            // caller gets false without initialization being attempted.
            if (dependency.Value != DependencyStatus.OK)
            {
                // Disabled and update states get their own messages; any other non-OK status is
                // reported as missing.
                LocalizationKey key = dependency.Value == DependencyStatus.DISABLED ? LocalizationKey.UI_SERVICE_DISABLED
                    : dependency.Value == DependencyStatus.UPDATE_REQUIRED || dependency.Value == DependencyStatus.UPDATING ? LocalizationKey.UI_SERVICES_UPDATE_REQUIRED
                    : LocalizationKey.UI_SERVICE_MISSING;

                EventManager.Invoke(new Events.RequestPopupWindowEvent
                {
                    Message = string.Format(SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(key), dependency.Key),
                    ButtonAText = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.UI_OK),
                    ButtonBText = string.Empty
                });
                callback(false);
                return;
            }

            _service.InitializeService(success =>
            {
                // Readiness reflects only the latest initialization attempt.
                _serviceIsReady = success;
                callback(success);
            });
        }

        public void SignIn()
        {
            _service.SignIn(success =>
            {
                if (success)
                {
                    Settings.PreferedSocialService = _service.Name;
                }
                EventManager.Invoke(new Events.SocialSignedInEvent { Success = success });
            });
        }

        public void AutoSignIn()
        {
            // Does nothing when no service name was stored by an earlier successful sign-in.
            if (!string.IsNullOrEmpty(Settings.PreferedSocialService))
            {
                SetupService(Settings.PreferedSocialService, success =>
                {
                    if (success)
                    {
                        SignIn();
                    }
                });
            }
        }

        public void SignOut()
        {
            _service.SignOut();
            Settings.PreferedSocialService = string.Empty;
        }

        public void ReadSaveGame(string filename, Action<bool, float, string> callback)
        {
            _service.ReadSaveGame(filename, callback);
        }

        public void WriteSavegame(string filename, string saveData, float timePassed, Action<bool, string> callback)
        {
            _service.WriteSaveGame(filename, saveData, timePassed, callback);
        }

        public void DeleteSaveGame(string filename, Action<bool> callback)
        {
            _service.DeleteSaveGame(filename, callback);
        }

        public void GetPlayerScore(int level, Action<PlayerScoreData> callback)
        {
            _service.GetPlayerScore(level, callback);
        }
    }
}
