/*
 * Lets the player punch an NPC directly ahead: HitNPC asks CheckIfCanBeHit for a target, shows the
 * tap prompt, and on the E key or a fresh single tap calls Punch. CheckIfCanBeHit stores its
 * raycast in the shared hit field, which Punch then reads, so a check must come before each punch.
 * A punch plays one sound at once and a random grunt 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFight : MonoBehaviour, IHitter
{
    [Header("Punch Stuff")]
    [SerializeField] GameObject m_TapToPunch;
    [SerializeField] float m_MaxPunchAngle = 60.0f;
    /// <summary>
    /// Latest raycast result from CheckIfCanBeHit; Punch takes its target from here.
    /// </summary>
    RaycastHit hit;
    [Header("Sounds")]
    [SerializeField] AudioSource m_PunchAudio;
    [SerializeField] List<AudioSource> m_gruntAudios = new List<AudioSource>();
    IAI m_ArtificialIntel;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void HitNPC()
    {
       if(CheckIfCanBeHit())
        {
            if(m_TapToPunch != null)
            {
                m_TapToPunch.SetActive(true);
            }
            // && binds tighter than ||, so the E key alone is enough, while touch needs the first
            // touch to be a single tap in its Began phase.
            if(Input.GetKeyDown(KeyCode.E) || Input.touchCount >= 1 
                && Input.touches[0].tapCount == 1 
                && Input.touches[0].phase == TouchPhase.Began)
            {
                Punch();
            }
        }
       else
        {
            if (m_TapToPunch != null)
            {
                m_TapToPunch.SetActive(false);
            }
        }

    }

    public bool CheckIfCanBeHit()
    {
        if(Physics.Raycast(transform.position, transform.forward, out hit, 2.0f))
        {
            if (hit.collider.gameObject.GetComponent<IAI>() != null)
            {
                // The angle is 0 when the NPC faces the same way as the player and 180 when the
                // two face each other.
                var angle = Vector3.Angle(transform.forward, hit.transform.forward);
                 if(hit.collider.gameObject.GetComponent<Animator>().GetBool("knockedOut"))
                {
                    return false;
                }
                if (angle < m_MaxPunchAngle)
                {
              
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public void Punch()
    {
        m_ArtificialIntel = hit.collider.gameObject.GetComponent<IAI>();
        m_TapToPunch.SetActive(true);
        PlayPunchSounds();
        m_ArtificialIntel.IAmHit();
        m_TapToPunch.SetActive(false);
    }
    void PlayPunchSounds()
    {
        if (m_PunchAudio != null)
        {
            m_PunchAudio.PlayOneShot(m_PunchAudio.clip);
            StartCoroutine(_PlaySoundWithDelay());
        }
    }

    private IEnumerator _PlaySoundWithDelay()
    {
        yield return new WaitForSeconds(0.1f);
        int rand = Random.Range(0, m_gruntAudios.Count);
        m_gruntAudios[rand].PlayOneShot(m_gruntAudios[rand].clip);
    }


}
