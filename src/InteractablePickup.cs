/*
 * Lets a world object be picked up into a view held in front of the camera, turned by dragged
 * input, thrown back into physics, or added to the inventory through the shared UIManager buttons.
 * Activate leads to Pickup, which parents the object to the camera, animates it into place and
 * wires the drop, pickup and arrow button handlers; Drop and AddToInventory take that wiring down
 * again. A held object can act as a container whose item IDs come from ItemDatabase or from
 * sub-item triggers. CycleLeft and CycleRight step through those items, spawning each item's
 * prefab as its own picked-up instance, and that instance's OnAddToInventory and OnDropped events
 * remove the ID again. The static pickupItems registry, the static interacting flags and the
 * single set of UIManager buttons are shared by every instance, so each method clears or replaces
 * handlers before adding its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class InteractablePickup : InteractableItem
{
    [SerializeField] Camera mainCamera;
    /// <summary>
    /// Emission RGB written to every Standard-shader shared material while the object is held.
    /// </summary>
    private const float AmbientLightR = 0.01f;
    private const float AmbientLightG = 0.01f;
    private const float AmbientLightB = 0.01f;
    /// <summary>
    /// Fraction of screen width and height that forms the border band where a press drops the
    /// object; with 0.3 on a 1920-pixel-wide screen, presses below x 576 or at or above x 1344
    /// count.
    /// </summary>
    private const float ExitPickupScreenFraction = 0.3f;
    /// <summary>
    /// Largest angle in degrees between the camera's forward axis and the direction to the held
    /// target before CheckDrop drops it.
    /// </summary>
    private const float MaxDegreeDeltaForDrop = 60;
    /// <summary>
    /// Degrees of turn per second per unit of horizontal input delta, used by Rotation.
    /// </summary>
    private const float RotationSpeed = 10.0f;
    private const float ScrollDistance = 2.0f;
    /// <summary>
    /// Registry of live pickups by ID, shared by all instances; the first instance registered for
    /// an ID keeps the entry, and later ones are only logged.
    /// </summary>
    public static Dictionary<string, InteractablePickup> pickupItems = new Dictionary<string, InteractablePickup>();
    /// <summary>
    /// Distance along the camera's forward axis at which the held object is placed; each cycled
    /// contained item uses its own value.
    /// </summary>
    [SerializeField] private float distanceFromScreen = .7f;
    /// <summary>
    /// Euler angles applied as the local rotation relative to the camera at pickup.
    /// </summary>
    [SerializeField] private Vector3 pickupRotation = Vector3.zero;
    /// <summary>
    /// Emission colors saved per renderer in Awake, index-matched to renderers, so they can be
    /// written back to the shared materials; entries for renderers without a Standard material keep
    /// the default color.
    /// </summary>
    private Color[] saveEmission;

    public float DistanceFromScreen => distanceFromScreen;

    public event Action<InteractablePickup> OnDropped;

    public event Action<InteractablePickup> OnPickedUp;

    public event Action<InteractablePickup> OnAddToInventory;

    private Renderer[] renderers;
    /// <summary>
    /// When set, the first contained item is shown automatically cycleRightOnOpenDelay seconds
    /// after the container is picked up or its contents change.
    /// </summary>
    [SerializeField] bool cycleRightOnOpen = default;
    /// <summary>
    /// Transform that is actually parented to the camera, animated and rotated; Awake falls back to
    /// this object's own transform.
    /// </summary>
    [SerializeField] private Transform transformTarget = default;
    private bool pickedUp;

    public bool PickedUp => pickedUp;
    /// <summary>
    /// Added to the held position in camera space, shifting where the object rests in front of the
    /// camera.
    /// </summary>
    public Vector3 objectUIOffset = Vector3.zero;
    /// <summary>
    /// IDs of the items inside this container; with useSubItems it starts empty and is filled by
    /// sub-item interactions.
    /// </summary>
    private string[] containsItems;
    /// <summary>
    /// Browsing position: 0 to containsItems.Length - 1 select a contained item, and
    /// containsItems.Length selects the container itself.
    /// </summary>
    private int currentItemIndex;
    private int throwStrength;
    /// <summary>
    /// Pickup currently on show: either this container or an instance spawned from a contained
    /// item's prefab.
    /// </summary>
    private InteractablePickup currentContainsItem;
    private bool canBePickedUp;
    /// <summary>
    /// Item whose OnInteract and OriginalState decide whether the contents may be browsed; it
    /// defaults to this object.
    /// </summary>
    [SerializeField] private InteractableItem itemOpenStateSource = default;
    [SerializeField] float cycleRightOnOpenDelay = .5f;
    /// <summary>
    /// Set on the first AddToInventory call for any item other than "Revolver", so later button
    /// presses cannot add the item again.
    /// </summary>
    private bool added;
    /// <summary>
    /// False while the pickup animation runs; Drop refuses to act until it is true, unless the
    /// inventory is open.
    /// </summary>
    private bool canThrow;
    /// <summary>
    /// When set, the contents come from the contained triggers rather than the database entry.
    /// </summary>
    [SerializeField] bool useSubItems = false;
    [SerializeField] InteractableTrigger[] contained = default;
    [SerializeField] AudioSource voiceAudio = default;

    /// <summary>
    /// Loads database values, registers the instance, and caches renderers and their emission
    /// colors. It also disables the component, so Update only runs once Pickup enables it.
    /// </summary>
    protected void Awake()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        containsItems = new string[0];

        // An empty ID skips every database lookup, which leaves the container empty, throwStrength
        // at 0 and canBePickedUp false.
        if (ID != string.Empty)
        {
            if (!useSubItems) containsItems = ItemDatabase.Instance.GetData(ID).containsItems;
            throwStrength = ItemDatabase.Instance.GetData(ID).throwStrength;
            canBePickedUp = ItemDatabase.Instance.GetData(ID).pickup;
        }
        
        base.Awake();

        if (ID != string.Empty)
        {
            // A second object with the same ID is not registered, so pickupItems keeps pointing at
            // the first one.
            if (pickupItems.ContainsKey(ID))
            {
                Debug.Log("Dictionary already contains key! " + ID);
            }
            else
            {
                pickupItems.Add(ID, this);
                Debug.Log("Adding " + ID +  " to dictionary");
            }
        }

        if (transformTarget == null)
        {
            transformTarget = transform;
        }

        if (itemOpenStateSource == null)
        {
            itemOpenStateSource = this;
        }

        enabled = false;
        renderers = GetComponentsInChildren<Renderer>();
        saveEmission = new Color[renderers.Length];

        // Only Standard-shader shared materials are read here and in every later emission loop, so
        // saved and restored indices line up.
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i].sharedMaterial == null)
                continue;
            if (renderers[i].sharedMaterial.shader.name != "Standard")
                continue;
            saveEmission[i] = renderers[i].sharedMaterial.GetColor("_EmissionColor");
        }
    }

    private void Start()
    {
        
    }

    protected void OnDestroy()
    {
        base.OnDestroy();
        // The entry is removed only when it points at this instance, so destroying a duplicate
        // leaves the registered original in place.
        if (pickupItems.TryGetValue(ID, out InteractablePickup registered) && registered == this)
            pickupItems.Remove(ID);
        // Resets the shared interacting flag, UI and button handlers this item may have wired,
        // because they are shared across all pickups.
        InteractableItem.interacting = false;
        this.OnDropped = null;
        this.OnPickedUp = null;
        this.OnAddToInventory = null;
        UIManager.Instance.inventoryReticle.gameObject.SetActive(false);
        UIManager.Instance.objectUI.SetActive(false);
        UIManager.Instance.PickupButtonPressed -= AddToInventory;
        UIManager.Instance.DropButtonPressed = null;
        // Shared materials outlive this object, so the saved emission is written back; the null
        // checks cover renderers destroyed along with their children.
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i] == null)
                continue;
            if (renderers[i].sharedMaterial == null)
                continue;
            if (renderers[i].sharedMaterial.shader.name != "Standard")
                continue;
            renderers[i].sharedMaterial.SetColor("_EmissionColor", saveEmission[i]);
        }
    }

    private void OnApplicationQuit()
    {
        // Same restore as in OnDestroy, guarded for the case where renderers were never cached.
        if (renderers != null)
        {
            for (int i = 0; i < renderers.Length; ++i)
            {
                if (renderers[i] == null)
                    continue;
                if (renderers[i].sharedMaterial == null)
                    continue;
                if (renderers[i].sharedMaterial.shader.name != "Standard")
                    continue;
                renderers[i].sharedMaterial.SetColor("_EmissionColor", saveEmission[i]);
            }
        }
    }

    
    /// <summary>
    /// Picks the object up only when the base class accepts the activation, and reports whether it
    /// did.
    /// </summary>
    public override bool Activate()
    {
        if (!base.Activate()) return false;

        Pickup();
        return true;
    }

    /// <summary>
    /// Moves the object into the held view and wires all UI for it; everything after the pickedUp
    /// guard runs once per pickup until Drop clears the flag.
    /// </summary>
    private void Pickup()
    {
        if (TextUI.Instance != null)
        {
            TextUI.Instance.ClearText();
        }
        
        enabled = true;
        if (pickedUp) return;

        // A kinematic body and trigger colliders stop physics and collisions from fighting the
        // camera parenting below.
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().isKinematic = true;
        }

        foreach (Collider c in GetComponents<Collider>())
        {
            c.isTrigger = true;
        }
        pickedUp = true;
        GameObjectExtension.SetLayer(gameObject, ItemInHand, true);

        // Starts browsing on the container slot; with two contained IDs the index is 2.
        currentItemIndex = containsItems == null ? 0 : containsItems.Length;
        currentContainsItem = this;

        // The world rotation is saved before parenting, and the target rotation is read after
        // pickupRotation is applied, so the animation turns from the old facing to the held one.
        Quaternion originalRotation = transform.rotation;
        transformTarget.parent = mainCamera.transform;
        transformTarget.localRotation = Quaternion.Euler(pickupRotation);

        Quaternion targetRotation = transformTarget.rotation;

        Vector3 currentPosition = mainCamera.transform.position + mainCamera.transform.forward * distanceFromScreen;
        // Held position in camera-local space; with distanceFromScreen 0.7 and no offset it is (0,
        // 0, 0.7).
        Vector3 newPosition = Vector3.forward * DistanceFromScreen + objectUIOffset;


        // The animation starts from transform.localPosition. Because assigning parent keeps the
        // world position, that value is the old world position expressed relative to the camera.
        // With the inventory open the animation is skipped and canThrow keeps its previous value.
        if (!Inventory.Instance.InventoryOpen)
        {
            StartCoroutine(LerptransformTarget(transform.localPosition, newPosition, originalRotation,
            targetRotation, .50f));
        }
        enabled = true;

        if (playOnInteract != null)
        {
            playOnInteract.PlayOneShot(playOnInteract.clip);
        }

        UIManager.Instance.dropButton.gameObject.SetActive(true);

        // A separate open-state source delays browsing until it is interacted with; otherwise the
        // arrow buttons are set up now.
        if (containsItems != null && containsItems.Length > 0)
        {
            if (itemOpenStateSource != this)
            {
                itemOpenStateSource.OnInteract += InteractedWithOpenStateSource;
            }
            else
            {
                HandleEvents();
            }

            if (cycleRightOnOpen)
            {
                // Auto-cycling happens when this object is its own source or when the source's
                // OriginalState is false.
                if (itemOpenStateSource == this || itemOpenStateSource.OriginalState == false)
                {
                    Invoke("CycleRight", cycleRightOnOpenDelay);
                }
            }
        }

        if (!Inventory.Instance.InventoryOpen)
        {
            // The pickup button is offered only when the database entry has no contents and allows
            // pickup, whatever the contents are at runtime.
            if (ItemDatabase.Instance.GetData(ID).containsItems == null || ItemDatabase.Instance.GetData(ID).containsItems.Length == 0)
            {
                if (canBePickedUp)
                {
                    UIManager.Instance.PickupButtonPressed += AddToInventory;
                    UIManager.Instance.pickupButton.gameObject.SetActive(true);
                }
            }
        }

        // Assigned rather than added, so Throw replaces whatever drop handler another pickup left
        // behind.
        UIManager.Instance.DropButtonPressed = Throw;

        OnPickedUp?.Invoke(this);

        if (onlyUsableWhilePickedUp == false)
        {
            UIManager.Instance.inventoryReticle.gameObject.SetActive(true);
            UIManager.Instance.objectUI.SetActive(true);
            // The reticle's second child holds the Text label that shows the current interacting
            // ID.
            UIManager.Instance.inventoryReticle.transform.GetChild(1).GetComponent<Text>().text =
                InteractableItem.CurrentInteractingID;
        }

        // Each contained trigger reports interactions to InteractedWithSubItem until Drop
        // unsubscribes it.
        if (useSubItems)
        {
            //handle sub items
            foreach (InteractableTrigger i in contained)
            {
                i.OnInteract += InteractedWithSubItem;
            }
        }

        // Dims emission on every Standard shared material, which also affects other objects using
        // the same materials until the color is restored.
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i] == null)
                continue;
            if (renderers[i].sharedMaterial == null)
                continue;
            if (renderers[i].sharedMaterial.shader.name != "Standard")
                continue;
            renderers[i].sharedMaterial.SetColor("_EmissionColor", new Color(AmbientLightR, AmbientLightG, AmbientLightB, 1.0f));
        }

        if (GetComponent<ARInfoManager>() && GetComponent<ARInfoManager>().ARInfo != null)
        {
            Destroy(GetComponent<ARInfoManager>().ARInfo);
        }

        // For objects tagged "Clothes" the pickup handlers fire at once, so when AddToInventory
        // was subscribed above, the item goes straight to the inventory.
        if (tag == "Clothes")
        {
            UIManager.Instance.PickupButtonPressed();
        }

        Debug.Log(name + " picked up.");
    }

    /// <summary>
    /// Moves a clicked sub-item into the contents; interactions are ignored while a separate
    /// source's OriginalState is true.
    /// </summary>
    private void InteractedWithSubItem(InteractableItem item)
    {
        Debug.Log("Interacted with sub item");
        if (item == null) return;
        if (itemOpenStateSource != this && itemOpenStateSource.OriginalState) return;

        // The trigger object is hidden rather than destroyed, so Drop can show it again.
        item.gameObject.SetActive(false);
        // Prepends the ID: contents ["A"] plus sub-item "B" become ["B", "A"].
        string[] containsItemsCopy = new string[containsItems.Length + 1];
        for (int k = 0; k < containsItemsCopy.Length - 1; ++k)
        {
            containsItemsCopy[k + 1] = containsItems[k];
        }
        containsItemsCopy[0] = item.ID;
        
        containsItems = containsItemsCopy;
        
        OnContainsChanged();
    }
    
    /// <summary>
    /// Puts browsing back on the container slot after the contents change, stops listening to the
    /// open-state source so the contents can be browsed directly, and rewires the buttons.
    /// </summary>
    private void OnContainsChanged()
    {
        currentItemIndex = containsItems == null ? 0 : containsItems.Length;
        currentContainsItem = this;
        
        itemOpenStateSource.OnInteract -= InteractedWithOpenStateSource;
        if (containsItems != null && containsItems.Length > 0)
        {
            HandleEvents();

            if (cycleRightOnOpen)
            {
                if (itemOpenStateSource == this || itemOpenStateSource.OriginalState == false)
                {
                    Invoke("CycleRight", cycleRightOnOpenDelay);
                }
            }
        }
    }

    /// <summary>
    /// Reacts to the open-state source: when its OriginalState is true the contents become
    /// browsable; otherwise the arrows are hidden and the pickup and drop handlers are detached.
    /// </summary>
    private void InteractedWithOpenStateSource(InteractableItem item)
    {
        if (itemOpenStateSource.OriginalState)
        {
            if (cycleRightOnOpen && containsItems.Length > 0)
            {
                Invoke("CycleRight", cycleRightOnOpenDelay);
            }

            HandleEvents();
        }
        else
        {
            UIManager.Instance.leftArrow.gameObject.SetActive(false);
            UIManager.Instance.rightArrow.gameObject.SetActive(false);
            UIManager.Instance.RightArrowPressed -= CycleRight;
            UIManager.Instance.LeftArrowPressed -= CycleLeft;
            UIManager.Instance.PickupButtonPressed -= AddToInventory;
            UIManager.Instance.DropButtonPressed = null;
        }
    }

    /// <summary>
    /// Handler on each spawned contained item's OnAddToInventory and OnDropped events; it deletes
    /// that item's ID from the contents and moves the view back one slot.
    /// </summary>
    private void RemovedContainsItemFromContainer(InteractablePickup pickup)
    {
        // If the ID is no longer in the contents there is nothing to remove, so only the handlers
        // are detached.
        if (containsItems.Where(x => x == pickup.ID).ToArray().Length == 0)
        {
            //means we didn't remove it
            currentContainsItem.OnPickedUp -= RemovedContainsItemFromContainer;
            currentContainsItem.OnDropped -= RemovedContainsItemFromContainer;
            return;
        }

        // The ID is taken from the item on show, and every entry equal to it is removed, so
        // duplicates go together.
        string containsID = currentContainsItem.ID;

        if (useSubItems)
        {
            // First throws if no trigger carries the ID, so with useSubItems each content ID needs
            // a matching trigger.
            GameObject subObject = contained.First(x => x.ID == containsID).gameObject;
            contained = contained.Where(x => x.ID != containsID).ToArray();
            Destroy(subObject);
        }

        containsItems = containsItems.Where(x => x != containsID).ToArray();
        

        currentContainsItem.OnPickedUp -= RemovedContainsItemFromContainer;
        currentContainsItem.OnDropped -= RemovedContainsItemFromContainer;
        // Clearing the reference makes CycleLeft skip the slide-out of the item that is already
        // gone. With ["A","B","C"] viewed at index 1, removal leaves two IDs and CycleLeft
        // computes (1 - 1 + 3) % 3 = 0, showing "A". With a single ID at index 0 it computes (0 -
        // 1 + 1) % 1 = 0, which equals the new length, so the container is shown.
        currentContainsItem = null;

        CycleLeft();

        // Back on the container with the inventory closed, the pickup button is restored under the
        // same database rule as in Pickup.
        if (currentContainsItem == this && Inventory.Instance.InventoryOpen == false)
        {
            if (ItemDatabase.Instance.GetData(ID).containsItems == null || ItemDatabase.Instance.GetData(ID).containsItems.Length == 0)
            {
                if (canBePickedUp)
                {
                    UIManager.Instance.PickupButtonPressed += AddToInventory;
                    UIManager.Instance.pickupButton.gameObject.SetActive(true);
                }
            }
        }
        else if (currentContainsItem != this)
        {
            UIManager.Instance.dropButton.gameObject.SetActive(true);
            UIManager.Instance.pickupButton.gameObject.SetActive(true);
        }

        if (currentContainsItem == this)
        {
            UIManager.Instance.DropButtonPressed += Throw;
        }
    }

    /// <summary>
    /// Slides the shown item out to the left, advances the index with wrap-around, and slides the
    /// next item in from the right.
    /// </summary>
    private void CycleRight()
    {
        if (pickedUp == false) return;

        // Index Length + 1 lies outside the browsing range, so nothing moves.
        if (currentItemIndex == containsItems.Length + 1) return;
        //  The + 1 in these modulo operations is to include the container item in the iteration
        if (currentContainsItem == this)
        {
            StartCoroutine(LerpAndDestroy(transform, Vector3.zero + Vector3.forward * distanceFromScreen, Vector3.left * 2.0f + Vector3.forward * DistanceFromScreen, 0.5f));
        }
        else
        {
            currentContainsItem.OnPickedUp -= RemovedContainsItemFromContainer;
            // A spawned contained item is destroyed once it has slid out; the container itself
            // only slides aside.
            StartCoroutine(LerpAndDestroy(currentContainsItem.transform, Vector3.zero + Vector3.forward * currentContainsItem.DistanceFromScreen, Vector3.left * 2.0f + Vector3.forward * currentContainsItem.DistanceFromScreen, 0.5f, true));
        }
        
        // With two contained IDs the slots are 0, 1 and 2, and the index steps 2 to 0 to 1 to 2.
        currentItemIndex = (currentItemIndex + 1) % (containsItems.Length + 1);
        string newInstiantiatedItem = null;
        if (currentItemIndex == containsItems.Length)
        {
            currentContainsItem = this;
            gameObject.SetActive(true);
            HandleEvents();
            return;
        }
        else
        {
            newInstiantiatedItem = containsItems[currentItemIndex];
        }

        // Each contained item is shown by spawning its database prefab; a missing prefab logs an
        // error and leaves the index advanced with nothing new on show.
        GameObject obj = ItemDatabase.Instance.GetData(newInstiantiatedItem).prefab;
        if (obj == null)
        {
            Debug.LogError("This item does not have a prefab in Resources/InventoryPrefabs!");
            return;
        }
        currentContainsItem = Instantiate(obj).GetComponent<InteractablePickup>();
        // These subscriptions let the container remove the ID when the spawned item is added to
        // the inventory or dropped.
        currentContainsItem.OnAddToInventory += RemovedContainsItemFromContainer;
        currentContainsItem.OnDropped += RemovedContainsItemFromContainer;
        // Activate runs the spawned item's own pickup, parenting it to the camera and wiring its
        // buttons, before the slide-in animation moves it.
        currentContainsItem.Activate();
        StartCoroutine(LerpAndDestroy(currentContainsItem.transform, Vector3.right * 2.0f + Vector3.forward * currentContainsItem.DistanceFromScreen, Vector3.zero + Vector3.forward * currentContainsItem.DistanceFromScreen, 0.5f));
        UIManager.Instance.inventoryReticle.transform.GetChild(1).GetComponent<Text>().text = CurrentInteractingID;

        HandleEvents();

        if (currentContainsItem == this)
        {
            UIManager.Instance.DropButtonPressed = Throw;
        }
    }

    /// <summary>
    /// Slides t's local position from start to end over time seconds, starting one frame later.
    /// With time 0.5 at 60 frames per second each step adds about 0.033, so the slide takes about
    /// 30 frames.
    /// </summary>
    private IEnumerator LerpAndDestroy(Transform t, Vector3 start, Vector3 end, float time, bool destroy = false, bool hideThis = false)
    {
        yield return null;
        for (float lerp = 0.0f; lerp < 1.0f; lerp += Time.deltaTime / time)
        {
            // Stops early if t was destroyed mid-slide.
            if (t == null)
            {
                yield break;
            }
            else
            {
                t.transform.localPosition = Vector3.Lerp(start, end, lerp);
            }
            yield return null;
        }
        t.transform.localPosition = end;
        if (destroy)
        {
            Destroy(t.gameObject);
        }
        // hideThis hides this container's mesh renderers whatever t is; HandleEvents turns them
        // back on.
        if (hideThis)
        {
            foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
            {
                mr.enabled = false;
            }
        }
    }

    /// <summary>
    /// Mirrors CycleRight: the shown item slides out to the right, the container is hidden once it
    /// is out of view, and the previous slot slides in from the left.
    /// </summary>
    private void CycleLeft()
    {
        if (currentContainsItem == this)
        {
            StartCoroutine(LerpAndDestroy(transform, Vector3.zero + Vector3.forward * distanceFromScreen, Vector3.right * 2.0f + Vector3.forward * DistanceFromScreen, 0.5f, false, true));
        }
        else if (currentContainsItem != null)
        {
            // currentContainsItem is null after RemovedContainsItemFromContainer, and then no
            // slide-out runs.
            currentContainsItem.OnPickedUp -= RemovedContainsItemFromContainer;
            StartCoroutine(LerpAndDestroy(currentContainsItem.transform, Vector3.zero + Vector3.forward * currentContainsItem.DistanceFromScreen, Vector3.right * 2.0f + Vector3.forward * currentContainsItem.DistanceFromScreen, 0.5f, true));
        }
        // Adding Length + 1 before the modulo keeps the result non-negative: with two IDs, index 0
        // becomes (0 - 1 + 3) % 3 = 2, the container slot.
        currentItemIndex = (currentItemIndex - 1 + (containsItems.Length + 1)) % (containsItems.Length + 1);
        string newInstiantiatedItem = null;
        if (currentItemIndex == containsItems.Length)
        {
            currentContainsItem = this;
            // The container slides back in from one unit to the left rather than two.
            StartCoroutine(LerpAndDestroy(transform, Vector3.left * 1 + Vector3.forward * distanceFromScreen, Vector3.zero * 1 + Vector3.forward * DistanceFromScreen, 0.5f));
            gameObject.SetActive(true);
            UIManager.Instance.inventoryReticle.transform.GetChild(1).GetComponent<Text>().text = ID;
            HandleEvents();
            return;
        }
        else
        {
            newInstiantiatedItem = containsItems[currentItemIndex];
        }

        GameObject obj = ItemDatabase.Instance.GetData(newInstiantiatedItem).prefab;

        if (obj == null)
        {
            Debug.LogError("This item does not have a prefab in Resources/InventoryPrefabs!");
            return;
        }
        currentContainsItem = Instantiate(obj).GetComponent<InteractablePickup>();
        currentContainsItem.OnAddToInventory += RemovedContainsItemFromContainer;
        currentContainsItem.OnDropped += RemovedContainsItemFromContainer;
        currentContainsItem.Activate();
        StartCoroutine(LerpAndDestroy(currentContainsItem.transform, Vector3.left * 2.0f + Vector3.forward * currentContainsItem.DistanceFromScreen, Vector3.zero + Vector3.forward * currentContainsItem.DistanceFromScreen, 0.5f));
        UIManager.Instance.inventoryReticle.transform.GetChild(1).GetComponent<Text>().text = CurrentInteractingID;

        HandleEvents();

        if (currentContainsItem == this)
        {
            UIManager.Instance.DropButtonPressed = Throw;
        }
    }

    /// <summary>
    /// Sets button visibility and arrow handlers for the current slot; arrow handlers are always
    /// removed before they are added, so repeated calls never stack them.
    /// </summary>
    private void HandleEvents()
    {
        // On the container its renderers are shown again. With contents, the pickup button is
        // hidden and both its handler and the drop handler are removed; an empty container keeps
        // AddToInventory subscribed.
        if (currentContainsItem == this)
        {
            foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
            {
                mr.enabled = true;
            }
            if (containsItems.Length > 0)
            {
                UIManager.Instance.dropButton.gameObject.SetActive(true);
                UIManager.Instance.pickupButton.gameObject.SetActive(false);
                UIManager.Instance.PickupButtonPressed -= AddToInventory;
                UIManager.Instance.DropButtonPressed = null;
            }
            else
            {
                UIManager.Instance.dropButton.gameObject.SetActive(true);
                UIManager.Instance.pickupButton.gameObject.SetActive(false);
                UIManager.Instance.PickupButtonPressed += AddToInventory;
            }
        }
        else
        {
            // A spawned contained item relies on the handlers its own Pickup wired, so only the
            // buttons are shown here.
            UIManager.Instance.dropButton.gameObject.SetActive(true);
            UIManager.Instance.pickupButton.gameObject.SetActive(true);
        }

        UIManager.Instance.leftArrow.gameObject.SetActive(false);
        UIManager.Instance.rightArrow.gameObject.SetActive(false);

        UIManager.Instance.RightArrowPressed -= CycleRight;
        UIManager.Instance.LeftArrowPressed -= CycleLeft;

        if (containsItems.Length == 0)
            return;

        // With three IDs, slot 3 (the container) shows only the right arrow, slots 0 and 1 show
        // both, and slot 2 shows only the left; pressing left from slot 0 returns to the
        // container.
        if ((currentItemIndex >= 0 && currentItemIndex < containsItems.Length - 1) || currentItemIndex == containsItems.Length)
        {
            //  Displaying the container item should have "next item" have the right arrow be shown
            UIManager.Instance.rightArrow.gameObject.SetActive(true);
            UIManager.Instance.RightArrowPressed += CycleRight;
        }

        if (currentItemIndex >= 0 && currentItemIndex < containsItems.Length)
        {
            //  Disallow cycling to the player if they're seeing the base object.
            UIManager.Instance.leftArrow.gameObject.SetActive(true);
            UIManager.Instance.LeftArrowPressed += CycleLeft;
        }
    }

    private void AddToInventory()
    {
        // "Revolver" is never added: it only plays this object's AudioSource clip through
        // VoicePlayer with the second entry of the looked-up key, and only when voiceAudio is also
        // set.
        if (interactableID == "Revolver")
        {
            string[] key = KeyDatabase.Instance.GetKey("SamsonCarryAround");

            if (GetComponent<AudioSource>() != null && voiceAudio != null)
            {
                Debug.Log("Pickup sound");
                VoicePlayer.Instance.PlaySound(GetComponent<AudioSource>().clip, key[1]);
            }
        }
        else
        {
            // The flag is set before the active check, so an item that was inactive on the first
            // call is not added on later calls either.
            if (added) return;
            added = true;

            if (!gameObject.activeInHierarchy) return;

            Inventory.Instance.PickupItem(ID);

            UIManager.Instance.DropButtonPressed = null;
            UIManager.Instance.PickupButtonPressed -= AddToInventory;
            UIManager.Instance.pickupButton.gameObject.SetActive(false);
            UIManager.Instance.dropButton.gameObject.SetActive(false);
            
            if (GetComponent<InformationObject>())
            {
                GetComponent<InformationObject>().Deactivate();
                 
            }

            // Raised before the object is destroyed, so a container listening through
            // RemovedContainsItemFromContainer can remove this ID.
            OnAddToInventory?.Invoke(this);
            
            
            FinishInteraction();
            // Unity destroys the object at the end of the frame, so the tutorial flag below is
            // still set.
            Destroy(gameObject);

            if (interactableID == "Tissue") TutorialController.Instance.tissueFound = true;
        }
    }

    /// <summary>
    /// Drop handler: Drop may refuse through its canThrow check, but the button handler is cleared
    /// either way, and a Coin component is marked as thrown.
    /// </summary>
    public void Throw()
    {
        Drop();
        UIManager.Instance.DropButtonPressed = null;
        if (ID == "Coin")
        {
            if (GetComponent<Coin>())
            {
                GetComponent<Coin>().m_CoinThrown = true;
            }
        }
    }

    /// <summary>
    /// Waits ten frames after release, then launches the body along the player's facing;
    /// VelocityChange ignores mass, so a throwStrength of 5 adds 5 units per second of speed.
    /// </summary>
    private IEnumerator AddForce(Rigidbody rb)
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        yield return null;
        yield return null;
        yield return null;
        rb.isKinematic = false;

        rb.AddForce((PlayerController.Instance.transform.forward) * throwStrength, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Returns the object to the world; this is ignored while the pickup animation runs unless the
    /// inventory is open.
    /// </summary>
    public void Drop()
    {
        if (!canThrow && !Inventory.Instance.InventoryOpen) return;

        pickedUp = false;
        GameObjectExtension.SetLayer(gameObject, InteractableLayer, true);

        FinishInteraction();
        transform.parent = null;
        enabled = false;
        UIManager.Instance.PickupButtonPressed -= AddToInventory;
        UIManager.Instance.pickupButton.gameObject.SetActive(false);
        UIManager.Instance.dropButton.gameObject.SetActive(false);
        // Physics resumes at once, and AddForce pushes the body after its frame delay.
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().isKinematic = false;
            StartCoroutine(AddForce(GetComponent<Rigidbody>()));
        }

        foreach (Collider c in GetComponents<Collider>())
        {
            c.isTrigger = false;
        }

        if (containsItems != null && containsItems.Length > 0)
        {
            itemOpenStateSource.OnInteract -= InteractedWithOpenStateSource;
        }

        OnDropped?.Invoke(this);

        UIManager.Instance.inventoryReticle.gameObject.SetActive(false);
        UIManager.Instance.dropButton.gameObject.SetActive(false);
        UIManager.Instance.objectUI.SetActive(false);
        UIManager.Instance.leftArrow.gameObject.SetActive(false);
        UIManager.Instance.rightArrow.gameObject.SetActive(false);

        UIManager.Instance.RightArrowPressed -= CycleRight;
        UIManager.Instance.LeftArrowPressed -= CycleLeft;
        
        UIManager.Instance.PickupButtonPressed -= AddToInventory;
        
        // Sub-item triggers are shown and disconnected again, and the contents are emptied so the
        // next pickup rebuilds them from interactions.
        if (useSubItems)
        {
            //disable interaction with sub items
            foreach (InteractableTrigger i in contained)
            {
                i.OnInteract -= InteractedWithSubItem;
                i.gameObject.SetActive(true);
            }

            containsItems = new string[0];
        }

        // A spawned contained item on show is destroyed along with the drop.
        if (currentContainsItem != null && currentContainsItem != this)
        {
            Destroy(currentContainsItem.gameObject);
        }

        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i] == null)
                continue;
            if (renderers[i].sharedMaterial == null)
                continue;
            if (renderers[i].sharedMaterial.shader.name != "Standard")
                continue;
            renderers[i].sharedMaterial.SetColor("_EmissionColor", saveEmission[i]);
        }
    }

    /// <summary>
    /// Animates transformTarget from the pick-up point to the held pose over time seconds and
    /// blocks Drop through canThrow until it finishes; the final snap covers the last step stopping
    /// short of 1.
    /// </summary>
    private IEnumerator LerptransformTarget(Vector3 fromPos, Vector3 toPos, Quaternion fromRot, Quaternion toRot, float time, bool kinematic = true)
    {
        canThrow = false;
        for (float lerp = 0; lerp < 1.0f; lerp += Time.deltaTime / time)
        {
            transformTarget.localPosition = Vector3.Lerp(fromPos, toPos, lerp);
            transformTarget.rotation = Quaternion.Lerp(fromRot, toRot, lerp);
            yield return null;
        }
        transformTarget.localPosition = toPos;
        transformTarget.rotation = toRot;

        if (GetComponent<Rigidbody>())
        {
            // The kinematic argument defaults to true, keeping the held body out of physics.
            GetComponent<Rigidbody>().isKinematic = kinematic;
        }
        canThrow = true;
    }

    /// <summary>
    /// Runs only while held, because Awake and Drop disable the component. Each frame it applies
    /// rotation and re-asserts the shared interacting state and UI, which also puts Throw back on
    /// the drop button whenever the container is on show.
    /// </summary>
    private void Update()
    {
        Rotation();

        InteractableItem.interacting = true;
        InteractableItem.currentInteractingID = ID;
        UIManager.Instance.inventoryReticle.gameObject.SetActive(true);
        UIManager.Instance.objectUI.SetActive(true);
        UIManager.Instance.dropButton.gameObject.SetActive(true);

        if (currentContainsItem == this)
        {
            if (currentContainsItem == this)
            {
                UIManager.Instance.DropButtonPressed = Throw;
            }
        }

    }

    /// <summary>
    /// Places this object distanceFromScreen units along the camera's forward axis in world space.
    /// </summary>
    private void Position()
    {
        Quaternion originalRotation = transform.rotation;

        Vector3 currentPosition = mainCamera.transform.position + mainCamera.transform.forward * distanceFromScreen;
        transform.position = currentPosition;

        Quaternion targetRotation = transform.rotation;
        Quaternion deltaRotation = Quaternion.Inverse(originalRotation) * targetRotation;
    }

    private void Rotation()
    {
        // If we're not in hold mode then we aren't rotating.

        if (PlayerController.Instance.InputHold.Invoke() == false) return;

        // Horizontal drag turns the target about the camera's up axis in world space; a delta x of
        // 20 at 0.02 seconds per frame gives -20 * 0.02 * 10 = -4 degrees.
        Vector2 deltaPosition = PlayerController.Instance.DeltaInputPosition.Invoke();

        if (deltaPosition != Vector2.zero)
        {
            transformTarget.Rotate(mainCamera.transform.up, -deltaPosition.x * Time.deltaTime * RotationSpeed, Space.World);
        }
    }

    /// <summary>
    /// Drops the object when a press lands in the screen's outer band or when the target has left
    /// the camera's view cone.
    /// </summary>
    private void CheckDrop()
    {
        if (PlayerController.Instance.InputPress.Invoke())
        {
            Vector2 inputPosition = PlayerController.Instance.InputPosition.Invoke();
            // Normalises the press to 0..1 per axis so the band test works at any resolution.
            Vector2 inputPositionScaled = new Vector2(inputPosition.x / Screen.width, inputPosition.y / Screen.height);
            if (inputPositionScaled.x < ExitPickupScreenFraction || inputPositionScaled.x >= 1.0f - ExitPickupScreenFraction ||
                inputPositionScaled.y < ExitPickupScreenFraction || inputPositionScaled.y >= 1.0f - ExitPickupScreenFraction)
            {
                Drop();
                return;
            }
        }

        // A target more than 60 degrees off the camera's forward axis counts as out of view.
        if (Vector3.Angle(transformTarget.position - mainCamera.transform.position, mainCamera.transform.forward) > MaxDegreeDeltaForDrop)
        {
            Drop();
        }
    }
}
