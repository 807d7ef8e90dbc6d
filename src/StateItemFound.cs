/*
 * Holds the NPC still while an item is found: agent speed is zeroed on entry and every update, and
 * a LocomotionSetup on the NPC, when present, gets HandleBottlePickedUp to play the pick-up
 * animation.
 */
using UnityEngine;

public class StateItemFound : NPCBaseFSM
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        agent.speed = 0;
        if (NPCAIref.GetComponent<LocomotionSetup>())
        {
            NPCAIref.GetComponent<LocomotionSetup>().HandleBottlePickedUp();
        }
        else
        {
            Debug.Log("Locomotion setup not found");
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reapplied each frame, so speed stays 0 for the whole state.
        agent.speed = 0;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
