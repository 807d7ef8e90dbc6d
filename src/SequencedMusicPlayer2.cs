using UnityEngine;

public class SequencedMusicPlayer2 : SequencedMusicPlayerBase
{
    public void SetTracks(MusicSet2 set)
    {
        PlayTracks(set.introClip, set.loopClip, set.useFade);
    }
}
