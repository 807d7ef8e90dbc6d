/*
 * Sends the NPC to PlayerLastSeen, set by ObjectThrown, and once within 1 unit waits
 * lookaroundTime seconds before clearing distracted.
 */
using UnityEngine;

public class StateDistracted : NPCBaseFSM
{
    private float myTimer;
    private float lookaroundTime = 3;

	// <summary>Call parent class OnStateEnter</summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        myTimer = 0f;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reassigned every frame, so a newer thrown position redirects the NPC.
        agent.destination = NPCAIref.PlayerLastSeen;

        //If at destination wait for lookaroundTime seconds, then leave the distracted state
        if (agent.remainingDistance < 1)
        {
            myTimer += Time.deltaTime;
            if (myTimer >= lookaroundTime)
            {
                animator.SetBool("distracted", false);
            }
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
