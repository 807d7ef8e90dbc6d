        using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PlayerCharacter : MonoBehaviour
{
    //Serialize fields arrangement
    //Boolean
    //Floats
    //Ints
    //Strings

    // All the settings regarding the character
    [Header("Character Settings")]
    float m_Speed = 0;
    float m_SpeedAverage = 0;
    float m_SpeedTimer = 0.5f;
    int m_SpeedCounter = 1;
    public bool m_Hidden = false;
    public float m_Loudness = 0;
    public float m_StealthMeter = 0;

    [Header("Fight System")]
    [SerializeField] float m_PunchCooldown;
    [SerializeField] bool m_CanPunch = true;
    float thisPunchCooldown;
    [SerializeField] int m_MaxPunchAngle;
    [SerializeField] GameObject m_TapToPunch;
    [SerializeField] AudioSource m_PunchAudio;
    [SerializeField] List<AudioSource> m_gruntAudios = new List<AudioSource>();

    // Misc
    [Header("Misc")]
    [SerializeField] PostProcessingChanger m_PostProcessingChanger;

    // Script Reference
    [Header("Player Controller Reference")]
    [SerializeField] PlayerController m_PlayerController;

    // Old player location
    Vector3 m_oldPlayerPos;

    private void Start()
    {
        // When starting, old player location will be the default
        thisPunchCooldown = m_PunchCooldown;
        m_oldPlayerPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Methods
        CalculateLoudness();
        CalculateStealthMeter();
        HitNPC();

        if (!m_CanPunch)
            CoolDown();
    }

    // Currently not in use
    void CalculateStealthMeter()
    {
    }

    // Calculate player's loudness
    void CalculateLoudness()
    {
        CalculateCameraSpeed();
        m_Loudness = m_Speed;
    }

    void CalculateCameraSpeed()
    {
        m_Speed = Vector3.Distance(new Vector3(m_oldPlayerPos.x, 0, m_oldPlayerPos.z), new Vector3(transform.position.x, 0, transform.position.z)) / Time.deltaTime; // Get current camera speed
        m_Speed = Mathf.Round(m_Speed * 100f) / 100f; // Round off decimal places
        m_SpeedAverage += m_Speed; // Sum up speed in_m_Timer for average speed calculation
        m_SpeedTimer -= Time.deltaTime; // Decrease timer
        m_SpeedCounter++;

        if (m_SpeedTimer < 0)
        {
            m_SpeedAverage = m_SpeedAverage / m_SpeedCounter; // Calculate speed average
            m_SpeedAverage = Mathf.Round(m_SpeedAverage * 100f) / 100f; // Round off decimal places
            m_Speed = m_SpeedAverage; // Assign camera speed as average speed over 0.5 sec
            m_SpeedTimer = 0.5f; // Reset timer
            m_SpeedAverage = 0;
            m_SpeedCounter = 0;
        }

        m_oldPlayerPos = transform.position; // Set old player positon
    }

    void OnTriggerEnter(Collider collider)
    {
        // Hide zone
        if (collider.gameObject.tag == "HideZone")
        {
            m_Hidden = true;
            m_PostProcessingChanger.m_CharacterHidden = m_Hidden; // Informs PostProcessingChanger.cs that things got hidden
            collider.GetComponent<HideZone>().StopAnim(); // Stops the indicator arrow to tell that player is hidden
        }

        // SecurityCam
        if (collider.gameObject.tag == "SecurityCam")
        {
            collider.gameObject.GetComponentInParent<SecurityCamera>().PlayerIsSeen(transform.position);
        }
    }

    void HitNPC()
    {
        if (m_CanPunch)
        {
            Debug.DrawRay(transform.position, transform.forward * 2f, Color.yellow);

            RaycastHit hitObject;
            if (Physics.Raycast(transform.position, transform.forward, out hitObject, 2f))
            {
                if (hitObject.collider.gameObject.GetComponent<GuardCharacter>())
                {
                    GuardCharacter guard = hitObject.collider.gameObject.GetComponent<GuardCharacter>();
                    float npcPlayerAngle = Vector3.Angle(transform.forward, guard.transform.forward);
                    if (npcPlayerAngle < m_MaxPunchAngle && guard.m_ActiveAwarenessLevel != GuardCharacter.AwarenessLevel.KnockedOut)
                    {
                        m_TapToPunch.SetActive(true);

                        if (Input.GetKeyDown(KeyCode.E) || Input.touchCount >= 1 && Input.touches[0].tapCount == 1 && Input.touches[0].phase == TouchPhase.Began)
                        {
                            m_PunchAudio.PlayOneShot(m_PunchAudio.clip);
                            StartCoroutine(_PlaySoundWithDelay());
                            guard.Faint();
                            m_TapToPunch.SetActive(false);
                            m_CanPunch = false;
                        }
                    }
                    else
                        m_TapToPunch.SetActive(false);
                }

                if (hitObject.collider.gameObject.GetComponent<GuardCharacter>())
                {
                    GuardCharacter guard = hitObject.collider.gameObject.GetComponent<GuardCharacter>();
                    float npcPlayerAngle = Vector3.Angle(transform.forward, guard.transform.forward);
                    if (npcPlayerAngle < m_MaxPunchAngle && guard.m_ActiveAwarenessLevel != GuardCharacter.AwarenessLevel.KnockedOut)
                    {
                        m_TapToPunch.SetActive(true);

                        if (Input.GetKeyDown(KeyCode.E) || Input.touchCount >= 1 && Input.touches[0].tapCount == 1 && Input.touches[0].phase == TouchPhase.Began)
                        {
                            m_PunchAudio.PlayOneShot(m_PunchAudio.clip);
                            StartCoroutine(_PlaySoundWithDelay());
                            guard.Faint();
                            m_TapToPunch.SetActive(false);
                            m_CanPunch = false;
                        }
                    }
                    else
                        m_TapToPunch.SetActive(false);
                }
                else
                {
                    if(m_TapToPunch)
                        m_TapToPunch.SetActive(false);
                }
            }
            else
            {
                if (m_TapToPunch)
                    m_TapToPunch.SetActive(false);
            }
        }
    }

    // Plays when knocking out an enemy
    IEnumerator _PlaySoundWithDelay()
    {
        yield return new WaitForSeconds(0.1f);

        int rand = Random.Range(0, m_gruntAudios.Count);
        // Plays a random grunt audio clip
        m_gruntAudios[rand].PlayOneShot(m_gruntAudios[rand].clip);
    }

    void CoolDown()
    {
        thisPunchCooldown -= Time.deltaTime;

        if (thisPunchCooldown <= 0)
        {
            m_CanPunch = true;
            thisPunchCooldown = m_PunchCooldown;
        }
    }

    // When player gets out of collider script
    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "HideZone")
        {
            m_Hidden = false;
            m_PostProcessingChanger.m_CharacterHidden = m_Hidden; // Informs PostProcessingChanger.cs that things got unhidden
            collider.GetComponent<HideZone>().ContinueAnim(); // Continues the indicator arrow to tell that player is no longer hidden
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, 2);
    }
}
