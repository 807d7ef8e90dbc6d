/*
 * Patrols a guard around the m_Points transforms in a loop, pausing at each point. It turns the
 * NavMeshAgent's desired velocity into speed and angle for Locomotion, while OnAnimatorMove feeds
 * root motion back as the agent's velocity. StopNPC and MoveNPC only set m_StopNPC, which Update
 * copies into isStopped each frame. CheckPosition, CatchCharacter and CooledDown retarget the
 * agent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(GuardCharacter))]
public class GuardNavigation : MonoBehaviour {

    protected Animator animator;
    protected Locomotion locomotion;

    [SerializeField] private float m_StopCountdown = 5;
    public bool m_StopNPC;

    /// <summary>
    /// With fewer than two points no patrol destination is ever set, and a single point only sets
    /// the start position.
    /// </summary>
    [SerializeField] private Transform[] m_Points;

    private NavMeshAgent m_Agent;

    private int m_destPoint;

    private float m_InitialSpeed;
    private float m_InitialAcceleration;

    private float m_Distance;

    private float m_ThisStopCountdown;

    [Header("Misc")]
    [SerializeField] private PlayerCharacter m_PlayerChar;
    private GuardCharacter m_GuardChar;

    int m_PatrolCounter;
    public bool m_PlayerCatched;

    void Start () {
		
       m_Agent = GetComponent<NavMeshAgent>();

        if (m_Points.Length > 0)
        {
            transform.position = m_Points[0].position;
        }

        m_InitialSpeed = m_Agent.speed;
        m_InitialAcceleration = m_Agent.acceleration;

        animator = GetComponent<Animator>();
        locomotion = new Locomotion(animator);

        if (GetComponent<GuardCharacter>())
        {
            m_GuardChar = GetComponent<GuardCharacter>();
        }

        else
        {
            Debug.Log("No guard character found");
        }
       
        m_ThisStopCountdown = m_StopCountdown;
        m_PatrolCounter = 0;
        GoToNextPoint();
    }

    void GoToNextPoint()
    {
        if (m_Points.Length == 0)
            return;

        // With three points, destinations run 0, 1, 2, 0 and so on. Once this returns, m_destPoint
        // already names the following point.
        if (m_Points.Length > 1)
        {
            // The coroutine runs to its first yield before m_PatrolCounter is incremented below.
            // The first two calls therefore see 0 and 1 and skip the pause.
            StartCoroutine(_GoToNextPointAfterWaiting());

            //go to next point
            SetupAgentLocomotion();
            m_Agent.destination = m_Points[m_destPoint].position;

            m_destPoint++;
            m_PatrolCounter++;

            if (m_destPoint == m_Points.Length)
            {
                m_destPoint = 0;
            }
        }
    }
    public void StopNPC()
    {
        m_StopNPC = true;
    }

    public void MoveNPC()
    {
        m_StopNPC=false;
    }

    IEnumerator _GoToNextPointAfterWaiting()
    {
        if (m_PatrolCounter != 0 && m_PatrolCounter != 1)
        {
            // The new destination is already set. Stopping here makes the guard stand for about
            // m_StopCountdown (5) seconds first, but only while it is not Cautious or Alarmed.
            while (m_ThisStopCountdown >= 0)
            {
                m_ThisStopCountdown -= Time.deltaTime;

                if (m_GuardChar.m_ActiveAwarenessLevel != GuardCharacter.AwarenessLevel.Alarmed && m_GuardChar.m_ActiveAwarenessLevel != GuardCharacter.AwarenessLevel.Cautious)
                {
                    StopNPC();
                }
                yield return new WaitForSeconds(0.0f);
            }

         
        }

        if (m_GuardChar.m_ActiveAwarenessLevel != GuardCharacter.AwarenessLevel.Alarmed && m_GuardChar.m_ActiveAwarenessLevel != GuardCharacter.AwarenessLevel.Cautious)
        {
            MoveNPC();
        }

        m_ThisStopCountdown = m_StopCountdown;
    }

    protected void SetupAgentLocomotion()
    {
        if (AgentDone() == true)
        {
            locomotion.Do(0, 0);
        }

        else
        {
            float speed = m_Agent.desiredVelocity.magnitude;
            Vector3 velocity = Quaternion.Inverse(transform.rotation) * m_Agent.desiredVelocity;

            // Angle of the desired velocity in the guard's own frame, in degrees: 0 is straight
            // ahead and positive is to the right, so local (1,0,1) gives 45.
            float angle = Mathf.Atan2(velocity.x, velocity.z) * 180.0f / 3.14159f;

            if (m_StopNPC || m_PlayerCatched == true)
            {
                locomotion.Do(0, 0);
            }
            else
            {
                locomotion.Do(speed, angle);
            }
        }
    }

    private void OnAnimatorMove()
    {
        // Root motion drives the agent: the animator's displacement per frame becomes the agent's
        // velocity, and its root rotation turns the guard.
        m_Agent.velocity = animator.deltaPosition / Time.deltaTime;
        transform.rotation = animator.rootRotation;
    }

    protected bool AgentDone()
    {
        return !m_Agent.pathPending && AgentStopping();
    }

    protected bool AgentStopping()
    {
        return m_Agent.remainingDistance <= m_Agent.stoppingDistance;
    }

    /// <summary>
    /// Chases toward pos at speed 5. If the guard is already within stopping distance, it stops and
    /// marks the player caught, which halts both patrolling and locomotion.
    /// </summary>
    public void CatchCharacter(Vector3 pos)
    {
        Debug.Log("Should catch character");
        m_Agent.destination = pos;
        m_Agent.speed = 5;

        //when destination close enough rest
        if (m_Agent.remainingDistance < m_Agent.stoppingDistance)
        {
            if(m_PlayerCatched == false)
            {
                StopNPC();
                m_PlayerCatched = true;
            }
           
        }
    }
    IEnumerator _CheckPosition(float time)
    {
        // The deadline starts at the call, not on arrival. With time 3 and a 2 s walk the guard
        // stands for 1 s, and after a walk longer than 3 s it moves on at once.
        float timer = Time.time + time;
        while (m_Agent.pathPending || m_Agent.remainingDistance > m_Agent.stoppingDistance)
        {
            yield return null;
        }
        StopNPC();

        while (Time.time < timer)
        {
            yield return null;
        }
        MoveNPC();
    }
    public void CheckPosition(Vector3 pos, float time)
    {
        m_Agent.destination = transform.position + ((pos - transform.position) / 2);
        m_Agent.acceleration = m_InitialAcceleration;
        m_Agent.speed = m_InitialSpeed;

        StartCoroutine(_CheckPosition(time));
    }

    public void CooledDown()
    {
        // Resumes the patrol at m_destPoint, the point after the last one chosen, with the
        // recorded normal speed and acceleration.
        m_Agent.destination = m_Points[m_destPoint].position;
        m_Agent.acceleration = m_InitialAcceleration;
        m_Agent.speed = m_InitialSpeed;
    }

    // Update is called once per frame
    void Update () {
        // Arriving at a point starts the next patrol leg, unless the player has been caught.
        if (!m_Agent.pathPending && m_Agent.remainingDistance < m_Agent.stoppingDistance)//if close enough and not follow player go to next point
        {
            if (m_PlayerCatched == false)
            {
                GoToNextPoint();

            }
           
        }

        SetupAgentLocomotion();


        if (m_StopNPC)
        {
            m_Agent.isStopped = true;
        }
        else
        {
            m_Agent.isStopped = false;
        }
    }
}
