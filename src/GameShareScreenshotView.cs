/*
 * Shows a screenshot and lets the player share it. SetInfo must run first: it asks
 * CaptureScreenshotView for the image and the saved file path, plays a camera sound and shows the
 * image. The share button logs an analytics event and passes that path, with the level and time,
 * to ShareManager. The close button closes this view.
 */
using System.Collections;
using UnityEngine;

namespace Renrevel
{
    public class GameShareScreenshotView : IView
    {
        private const int BUTTON_ID_CLOSE = -1;
        private const int BUTTON_ID_GAMECENTER = 1;

        [SerializeField]
        UnityEngine.UI.RawImage screenshot;

        private int _level;
        private string _time;
        /// <summary>
        /// Empty until SetInfo fills it through CreateScreenshot's out parameter; a share before
        /// that passes the empty path.
        /// </summary>
        private string _filePath = string.Empty;

        public void SetInfo(int level, string time)
        {
            _time = time;
            _level = level;

            Texture ss;
            // The out parameter writes straight into _filePath; _time is passed in as well.
            viewController.GetView<CaptureScreenshotView>().CreateScreenshot(_time, out ss, out _filePath);
            EventManager.Invoke(new Events.RequestSoundFx() { SoundName = "CameraBleep" });
            screenshot.texture = ss;
            screenshot.gameObject.SetActive(true);
        }

        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            if (elementID == BUTTON_ID_CLOSE)
            {
                viewController.CloseView<GameShareScreenshotView>(false);
            }
            else if (elementID == BUTTON_ID_GAMECENTER)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("ShareScreenshot", new System.Collections.Generic.Dictionary<string, object> {
                { "Version", Application.version },
                { "Language", Settings.Language.ToString() }
                });
                SingleInstance<ShareManager>.Instance.ShareWithScreenshot(_filePath, _level, _time);
            }
        }

        /// <summary>
        /// Waits one frame before invoking the callback, in both opening and closing.
        /// </summary>
        protected override IEnumerator OpenView(System.Action callback)
        {
            yield return null;
            callback?.Invoke();
        }

        protected override IEnumerator CloseView(System.Action callback)
        {
            yield return null;
            callback?.Invoke();
        }
    }
}
