/*
 * Drives an NPC's locomotion animator from its NavMeshAgent and reacts to NPCAI events. Awake
 * wraps the animator in a Locomotion object and, only when every serialized reference is set,
 * subscribes to NPCAI's hit and wake-up events, which fire animator triggers. Each frame Update
 * raises OnTransitionReviveIdle during the reviving-to-idle transition, then either flags stair
 * walking or passes the agent's speed and steering angle to Locomotion. State behaviours call the
 * public Handle methods, which zero agent speed or set animator bools.
 */
using UnityEngine;
using UnityEngine.AI;

public class LocomotionSetup : MonoBehaviour
{
    [SerializeField] private Animator locomotionAnimator;
    protected Locomotion locomotion;
    [SerializeField] private NavMeshAgent agent;
    [SerializeField] private Player player;
    [SerializeField] private NPCAI artificialIntelligence;
    private float elevation;
    /// <summary>
    /// Raised on every frame the transition is active, not only once, so subscribers get repeated
    /// calls.
    /// </summary>
    public event System.Action OnTransitionReviveIdle = delegate { };

    private void Awake()
    {
        if (locomotionAnimator != null)
        {
            locomotion = new Locomotion(locomotionAnimator);
        }
        else
        {
            Debug.Log("Animator not found");
        }
        if (locomotion != null && agent != null && player != null && artificialIntelligence != null)
        {
            artificialIntelligence.OnHit += HandleHit;
            artificialIntelligence.OnWakeUp += HandleWakeUp;
        }
        else
        {
            Debug.Log("Check setup!!!");
        }
    }
    private void Update()
    {
        if (TransitionToIdle())
        {
            OnTransitionReviveIdle();
        }
        // On stairs the agent-driven locomotion update is skipped for that frame.
        if (CheckForStairs())
        {
            locomotionAnimator.SetBool("StairsUp", true);
        }
        else
        {
            SetupAgentLocomotion();
            locomotionAnimator.SetBool("StairsUp", false);
        }
    }

    protected void SetupAgentLocomotion()
    {
        if (AgentDone())
        {
            locomotion.Do(0, 0);
        }
        else
        {
            float speed = agent.speed;
            // Moving the desired velocity into local space makes the angle relative to facing:
            // straight ahead gives Atan2(0,1)=0, directly right gives Atan2(1,0)=90 degrees.
            Vector3 velocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
            float angle = Mathf.Atan2(velocity.x, velocity.z) * 180.0f / 3.14159f;
            // While the player is hidden, zero speed is passed even if the agent is still moving.
            if (player.Hidden)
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
    }
    protected bool AgentDone()
    {
        // Checking pathPending first keeps a destination whose path is still being computed from
        // counting as arrived.
        return !agent.pathPending && AgentStopping();
    }
    protected bool AgentStopping()
    {
        return agent.remainingDistance <= agent.stoppingDistance;
    }
    private void HandleHit()
    {
        locomotionAnimator.SetTrigger("Nockout");
    }
    private void HandleWakeUp()
    {
        Debug.Log("Should wake up");
        locomotionAnimator.SetTrigger("WakeUp");
    }
    public void HandleBottlePickedUp()
    {
        agent.speed = 0;
        locomotionAnimator.SetBool("PickUpBottle", true);
    }
    public void HandlePlayerSpotted()
    {
        agent.speed = 0;
        locomotionAnimator.SetBool("PlayerSpotted", true);
    }
    public void HandlePlayerCatched()
    {
        locomotionAnimator.SetBool("PlayerCatched", true);
    }
    private bool TransitionToIdle()
    {
        if (locomotionAnimator.GetAnimatorTransitionInfo(0).IsName("Reviving -> Idle"))
        {
            return true;
        }
        return false;
    }
    private bool CheckForStairs()
    {
        RaycastHit hit;

        Vector3 forward = -transform.up;
        Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), forward, Color.blue);
        // Every layer except layer 20 can stop this ray.
        int layerMask = ~(1 << 20);
        // The ray starts 1 unit above the pivot and points along the object's local down axis for
        // up to 100 units; only a first hit tagged "Stairs" counts.
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), forward, out hit, 100, layerMask))
        {
            if (hit.collider.gameObject.tag == "Stairs")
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
}
