// Stand-in for the Unity engine's PlayableDirector (UnityEngine.Playables): a timeline clock, no tracks are evaluated.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public double time { get; set; }
        public PlayState state { get; private set; }

        public void Play() { state = PlayState.Playing; }
        public void Pause() { state = PlayState.Paused; }

        internal override void EngineTick() { if (state == PlayState.Playing) time += Time.deltaTime; }
    }
}
