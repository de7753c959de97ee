// Stand-in for Unity's audio (AudioClip, AudioSource, AudioMixer): plays nothing, prints what it would play (not the engine's code).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: samples, channels and frequency must be positive");
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays for clip.length seconds of Time.time (forever when looping).
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1;
        bool m_Playing, m_Paused;
        float m_Start;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && m_Clip != null && (m_Loop || Time.time - m_Start < m_Clip.length); }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (m_Clip == null) return;
            m_Playing = true; m_Paused = false; m_Start = Time.time;
            // Nothing is heard in this stub: Play only records the start time and prints the clip
            // name, where Unity's plays the clip.
            Console.WriteLine((m_Loop ? "MUSIC " : "SOUND ") + m_Clip.name);
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Paused = true;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
