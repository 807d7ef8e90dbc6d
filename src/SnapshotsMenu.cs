/*
 * Moves an audio mixer to the InitMusic snapshot right after startup and, on request, blends to
 * MusicFadeOut over three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SnapshotsMenu : MonoBehaviour
{

    
    [SerializeField]
    private AudioMixerSnapshot InitMusic;

    [SerializeField]
    private AudioMixerSnapshot MusicFadeOut;
    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(WakeUpFade());
    }

 
    void Update()
    {
        
    }

    IEnumerator WakeUpFade()
    {
        // Zero seconds still defers the transition past Start to a later frame.
        yield return new WaitForSeconds(0f);
        InitMusic.TransitionTo(0f);
    }

    public void FadeOutTheMusic() {
        MusicFadeOut.TransitionTo(3);
    }
}
