// Stand-in for the Unity engine's audio: AudioSource, AudioClip and the AudioMixer snapshots (no sound is made).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;
        List<float> m_OneShots = new List<float>();

        public AudioClip clip { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return m_Playing || m_OneShots.Count > 0; } }
        public List<AudioClip> playedClips { get; } = new List<AudioClip>();

        public void Play()
        {
            time = 0f;
            m_Playing = clip != null;
            if (m_Playing) playedClips.Add(clip);
        }
        public void Stop() { m_Playing = false; time = 0f; m_OneShots.Clear(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            m_OneShots.Add(clip.length);
            playedClips.Add(clip);
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }

        internal override void EngineTick()
        {
            float step = Time.unscaledDeltaTime * pitch;
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
                if ((m_OneShots[i] -= step) <= Engine.Epsilon) m_OneShots.RemoveAt(i);
            if (!m_Playing) return;
            time += step;
            if (clip && time < clip.length - Engine.Epsilon) return;
            if (clip && loop && clip.length > 0f) time = Mathf.Max(0f, time - clip.length * Mathf.Floor((time + Engine.Epsilon) / clip.length));
            else { m_Playing = false; time = 0f; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        static AudioMixer s_Default;
        static AudioMixer() { Engine.s_ResetHooks += () => s_Default = null; }
        internal static AudioMixer Default { get { return s_Default ?? (s_Default = new AudioMixer { name = "AudioMixer" }); } }

        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        public float lastTransitionTime { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        AudioMixer m_Mixer;
        public AudioMixer audioMixer { get { return m_Mixer ?? AudioMixer.Default; } set { m_Mixer = value; } }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.currentSnapshot = this;
            audioMixer.lastTransitionTime = timeToReach;
        }
    }
}
