using UnityEngine;

public class VoicePlayer : MonoBehaviour {

    public static VoicePlayer Instance;


    AudioSource voiceAudio;

    float lastAudio = float.NegativeInfinity;

    float currentAudio = 5f;

    void Start () {
        Instance = this;

        if (GetComponent<AudioSource>() != null)
        {
            voiceAudio = GetComponent<AudioSource>();
        }
    }

    void Update()
    {
         
    }

    /// <summary>
    /// Lines within 3 s of the last accepted one are dropped, not queued. An accepted line stops the
    /// current one.
    /// </summary>
    public void PlaySound(AudioClip audioClip, string subtitleText)
    {

        currentAudio = Time.time;
        if (currentAudio - lastAudio > 3f)
        {

            voiceAudio.Stop();
            
            voiceAudio.PlayOneShot(audioClip);
            TextUI.Instance.UpdateSubtitle(subtitleText);

            
            lastAudio = currentAudio;
        } else {

        }
    }
    
    public bool AudioPlaying()
    {
        if (voiceAudio.isPlaying)
            return true;

        return false;
    }
}
