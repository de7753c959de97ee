/*
 * Shares a solved-puzzle message through Android's share chooser, either as plain text or with a
 * screenshot attached. Both entry points build the same text: the localized solved-it line filled
 * with the level and time, followed by a taunt line. They differ only in the subject key and
 * whether a file path is attached.
 */
using Renrevel.Locale;
using UnityEngine;

namespace Renrevel
{
    public class ShareManager : SinglePersistentInstance
    {
        public void ShareAsText(int level, string time)
        {
            Share(LocalizationKey.SHARE_TEXT_EMAIL, level, time, null);
        }

        public void ShareWithScreenshot(string path, int level, string time)
        {
            Share(LocalizationKey.SHARE_TEXT_EMAIL_02, level, time, path);
        }

        private void Share(LocalizationKey subjectKey, int level, string time, string path)
        {
            LocalizationManager locale = SingleInstance<LocalizationManager>.Instance;
            string text = string.Format(locale.GetLocalizedValue(LocalizationKey.SHARE_TEXT_SOLVED_IT), level, time) + " " + locale.GetLocalizedValue(LocalizationKey.SHARE_TEXT_TAUNT);

            // Each Java proxy is disposed when the block ends. The intent is a plain send action,
            // and its MIME type depends on whether a file is attached.
            using (var intentClass = new AndroidJavaClass("android.content.Intent"))
            using (var intent = new AndroidJavaObject("android.content.Intent"))
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                intent.Call<AndroidJavaObject>("setType", path == null ? "text/plain" : "image/png");
                intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), locale.GetLocalizedValue(subjectKey));
                intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

                if (path != null)
                {
                    using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                    {
                        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path));
                    }
                }

                // Starts a chooser that wraps the intent from Unity's current activity, titled
                // with the localized share-via text.
                activity.Call("startActivity", intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, locale.GetLocalizedValue(LocalizationKey.UI_SHARE_VIA)));
            }
        }
    }
}
