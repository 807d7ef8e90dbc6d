using System.Collections.Generic;
using UnityEngine;

public class BottleThrow : MonoBehaviour, IThrowable {

    private Rigidbody rb;
    [SerializeField] private List<NPCAI> npcList;
    private Vector3 contactPoint;
    private float maxDistance = 8;

	// Use this for initialization
	void Start () {
        // rb stays null without a Rigidbody.
        if (GetComponent<Rigidbody>() != null)
            rb = GetComponent<Rigidbody>();
        if (npcList == null)
            Debug.Log("Npc list empty");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Thrown(Vector3 throwVector)
    {
        Debug.Log("Bottle thrown");
        // Forces do not move a kinematic body, so it is switched off before the impulse is
        // applied.
        rb.isKinematic = false;
        rb.AddForce(throwVector, ForceMode.Impulse);
    }

    //on collision enter, loop through npc list and tell each one to run to that location,
    //within a certain run radius if possible
    private void OnCollisionEnter(Collision col)
    {
        // Only the last contact point is kept.
        foreach (ContactPoint contact in col.contacts)
        {
            contactPoint = contact.point;
        }
      
        foreach (NPCAI npc in npcList)
        {
            // Distance is measured from the bottle, not from the contact point. Only NPCs nearer
            // than 8 units are sent. This runs on every collision, bounces included.
            float dist = Vector3.Distance(npc.gameObject.transform.position, gameObject.transform.position);
            if (dist < maxDistance)
            {
                npc.ObjectThrown(contactPoint);
            }
        }
    }
}
