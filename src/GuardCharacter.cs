/*
 * Runs one guard's awareness state machine each frame, switching between Calm, Cautious, Alarmed
 * and KnockedOut based on sight, hearing, security-camera signals and timers. All movement is
 * handed to the GuardNavigation on the same object. While the player is hidden only the cool-down
 * runs, so an alert guard drifts back to Calm. A knocked-out guard ignores hiding and waits out
 * its own timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(GuardNavigation))]
public class GuardCharacter : MonoBehaviour
{
    public enum AwarenessLevel { Calm, Cautious, Alarmed, KnockedOut };
    public AwarenessLevel m_ActiveAwarenessLevel;

    //cooldown time for going back to calm state
    private float m_CoolDownTime = 7;
    /// <summary>
    /// Seconds left before an alert guard returns to Calm; reset to seven on every frame the player
    /// is seen.
    /// </summary>
    private float m_ThisCoolDownTimeCountdown;

    private float m_KnockOutCoolDownTime = 22;
    private float m_ThisKnockOutCooldown;

    [Header("Player Stuff")]
    [SerializeField] private Animator m_Animator;
    [SerializeField] private PlayerCharacter m_PlayerChar;

    [Header("Sight")]
    //sight length
    [SerializeField] private float m_SightLength = 3;
    //sight vector
    private Vector3 m_SightVector; 

    [SerializeField] private Transform m_HeadTransform;

    [SerializeField] private float m_FieldOfView = 90.0f;
    /// <summary>
    /// Seconds of sighting gathered while the guard is already alert. Once this passes
    /// m_CautiousWaitTime (3), the guard gives chase. It is cleared on cooling down and on waking.
    /// </summary>
    private float m_CautiousTime;
    private float m_CautiousWaitTime = 3;

    [SerializeField] private GameObject m_LineOfSight;

    [Header("Hearing")]

    [SerializeField] private float m_playerLoudness;
    private float m_distanceToPlayer;

    private float m_HearValue;

    [Range(0f,10f)]
    public float m_HearSensitivity;

    private Vector3 m_InvestigatePos;

    [Header("Investigate Debug")]
    public bool m_StartInvestigation;
    public Transform m_InvestigateTransform;


    private NavMeshAgent m_Agent;
    private GuardNavigation m_GuardNavigation;
    // Start is called before the first frame update
    void Start()
    {
        m_Agent = GetComponent<NavMeshAgent>();
        m_Animator = GetComponent<Animator>();
        m_ThisCoolDownTimeCountdown = m_CoolDownTime;
        m_ThisKnockOutCooldown = m_KnockOutCoolDownTime;
        m_GuardNavigation = GetComponent<GuardNavigation>();
    }
    private void CheckIfPlayerSeen()
    {
        var dir = m_PlayerChar.gameObject.transform.position - m_HeadTransform.position;

        Debug.DrawRay(m_HeadTransform.position, dir, Color.red);
        // The vector from player to head is reversed, so 180 minus its angle equals the angle
        // between head forward and the direction to the player, from 0 to 180. With the default
        // field of view of 90, the player must be within 45 degrees of forward.
        float angle = 180 - Vector3.Angle(m_HeadTransform.forward, m_HeadTransform.position - m_PlayerChar.transform.position);
        // The ray reaches three times m_SightLength, and it counts only if its nearest hit carries
        // a PlayerCharacter, so walls block sight.
        if (Physics.Raycast(m_HeadTransform.position, dir, out RaycastHit hit, m_SightLength * 3))
        {
            if (hit.collider.gameObject.GetComponent<PlayerCharacter>() && angle > -(m_FieldOfView / 2) && angle < (m_FieldOfView / 2))
            {
                m_ThisCoolDownTimeCountdown = m_CoolDownTime;

                if (m_ActiveAwarenessLevel == AwarenessLevel.Alarmed || m_ActiveAwarenessLevel == AwarenessLevel.Cautious)
                {
                    // Sighting time grows only on frames where the player is in view. After three
                    // seconds of it, the guard turns Alarmed and chases the hit position.
                    if(m_CautiousTime > m_CautiousWaitTime)
                    {
                        m_GuardNavigation.CatchCharacter(hit.collider.gameObject.transform.position);
                        m_ActiveAwarenessLevel = AwarenessLevel.Alarmed;

                        m_GuardNavigation.MoveNPC();
                    }

                    else
                    {
                        m_CautiousTime += Time.deltaTime;
                    }

                }
                else if (m_ActiveAwarenessLevel != AwarenessLevel.Alarmed && m_ActiveAwarenessLevel != AwarenessLevel.Cautious)
                {
                    // A Calm guard that sees the player resumes moving, walks halfway toward the
                    // player, pauses there for up to three seconds and becomes Cautious.
                    m_GuardNavigation.MoveNPC();
                    m_GuardNavigation.CheckPosition(hit.collider.gameObject.transform.position, m_CautiousWaitTime);
                    m_ActiveAwarenessLevel = AwarenessLevel.Cautious;
                }
            }
        }
    }

    /// <summary>
    /// Marks the guard Cautious, waits half of m_CautiousWaitTime (1.5 s) and then sends the agent
    /// to the given position.
    /// </summary>
    IEnumerator _Investigate(Vector3 investigatePos)
    {
      
        m_ActiveAwarenessLevel = AwarenessLevel.Cautious;
        
        yield return new WaitForSeconds(m_CautiousWaitTime / 2);
        m_Agent.destination = investigatePos;
        yield return new WaitForSeconds(0.0f);
    }


    /// <summary>
    /// Hearing is loudness divided by distance, scaled by sensitivity. For example, loudness 3 at
    /// distance 2 with sensitivity 1 gives 1.5 and sends the guard to investigate, 0.3 keeps it
    /// Calm, and anything above 2 alarms it. The bands are strict, so exactly 0.5 or 2, or zero
    /// from a zero distance, leaves the state unchanged.
    /// </summary>
    void Listen(float playerLoudness, float distanceToPlayer)
    {
       if (distanceToPlayer != 0)
       {
            m_HearValue = playerLoudness / distanceToPlayer;
       }

        else
        {
            m_HearValue = 0;
        }

        m_HearValue = m_HearValue * m_HearSensitivity;

        if (m_HearValue > 0 && m_HearValue < 0.5f)
        {
            m_ActiveAwarenessLevel = AwarenessLevel.Calm;
        }

       else if (m_HearValue > 0.5f && m_HearValue < 2f)
       {
            m_InvestigatePos = m_PlayerChar.transform.position;
            StartCoroutine(_Investigate(m_InvestigatePos));
            m_ActiveAwarenessLevel = AwarenessLevel.Cautious;
        }

        else if (m_HearValue > 2f)
        {
            Debug.Log("Hear value " + m_HearValue);
            m_ActiveAwarenessLevel = AwarenessLevel.Alarmed;
        }
    }

    IEnumerator StartCD(float countdown)
    {
        while (countdown > 0.0f)
        {
            countdown -= Time.deltaTime;
            yield return new WaitForSeconds(0.0f);
        }
        Debug.Log("Time up " + countdown);
    }
    /// <summary>
    /// While the guard is alert, the countdown falls by frame time. When it expires, the navigation
    /// retargets the current patrol point at normal speed, a guard that was not Alarmed is released
    /// to move, and the state returns to Calm.
    /// </summary>
    void CoolDown()
    {
        if (m_ActiveAwarenessLevel != AwarenessLevel.Calm)
        {
            m_ThisCoolDownTimeCountdown -= Time.deltaTime;
            if(m_ThisCoolDownTimeCountdown <= 0)
            {
                m_GuardNavigation.CooledDown();

                if(m_ActiveAwarenessLevel != AwarenessLevel.Alarmed)
                {
                    m_GuardNavigation.MoveNPC();
                }

                m_ActiveAwarenessLevel = AwarenessLevel.Calm;
                m_CautiousTime = 0;
                
            }
        }

        else
        {
            m_ThisCoolDownTimeCountdown = m_CoolDownTime;
        }
    }

    /// <summary>
    /// Patrol target and speed are restored first, then the state is set and the "Nockout" trigger
    /// fires. That string must match a trigger parameter name in the animator.
    /// </summary>
    public void Faint()
    {
        m_GuardNavigation.CooledDown();
        m_ActiveAwarenessLevel = AwarenessLevel.KnockedOut;
        m_Animator.SetTrigger("Nockout");
    }


    void KnockOutCooldown()
    {
        if (m_ActiveAwarenessLevel != AwarenessLevel.Calm)
        {
            m_ThisKnockOutCooldown -= Time.deltaTime;
            if (m_ThisKnockOutCooldown <= 0)
            {
                WakeUp();

            }
        }

        else
        {
            m_ThisKnockOutCooldown = m_KnockOutCoolDownTime;
        }
    }

    private void WakeUp()
    {
        m_ActiveAwarenessLevel = AwarenessLevel.Calm;
        m_ThisKnockOutCooldown = m_KnockOutCoolDownTime;
        m_CautiousTime = 0;
        m_GuardNavigation.MoveNPC();
    }
    // Update is called once per frame
    void Update()
    {
        if (m_PlayerChar.m_Hidden == false || m_ActiveAwarenessLevel == AwarenessLevel.KnockedOut)
        {
            switch (m_ActiveAwarenessLevel)
            {
                case AwarenessLevel.KnockedOut:
                    // Sent again every frame, so any MoveNPC made in the meantime is undone by the
                    // next frame.
                    m_GuardNavigation.StopNPC();
                    KnockOutCooldown();

                    m_LineOfSight.SetActive(false);
                    break;

                case AwarenessLevel.Calm:
                    
                    CheckIfPlayerSeen();
                    m_distanceToPlayer = Vector3.Distance(this.transform.position, m_PlayerChar.gameObject.transform.position);
                    m_playerLoudness = m_PlayerChar.m_Loudness;
                    m_LineOfSight.SetActive(true);
                    if (m_distanceToPlayer < 10)
                    {
                        Listen(m_playerLoudness, m_distanceToPlayer);
                    }
                    break;
                case AwarenessLevel.Cautious:
                    CheckIfPlayerSeen();
                    float remDist = m_Agent.remainingDistance;
                    // A Cautious guard starts cooling down only after reaching its target, within
                    // 0.5 units, and only while the player has not been caught.
                    if (m_GuardNavigation.m_PlayerCatched == false && remDist < 0.5f)
                    {
                        CoolDown();
                    }
                  
                    m_LineOfSight.SetActive(true);
                    break;

                case AwarenessLevel.Alarmed:
                    CheckIfPlayerSeen();
                    if (m_GuardNavigation.m_PlayerCatched == false)
                    {
                        CoolDown();
                        //reset alarm level
                    }
                    break;

                default:
                    break;
            }
        }

        else
        {
            CoolDown();
        }

        // Inspector debug toggle: sends the guard to m_InvestigateTransform once, then clears
        // itself.
        if (m_StartInvestigation)
        {
            m_GuardNavigation.MoveNPC();
            StartCoroutine(_Investigate(m_InvestigateTransform.position));
            m_StartInvestigation = false;
        }
    }


    /// <summary>
    /// Called by SecurityCamera.PlayerIsSeen with the spotted position; the guard resumes moving
    /// and investigates that position.
    /// </summary>
    public void SignalFromSecurityCam(Vector3 pos)
    {
        m_GuardNavigation.MoveNPC();
        StartCoroutine(_Investigate(pos));
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;

        Gizmos.DrawWireSphere(transform.position, m_SightLength);
    }

}
