/*
 * Loads UI strings for the selected language and serves them by key. On enable, and on every
 * language change event, it reads StreamingAssets/Locale/<LANGUAGE>.json through a WWW coroutine.
 * It fills a fresh key-to-text dictionary from the JSON and raises UILanguageChangedEvent once the
 * dictionary is filled. Lookups made before the file arrives, or for absent keys, return a fixed
 * fallback string.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;

namespace Renrevel.Locale
{
    /// <summary>
    /// Matches the top-level JSON shape that JsonUtility reads: an items array.
    /// </summary>
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public LocalizationKey key;
        public string value;
    }

    public class LocalizationManager : SinglePersistentInstance
    {
        private Dictionary<LocalizationKey, string> _localizedText;
        /// <summary>
        /// Returned for any key that is not loaded yet or is absent from the file.
        /// </summary>
        private string _missingTextString = "Localized text not found";

        private void OnEnable()
        {
            LoadLocalizedText(Settings.Language);
            EventManager.Subscribe<Events.RequestUILanguageChange>(OnUILanguageRequested);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.RequestUILanguageChange>(OnUILanguageRequested);
        }

        private IEnumerator ReadFile(string fileName, System.Action<string> callback)
        {
            using (WWW reader = new WWW(fileName))
            {
                // The coroutine waits until the request finishes, then passes the body text to the
                // callback.
                yield return reader;

                callback(reader.text);
            }
        }

        private void OnUILanguageRequested(Events.RequestUILanguageChange evt)
        {
            Analytics.CustomEvent("LanguageSet", new Dictionary<string, object>
            {
                { "Version", Application.version },
                { "Language", evt.Language.ToString() }
            });

            // The language choice is stored first, so the next enable loads the same file.
            Settings.Language = evt.Language.ToString();
            LoadLocalizedText(Settings.Language);
        }

        private void LoadLocalizedText(string languageFile)
        {
            // The field is replaced immediately, so lookups return the fallback string until the
            // read completes. The callback fills this captured dictionary. A read started earlier
            // fills only its own dictionary and does not touch the current field.
            var localizedText = _localizedText = new Dictionary<LocalizationKey, string>();

            // The language name is upper-cased in the path. For example, "en" reads
            // Locale/EN.json.
            string filePath = Path.Combine(Application.streamingAssetsPath, "Locale/" + languageFile.ToUpper() + ".json");

            Logger.Log("LANGUAGE FILE : " + filePath);

            StartCoroutine(ReadFile(filePath, dataAsJson =>
            {
                // An empty read leaves the dictionary empty and raises no change event.
                if (!string.IsNullOrEmpty(dataAsJson))
                {
                    LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

                    for (int i = 0; i < loadedData.items.Length; i++)
                    {
                        // Add throws on a key that appears twice in the file, which stops the fill
                        // and skips the change event.
                        localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
                    }

                    Logger.Log("LANGUAGE FILE CONTAINS " + localizedText.Count + " ENTRIES");

                    EventManager.Invoke<Events.UILanguageChangedEvent>();
                }
            }));
        }

        public string GetLocalizedValue(LocalizationKey key)
        {
            if (_localizedText != null && _localizedText.ContainsKey(key))
            {
                return _localizedText[key];
            }
            else
            {
                return _missingTextString;
            }
        }
    }
}
