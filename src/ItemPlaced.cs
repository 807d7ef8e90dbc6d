/*
 * Reports this object's placement to the NPC manager. On wake it finds the manager and inventory
 * if they are unassigned, then subscribes to the inventory's placement event.
 */
using UnityEngine;

public class ItemPlaced : MonoBehaviour {
    [SerializeField] NPCManager npcManager;
    [SerializeField] Inventory inventory;

    InteractablePickup thisInteractablePickup;

	// Use this for initialization
	void Awake () {

        //Get references
        if (npcManager == null)
            npcManager = FindObjectOfType<NPCManager>();

        if (inventory == null)
            inventory = FindObjectOfType<Inventory>();

        thisInteractablePickup = gameObject.GetComponent<InteractablePickup>();
        thisInteractablePickup.OnDropped += HandleOnDropped;
        inventory.OnInventoryItemPlaced += HandleOnPlaced;

	}

    void OnDestroy()
    {
        inventory.OnInventoryItemPlaced -= HandleOnPlaced;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void HandleOnDropped(InteractablePickup pickup)
    {

    }

    void HandleOnPlaced(ItemPlaced item)
    {
        // Every subscribed ItemPlaced receives each placement, so this check forwards only this
        // one.
        if (item == this)
            npcManager.ItemPlaced(item);
    }
}
