using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages UI based elements.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// The Instance
    /// </summary>
    public static UIManager Instance;

    /// <summary>
    /// Prefab of Reticle
    /// </summary>
    public Reticle reticlePrefab;

    /// <summary>
    /// Value with the left, top, right and bottom boundaries of the screen
    /// </summary>
    private Vector4 screenValues;

    public Button dropButton;
    public Button pickupButton;
    public Button leftArrow;
    public Button rightArrow;
    public Button inventoryButton;

    public Button placeButton;

    public GameObject gameOver;

    /// <summary>
    /// Reticle that's in the inventory.
    /// </summary>
    public RectTransform inventoryReticle;
    public GameObject objectUI;

    /// <summary>
    /// Amount of time each Information Object needs to be looked upp before activating them (in seconds)
    /// </summary>
    [SerializeField]
    private float informationObjectLookTime = 1;

    /// <summary>
    /// List of activated Information Objects
    /// </summary>
    public HashSet<InformationObject> activated = new HashSet<InformationObject>();

    /// <summary>
    /// List of Information Objects to remove from the activated list
    /// </summary>
    HashSet<InformationObject> remove = new HashSet<InformationObject>();

    /// <summary>
    /// Percentage, from the middle of the screen, that needs to contain the Information Object in order for it to be able to start activating
    /// </summary>
    [SerializeField]
    private float activateInformationObjectScreenSection = 0.3f;

    /// <summary>
    /// The max distance between the MainCam and the Information Object before it can be activated
    /// </summary>
    [SerializeField]
    private float informationObjectMaxDistance = 1;

    [SerializeField]
    private Camera mainCam;

    public System.Action DropButtonPressed;
    public System.Action PickupButtonPressed;
    public System.Action PlaceButtonPressed;
    public System.Action RightArrowPressed;
    public System.Action LeftArrowPressed;

    public Animator tutorialAnimator;

    private void Awake()
    {
        var itemDatabase = ItemDatabase.Instance;
        // Instance is set in Awake, so other scripts can reach it from their Start.
        Instance = this;
        // The gaze window is inset by the section fraction on each side. With 0.3 on a 1000 px
        // wide screen, x must lie between 300 and 700. Screen size is read only here.
        screenValues = new Vector4(Screen.width * activateInformationObjectScreenSection, Screen.height * activateInformationObjectScreenSection, Screen.width - (Screen.width * activateInformationObjectScreenSection), Screen.height - (Screen.height * activateInformationObjectScreenSection));
    }

    void Update()
    {
        UpdateInformationObjects();
    }

    /// <summary>
    /// Activates without waiting for the look timer and marks the object as already activated.
    /// </summary>
    public void ActivateIOImmediately(InformationObject obj)
    {
        Debug.Log("Activating : " + obj);
        activated.Add(obj);
        obj.Activate(false);
        obj.alreadyActivated = true;
    }

    /// <summary>
    /// Checks which InformationObjects can be activated and handles their activation and deactivation states
    /// </summary>
    private void UpdateInformationObjects()
    {
        // The set is reused every frame, so it is emptied first.
        remove.Clear();
        bool needsUpdating = false;

        foreach (var obj in InformationObject.InformationObjects)
        {
            // Destroyed objects compare equal to null. They are skipped here and purged after the
            // loops, since the collections cannot change during foreach.
            if (obj == null)
            {
                needsUpdating = true;
                continue;
            }

            // An object only counts while the interaction state matches its
            // OnlyVisibleWhileInteracting flag.
            if (InteractableItem.Interacting != obj.OnlyVisibleWhileInteracting)
                continue;

            Vector2 objScreenPos;
            if (mainCam != null)
                objScreenPos = mainCam.WorldToScreenPoint(obj.transform.position);
            else
                continue;

            if (!activated.Contains(obj) &&                                 // If not already activated,
                objScreenPos.x >= screenValues.x &&                     // the x screenposition of the item is greater than the left boundary
                objScreenPos.y >= screenValues.y &&                     // the y screenposition of the item is greater than the top boundary
                objScreenPos.x <= screenValues.z &&                     // the x screenposition of the item is smaller than the right boundary and
                objScreenPos.y <= screenValues.w &&                     // the y screenposition of the item is smaller than the bottom boundary,
                Vector3.Distance(mainCam.transform.position, obj.transform.position) < informationObjectMaxDistance) // as well as that the distance to the obj is small enough
            {
                // While the inventory is open the timer keeps growing, so the object fires on the
                // first frame it closes if it is still in view.
                if (obj.lookTime > informationObjectLookTime && !Inventory.Instance.InventoryOpen)  // If the time needed to activate is fulfilled, activate the object
                {
                            // Objects already activated immediately are not activated here again; the
                            // timer resets either way.
                            if(!obj.alreadyActivated)
                            {
                            obj.Activate(false);
                            activated.Add(obj);
                            Debug.Log("Obj name " + obj.name);
                            }
                    
                    obj.lookTime = 0.0f;
                }
                else                            // Otherwise, update the "look time" timer
                    obj.lookTime += Time.deltaTime;
            }
            else                                // If something interruptis the reading of the obj, reset the timer
                obj.lookTime = 0.0f;
        }

        foreach (var obj in activated)     // Go through all the activated objects and update them/mark them for removal
        {
            if (obj == null)
            {
                needsUpdating = true;
                continue;
            }

            // Objects that leave the window or the matching interaction state are queued for
            // removal, but still get UpdateInformationObject this frame.
            Vector2 objScreenPos = mainCam.WorldToScreenPoint(obj.transform.position);

            if (InteractableItem.Interacting == obj.OnlyVisibleWhileInteracting &&   // if only visible while interacting
                objScreenPos.x >= screenValues.x &&               // the x screenposition of the item is greater than the left boundary
                objScreenPos.y >= screenValues.y &&               // the y screenposition of the item is greater than the top boundary
                objScreenPos.x <= screenValues.z &&               // the x screenposition of the item is smaller than the right boundary and
                objScreenPos.y <= screenValues.w)
            {

            }
            else
            {
                remove.Add(obj);
            }
            obj.UpdateInformationObject();
        }

        // Removal happens after the loop because a HashSet cannot change while it is enumerated.
        foreach (var obj in remove)        // Let Information Objects that need is mark iteself for removal, knowing when to do so and remove them
        {
            activated.Remove(obj);
            obj.Deactivate();
        }
        if (needsUpdating)
        {
            InformationObject.InformationObjects.RemoveAll(x => x == null);
            activated.RemoveWhere(x => x == null);
        }
    }

    /// <summary>
    /// Button handlers forward to subscribers. With none subscribed a press does nothing; pickup
    /// and place also log it.
    /// </summary>
    public void OnDropButtonPressed()
    {
        if(DropButtonPressed != null)
            DropButtonPressed();
    }

    public void OnPickupButtonPressed()
    {
        Debug.Log("PickupButtonpressed");
        if (PickupButtonPressed != null)
            PickupButtonPressed();
        else
            Debug.Log("Pickup button null");
    }
    
    public void OnPlaceButtonPressed()
    {
        if (PlaceButtonPressed != null)
            PlaceButtonPressed();
        else
            Debug.Log("Place button null");
    }

    public void OnRightArrowButtonPressed()
    {
        if(RightArrowPressed != null)
            RightArrowPressed();
    }

    public void OnLeftArrowButtonPressed()
    {
        if (LeftArrowPressed != null)
            LeftArrowPressed();
    }

    public void GameOver()
    {
        StartCoroutine(_GameOver());
    }
    /// <summary>
    /// The game over panel appears 3 seconds after the call.
    /// </summary>
    private IEnumerator _GameOver()
    {
        yield return new WaitForSeconds(3);
        gameOver.SetActive(true);
            
    }

}
