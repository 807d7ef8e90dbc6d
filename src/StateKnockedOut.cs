/*
 * Holds a knocked-out guard in place. Entering resets the timer and registers the guard with
 * NPCManager. Each update keeps the agent's speed at zero and clears knockedOut after 20 seconds.
 * Exiting wakes the guard and unregisters it.
 */
using UnityEngine;
using UnityEngine.AI;

public class StateKnockedOut : NPCBaseFSM
{
    private float myTimer;
    private float KnockOutTime = 20f;

	public StateKnockedOut()
	{

	}
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        myTimer = 0f;
        NPCManager.AddMeToList(NPCAIref);

    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        agent.speed = 0f;

        myTimer += Time.deltaTime;
        if (myTimer >= KnockOutTime)
        {
            animator.SetBool("knockedOut", false);

        }
    }


    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        NPCAIref.WakeUp();
        NPCManager.RemoveMeFromList(NPCAIref);
    }
}
