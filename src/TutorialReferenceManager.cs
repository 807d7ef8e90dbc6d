using System.Collections.Generic;
using UnityEngine;

public class TutorialReferenceManager : MonoBehaviour
{
    [SerializeField] List<AudioClip> audioList;

    public void PlayAudio(int index, string subtitle)
    {
        VoicePlayer.Instance.PlaySound(audioList[index], subtitle);
    }
}
