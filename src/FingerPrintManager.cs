/*
 * Handles the fingerprint effect on a picked-up object. Prints start invisible, then fade and
 * pulse once the pickup event fires, with their alpha set from the angle between each print and
 * the player, until the tutorial gun is cleaned. FingerPrint.Clear calls Clear, which hides every
 * print, plays a sound and schedules two delayed voice lines with captions from KeyDatabase. The
 * m_Seen and cleaned flags stop the reveal and the clearing from running again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FingerPrintManager : MonoBehaviour {

    [SerializeField] private List<FingerPrint> m_FingerPrints;
    [SerializeField] private Transform m_Player;
    private bool m_Seen = false;
    private bool m_PickedUp = false;
    private InteractablePickup m_InteractablePickup;
    /// <summary>
    /// Vector3.Angle returns 0 to 180, so with both thresholds at 360 every print passes both angle
    /// checks.
    /// </summary>
    private float m_AngleVisibleThreshold = 360;
    private float m_AngleSeeThreshold = 360;
    private bool cleaned;
    [SerializeField] private AudioSource m_soundEffect;  //for after cleaning
    [SerializeField] private AudioSource m_cleanedSource; //voice over after cleaning
    [SerializeField] private AudioSource m_getTheHellOut; //voice over for leaving the bedroom


    // Use this for initialization
    void Start () {
        m_InteractablePickup = GetComponent<InteractablePickup>();
        if (m_InteractablePickup== null)
        {
            Debug.Log("No interactable pickup on object");
        }
        else
        {
            //Get notified when picked up
            m_InteractablePickup.OnPickedUp += ObjectPickedUp;
        }

        foreach (FingerPrint fp in m_FingerPrints)
        {
            // Each print must carry an Image component. Only alpha is zeroed so that later fades
            // keep the print's RGB.
            Image fpImage = fp.GetComponent<Image>();
            fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, 0);
        }
    }
	
	// Update is called once per frame
	void Update () {
		// m_PickedUp is set only by the pickup event subscribed in Start, so nothing shows before
		// pickup.
		if (m_PickedUp)
        {
            int count = 0;
            foreach (FingerPrint fp in m_FingerPrints) //Tick for each finger print
            {
                Image fpImage = fp.GetComponent<Image>();
                float angle = Vector3.Angle(fp.transform.forward, m_Player.forward);

                if (!m_Seen) //changes alpha based on the viewing angle
                {
                    if (angle < m_AngleVisibleThreshold)
                    {
                        
                        // With the threshold at 360 this alpha always exceeds 1: angle 0 gives
                        // 360/255*5, about 7.06, and angle 180 gives about 3.53.
                        fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, (m_AngleVisibleThreshold - angle) / 255 * 5);

                        if (angle < m_AngleSeeThreshold)
                        {
                            if (!TutorialController.Instance.GunCleaned)
                            {
                                // A new pulse coroutine starts for this print on each frame this
                                // branch is reached, until m_Seen ends the reveal.
                                Pulse(fpImage);
                            }
                            else
                            {
                                fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, 0);
                            }
                            
                            // count is the current print's index, so m_Seen is set only when the
                            // last print passes the check. With both thresholds at 360 that
                            // happens on the first frame after pickup.
                            if (count == m_FingerPrints.Count - 1)
                            {

                                m_Seen = true;
                            }

                        }
                    }
                }

                count++;
            }
        }
	}

    private void Pulse(Image fpImage)
    {
        StartCoroutine(_Pulse(fpImage));
    }

    private IEnumerator _Pulse(Image fpImage)
    {
        float alpha = 0;
        bool positive = true;
        // Each step waits 0.005 s, which resumes at the next frame. Alpha moves by deltaTime per
        // step, bouncing between about 0 and 1 at one unit per second.
        for (int i = 0; i < 200; i++)
        {
            if (!TutorialController.Instance.GunCleaned)
            {
                fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, alpha);

                //Change the value here to increase pulse distance
                if (alpha >= 1)
                {
                    positive = false;
                }
                else if (alpha <= 0)
                {
                    positive = true;
                }

                if (positive)
                    alpha += 1*Time.deltaTime;
                else
                    alpha -= 1*Time.deltaTime;

                yield return new WaitForSeconds(0.005f);
            }
            else
            {
                // This branch does not yield, so once the gun is cleaned the remaining steps all
                // run in one frame and only hold alpha at 0.
                fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, 0);
            }

            // On the last step (i = 199) the print is left fully opaque, or hidden if the gun was
            // cleaned meanwhile.
            if (i > 198)
            {
                if (!TutorialController.Instance.GunCleaned)
                {
                    fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, 1);
                }
                else
                {
                    fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, 0);
                }
            } 
        }
    }

    void ObjectPickedUp(InteractablePickup pickup)
    {

        m_PickedUp = true;
    }

    public void Clear(FingerPrint fp)
    {
        int count = 0;
        foreach (FingerPrint fprint in m_FingerPrints)
        {
            // cleaned is set on the last print, so any later call skips every print.
            if (!cleaned)
            {
                count++;
                Image fpImage = fprint.GetComponent<Image>();
                fpImage.color = new Color(fpImage.color.r, fpImage.color.g, fpImage.color.b, 0);

                if (count == m_FingerPrints.Count) //once all fingerprints are cleared
                {
                    cleaned = true;
                    if (m_soundEffect != null)
                        m_soundEffect.PlayOneShot(m_soundEffect.clip);

                    // Index 1 of a key's entry is the caption passed to VoicePlayer along with the
                    // clip.
                    string[] arr = KeyDatabase.Instance.GetKey("SamsonOkayThatShouldBeEnough");
                    StartCoroutine(_ClearVoice(1f, m_cleanedSource.clip, arr[1]));
                    arr = KeyDatabase.Instance.GetKey("SamsonOutOfHere");
                    // Both coroutines start at the same moment, so the second line plays about 5 s
                    // after the first.
                    StartCoroutine(_ClearVoice(6f, m_getTheHellOut.clip, arr[1]));
                }
            }
        }



    }

    IEnumerator _ClearVoice(float waitTime, AudioClip myClip, string myKey)
    {
        yield return new WaitForSeconds(waitTime);
        VoicePlayer.Instance.PlaySound(myClip, myKey);
    }
}
