/*
 * Drives audio mixer snapshot changes for the music and two atmosphere layers, resonance and
 * non-resonance. On start, a coroutine sets the music snapshot, yields once, then snaps each
 * atmosphere layer to its initial snapshot and blends it to its wake-up snapshot. Two public
 * methods start the fade-out snapshots later. The number passed to each TransitionTo is the blend
 * time in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AtmoSnapshots : MonoBehaviour
{
    public AudioMixerSnapshot InitAtmoResonance;
    public AudioMixerSnapshot WakeUpAtmoResonance;

    public AudioMixerSnapshot InitAtmoNonResonance;
    public AudioMixerSnapshot WakeUpAtmoNonResonance;

    public AudioMixerSnapshot MusicInit;
    public AudioMixerSnapshot MusicFadeOut;

    public AudioMixerSnapshot AtmoFadeOutResonance;
    public AudioMixerSnapshot AtmoFadeOutNonResonance;

    private void Start()
    {
        StartCoroutine(WakeUpFade());
    }

    private IEnumerator WakeUpFade()
    {
        MusicInit.TransitionTo(0);

        // Yields once, so the atmosphere changes run after the music snapshot call.
        yield return new WaitForSeconds(0);

        InitAtmoResonance.TransitionTo(0);
        // Snapping to the initial snapshot first means the six-second blend starts from that
        // state.
        WakeUpAtmoResonance.TransitionTo(6);

        InitAtmoNonResonance.TransitionTo(0);
        WakeUpAtmoNonResonance.TransitionTo(6);
    }

    public void FadeOutTheMusic()
    {
        Debug.Log("Should fade out the music");
        MusicFadeOut.TransitionTo(2);
    }

    public void FadeOutTheAtmo()
    {
        AtmoFadeOutResonance.TransitionTo(3);
        AtmoFadeOutNonResonance.TransitionTo(3);
    }

    void Update()
    {

    }
}
