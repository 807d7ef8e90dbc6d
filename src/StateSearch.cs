/*
 * Searches around the player's last seen position. On entry it builds a route of that point plus
 * three to seven random points within 15 units, then restores seenValue from the guard. A sighting
 * in progress halts the guard facing the player, and a finished one sets playerSeen. With no
 * sighting, the guard moves at triple speed, reacts to items and sets giveUp once 30 unsighted
 * seconds have built up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class StateSearch : NPCBaseFSM
{
    private float searchTime = 30f;
    private float campTime;
    private float myTimer;
    private int searchNodeAmounts;
    private bool showPoints;
    
    private List<Vector3> waypoints;
    private List<GameObject> newWPVisalizations;

    public StateSearch()
	{

	}

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        base.OnStateEnter(animator, stateInfo, layerIndex);
        animator.SetBool("giveUp", false);

        waypoints = new List<Vector3>();
        newWPVisalizations = new List<GameObject>();
        // The integer Random.Range excludes its upper bound, so this picks 3 to 7 points.
        searchNodeAmounts = Random.Range(3, 8);

        seenValue = NPCAIref.LastSeenValue;
        


        waypoints.Add(NPCAIref.PlayerLastSeen);


        for (int i = 0; i < searchNodeAmounts; i++)
        {
            waypoints.Add(RandomNavSphere(NPCAIref.PlayerLastSeen, 15));
        }

        agent.speed = initialSpeed;
        NPCAIref.SeenIndicator(1f);

    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        Patrol(waypoints);

        // Speed is reset every frame before the switch. The switch may then set it to zero while
        // watching the player, or to triple when nothing is seen.
        agent.speed = initialSpeed;

        NPCAIref.SeenIndicatorPulse();





        switch (CheckIfPlayerSeen())
        {
            
            case playerSeen.PlayerSeenDone:
                
                animator.SetBool("playerSeen", true);
                myTimer = 0f;
                
                break;

            case playerSeen.PlayerSeenInProgress:
                
                agent.speed = 0;
                agent.transform.LookAt(player.transform);
                break;
            default:

                if (CheckForItem())
                {
                    animator.SetTrigger("itemFound");
                }

                agent.speed = initialSpeed * 3;

                //timer until give up
                myTimer += Time.deltaTime;

                // myTimer resets only on a finished sighting and on exit. Time spent with a
                // sighting in progress pauses the count instead of restarting it.
                if (myTimer >= searchTime)
                {
                    animator.SetBool("giveUp", true);
                }

            break;
        }
        

    }


    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        myTimer = 0f;
        animator.SetBool("giveUp", false);

        if(showPoints)
        {
            GameObject[] gameObjects;
            gameObjects = GameObject.FindGameObjectsWithTag("Clone");

            for (int i = 0; i < gameObjects.Length; i++)
            {
                Destroy(gameObjects[i]);
            }
        }


        NPCAIref.LastSeenValue = seenValue;
    }


    public Vector3 RandomNavSphere(Vector3 origin, float radius)
    {
        // This gives an offset of length up to radius in any direction, vertical included, added
        // to origin.
        Vector3 randDirection = Random.insideUnitSphere * radius;
        
        randDirection += origin;

        

        GameObject wayPointPrefab = NPC.GetComponent<NPCNavPoints>().NewWayPointPrefab();

        if (showPoints)
        {
            GameObject go = Instantiate(wayPointPrefab, new Vector3(randDirection.x, player.transform.position.y, randDirection.z), Quaternion.identity);
            go.tag = "Clone";
        }

        

        return randDirection;
    }



}
