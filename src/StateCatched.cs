using UnityEngine;

public class StateCatched : NPCBaseFSM
{
    // <summary>Sets agent speed to 0, calls PlayerCatched on the NPC, and triggers game over</summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        agent.speed = 0;
        //agent stopped
        NPCAIref.PlayerCatched();
        //gameover
        UIManager.Instance.GameOver();
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Rotate opponent towards player
        Vector3 direction = player.transform.position - NPCAIref.transform.position;
        direction.y = 0;

        Quaternion rotation = Quaternion.LookRotation(direction);
        NPCAIref.transform.rotation = Quaternion.Slerp(NPCAIref.transform.rotation, rotation, Time.deltaTime * 1);

        NPCAIref.SeenIndicator(1);
    }
}
