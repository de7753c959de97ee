/*
 * Plays named sound effects on request and keeps background music in line with the settings. Each
 * effect gets a new Sound object, and the caller's callback receives it, or null when effects are
 * off or no clip matches. Music is created once under this object at start or when settings
 * change, and it is stopped and dropped when disabled.
 */
using System.Linq;
using UnityEngine;

namespace Renrevel
{
    public class SoundManager : SinglePersistentInstance
    {
        [SerializeField]
        private AudioClip[] soundEffects;

        [SerializeField]
        private AudioClip music;

        private Sound _music;

        private void OnEnable()
        {
            EventManager.Subscribe<Events.RequestSoundFx>(OnSoundFxRequested);
            EventManager.Subscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
        }

        private void OnDisable()
        {
            EventManager.Unsubscribe<Events.RequestSoundFx>(OnSoundFxRequested);
            EventManager.Unsubscribe<Events.SettingsChangedEvent>(OnSettingsChanged);
        }

        private void Start()
        {
            UpdateMusic();
        }

        private void OnSoundFxRequested(Events.RequestSoundFx evt)
        {
            Sound sound = null;
            // Clips are matched by asset name, and the first match is used.
            AudioClip clip = soundEffects.FirstOrDefault(c => c.name == evt.SoundName);

            if (Settings.SoundEffectsEnabled && clip != null)
            {
                sound = new GameObject("Sound").AddComponent<Sound>();
                sound.Play(clip, true);
            }

            // The callback runs even when nothing plays, so callers must handle a null sound.
            if (evt.Callback != null)
            {
                evt.Callback(sound);
            }
        }

        private void OnSettingsChanged(Events.SettingsChangedEvent evt)
        {
            UpdateMusic();
        }

        private void UpdateMusic()
        {
            // The null check keeps repeated settings events from starting a second music track.
            if (Settings.MusicEnabled && _music == null)
            {
                _music = new GameObject("Music").AddComponent<Sound>();
                _music.transform.SetParent(transform, false);
                _music.Play(music, false, true);
            }
            else if (!Settings.MusicEnabled && _music != null)
            {
                _music.Stop();
                _music = null;
            }
        }
    }
}
