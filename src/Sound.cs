/*
 * Play needs the AudioSource cached in Awake, and Update then polls it every frame; the paused
 * flag keeps a self-destroying sound alive.
 */
using UnityEngine;

namespace Renrevel
{
    [RequireComponent(typeof(AudioSource))] 
    public class Sound : MonoBehaviour
    {
        AudioSource _audioSource;
        bool _isPaused = false,
            _destroyOnFinish = false;

        void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        void Update()
        {
            // Both a finished clip and a paused one report isPlaying false, so only the flag tells
            // them apart. A looping clip never finishes, so it stays until Stop is called.
            if (_destroyOnFinish && !_audioSource.isPlaying && !_isPaused)
            {
                Destroy(gameObject);
            }
        }

        public void Play(AudioClip clip, bool destroyOnFinish, bool loop = false)
        {
            _isPaused = false;
            _destroyOnFinish = destroyOnFinish;
            _audioSource.clip = clip;
            _audioSource.loop = loop;
            _audioSource.Play();
        }

        public void Resume()
        {
            _isPaused = false;
            if (!_audioSource.isPlaying)
            {
                _audioSource.Play();
            }
        }

        public void Pause()
        {
            _isPaused = true;
            if (_audioSource.isPlaying)
            {
                _audioSource.Pause();
            }
        }

        public void SetVolume(float volume)
        {
            _audioSource.volume = volume;
        }

        public void Stop()
        {
            // This destroys the whole GameObject, not just this component.
            Destroy(gameObject);
        }
    }

}
