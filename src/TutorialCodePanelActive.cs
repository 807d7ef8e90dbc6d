/*
 * On entering its animator state, tells the tutorial controller to deactivate entry 3 immediately
 * and play the glitch sound.
 */
using UnityEngine;

public class TutorialCodePanelActive : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TutorialController.Instance.DeactivateAnonNrImmediately(3);
        TutorialController.Instance.PlayGlitchSound();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
