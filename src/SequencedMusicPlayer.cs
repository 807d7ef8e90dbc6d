using UnityEngine;

/// <summary>
/// Plays the intro clip once, then the loop clip looping, on its AudioSource.
/// </summary>
public class SequencedMusicPlayer : SequencedMusicPlayerBase
{
    public void SetTracks(MusicSet set)
    {
        PlayTracks(set.introClip, set.loopClip, set.useFade);
    }
}
