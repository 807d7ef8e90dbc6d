/*
 * Walks the guard along its NPCNavPoints waypoints from the first one while watching for the
 * player. A finished sighting stores the player's position and sets playerSeen. A sighting in
 * progress turns the guard toward the player, and stops it while the player's visibility is above
 * 0.1. With no sighting, a found item fires itemFound. An unconscious guard in view sets alarmed.
 * On exit, seenValue is handed to the guard for the next state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class StatePatrol : NPCBaseFSM
{
    protected List<Vector3> waypoints;
    
    public StatePatrol()
	{

	}

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        base.OnStateEnter(animator, stateInfo, layerIndex);

        seenValue = 0;

        currentWP = 0;


        agent.speed = initialSpeed;
        NPCAIref.SeenIndicator(0f);


        if (NPC.GetComponent<NPCNavPoints>())
        {
            waypoints = NPC.GetComponent<NPCNavPoints>().GetWayPoints();

        }
        else
        {
            Debug.Log("No waypoints defined");
        }

    }


    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        
        Patrol(waypoints);

        switch (CheckIfPlayerSeen())
        {
            
            case playerSeen.PlayerSeenDone:
                NPCAIref.PlayerLastSeen = player.transform.position;
                agent.speed = initialSpeed;
                animator.SetBool("playerSeen", true);

            break;

            case playerSeen.PlayerSeenInProgress:

                if(player.visibilityCoefficient > 0.1f )
                {
                    NPCAIref.PlayerSpotted();
                    agent.speed = 0;
                }
                else
                {
                    agent.speed = initialSpeed;
                }

                //look towards player
                Vector3 direction = player.transform.position - NPCAIref.transform.position;
                // Zeroing y keeps the guard upright, so it turns only around the vertical axis.
                direction.y = 0;
                var rotation = Quaternion.LookRotation(direction);
                // Each frame Slerp covers a deltaTime fraction of the remaining angle, so the turn
                // slows as the guard nears the player's direction.
                NPCAIref.transform.rotation = Quaternion.Slerp(NPCAIref.transform.rotation, rotation, Time.deltaTime * 1f);



            break;

            case playerSeen.PlayerNotSeen:

                agent.speed = initialSpeed;
                if (CheckForItem())
                {
                    animator.SetTrigger("itemFound");
                }

            break;
        }


        if (CheckForUnconscious())
        {
            animator.SetBool("alarmed", true);
        }


    }


    

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        NPCAIref.LastSeenValue = seenValue;
        animator.SetBool("playerSeen", false);
    }
}
