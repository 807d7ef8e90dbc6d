using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    Object[] music;
    AudioSource audioSrc;

    private void Awake()
    {
        // Get references
        audioSrc = GetComponent<AudioSource>();

        // Get music from Resources folder
        music = Resources.LoadAll("Music", typeof(AudioClip));

        // Choose random music and set its clip to the audioSource.clip
        audioSrc.clip = music[Random.Range(0, music.Length)] as AudioClip;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Play currently assigned music/audio clip
        audioSrc.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // If music is finished playing, music will play
        if(!audioSrc.isPlaying)
        {
            PlayRandomMusic();
        }
    }

    // Selects random music to and plays it
    void PlayRandomMusic()
    {
        // Choose random music and set its clip to the audioSource.clip
        audioSrc.clip = music[Random.Range(0, music.Length)] as AudioClip;

        // Play it
        audioSrc.Play();
    }
}
