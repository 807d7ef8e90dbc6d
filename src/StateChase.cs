/*
 * Animator state behaviour for chasing. Entry sets the meter to 1, clears visualContactLost and
 * heads to PlayerLastSeen at three times base speed. Each update asks CheckIfPlayerSeen: while the
 * player is visible it refreshes PlayerLastSeen and either follows or, within 5 units, sets
 * playerCatched. Out of sight it keeps heading to the last position and sets visualContactLost
 * after 5 seconds in a row unseen.
 */
using UnityEngine;


public class StateChase : NPCBaseFSM
{
    private bool firstContact;
    private float myTimer;
    private float chaseTime = 5;

    // <summary>Reset visual contact bool, set agent speed, and start chase</summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // Starting full makes the first visible frame count as PlayerSeenDone instead of
        // restarting detection.
        seenValue = 1f;
        animator.SetBool("visualContactLost", false);
        agent.speed = initialSpeed * 3;
        agent.SetDestination(NPCAIref.PlayerLastSeen);
        myTimer = 0f;
        firstContact = true;
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        switch (CheckIfPlayerSeen())
        {
            // Player seen within the eyesight and cone of vision, chase player
            case playerSeen.PlayerSeenDone:
                NPCAIref.SeenIndicatorPulse();
                agent.speed = initialSpeed * 3;
                NPCAIref.PlayerLastSeen = player.transform.position;
                ChasePlayer(animator, NPCAIref.PlayerLastSeen);
                myTimer = 0;
                break;
            // Player eventually seen, keep on chasing
            case playerSeen.PlayerSeenInProgress:
                agent.speed = initialSpeed * 3;
                NPCAIref.PlayerLastSeen = player.transform.position;
                ChasePlayer(animator, NPCAIref.PlayerLastSeen);
                myTimer = 0;
                break;
            // Player is not seen, lose him
            case playerSeen.PlayerNotSeen:

                // Stays true until the NPC is within 1 unit of the last-seen spot, after which it
                // only waits out the timer.
                if (firstContact)
                {
                    agent.SetDestination(NPCAIref.PlayerLastSeen);
                    agent.speed = initialSpeed * 3;

                    if (Vector3.Distance(NPC.position, agent.destination) < 1)
                    {
                        firstContact = false;
                        Debug.Log("Firstcontact false");
                    }
                }


                agent.speed = initialSpeed * 3;

                //if the player stays out of sight for chaseTime seconds, visual contact is lost.
                myTimer += Time.deltaTime;

                // Any sighting resets myTimer, so only 5 unbroken unseen seconds, about 300 frames
                // at 60 fps, end the chase.
                if (myTimer >= chaseTime)
                {
                    animator.SetBool("visualContactLost", true);

                }


                break;
            default: break;
        }
    }


    private void ChasePlayer(Animator animator, Vector3 dest)
    {
        // Distance is measured from the eyes; when close, the destination isn't updated that
        // frame.
        if (Vector3.Distance(eyes.position, player.transform.position) < 5)
        {
            animator.SetBool("playerCatched", true);
        }
        else
        {
            agent.SetDestination(dest);
        }

        // Copies the meter onto NPCAI so code outside this behaviour can read it.
        NPCAIref.LastSeenValue = seenValue;
    }

    // <summary>Set animator bools false</summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("playerSeen", false);
        animator.SetBool("visualContactLost", false);
    }
}
