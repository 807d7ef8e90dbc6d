/*
 * Plays a sequence of keyed voice lines when triggered, but only while the animator's TutorialOn
 * flag is set. Each accepted call opens the attached InformationObject in the UI. A new clip
 * starts only if the template source is silent and more than interval seconds have passed. The
 * clips then advance in list order and wrap around.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TriggerReaction : MonoBehaviour
{
    [SerializeField] List<string> keyStr;
    [SerializeField] List<AudioClip> audioList;
    [SerializeField] AudioSource audioTemplate;
    [SerializeField] TutorialReferenceManager refManager;
    [SerializeField] Animator tutorialAnimator;

    float currentAudio = 5f;
    [SerializeField] float interval = 1.5f;
    /// <summary>
    /// Starts at zero, so the first clip can play only once Time.time exceeds interval.
    /// </summary>
    float lastAudio;
    int counter;

    public bool gazeTriggered;


    // Start is called before the first frame update
    void Start()
    {
        // A length mismatch is only logged. The lists are still indexed together by counter.
        if (keyStr.Count != audioList.Count)
        {
            Debug.Log("keystr and audioindex different long");
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void Trigger()
    {
       
        if (audioTemplate != null && keyStr != null && tutorialAnimator.GetBool("TutorialOn"))
        {
            Debug.Log("Should be triggered " + gameObject.name);
            if (GetComponent<InformationObject>() != null)
            {
                UIManager.Instance.ActivateIOImmediately(GetComponent<InformationObject>());
            }

            currentAudio = Time.time;
            // Both conditions must hold, so rapid repeated calls neither overlap clips nor skip
            // ahead in the sequence.
            if (!audioTemplate.isPlaying && (currentAudio - lastAudio) > interval)
            {

                
                // The second element of the looked-up key array goes to the voice player with the
                // clip at the same index.
                string[] k = KeyDatabase.Instance.GetKey(keyStr[counter]);
                VoicePlayer.Instance.PlaySound(audioList[counter], k[1]);

                counter++;
                // Wrapping at keyStr.Count makes the lines repeat from the start after the last
                // one.
                if (counter == keyStr.Count)
                {
                    counter = 0;
                }
                lastAudio = currentAudio;
            }
            
        }
        else
        {
            Debug.Log("Tutorial is not on");
            
        }

    }
}
