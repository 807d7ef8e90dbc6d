// Stand-in for the Unity engine's video playback (UnityEngine.Video): a clock over the clip's length, no pictures.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; set; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        bool m_AutoStarted;

        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public event EventHandler loopPointReached;

        /// <summary>
        /// Empty here; Unity's Prepare readies the clip and raises prepareCompleted.
        /// </summary>
        public void Prepare() { }
        public void Play()
        {
            if (clip == null) return;
            if (time >= clip.length) time = 0.0;
            isPlaying = true;
        }
        public void Stop() { isPlaying = false; time = 0.0; }

        void OnDisable() { Stop(); m_AutoStarted = false; }

        internal override void EngineTick()
        {
            if (!m_AutoStarted)
            {
                m_AutoStarted = true;
                // Starts on the first tick, not at awake as in Unity.
                if (playOnAwake) { Play(); return; }
            }
            if (!isPlaying) return;
            if (!clip) { Stop(); return; }
            time += Time.unscaledDeltaTime;
            if (time < clip.length - Engine.Epsilon) return;
            if (isLooping) time = clip.length > 0.0 ? System.Math.Max(0.0, time - clip.length * System.Math.Floor((time + Engine.Epsilon) / clip.length)) : 0.0;
            else { isPlaying = false; time = clip.length; }
            loopPointReached?.Invoke(this);
        }
    }
}
