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
			return this.inventoryOpen;
		}
	}

	public event Action<ItemPlaced> OnInventoryItemPlaced = delegate
	{
	};

	public event Action<string> InventoryItemPressed;

	private void Awake()
	{
		if (this.mainCamera == null)
		{
			this.mainCamera = Camera.main;
		}
		if (Inventory.Instance != null)
		{
			throw new Exception("There are multiple Inventory Instances in the Scene!");
		}
		Inventory.Instance = this;
		this.InitInventory();
	}

	private void Start()
	{
		InteractableItem.OnGlobalStopInteract += new Action<string>(this.CheckCanOpenInventory);
	}

	private void OnDestroy()
	{
		InteractableItem.OnGlobalStopInteract -= new Action<string>(this.CheckCanOpenInventory);
	}

	private void InitInventory()
	{
		this.slots = new Inventory.InventorySlot[this.inventorySlotsAmount];
		for (int i = 0; i < this.slots.Length; i++)
		{
			this.slots[i] = new Inventory.InventorySlot(null, null);
		}
	}

	private void Update()
	{
		if (InteractableItem.Interacting && !this.inventoryOpen)
		{
			UIManager.Instance.inventoryButton.gameObject.SetActive(false);
		}
		else if (this.inventoryOpen && this.inventoryHasItem)
		{
			UIManager.Instance.leftArrow.gameObject.SetActive(true);
			UIManager.Instance.rightArrow.gameObject.SetActive(true);
			UIManager.Instance.RightArrowPressed = new Action(this.InventoryRight);
			UIManager.Instance.LeftArrowPressed = new Action(this.InventoryLeft);
		}
		else if (this.inventoryOpen)
		{
			UIManager.Instance.leftArrow.gameObject.SetActive(false);
			UIManager.Instance.rightArrow.gameObject.SetActive(false);
			UIManager.Instance.RightArrowPressed = null;
			UIManager.Instance.LeftArrowPressed = null;
		}
	}

	public void CheckCanOpenInventory(string id)
	{
		if (!InteractableItem.Interacting && !this.InventoryOpen)
		{
			UIManager.Instance.inventoryButton.gameObject.SetActive(false);
			return;
		}
		UIManager.Instance.inventoryButton.gameObject.SetActive(this.slots.Where((Inventory.InventorySlot x) => x.containsItem).ToArray<Inventory.InventorySlot>().Length > 0 || this.inventoryOpen);
	}

	private void Create3DInventory()
	{
		this.inventoryParent = new GameObject("InventoryParent");
		this.currentSlot = this.slots.Length - 1;
		if (this.usingItemObject == null)
		{
			this.InventoryLinearSearch(1, true);
		}
	}

	private void InventoryLinearSearch(int dir, bool initialSearch = false)
	{
		if (dir == 0)
		{
			return;
		}
		int num = this.currentSlot;
		int i = this.currentSlot;
		do
		{
			i = (i + dir + this.slots.Length) % this.slots.Length;
			if (this.slots[i].containsItem)
			{
				this.currentSlot = i;
				break;
			}
		}
		while (i != this.currentSlot);
		if (i == num)
		{
			return;
		}
		if (this.usingItemID != string.Empty)
		{
			if (dir > 0)
			{
				base.StartCoroutine(this.LerpAndDestroy(this.usingItemObject.transform, Vector3.zero + Vector3.forward * this.usingItemObject.DistanceFromScreen, Vector3.left + Vector3.forward * this.usingItemObject.DistanceFromScreen, 0.5f, true));
			}
			else
			{
				base.StartCoroutine(this.LerpAndDestroy(this.usingItemObject.transform, Vector3.zero + Vector3.forward * this.usingItemObject.DistanceFromScreen, Vector3.right + Vector3.forward * this.usingItemObject.DistanceFromScreen, 0.5f, true));
			}
			this.PickupItem(this.usingItemID);
			this.usingItemObject = null;
			this.usingItemID = string.Empty;
		}
		this.SelectSlot(i, initialSearch ? 0 : dir);
	}

	public void InventoryRight()
	{
		this.InventoryLinearSearch(1, false);
	}

	public void InventoryLeft()
	{
		this.InventoryLinearSearch(-1, false);
	}

	private void HandleEvents()
	{
		UIManager.Instance.RightArrowPressed -= new Action(this.InventoryRight);
		UIManager.Instance.LeftArrowPressed -= new Action(this.InventoryLeft);
		UIManager.Instance.leftArrow.gameObject.SetActive(false);
		UIManager.Instance.rightArrow.gameObject.SetActive(false);
		if (this.currentSlot >= 0 && this.currentSlot < this.slots.Length - 1)
		{
			bool flag = false;
			for (int i = this.currentSlot + 1; i < this.slots.Length; i++)
			{
				if (this.slots[i].containsItem)
				{
					flag = true;
				}
			}
			if (flag)
			{
				UIManager.Instance.RightArrowPressed += new Action(this.InventoryRight);
				UIManager.Instance.rightArrow.gameObject.SetActive(true);
			}
		}
		if (this.currentSlot >= 1 && this.currentSlot < this.slots.Length)
		{
			bool flag2 = false;
			for (int j = this.currentSlot - 1; j >= 0; j--)
			{
				if (this.slots[j].containsItem)
				{
					flag2 = true;
				}
			}
			if (flag2)
			{
				UIManager.Instance.LeftArrowPressed += new Action(this.InventoryLeft);
				UIManager.Instance.leftArrow.gameObject.SetActive(true);
			}
		}
	}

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
			UnityEngine.Object.Destroy(t.gameObject);
		}
		yield break;
	}

	private void SelectSlot(int slot, int dir)
	{
		Inventory.InventorySlot inventorySlot = this.slots[slot];
		if (!inventorySlot.containsItem)
		{
			return;
		}
		this.usingItemID = string.Empty;
		if (this.usingItemObject != null)
		{
			UnityEngine.Object.Destroy(this.usingItemObject.gameObject);
		}
		GameObject prefab = ItemDatabase.Instance.GetData(inventorySlot.itemID).prefab;
		if (prefab == null)
		{
			Debug.LogError("This item does not have a prefab in Resources/InventoryPrefabs!");
			return;
		}
		this.currentSlot = slot;
		this.usingItemID = inventorySlot.itemID;
		this.usingItemObject = UnityEngine.Object.Instantiate<GameObject>(prefab).GetComponent<InteractablePickup>();
		if (prefab.GetComponent<ItemPlaced>())
		{
			UIManager.Instance.placeButton.gameObject.SetActive(true);
		}
		if (dir == 0)
		{
			this.usingItemObject.transform.position = this.mainCamera.transform.position + this.mainCamera.transform.forward * this.usingItemObject.DistanceFromScreen;
		}
		this.usingItemObject.Activate();
		Debug.Log(dir);
		if (dir == 0)
		{
			this.usingItemObject.transform.localPosition = Vector3.forward * this.usingItemObject.DistanceFromScreen;
		}
		else if (dir > 0)
		{
			base.StartCoroutine(this.LerpAndDestroy(this.usingItemObject.transform, Vector3.right + Vector3.forward * this.usingItemObject.DistanceFromScreen, Vector3.zero + Vector3.forward * this.usingItemObject.DistanceFromScreen, 0.5f, false));
		}
		else
		{
			base.StartCoroutine(this.LerpAndDestroy(this.usingItemObject.transform, Vector3.left + Vector3.forward * this.usingItemObject.DistanceFromScreen, Vector3.zero + Vector3.forward * this.usingItemObject.DistanceFromScreen, 0.5f, false));
		}
		this.usingItemObject.OnDropped += new Action<InteractablePickup>(this.SelectedItemDropped);
		this.RemoveFromInventory(inventorySlot.itemID);
		this.HandleEvents();
		UIManager.Instance.inventoryReticle.transform.GetChild(1).GetComponent<Text>().text = this.usingItemObject.ID;
	}

	private void SelectedItemDropped(InteractablePickup pickup)
	{
		this.usingItemObject.OnDropped -= new Action<InteractablePickup>(this.SelectedItemDropped);
		this.usingItemObject = null;
		this.usingItemID = string.Empty;
		this.InventoryRight();
		if (this.usingItemObject == null)
		{
			this.ToggleInventory();
		}
	}

	private void SelectItemPlaced()
	{
		UIManager.Instance.placeButton.gameObject.SetActive(false);
		this.OnInventoryItemPlaced(this.usingItemObject.GetComponent<ItemPlaced>());
	}

	public bool HasItem(string id)
	{
		bool result = this.slots.Where((Inventory.InventorySlot x) => x.itemID == id).ToArray<Inventory.InventorySlot>().Length > 0;
		return result;
	}

	private void SelectItem(string id)
	{
		this.usingItemID = id;
		if (this.usingItemObject != null)
		{
			this.usingItemObject.Drop();
		}
		GameObject prefab = ItemDatabase.Instance.GetData(id).prefab;
		if (prefab == null)
		{
			Debug.LogError("This item does not have a prefab in Resources/InventoryPrefabs!");
			return;
		}
		this.usingItemObject = UnityEngine.Object.Instantiate<GameObject>(prefab).GetComponent<InteractablePickup>();
		this.usingItemObject.transform.position = this.mainCamera.transform.position + this.mainCamera.transform.forward * this.usingItemObject.DistanceFromScreen;
		this.usingItemObject.Activate();
		this.RemoveFromInventory(id);
	}

	private void CreateInventory()
	{
		this.slots = new Inventory.InventorySlot[this.inventorySlotsAmount];
		GameObject gameObject = this.uiParent.GetChild(0).gameObject;
		this.emptySlotSprite = gameObject.GetComponent<Image>().sprite;
		Inventory.InventorySlot inventorySlot = new Inventory.InventorySlot(gameObject.GetComponent<Image>(), gameObject.GetComponent<EasyTween>());
		gameObject.name = "0";
		this.slots[0] = inventorySlot;
		for (int i = 1; i < this.inventorySlotsAmount; i++)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject, this.uiParent);
			gameObject2.name = i.ToString();
			Inventory.InventorySlot inventorySlot2 = new Inventory.InventorySlot(gameObject2.GetComponent<Image>(), gameObject2.GetComponent<EasyTween>());
			this.slots[i] = inventorySlot2;
		}
		this.uiParent.gameObject.SetActive(true);
	}

	public void ToggleInventory()
	{
		if (this.coRunning)
		{
			return;
		}
		this.inventoryOpen = !this.inventoryOpen;
		if (this.inventoryOpen)
		{
			UIManager.Instance.RightArrowPressed += new Action(this.InventoryRight);
			UIManager.Instance.LeftArrowPressed += new Action(this.InventoryLeft);
			UIManager.Instance.leftArrow.gameObject.SetActive(true);
			UIManager.Instance.rightArrow.gameObject.SetActive(true);
			UIManager.Instance.PlaceButtonPressed += new Action(this.SelectItemPlaced);
		}
		else
		{
			UIManager.Instance.RightArrowPressed -= new Action(this.InventoryRight);
			UIManager.Instance.LeftArrowPressed -= new Action(this.InventoryLeft);
			UIManager.Instance.leftArrow.gameObject.SetActive(false);
			UIManager.Instance.rightArrow.gameObject.SetActive(false);
			UIManager.Instance.PlaceButtonPressed -= new Action(this.SelectItemPlaced);
		}
		this.usingItemImage.gameObject.SetActive(false);
		if (this.usingItemObject != null)
		{
			this.PickupItem(this.usingItemID);
			UnityEngine.Object.Destroy(this.usingItemObject.gameObject);
		}
		this.usingItemObject = null;
		this.usingItemID = string.Empty;
		UIManager.Instance.inventoryReticle.gameObject.SetActive(this.inventoryOpen);
		if (this.inventoryOpen)
		{
			this.Create3DInventory();
			return;
		}
		UIManager.Instance.inventoryButton.gameObject.SetActive(this.slots.Where((Inventory.InventorySlot x) => x.containsItem).ToArray<Inventory.InventorySlot>().Length > 0);
		UIManager.Instance.dropButton.gameObject.SetActive(false);
	}

	public void PickupItem(string spriteName)
	{
		for (int i = 0; i < this.slots.Length; i++)
		{
			Inventory.InventorySlot inventorySlot = this.slots[i];
			if (!inventorySlot.containsItem)
			{
				inventorySlot.containsItem = true;
				inventorySlot.itemID = spriteName;
				this.inventoryHasItem = true;
				return;
			}
		}
		Debug.LogError("Not enough Inventory Slots!");
	}

	private void RemoveFromInventory(string id)
	{
		Inventory.InventorySlot[] array = this.slots.Where((Inventory.InventorySlot x) => x.itemID == id).ToArray<Inventory.InventorySlot>();
		for (int i = 0; i < array.Length; i++)
		{
			Inventory.InventorySlot inventorySlot = array[i];
			inventorySlot.itemID = string.Empty;
			inventorySlot.containsItem = false;
		}
		this.inventoryHasItem = (this.slots.Where((Inventory.InventorySlot x) => x.containsItem).ToArray<Inventory.InventorySlot>().Length > 0);
		if (!this.InventoryOpen)
		{
			UIManager.Instance.inventoryButton.gameObject.SetActive(this.slots.Where((Inventory.InventorySlot x) => x.containsItem).ToArray<Inventory.InventorySlot>().Length > 0);
		}
	}

	public void OnInventoryPanelPressed(Image image)
	{
		Inventory.InventorySlot inventorySlot = this.slots[int.Parse(image.name)];
		if (this.InventoryItemPressed != null && inventorySlot.containsItem)
		{
			this.InventoryItemPressed(image.sprite.name);
		}
	}

	private IEnumerator InventoryAnimation()
	{
		this.coRunning = true;
		foreach (Inventory.InventorySlot inventorySlot in this.slots)
		{
			inventorySlot.tween.gameObject.SetActive(true);
		}
		yield return null;
		if (this.inventoryOpen)
		{
			foreach (Inventory.InventorySlot inventorySlot2 in this.slots)
			{
				inventorySlot2.tween.SetAnimationPosition(inventorySlot2.tween.rectTransform.anchoredPosition - new Vector2(50f, 0f), inventorySlot2.tween.rectTransform.anchoredPosition + new Vector2(50f, 0f));
			}
		}
		foreach (Inventory.InventorySlot inventorySlot3 in this.slots)
		{
			inventorySlot3.tween.OpenCloseObjectAnimation();
			yield return new WaitForSeconds(0.1f);
		}
		this.coRunning = false;
		yield break;
	}

	[SerializeField]
	private Camera mainCamera;

	private int inventorySlotsAmount = 999;

	public static Inventory Instance;

	[SerializeField]
	private RectTransform uiParent;

	[SerializeField]
	private Image usingItemImage;

	private string usingItemID;

	private Sprite emptySlotSprite;

	private GameObject inventoryParent;

	private int currentSlot;

	public Inventory.InventorySlot[] slots;

	private bool inventoryOpen;

	private bool coRunning;

	private InteractablePickup usingItemObject;

	private bool inventoryHasItem;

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

	[Serializable]
	public class State
	{
		public State(Inventory obj)
		{
			if (obj == null)
			{
				return;
			}
			this.slots = obj.slots;
		}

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
				if (this.slots[i].containsItem)
				{
					Inventory.Instance.PickupItem(this.slots[i].itemID);
				}
				if (InteractablePickup.pickupItems.ContainsKey(this.slots[i].itemID))
				{
					UnityEngine.Object.Destroy(InteractablePickup.pickupItems[this.slots[i].itemID].gameObject);
				}
				i++;
			}
		}

		[JsonProperty]
		private Inventory.InventorySlot[] slots;
	}
}
