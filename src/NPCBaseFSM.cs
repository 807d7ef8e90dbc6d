/*
 * Shared base for the NPC animator state behaviours. On every state entry it resolves the
 * transform, NPCAI, manager, NavMeshAgent, player, eyes and base speed from the animator's
 * GameObject, so that object must carry NPCAI and a NavMeshAgent. Subclasses call the helpers from
 * their update callbacks: Patrol cycles waypoints with a pause at each, CheckIfPlayerSeen raises
 * or decays a detection meter and reports its stage, and CheckForUnconscious and CheckForItem
 * ray-test the manager's knocked-out NPCs and placed items inside the view cone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NPCBaseFSM : StateMachineBehaviour
{
    [Header("References")]
    protected Transform NPC;
    protected NPCManager NPCManager;
    protected NPCAI NPCAIref;
    protected NavMeshAgent agent;
    protected GameObject opponent;
    protected Player player; 
    protected Transform eyes; 
    private Animator myAnimator;

    [Header("Navigation settings")]
    protected float initialSpeed;
    private float timer;
    protected Vector3 playerLastSeen;
    protected int currentWP;
    /// <summary>
    /// OnStateEnter never resets this, so it keeps its value between entries of the same state.
    /// </summary>
    protected float seenValue;
    protected float waitTime = 8;

    [Header("Detection Settings")]
    protected float fieldOfView = 120;
    protected float seenMultiplier = 0.5f;
    protected float distMultiplier = 0.5f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        NPC = animator.gameObject.transform;
        NPCAIref = NPC.GetComponent<NPCAI>();
        NPCManager = NPCAIref.NPCManager;
        agent = NPC.GetComponent<NavMeshAgent>();
        player = NPCAIref.Player;
        eyes = NPCAIref.Eyes;
        myAnimator = animator;
        initialSpeed = NPCAIref.GetInitialSpeed();
    }

    /// <summary>
    /// Within stopping distance the NPC waits waitTime seconds (8) before advancing currentWP,
    /// wrapping past the last index to 0; with 3 waypoints the order is 0,1,2,0. The destination is
    /// reissued on every call.
    /// </summary>
    protected void Patrol(List<Vector3> waypoints)
    {
        if (waypoints.Count == 0)
        {
            return;
        }

        if (agent.remainingDistance < agent.stoppingDistance)
        {
            timer += Time.deltaTime;
            if (LookingAtWall())
            {

            }

            if (timer >= waitTime)
            {
                currentWP++;
                timer = 0;
                if (currentWP >= waypoints.Count)
                {
                    currentWP = 0;
                }
            }
        }
        agent.SetDestination(waypoints[currentWP]);
    }

    /// <summary>
    /// True when a ray from the eyes along their forward hits any collider within 1 unit.
    /// </summary>
    private bool LookingAtWall()
    {
        RaycastHit wall;
        if (Physics.Raycast(eyes.position, eyes.forward, out wall, 1.0f))
        {            
            if (wall.collider)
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

    //enum needed for state transition depending on what stage of detectionprocess we are in
    protected enum playerSeen {PlayerSeenDone, PlayerSeenInProgress, PlayerNotSeen}
    // Checks if opponent (player) is seen
    protected playerSeen CheckIfPlayerSeen()
    {
        RaycastHit hit;

        Vector3 direction = player.gameObject.transform.position - eyes.position;
        // Vector3.Angle returns 0 to 180, and the second vector points from the player to the
        // eyes, so this is the angle between eye forward and the player's direction: dead ahead
        // gives 0, directly behind 180.
        float angle = 180 - Vector3.Angle(eyes.forward, eyes.position - player.transform.position);

        Debug.DrawRay(eyes.position, direction, Color.red);
        // Colliders on the MiddleCollision layer don't block sight.
        int layermask = ~(1 << LayerMask.NameToLayer("MiddleCollision"));

        float dist = Vector3.Distance(eyes.position, player.transform.position);

        //Check distance, sets dist multiplier. Close=easy to detect
        if (dist < 1.0f)
        {
            // Inside 1 unit detection speeds up sharply: at 0.5 units the multiplier is 1 + 1/0.5
            // = 3.
            distMultiplier = 1f + (1f / dist);
        }
        else
        {
            distMultiplier = 1f;
        }

        if (Physics.Raycast(eyes.position, direction, out hit, 100, layermask))
        {
            // The player must be the first thing the ray hits, and inside the cone.
            if (hit.collider.gameObject.GetComponent<Player>() && angle > -(fieldOfView / 2) && angle < (fieldOfView / 2))
            {
                if (seenValue >= 1)
                {
                    NPCAIref.SeenIndicatorPulse();
                    // Player seen
                    return playerSeen.PlayerSeenDone;
                }
                else if (seenValue < 1)
                {
                    // With seenMultiplier 0.5, visibilityCoefficient 1 and distance over 1 unit
                    // the meter gains 0.5 per second and reaches 1 after about 2 seconds; at 0.5
                    // units it gains 1.5 per second, about two thirds of a second.
                    seenValue += Time.deltaTime * seenMultiplier * player.visibilityCoefficient * distMultiplier;
                    NPCAIref.SeenIndicator(seenValue);
                    // player visability is being assesed
                }

                return playerSeen.PlayerSeenInProgress;
            }
            else
            {
                if (seenValue > 0)
                {
                    Debug.Log("Seen value " + seenValue);
                    // Decay ignores visibility and distance, losing 0.5 per second, so a full
                    // meter drains in about 2 seconds without sight.
                    seenValue -= Time.deltaTime * seenMultiplier;
                    NPCAIref.SeenIndicator(seenValue);
                }
                // Player Not seen
                return playerSeen.PlayerNotSeen;
            }
        }
        else
        {
            if (seenValue > 0)
            {
                seenValue -= Time.deltaTime * seenMultiplier;
                NPCAIref.SeenIndicator(seenValue);
            }
            // Player Not seen
            return playerSeen.PlayerNotSeen;
        }
    }
    protected bool CheckForUnconscious()
    {
        foreach (NPCAI knockedOutNPC in NPCManager.m_KnockedOutNPCs)
        {

            RaycastHit hit;

            Vector3 direction = knockedOutNPC.transform.position - eyes.position;
            float angle = 180 - Vector3.Angle(eyes.forward, eyes.position - knockedOutNPC.transform.position);

            Debug.DrawRay(eyes.position, direction, Color.yellow);

            // Layer 20 is excluded from this ray.
            int layermask = ~(1 << 20);

            if (Physics.Raycast(eyes.position, direction, out hit, 100, layermask))
            {
                if (hit.collider.gameObject.GetComponent<NPCAI>() && angle > -(fieldOfView / 2) && angle < (fieldOfView / 2))
                {
                    // Reads the layer 0 state of the object the ray hit; a match also sets this
                    // NPC's own alarmed bool before returning.
                    if(hit.collider.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("KnockedOut"))
                    {
                        myAnimator.SetBool("alarmed", true);
                        return true;
                    }
                    continue;
                }
                else
                {
                    // Ok, nothing blocking, other conditions missing
                    continue;
                }

            }
            else
            {
                // Ok, nothing blocking, ray missed
                continue;
            }
        }

        return false;
    }

    protected bool CheckForItem()
    {
        foreach (ItemPlaced placedItem in NPCManager.m_itemPlaced)
        {

            RaycastHit hit;

            Vector3 direction = placedItem.transform.position - eyes.position;
            float angle = 180 - Vector3.Angle(eyes.forward, eyes.position - placedItem.transform.position);

            // Items more than 3 units from the eyes are skipped without a raycast.
            if (Vector3.Distance(placedItem.transform.position, eyes.position) > 3)
            {
                Debug.DrawRay(eyes.position, direction, Color.gray);
                continue;
            }

            Debug.DrawRay(eyes.position, direction, Color.green);

            int layermask = ~(1 << 20);

            if (Physics.Raycast(eyes.position, direction, out hit, 100, layermask))
            {
                // The first item hit inside the cone ends the search.
                if (hit.collider.gameObject.GetComponent<ItemPlaced>() && angle > -(fieldOfView / 2) && angle < (fieldOfView / 2))
                {
                    return true;
                }
                else
                {
                    // Ok, nothing blocking, other conditions missing
                    continue;
                }

            }
            else
            {
                // Ok, nothing blocking, ray missed
                continue;
            }
        }

        return false;
    }
}
