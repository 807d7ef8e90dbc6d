/*
 * Plays a record once: the ambient loops start in Start, and the first PlayRecord call stops them,
 * starts the music two seconds later and fades the mixer to a muted snapshot over ten seconds,
 * returning to the initial snapshot 66 seconds after the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class RecordPlayer : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] AudioSource recordMusicL;
    [SerializeField] AudioSource recordMusicR;
    [SerializeField] AudioSource recordLoopL;
    [SerializeField] AudioSource recordLoopR;
    [SerializeField] AudioMixerSnapshot InitSnapshot;
    [SerializeField] AudioMixerSnapshot MuteMelody;
    [SerializeField] AudioMixerSnapshot MuteMelodyAndRhythm;
    [SerializeField] AudioMixerSnapshot MuteLP;
    bool playing;
    // Start is called before the first frame update
    void Start()
    {
        recordLoopL.Play();
        recordLoopR.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void PlayRecord()
    {
        // playing is set before the null check and is never cleared, so any later call does
        // nothing, even if the animator or a music source was missing.
        if(!playing)
        {
            playing = true;
            if(anim != null && recordMusicR != null && recordMusicL != null)
            {
                anim.SetTrigger("StartPlaying");
                recordLoopL.Stop();
                recordLoopR.Stop();
                StartCoroutine(_StartMusic());
                MuteMelodyAndRhythm.TransitionTo(10.0f);
                StartCoroutine(_RhythmComeBack());
            }
        }
       
    }
    IEnumerator _StartMusic()
    {
        yield return new WaitForSeconds(2);
        recordMusicL.Play();
        recordMusicR.Play();
    }
    IEnumerator _RhythmComeBack()
    {
        yield return new WaitForSeconds(66);
        InitSnapshot.TransitionTo(10.0f);
    }
}
