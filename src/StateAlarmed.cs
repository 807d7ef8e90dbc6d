using UnityEngine;

public class StateAlarmed : NPCBaseFSM
{
    private float myTimer;
    private float alarmTime = 3;

    // Method for calling for backup
    public void CallForBackup()
	{        
        if (NPCAIref.AlarmNPCs.Count == 0)
        {
            Debug.Log("no npcs");
        }
		else
		{
            foreach (NPCAI alarmNPC in NPCAIref.AlarmNPCs)
            {
                alarmNPC.IAmAlarmed();
            }			
		}
	}

	// <summary>Calls for backup and sets IndicatorImage to full</summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        myTimer = 0f;
        CallForBackup();
        NPCAIref.SeenIndicator(1);
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Pulses the IndicatorImage, then after alarmTime saves the NPC position as last seen and leaves the alarmed state.

        NPCAIref.SeenIndicatorPulse();

        myTimer += Time.deltaTime;

        if (myTimer >= alarmTime)
        {
            NPCAIref.PlayerLastSeen = NPCAIref.transform.position;
            animator.SetBool("alarmed", false);
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        CallForBackup();
    }
}
