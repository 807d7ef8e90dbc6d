/*
 * On start, if playOnAwake is set, passes this set to the first SequencedMusicPlayer found in the
 * scene. Without a player, nothing happens.
 */
using UnityEngine;

public class MusicSet : MonoBehaviour
{
    public AudioClip introClip;
    public AudioClip loopClip;
    public bool useFade = true;
    public bool playOnAwake = true;

    void Start()
    {
        if (playOnAwake)
        {
            var player = FindObjectOfType<SequencedMusicPlayer>();

            if(player != null)
            {
                player.SetTracks(this);
            }
        }
    }
}
