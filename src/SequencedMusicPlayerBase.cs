using System.Collections;
using UnityEngine;

// Shared by both players, so a MusicSet never finds a SequencedMusicPlayer2.
[RequireComponent(typeof(AudioSource))]
public abstract class SequencedMusicPlayerBase : MonoBehaviour
{
    [SerializeField] private float fadeInTime = 2f;
    private AudioSource source;

    public float volume
    {
        get { return Source.volume; }
        set { Source.volume = value; }
    }

    private AudioSource Source
    {
        get
        {
            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }
            return source;
        }
    }

    protected void PlayTracks(AudioClip introClip, AudioClip loopClip, bool useFade)
    {
        StopAllCoroutines();
        StartCoroutine(_Play(introClip, loopClip));
        if (useFade)
        {
            StartCoroutine(_FadeIn());
        }
    }

    IEnumerator _Play(AudioClip introClip, AudioClip loopClip)
    {
        if (introClip != null)
        {
            Source.loop = false;
            Source.clip = introClip;
            Source.Play();
            while (Source.isPlaying)
            {
                yield return null;
            }
        }
        Source.loop = true;
        Source.clip = loopClip;
        Source.Play();
    }

    IEnumerator _FadeIn()
    {
        for (float t = 0; t < fadeInTime; t += Time.deltaTime)
        {
            volume = t / fadeInTime;
            yield return null;
        }
        volume = 1f;
    }
}
