/*
 * Keeps the guard still for as long as the animator stays in this state. Leaving the state clears
 * the wakingUp flag.
 */
using UnityEngine;
using UnityEngine.AI;

public class StateWakingUp : NPCBaseFSM
{


    public StateWakingUp()
	{

	}

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        base.OnStateEnter(animator, stateInfo, layerIndex);
        agent.speed = 0;
    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {


    }


    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("wakingUp", false);

    }
}
