using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class handles player translation, rotation and movement input.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// This class encapsulates the current logical state of the Player.
    /// It can be serialised as json using the <c>JsonConvert</c> class from Newtonsoft.Json.
    /// A State instance can restore itself against a given Player.
    /// </summary>
    public class State
    {
        [JsonProperty]
        private Vector3 position;

        [JsonProperty]
        private Quaternion rotation;

        /// <summary>
        /// Instantiates a new State instance.
        /// </summary>
        /// <param name="obj">the PlayerController instance from which the State will be generated</param>
        public State(PlayerController obj)
        {
            if (obj == null)
            {
                return;
            }

            position = obj.transform.position;
            rotation = obj.transform.rotation;
        }

        /// <summary>
        /// Restores the state of a given PlayerController against this State.
        /// </summary>
        /// <param name="obj">the PlayerController to restore state to</param>
        public void RestoreState(PlayerController obj)
        {
            if (obj == null)
            {
                return;
            }

            obj.Move(position);
            obj.Rotate(rotation);
        }
    }

    /// <summary>
    /// This property is used to get the player controller's current speed.
    /// When attempting to get at player speed, use this property.
    /// </summary>
    public float Speed
    {
        get => lastSpeed;
    }

    /// <summary>
    /// This property is used to get the total distance travelled in the last second.
    /// When attempting to check for player movement, use this property!
    /// </summary>
    public float LastSecondDistance
    {
        get => lastSecondDistance;
    }

    private Vector3 lastPosition;
    private Quaternion lastRotation;



    private float lastSpeed;
    private float distanceSum;
    private float lastSecondDistance;
    private float nextAverageTime;

    /// <summary>
    /// The typical height, in meters, of the player head.
    /// Used to place the stencil sphere below the player's head.
    /// </summary>
    [SerializeField]
    private float cameraHeight = 1.6f;


    /// <summary>
    /// The maximum distance, in meters, a teleport target may be snapped onto the navigation mesh.
    /// </summary>
    [SerializeField]
    private float maxNavMeshSnapDistance = 0.5f;

    /// <summary>
    /// The radius used for head collision detection.
    /// </summary>
    [SerializeField]
    private float headSize = 1f;

    /// <summary>
    /// The camera that is tethered to the player's head.
    /// </summary>
    [SerializeField]
    private Camera mainCamera;

    /// <summary>
    /// When set to <c>true</c>, a debug navigation mesh is created at startup.
    /// </summary>
    private bool showNavigationMeshOnTeleport;

    /// <summary>
    /// The material to apply to the debug navigation mesh.
    /// </summary>
    [SerializeField]
    private Material navigationMeshMaterial;

    /// <summary>
    /// The time, in seconds, touch must be held for a valid teleportation position to be selected.
    /// </summary>
    private float teleportHoldTime = 0.5f;

    /// <summary>
    /// The time, in seconds, elapsed since the current press began.
    /// </summary>
    private float moveTimer;

    private bool currentPressIsValid;

    private float teleportCD = 1f;
    private bool useDebugControls = true;

    /// <summary>
    /// A function that tells the player controller whether or not an input was just pressed.
    /// </summary>
    public Func<bool> InputPress;

    /// <summary>
    /// A function that tells the player controller whether or not an input is currently held.
    /// </summary>
    public Func<bool> InputHold;

    /// <summary>
    /// A function that tells the player controller whether or not an input was just released.
    /// </summary>
    public Func<bool> InputRelease;

    /// <summary>
    /// A function that returns the current pixel-space position of the player's input.
    /// </summary>
    public Func<Vector2> InputPosition;

    /// <summary>
    /// A function that returns the change in pixel-space position of the player's input last frame.
    /// </summary>
    public Func<Vector2> DeltaInputPosition;


    private Vector2 lastInputPosition;

    /// <summary>
    /// A reference for instantiating an indicator prefab.
    /// </summary>
    [SerializeField]
    private GameObject teleportIndicatorPrefab;

    private MeshRenderer teleportIndicator;
    private GameObject navMeshObj;

    private Coroutine interactCoroutine;

    private const float DebugMoveSpeed = 3f;
    private const float DebugRotationSpeed = 120f;

    /// <summary>
    /// The player controller singleton. Do not modify.
    /// </summary>
    public static PlayerController Instance;

    /// <summary>
    /// Use this to check whether or not the player is eligible for teleporting.
    /// </summary>
    public bool canTeleport;

    private float thisTeleportCD;

    private bool dashing;

    [SerializeField]
    private float dashTime = 0.5f;

    [SerializeField]
    private float circleScale = 2f;

    [SerializeField]
    private float circleHeight = 0.5f;

    /// <summary>
    /// The transform of the stencil sphere that follows the player.
    /// </summary>
    [SerializeField]
    private Transform stencilSphere;

    [SerializeField]
    private GameObject codePanel;

    /// <summary>
    /// Get all the systems ready for input.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            throw new Exception("There are multiple PlayerController Objects in the scene!");
        }

        Instance = this;
    }



    // Start is called before the first frame update
    private void Start()
    {
        InputPress = () => Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
        InputHold = () => Input.touchCount > 0;
        InputPosition = () => Input.touches[0].position;
        InputRelease = () => Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended;

        DeltaInputPosition = () =>
        {
            if (InputPress())
            {
                return Vector2.zero;
            }

            return InputPosition() - lastInputPosition;
        };

        lastPosition = transform.position;
        lastRotation = transform.rotation;

        teleportIndicator = Instantiate(teleportIndicatorPrefab).GetComponent<MeshRenderer>();

        thisTeleportCD = teleportCD;

        if (showNavigationMeshOnTeleport)
        {
            var triangulation = UnityEngine.AI.NavMesh.CalculateTriangulation();
            Mesh mesh = new Mesh
            {
                vertices = triangulation.vertices,
                triangles = triangulation.indices
            };

            var go = new GameObject("NavigationMesh");

            var meshFilter = go.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;

            var meshRendererComponent = go.AddComponent<MeshRenderer>();
            meshRendererComponent.sharedMaterial = navigationMeshMaterial;
            meshRendererComponent.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 0.1f, go.transform.position.z);

            navMeshObj = go;
        }
    }

    /// <summary>
    /// Update all player systems, and check if there were valid inputs to act upon.
    /// </summary>
    private void Update()
    {
        if (InputPress())
        {
            if (!InteractableItem.Interacting)
            {
                StartMoveInput();
            }
        }

        if (InputRelease())
        {
            TryInteract();
        }


        if (InputHold())
        {
            HoldingMoveInput();
        }
        else
        {
            currentPressIsValid = false;
            if (teleportIndicator != null)
            {
                teleportIndicator.gameObject.SetActive(false);
            }
            if (navMeshObj != null)
            {
                navMeshObj.SetActive(false);
            }
        }

        if (!dashing)
        {
            CheckCollision();
        }

        UpdateSpeed();

        lastPosition = transform.position;
        lastRotation = transform.rotation;

        if (stencilSphere != null)
        {
            stencilSphere.position = transform.position + Vector3.down * cameraHeight;
        }
    }

    /// <summary>
    /// Overrides the player's movement for the latest frame by reversing player transform changes logged during that frame.
    /// </summary>
    public void ReverseLastFramesTransformChanges()
    {
        transform.parent.Translate(lastPosition - transform.position, Space.World);

        var lastFramesRotation = transform.rotation * Quaternion.Inverse(lastRotation);
        lastFramesRotation.ToAngleAxis(out var angle, out var axis);

        transform.parent.RotateAround(transform.position, axis, -angle);
    }

    /// <summary>
    /// Update the latest movement speed calculation.
    /// </summary>
    private void UpdateSpeed()
    {
        lastSpeed = Mathf.Abs((transform.position - lastPosition).sqrMagnitude);

        distanceSum += lastSpeed;

        if (Time.time > nextAverageTime)
        {
            nextAverageTime = Time.time + 0.25f;
            lastSecondDistance = distanceSum;
            distanceSum = 0;
        }
    }

    /// <summary>
    /// Update the lastInputPosition variable after all player controller functions run.
    /// </summary>
    private void LateUpdate()
    {
        UpdateLastInput();
    }

    /// <summary>
    /// Update the lastInputPosition variable.
    /// </summary>
    private void UpdateLastInput()
    {
        if (Input.touchCount > 0)
        {
            lastInputPosition = InputPosition();
        }
    }

    /// <summary>
    /// A function to override the player's rotation with the provided rotation.
    /// </summary>
    /// <param name="rotation"></param>
    public void Rotate(Quaternion rotation)
    {
        var difference = transform.rotation * Quaternion.Inverse(rotation);
        difference.ToAngleAxis(out var angle, out var axis);

        transform.parent.RotateAround(transform.position, axis, -angle);
    }

    private void DebugMovement()
    {
        if (Input.GetKey(KeyCode.W))
        {
            var direction = transform.forward;
            direction.y = 0;
            transform.Translate(direction * DebugMoveSpeed * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.S))
        {
            var direction = -transform.forward;
            direction.y = 0;

            transform.Translate(direction * DebugMoveSpeed * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.A))
        {
            var direction = -transform.right;
            direction.y = 0;

            transform.Translate(direction * DebugMoveSpeed * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.D))
        {
            var direction = transform.right;
            direction.y = 0;

            transform.Translate(direction * DebugMoveSpeed * Time.deltaTime, Space.World);
        }

        transform.Rotate(new Vector3(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X")) * DebugRotationSpeed * Time.unscaledDeltaTime);
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Performs overlap collision detection around the player's head to prevent movement through walls.
    /// </summary>
    private void CheckCollision()
    {
        var playerCollisionMask = 1 << Data.GameLayers.PlayerCollisionLayer;
        var middleCollisionMask = 1 << LayerMask.NameToLayer("MiddleCollision");
        var characterLightingMask = 1 << LayerMask.NameToLayer("CharacterLighting");
        var floorMask = 1 << LayerMask.NameToLayer("Floor");

        int finalMask =  playerCollisionMask | middleCollisionMask | characterLightingMask | floorMask;

        var overlaps = Physics.OverlapSphere(transform.position, headSize, finalMask);

        if (overlaps.Length <= 0)
        {
            return;
        }

        foreach (var overlap in overlaps)
        {
            if (overlap.tag != "HideZone" && overlap.tag != "MainCamera" && overlap.tag != "Target" && overlap.tag != "MinimapRaycastCube" && overlap.tag != "NavMesh" && overlap.tag != "SecurityCam")
            {
                transform.parent.Translate(lastPosition - transform.position, Space.World);
            }
        }


    }

    /// <summary>
    /// Prepare the teleporter system for a requested teleportation.
    /// </summary>
    private void StartMoveInput()
    {
        moveTimer = 0f;
        currentPressIsValid = true;
    }

    /// <summary>
    /// Perform raycast collision detection from the player transform to the position of player input, ignoring specific colliders.
    /// Should the ray hit any interactable item, activate it.
    /// </summary>
    /// <returns><c>true</c> if an interactable item was hit; otherwise, <c>false</c>.</returns>
    private bool TryInteract()
    {
        var ray = mainCamera.ScreenPointToRay(InputPosition());

        var playerCollisionMask = 1 << LayerMask.NameToLayer("PlayerCollision");
        int interactableItemMask = 1 << InteractableItem.InteractableLayer;
        int anonLightingMask = 1 << LayerMask.NameToLayer("AnonLighting");
        int finalMask = ~(interactableItemMask | playerCollisionMask | 1 << InteractableItem.ItemInHand | anonLightingMask);

        var rayHit = Physics.Raycast(ray, out var hit, float.PositiveInfinity, finalMask);
        var distanceToHighlightCollider = !rayHit ? float.PositiveInfinity : Vector3.Distance(transform.position, hit.point);

        Debug.DrawRay(ray.origin, ray.direction * distanceToHighlightCollider, Color.magenta, 1f);

        RaycastHit[] hits = Physics.RaycastAll(ray, distanceToHighlightCollider, 1 << InteractableItem.ItemInHand | 1 << InteractableItem.InteractableLayer);

        var orderedHits = new List<RaycastHit>(hits);

        hits = orderedHits.OrderBy(o => Vector3.Distance(o.point, transform.position)).ToArray();

        // Check where all the hits are
        if (TutorialController.Instance != null && TutorialController.Instance.codePanelOpen)
        {
            Debug.Log("Should retuzrn false");
            return false;
        }

  
        foreach (var v in hits)
        {
            Debug.Log("Name " + v.collider.name + " distance " + Vector3.Distance(v.point, transform.position));
            if(v.collider.gameObject.layer == LayerMask.NameToLayer("ItemInHand"))
            {
                Debug.Log("Collision with : " + v.collider.name);
                if(TutorialController.Instance != null && !TutorialController.Instance.GunCleaned && v.collider.tag == "Revolver" && Inventory.Instance.HasItem("Tissue"))
                {
                    v.collider.GetComponentInChildren<FingerPrint>().Clear();
                    TutorialController.Instance.GunCleaned = true;
                }

            }

            if (v.collider.gameObject.GetComponent<RecordPlayer>())
            {
                v.collider.GetComponent<RecordPlayer>().PlayRecord();
            }
            if (v.collider.gameObject.GetComponent<TriggerReaction>() && v.collider.gameObject.GetComponent<TriggerReaction>().gazeTriggered)
            {
                v.collider.GetComponent<TriggerReaction>().Trigger();
            }
            if (v.collider.gameObject.GetComponent<NewtonsCradle>())
            {
                v.collider.GetComponent<NewtonsCradle>().startTickTack();
            }
            if(v.collider.gameObject.GetComponent<Ashtray>())
            {
                v.collider.GetComponent<Ashtray>().turn();
            }
        }
        
        foreach (var hit1 in hits)
        {
            if(hit1.collider.GetComponent<InteractableItem>() != null && hit1.collider.GetComponent<InteractableItem>().OnlyUsableWhilePickedUp && !InteractableItem.Interacting)
            {
                continue;
            }
            Debug.Log("Hit " + hit1.transform.name + "; " + hit1.transform.gameObject.layer);
            var items = hit1.collider.GetComponents<InteractableItem>();

            //Getting Information Objects
            var parent = hit1.transform;
            while(parent.parent != null)
            {
                parent = parent.parent;
            }

            var infoObjects = parent.GetComponentsInChildren<InformationObject>();

            foreach(var infoObject in infoObjects)
            {
                if(infoObject.ShowOnInteract)
                {
                    infoObject.Activate(true);
                }
            }

            foreach (var item in items)
            {
                if(InteractableItem.Interacting && !item.OnlyUsableWhilePickedUp && InteractableItem.CurrentInteractingID != item.ID)
                {
                    continue;
                }
                Debug.Log(item.name + " is " + item.Interactable);
                if (item.Interactable)
                {
                    item.Activate();
                    PlayInteractAnimation(hit1.point);
                }
            }

            if (items.Length > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Update the teleport indicator while input is held, and dash to the indicated position once the hold time has elapsed.
    /// </summary>
    private void HoldingMoveInput()
    {
        if (!currentPressIsValid || !canTeleport)
        {
            return;
        }

        moveTimer += Time.deltaTime;

        var remaining = (teleportHoldTime - moveTimer) / teleportHoldTime;
        teleportIndicator.gameObject.transform.localScale = new Vector3(remaining * circleScale, circleHeight, remaining * circleScale);

        var indicatorColor = teleportIndicator.sharedMaterial.color;
        teleportIndicator.sharedMaterial.color = new Color(indicatorColor.r, indicatorColor.g, indicatorColor.b, Mathf.Clamp(0.8f - remaining, 0f, 1f));

        var holdComplete = moveTimer >= teleportHoldTime;

        teleportIndicator.gameObject.SetActive(false);

        var ray = mainCamera.ScreenPointToRay(InputPosition());

        var playerCollisionMask = 1 << Data.GameLayers.PlayerCollisionLayer;
        var middleCollisionMask = 1 << LayerMask.NameToLayer("MiddleCollision");
        var characterLightingMask = 1 << LayerMask.NameToLayer("CharacterLighting");
        var floorMask = 1 << LayerMask.NameToLayer("Floor");

        int finalMask = playerCollisionMask | middleCollisionMask | characterLightingMask | floorMask;

        var rayHit = Physics.Raycast(ray, out var hit, 1000f, finalMask);
        if (rayHit)
        {
            rayHit = Physics.Raycast(hit.point + Vector3.up * 0.1f, Vector3.down, out hit, 11f);
        }

        if (codePanel != null && codePanel.activeInHierarchy)
        {
            return;
        }

        if (rayHit && (hit.collider.tag == "Door" || hit.collider.GetComponent<InteractablePickup>() != null))
        {
            Debug.Log("Hit door");
            return;
        }

        if (rayHit && canTeleport)
        {
            var offset = hit.point - transform.position;
            if (offset.magnitude > stencilSphere.localScale.x / 2f)
            {
                offset.Normalize();
                offset *= stencilSphere.localScale.x / 2f;
            }

            rayHit = Physics.Raycast(transform.position + offset + Vector3.up * 0.1f, Vector3.down, out hit, 11f);

            var navMeshHit = default(UnityEngine.AI.NavMeshHit);
            var onNavMesh = false;
            if (rayHit)
            {
                onNavMesh = UnityEngine.AI.NavMesh.SamplePosition(hit.point, out navMeshHit, maxNavMeshSnapDistance, UnityEngine.AI.NavMesh.AllAreas);
            }

            if (onNavMesh)
            {
                teleportIndicator.gameObject.SetActive(true);
                teleportIndicator.transform.position = navMeshHit.position;
                if (holdComplete)
                {
                    Dash(navMeshHit.position);
                }
            }
        }

        if (holdComplete && canTeleport)
        {
            currentPressIsValid = false;
            thisTeleportCD = teleportCD;
            canTeleport = false;
        }

        if (!canTeleport)
        {
            Debug.Log("Wait " + thisTeleportCD + " seconds till you can teleport");
        }
    }

    /// <summary>
    /// Override player's position with the given position.
    /// </summary>
    /// <param name="position"></param>
    public void Move(Vector3 position)
    {
        position -= transform.position;
        transform.parent.position += new Vector3(position.x, 0, position.z);
    }

    /// <summary>
    /// Translates the player by the given translation, disregarding the vertical component of the vector.
    /// </summary>
    /// <param name="translation"></param>
    public void Translate(Vector3 translation)
    {
        translation.y = 0;
        transform.parent.position += translation;
    }

    /// <summary>
    /// Begins a dash lasting dashTime seconds towards a specified position.
    /// </summary>
    /// <param name="position">The position to move towards.</param>
    public void Dash(Vector3 position)
    {
        StartCoroutine(_Dash(position));
    }

    [SerializeField]
    private AudioSource dashSound;

    private IEnumerator _Dash(Vector3 position)
    {
        if (dashSound != null)
        {
            dashSound.PlayOneShot(dashSound.clip);
        }

        dashing = true;

        var delta = position - transform.position;

        for (float t = 0f; t < 1; t += Time.deltaTime / dashTime)
        {
            Translate(delta * (Time.deltaTime / dashTime));

            yield return null;
        }

        Move(position);

        dashing = false;
    }

    /// <summary>
    /// Displays a visual cue indicating the player has attempted to interact with an item at the given world position.
    /// </summary>
    /// <param name="position">the world position to display the effect at</param>
    public void PlayInteractAnimation(Vector3 position)
    {
        if (interactCoroutine != null)
        {
            StopCoroutine(interactCoroutine);
        }
    }

    private void FixedUpdate()
    {
        TeleportCooldown();
    }
    private void TeleportCooldown()
    {
        if (thisTeleportCD > 0)
        {
            thisTeleportCD -= Time.deltaTime;
            if (UIEffectsManager.Instance != null && UIEffectsManager.Instance.teleportCooldownIndicator != null)
            {
                UIEffectsManager.Instance.teleportCooldownIndicator.fillAmount = thisTeleportCD / teleportCD;
            }
        }
        else
        {
            canTeleport = true;
        }
    }

    public void ActivateGlitch(bool onOff)
    {
        var glitchEffect = GetComponent<MobileGlitchCameraShader>();
        if (glitchEffect)
        {
            glitchEffect.enabled = onOff;
        }
    }


}
