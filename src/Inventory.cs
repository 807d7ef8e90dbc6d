/*
 * Keeps a fixed array of item slots for the single scene-wide Inventory and shows it as a 3D
 * carousel that holds one item at a time. Opening it selects the lowest occupied slot, and the
 * arrow buttons step to the next occupied slot in that direction. A selected item's ID is taken
 * out of the slots and its prefab is spawned as an InteractablePickup in front of the camera.
 * Stepping away from it or closing puts its ID back into the first free slot. Dropping it moves on
 * to the next item or closes the inventory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
	public bool InventoryOpen
	{
		get
		{
			return inventoryOpen;
		}
	}

	/// <summary>
	/// Starts with an empty delegate, so SelectItemPlaced can raise it without a null check when
	/// nothing has subscribed.
	/// </summary>
	public event Action<ItemPlaced> OnInventoryItemPlaced = delegate
	{
	};

	/// <summary>
	/// Raised by OnInventoryPanelPressed. Unlike OnInventoryItemPlaced it may be null, so it is
	/// checked before each call.
	/// </summary>
	public event Action<string> InventoryItemPressed;

	private void Awake()
	{
		if (mainCamera == null)
		{
			mainCamera = Camera.main;
		}
		// Only one Inventory may exist: a second Awake throws before overwriting Instance, so the
		// first instance keeps the static reference.
		if (Inventory.Instance != null)
		{
			throw new Exception("There are multiple Inventory Instances in the Scene!");
		}
		Inventory.Instance = this;
		InitInventory();
	}

	private void Start()
	{
		// The matching unsubscribe in OnDestroy keeps this static event from calling back into a
		// destroyed component.
		InteractableItem.OnGlobalStopInteract += CheckCanOpenInventory;
	}

	private void OnDestroy()
	{
		InteractableItem.OnGlobalStopInteract -= CheckCanOpenInventory;
	}

	/// <summary>
	/// Replaces slots with fresh empty entries that have no Image or EasyTween, only the flag and
	/// ID.
	/// </summary>
	private void InitInventory()
	{
		slots = new InventorySlot[inventorySlotsAmount];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = new InventorySlot(null, null);
		}
	}

	/// <summary>
	/// Assigning with = replaces any handlers that HandleEvents or ToggleInventory attached, every
	/// frame the inventory is open.
	/// </summary>
	private void Update()
	{
		if (InteractableItem.Interacting && !inventoryOpen)
		{
			UIManager.Instance.inventoryButton.gameObject.SetActive(false);
		}
		else if (inventoryOpen && inventoryHasItem)
		{
			UIManager.Instance.leftArrow.gameObject.SetActive(true);
			UIManager.Instance.rightArrow.gameObject.SetActive(true);
			UIManager.Instance.RightArrowPressed = InventoryRight;
			UIManager.Instance.LeftArrowPressed = InventoryLeft;
		}
		else if (inventoryOpen)
		{
			UIManager.Instance.leftArrow.gameObject.SetActive(false);
			UIManager.Instance.rightArrow.gameObject.SetActive(false);
			UIManager.Instance.RightArrowPressed = null;
			UIManager.Instance.LeftArrowPressed = null;
		}
	}

	/// <summary>
	/// The id argument is not used. With no interaction running and the inventory closed, the
	/// button is hidden; otherwise it shows when the inventory is open or any slot is occupied.
	/// </summary>
	public void CheckCanOpenInventory(string id)
	{
		if (!InteractableItem.Interacting && !InventoryOpen)
		{
			UIManager.Instance.inventoryButton.gameObject.SetActive(false);
			return;
		}
		UIManager.Instance.inventoryButton.gameObject.SetActive(slots.Where(x => x.containsItem).ToArray().Length > 0 || inventoryOpen);
	}

	private void Create3DInventory()
	{
		inventoryParent = new GameObject("InventoryParent");
		// Starting at the last index makes the first forward step wrap to slot 0, so the search
		// finds the lowest occupied slot: with 999 slots, (998 + 1 + 999) % 999 = 0.
		// ToggleInventory nulls usingItemObject just before this, so the search always runs on
		// that path.
		currentSlot = slots.Length - 1;
		if (usingItemObject == null)
		{
			InventoryLinearSearch(1, true);
		}
	}

	/// <summary>
	/// Walks from currentSlot by dir, wrapping at both ends, until it reaches an occupied slot or
	/// comes back to the start. Reaching only the start slot, or no occupied slot, leaves
	/// everything unchanged. A non-empty usingItemID is treated as an item being held. With
	/// initialSearch set, the new item is placed without sliding.
	/// </summary>
	private void InventoryLinearSearch(int dir, bool initialSearch = false)
	{
		if (dir == 0)
		{
			return;
		}
		int startSlot = currentSlot;
		int i = currentSlot;
		do
		{
			// Adding slots.Length keeps the index non-negative when stepping left: from slot 0
			// with dir -1, (0 - 1 + 999) % 999 = 998.
			i = (i + dir + slots.Length) % slots.Length;
			if (slots[i].containsItem)
			{
				currentSlot = i;
				break;
			}
		}
		while (i != currentSlot);
		if (i == startSlot)
		{
			return;
		}
		if (usingItemID != string.Empty)
		{
			if (dir > 0)
			{
				// Moving right slides the outgoing item from the centre one unit to the left while
				// the new one enters from the right in SelectSlot; moving left mirrors this.
				StartCoroutine(LerpAndDestroy(usingItemObject.transform, Vector3.zero + Vector3.forward * usingItemObject.DistanceFromScreen, Vector3.left + Vector3.forward * usingItemObject.DistanceFromScreen, 0.5f, true));
			}
			else
			{
				StartCoroutine(LerpAndDestroy(usingItemObject.transform, Vector3.zero + Vector3.forward * usingItemObject.DistanceFromScreen, Vector3.right + Vector3.forward * usingItemObject.DistanceFromScreen, 0.5f, true));
			}
			// The held ID goes back to the lowest free slot, which may differ from the slot it
			// came from. It is re-added only after the search, so the search cannot land on it.
			PickupItem(usingItemID);
			usingItemObject = null;
			usingItemID = string.Empty;
		}
		SelectSlot(i, initialSearch ? 0 : dir);
	}

	public void InventoryRight()
	{
		InventoryLinearSearch(1);
	}

	public void InventoryLeft()
	{
		InventoryLinearSearch(-1);
	}

	/// <summary>
	/// Shows each arrow only if an occupied slot lies on that side of currentSlot. Removing the
	/// handlers first avoids binding them twice.
	/// </summary>
	private void HandleEvents()
	{
		UIManager.Instance.RightArrowPressed -= InventoryRight;
		UIManager.Instance.LeftArrowPressed -= InventoryLeft;
		UIManager.Instance.leftArrow.gameObject.SetActive(false);
		UIManager.Instance.rightArrow.gameObject.SetActive(false);
		if (currentSlot >= 0 && currentSlot < slots.Length - 1)
		{
			bool hasItemRight = false;
			for (int i = currentSlot + 1; i < slots.Length; i++)
			{
				if (slots[i].containsItem)
				{
					hasItemRight = true;
				}
			}
			if (hasItemRight)
			{
				UIManager.Instance.RightArrowPressed += InventoryRight;
				UIManager.Instance.rightArrow.gameObject.SetActive(true);
			}
		}
		if (currentSlot >= 1 && currentSlot < slots.Length)
		{
			bool hasItemLeft = false;
			for (int j = currentSlot - 1; j >= 0; j--)
			{
				if (slots[j].containsItem)
				{
					hasItemLeft = true;
				}
			}
			if (hasItemLeft)
			{
				UIManager.Instance.LeftArrowPressed += InventoryLeft;
				UIManager.Instance.leftArrow.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Starts one frame late, then advances i by deltaTime/time, so 0.5 s at 60 fps takes about 30
	/// frames. It stops early if t is destroyed and snaps to end once the loop finishes.
	/// </summary>
	private IEnumerator LerpAndDestroy(Transform t, Vector3 start, Vector3 end, float time, bool destroy = false)
	{
		yield return null;
		for (float i = 0f; i < 1f; i += Time.deltaTime / time)
		{
			if (t == null)
			{
				yield break;
			}
			t.transform.localPosition = Vector3.Lerp(start, end, i);
			yield return null;
		}
		t.transform.localPosition = end;
		if (destroy)
		{
			Destroy(t.gameObject);
		}
	}

	/// <summary>
	/// A missing prefab returns after the old object was destroyed and usingItemID cleared, leaving
	/// nothing held.
	/// </summary>
	private void SelectSlot(int slot, int dir)
	{
		InventorySlot inventorySlot = slots[slot];
		if (!inventorySlot.containsItem)
		{
			return;
		}
		usingItemID = string.Empty;
		if (usingItemObject != null)
		{
			Destroy(usingItemObject.gameObject);
		}
		GameObject prefab = ItemDatabase.Instance.GetData(inventorySlot.itemID).prefab;
		if (prefab == null)
		{
			Debug.LogError("This item does not have a prefab in Resources/InventoryPrefabs!");
			return;
		}
		currentSlot = slot;
		usingItemID = inventorySlot.itemID;
		usingItemObject = Instantiate(prefab).GetComponent<InteractablePickup>();
		// The place button appears only for prefabs that carry ItemPlaced; SelectItemPlaced hides
		// it again.
		if (prefab.GetComponent<ItemPlaced>())
		{
			UIManager.Instance.placeButton.gameObject.SetActive(true);
		}
		if (dir == 0)
		{
			// For dir 0 the object is first placed in world space in front of the camera, and
			// after Activate its local position is set along local forward.
			usingItemObject.transform.position = mainCamera.transform.position + mainCamera.transform.forward * usingItemObject.DistanceFromScreen;
		}
		usingItemObject.Activate();
		Debug.Log(dir);
		if (dir == 0)
		{
			usingItemObject.transform.localPosition = Vector3.forward * usingItemObject.DistanceFromScreen;
		}
		else if (dir > 0)
		{
			StartCoroutine(LerpAndDestroy(usingItemObject.transform, Vector3.right + Vector3.forward * usingItemObject.DistanceFromScreen, Vector3.zero + Vector3.forward * usingItemObject.DistanceFromScreen, 0.5f));
		}
		else
		{
			StartCoroutine(LerpAndDestroy(usingItemObject.transform, Vector3.left + Vector3.forward * usingItemObject.DistanceFromScreen, Vector3.zero + Vector3.forward * usingItemObject.DistanceFromScreen, 0.5f));
		}
		// Dropping the object hands control to SelectedItemDropped, which removes this handler
		// again.
		usingItemObject.OnDropped += SelectedItemDropped;
		// Clears every slot that holds this ID, so duplicate copies of the item all leave the
		// slots. currentSlot now points at an empty slot.
		RemoveFromInventory(inventorySlot.itemID);
		HandleEvents();
		// Writes the held item's ID into the reticle's second child Text.
		UIManager.Instance.inventoryReticle.transform.GetChild(1).GetComponent<Text>().text = usingItemObject.ID;
	}

	/// <summary>
	/// The dropped object no longer belongs to the inventory, so it is forgotten before stepping
	/// right. If nothing else was selected, usingItemObject stays null and the inventory is
	/// toggled.
	/// </summary>
	private void SelectedItemDropped(InteractablePickup pickup)
	{
		usingItemObject.OnDropped -= SelectedItemDropped;
		usingItemObject = null;
		usingItemID = string.Empty;
		InventoryRight();
		if (usingItemObject == null)
		{
			ToggleInventory();
		}
	}

	private void SelectItemPlaced()
	{
		UIManager.Instance.placeButton.gameObject.SetActive(false);
		OnInventoryItemPlaced(usingItemObject.GetComponent<ItemPlaced>());
	}

	/// <summary>
	/// Matches on itemID alone, whatever the slot's containsItem flag says.
	/// </summary>
	public bool HasItem(string id)
	{
		return slots.Where(x => x.itemID == id).ToArray().Length > 0;
	}

	/// <summary>
	/// Like SelectSlot but looked up by ID: it drops rather than destroys the previous object and
	/// places the new one without animation.
	/// </summary>
	private void SelectItem(string id)
	{
		usingItemID = id;
		if (usingItemObject != null)
		{
			usingItemObject.Drop();
		}
		GameObject prefab = ItemDatabase.Instance.GetData(id).prefab;
		if (prefab == null)
		{
			Debug.LogError("This item does not have a prefab in Resources/InventoryPrefabs!");
			return;
		}
		usingItemObject = Instantiate(prefab).GetComponent<InteractablePickup>();
		usingItemObject.transform.position = mainCamera.transform.position + mainCamera.transform.forward * usingItemObject.DistanceFromScreen;
		usingItemObject.Activate();
		RemoveFromInventory(id);
	}

	/// <summary>
	/// The first child of uiParent serves as both the template and slot 0. Each clone is named by
	/// its index so that OnInventoryPanelPressed can parse the index back out.
	/// </summary>
	private void CreateInventory()
	{
		slots = new InventorySlot[inventorySlotsAmount];
		GameObject firstSlot = uiParent.GetChild(0).gameObject;
		emptySlotSprite = firstSlot.GetComponent<Image>().sprite;
		firstSlot.name = "0";
		slots[0] = new InventorySlot(firstSlot.GetComponent<Image>(), firstSlot.GetComponent<EasyTween>());
		for (int i = 1; i < inventorySlotsAmount; i++)
		{
			GameObject slotObject = Instantiate(firstSlot, uiParent);
			slotObject.name = i.ToString();
			slots[i] = new InventorySlot(slotObject.GetComponent<Image>(), slotObject.GetComponent<EasyTween>());
		}
		uiParent.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ignored while InventoryAnimation is running. In both directions any held item is returned to
	/// the slots and its object is destroyed.
	/// </summary>
	public void ToggleInventory()
	{
		if (coRunning)
		{
			return;
		}
		inventoryOpen = !inventoryOpen;
		if (inventoryOpen)
		{
			UIManager.Instance.RightArrowPressed += InventoryRight;
			UIManager.Instance.LeftArrowPressed += InventoryLeft;
			UIManager.Instance.leftArrow.gameObject.SetActive(true);
			UIManager.Instance.rightArrow.gameObject.SetActive(true);
			UIManager.Instance.PlaceButtonPressed += SelectItemPlaced;
		}
		else
		{
			UIManager.Instance.RightArrowPressed -= InventoryRight;
			UIManager.Instance.LeftArrowPressed -= InventoryLeft;
			UIManager.Instance.leftArrow.gameObject.SetActive(false);
			UIManager.Instance.rightArrow.gameObject.SetActive(false);
			UIManager.Instance.PlaceButtonPressed -= SelectItemPlaced;
		}
		usingItemImage.gameObject.SetActive(false);
		if (usingItemObject != null)
		{
			PickupItem(usingItemID);
			Destroy(usingItemObject.gameObject);
		}
		usingItemObject = null;
		usingItemID = string.Empty;
		UIManager.Instance.inventoryReticle.gameObject.SetActive(inventoryOpen);
		if (inventoryOpen)
		{
			Create3DInventory();
			return;
		}
		UIManager.Instance.inventoryButton.gameObject.SetActive(slots.Where(x => x.containsItem).ToArray().Length > 0);
		UIManager.Instance.dropButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills the lowest-index empty slot. If all slots are full it only logs an error, and the ID
	/// is lost.
	/// </summary>
	public void PickupItem(string spriteName)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			InventorySlot inventorySlot = slots[i];
			if (!inventorySlot.containsItem)
			{
				inventorySlot.containsItem = true;
				inventorySlot.itemID = spriteName;
				inventoryHasItem = true;
				return;
			}
		}
		Debug.LogError("Not enough Inventory Slots!");
	}

	/// <summary>
	/// Recomputes inventoryHasItem from the slot flags. The inventory button is refreshed only
	/// while the inventory is closed.
	/// </summary>
	private void RemoveFromInventory(string id)
	{
		InventorySlot[] matchingSlots = slots.Where(x => x.itemID == id).ToArray();
		for (int i = 0; i < matchingSlots.Length; i++)
		{
			InventorySlot inventorySlot = matchingSlots[i];
			inventorySlot.itemID = string.Empty;
			inventorySlot.containsItem = false;
		}
		inventoryHasItem = slots.Where(x => x.containsItem).ToArray().Length > 0;
		if (!InventoryOpen)
		{
			UIManager.Instance.inventoryButton.gameObject.SetActive(slots.Where(x => x.containsItem).ToArray().Length > 0);
		}
	}

	public void OnInventoryPanelPressed(Image image)
	{
		// int.Parse throws FormatException if the image's name is not a number. The event receives
		// the sprite name, not the slot's itemID.
		InventorySlot inventorySlot = slots[int.Parse(image.name)];
		if (InventoryItemPressed != null && inventorySlot.containsItem)
		{
			InventoryItemPressed(image.sprite.name);
		}
	}

	/// <summary>
	/// Starts each slot's tween 0.1 s after the previous one, so 999 slots take about 99.9 s;
	/// coRunning blocks ToggleInventory until then. When opening, each tween runs from 50 units
	/// left to 50 units right of its anchored position.
	/// </summary>
	private IEnumerator InventoryAnimation()
	{
		coRunning = true;
		foreach (InventorySlot inventorySlot in slots)
		{
			inventorySlot.tween.gameObject.SetActive(true);
		}
		yield return null;
		if (inventoryOpen)
		{
			foreach (InventorySlot inventorySlot in slots)
			{
				inventorySlot.tween.SetAnimationPosition(inventorySlot.tween.rectTransform.anchoredPosition - new Vector2(50f, 0f), inventorySlot.tween.rectTransform.anchoredPosition + new Vector2(50f, 0f));
			}
		}
		foreach (InventorySlot inventorySlot in slots)
		{
			inventorySlot.tween.OpenCloseObjectAnimation();
			yield return new WaitForSeconds(0.1f);
		}
		coRunning = false;
	}

	[SerializeField]
	private Camera mainCamera;

	/// <summary>
	/// Fixed slot count, shared by InitInventory, CreateInventory and State.RestoreState.
	/// </summary>
	private int inventorySlotsAmount = 999;

	public static Inventory Instance;

	[SerializeField]
	private RectTransform uiParent;

	[SerializeField]
	private Image usingItemImage;

	/// <summary>
	/// ID of the held item, cleared to string.Empty when it is released.
	/// </summary>
	private string usingItemID;

	private Sprite emptySlotSprite;

	private GameObject inventoryParent;

	private int currentSlot;

	public InventorySlot[] slots;

	private bool inventoryOpen;

	private bool coRunning;

	private InteractablePickup usingItemObject;

	/// <summary>
	/// Cached flag for "some slot is occupied", updated by PickupItem and RemoveFromInventory and
	/// read by Update.
	/// </summary>
	private bool inventoryHasItem;

	/// <summary>
	/// Because image and tween are JSON-ignored, only containsItem and itemID are serialized.
	/// </summary>
	[Serializable]
	public class InventorySlot
	{
		public InventorySlot(Image image, EasyTween tween)
		{
			this.image = image;
			this.tween = tween;
		}

		[JsonIgnore]
		public Image image;

		[JsonIgnore]
		public EasyTween tween;

		public bool containsItem;

		public string itemID = string.Empty;
	}

	/// <summary>
	/// The constructor keeps a reference to the live slots array rather than a copy. InitInventory
	/// assigns a new array, so a snapshot of the same instance still holds the old entries during
	/// RestoreState.
	/// </summary>
	[Serializable]
	public class State
	{
		public State(Inventory obj)
		{
			if (obj == null)
			{
				return;
			}
			slots = obj.slots;
		}

		/// <summary>
		/// Re-adds each saved occupied ID through PickupItem, packing them into the lowest slots.
		/// Any world pickup registered under a saved ID is destroyed. It works on
		/// Inventory.Instance after the null check on obj.
		/// </summary>
		public void RestoreState(Inventory obj)
		{
			if (obj == null)
			{
				return;
			}
			Inventory.Instance.InitInventory();
			int i = 0;
			while (i < Inventory.Instance.inventorySlotsAmount)
			{
				if (slots[i].containsItem)
				{
					Inventory.Instance.PickupItem(slots[i].itemID);
				}
				if (InteractablePickup.pickupItems.ContainsKey(slots[i].itemID))
				{
					Destroy(InteractablePickup.pickupItems[slots[i].itemID].gameObject);
				}
				i++;
			}
		}

		/// <summary>
		/// JsonProperty lets Newtonsoft serialize this private field.
		/// </summary>
		[JsonProperty]
		private InventorySlot[] slots;
	}
}
