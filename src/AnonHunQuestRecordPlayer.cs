/*
 * Animator state behaviour that clears NextAnon on entering the state, then sets it on each update
 * once the tutorial reports the gun cleaned.
 */
using UnityEngine;

public class AnonHunQuestRecordPlayer : AnonFSM_Base
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("NextAnon", false);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(TutorialController.Instance.GunCleaned)
        {
            animator.SetBool("NextAnon", true);
        }
    }
}
