/*
 * On start, sets this scene's mixer snapshots after one yield. Both atmosphere layers and the
 * music switch to their initial snapshots at once, and the resonance layer then blends to its
 * wake-up snapshot over two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class InitSnapshotsTreppenhaus : MonoBehaviour
{
    [SerializeField]
    private AudioMixerSnapshot InitAtmoResonance;
    [SerializeField]
    private AudioMixerSnapshot WakeUpAtmoResonance;

    [SerializeField]
    private AudioMixerSnapshot InitAtmoNonResonance;
    [SerializeField]
    private AudioMixerSnapshot InitMusic;

    private void Start()
    {
        StartCoroutine(WakeUpFade());
    }

    private IEnumerator WakeUpFade()
    {
        yield return new WaitForSeconds(0);
        
        InitAtmoResonance.TransitionTo(0);
        WakeUpAtmoResonance.TransitionTo(2);

        InitAtmoNonResonance.TransitionTo(0);

        InitMusic.TransitionTo(0);
    }

    void Update()
    {

    }
}
