/*
 * Shows the translation of a serialized key in the Text on the same object: Awake caches the Text,
 * OnEnable fills it and subscribes to language changes, and OnDisable unsubscribes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renrevel.Events;

namespace Renrevel.Locale
{
    public class LocalizedText : MonoBehaviour
    {        
        [SerializeField]
        LocalizationKey key;

        Text _text;

        void Awake()
        {
            _text = GetComponent<Text>();
        }

        void OnEnable()
        {
            // Without a manager instance the label keeps its existing text, but the subscription
            // below still lets a later language change fill it.
            if(SingleInstance<LocalizationManager>.Instance != null)
            {
                _text.text = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(key);
            }

            EventManager.Subscribe<UILanguageChangedEvent>(OnUILanguageChanged);
        }

        void OnDisable()
        {
            EventManager.Unsubscribe<UILanguageChangedEvent>(OnUILanguageChanged);
        }

        void OnUILanguageChanged(UILanguageChangedEvent evt)
        {
            _text.text = SingleInstance<LocalizationManager>.Instance.GetLocalizedValue(key);
        }
    }
}
