/*
 * Runs a gaze-based tutorial. Each frame it casts rays along the player's forward axis to
 * highlight outlined objects, show AR info on objects that are not moving, and fire gaze triggers
 * after two seconds of looking. It also closes the code panel whenever the player is away from the
 * right door. The Check and Anon methods return booleans or act when other code calls them,
 * measuring angle and distance against the player transform and the baseline pose captured in
 * Start. Anon figures are picked by index into a serialized list, and showing, animating and
 * hiding them depend on view angle, range and line of sight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Set in Start rather than Awake, so it is null to any code that reads it before this
    /// component's first frame. A second instance would overwrite it.
    /// </summary>
    public static TutorialController Instance;
    [SerializeField]
    private GameObject m_SkipTutorial;
    [SerializeField]
    private Transform m_PlayerTransform;
    [SerializeField]
    private Transform m_Revolver;
    [SerializeField]
    private PlayerController m_PlayerCont;
    /// <summary>
    /// Baseline pose captured once in Start; CheckLookAround and CheckWalkAround measure change
    /// against it.
    /// </summary>
    private Quaternion m_InitialRotation;
    private Vector3 m_InitialPosition;
    private float m_rotationDifference;
    private float m_positionDifference;
    private bool m_unknownShown = false;
    [SerializeField]
    private CloseDoor m_CloseDoor;
    [SerializeField]
    private List<GameObject> m_ANONs;
    [SerializeField]
    private List<AudioClip> m_ANONGlitchSounds;
    [SerializeField]
    private AudioSource m_ANONGlitchPlayer;
    [SerializeField]
    private List<PlateScript> m_ActivateDeactive;
    [SerializeField]
    private Transform m_rightDoor;
    [SerializeField]
    private GameObject m_codePanel;
    private bool m_codePanelShown = false;
    [SerializeField]
    private TutorialReferenceManager m_refManager;
    public bool tissueFound = false;
    public bool GunCleaned = false;
    /// <summary>
    /// Seconds of gaze accumulated by CheckTriggerReaction. It carries across frames and resets to
    /// zero when a trigger fires or when the ray hits something without a TriggerReaction.
    /// </summary>
    private float triggerProgress = 0f;
    [SerializeField]
    private Animator tutorialAnimator;
    [SerializeField]
    private Animator anonAnimator;
    [SerializeField]
    private InteractableTrigger apartmentDoor;
    [SerializeField]
    private GameObject introCam;
    [SerializeField]
    private GameObject mainCam;
    [SerializeField]
    private GameObject thirdCam;
    [SerializeField]
    private InformationObject m_tissueInfo;
    /// <summary>
    /// Cached once in Start, so objects spawned or activated later never get an outline or AR info.
    /// Entries destroyed later compare equal to null and are skipped.
    /// </summary>
    private OutlineManager[] m_outlines;
    private ARInfoManager[] m_arinfos;
    public bool codePanelOpen = false;
    public bool isInBedroom = false;
    public GameObject doorFx;
    // Start is called before the first frame update
    private void Start()
    {
        Instance = this;
        m_InitialRotation = m_PlayerTransform.transform.rotation;
        m_InitialPosition = m_PlayerTransform.transform.position;
        // Only the intro camera starts active; SwitchToPlayerControl later hands over to the main
        // camera.
        mainCam.SetActive(false);
        thirdCam.SetActive(false);
        introCam.SetActive(true);
        m_codePanel.SetActive(false);
        m_outlines = FindObjectsOfType<OutlineManager>();
        m_arinfos = FindObjectsOfType<ARInfoManager>();
    }

    // Update is called once per frame
    private void Update()
    {
        // The return value is ignored here. The call runs first for its side effect of closing the
        // code panel and restoring teleport whenever the player is away from the right door.
        ActivateCodePanel();
        //check for triggerable on overlook, trigger them
        CheckTriggerReaction();
        //check for outline to show
        CheckShowOutline();
    }
    /// <summary>
    /// Flips the plate at index i, so two calls restore the original state. An index outside the
    /// serialized list throws.
    /// </summary>
    public void ActivateDeactivatePlate(int i)
    {
        m_ActivateDeactive[i].toggle = !m_ActivateDeactive[i].toggle;
    }
    /// <summary>
    /// GameObject.Find matches only active objects by name. If none matches, or the match has no
    /// PlateScript, the call throws instead of doing nothing.
    /// </summary>
    public void ActivatePlate(string name)
    {
        GameObject.Find(name).GetComponent<PlateScript>().toggle = true;
    }
    public void DeactivatePlate(string name)
    {
        GameObject.Find(name).GetComponent<PlateScript>().toggle = false;
    }
    public bool CheckLookAround()
    {
        //check angular difference from start rotation to current rotation
        m_rotationDifference = Quaternion.Angle(m_InitialRotation, m_PlayerTransform.rotation);
        // Example: a 60 degree turn from the starting rotation returns true, while 50 degrees or
        // less returns false.
        if (m_rotationDifference > 50)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool CheckWalkAround()
    {
        //check distance from start position to current position
        m_positionDifference = Vector3.Distance(m_PlayerTransform.position, m_InitialPosition);
        // True once the player is more than one world unit from its Start position in any
        // direction, including vertically.
        if (m_positionDifference > 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void CheckShowOutline()
    {
        Debug.DrawRay(m_PlayerTransform.transform.position, m_PlayerTransform.transform.forward, Color.white);
        RaycastHit hit;
        int defaultLayer = LayerMask.NameToLayer("Default");
        int interactableLayer = LayerMask.NameToLayer("InteractableItem");
        // The ray is 3 units long and only hits the Default and InteractableItem layers, so
        // anything farther away or on other layers counts as looking at nothing.
        if (Physics.Raycast(m_PlayerTransform.transform.position, m_PlayerTransform.transform.forward, out hit, 3, (1<< interactableLayer) | (1 << defaultLayer)))
        {
            foreach (OutlineManager om in m_outlines)
            {
                if (om != null)
                {
                    // If the hit object has an Outline in its children, only the manager on the
                    // hit collider is lit and every other one is turned off. A hit without an
                    // Outline turns them all off.
                    if (hit.collider.GetComponentInChildren<Outline>() != null)
                    {
                        if (om == hit.collider.GetComponent<OutlineManager>())
                        {
                            om.transform.GetComponent<OutlineManager>().ActivateOutline();
                        }
                        else
                        {
                            om.transform.GetComponent<OutlineManager>().DeactivateOutline();
                        }
                    }
                    else
                    {
                        if (om.transform.GetComponent<OutlineManager>() != null)
                        {
                            om.transform.GetComponent<OutlineManager>().DeactivateOutline();
                        }
                    }
                }
            }
            // Only the hit object's AR info is touched here. Infos on other objects stay as they
            // were, and a missed ray leaves every info unchanged.
            foreach (ARInfoManager am in m_arinfos)
            {
                if (am != null)
                {
                    if (hit.collider.GetComponent<ARInfoManager>() != null)
                    {
                        if (am == hit.collider.GetComponent<ARInfoManager>())
                        {
                            if (hit.collider.GetComponent<Rigidbody>() != null)
                            {
                                // This is an exact zero comparison, so any leftover velocity,
                                // however small, keeps the info hidden. Objects without a
                                // Rigidbody always show it.
                                if (hit.collider.GetComponent<Rigidbody>().velocity.magnitude == 0.0f)
                                {
                                    am.transform.GetComponent<ARInfoManager>().ActivateInfo();
                                }
                                else
                                {
                                    am.transform.GetComponent<ARInfoManager>().DeactivateInfo();
                                }
                            }
                            else
                            {
                                am.transform.GetComponent<ARInfoManager>().ActivateInfo();
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Nothing was hit within range, so every outline is cleared and no highlight carries
            // over from an earlier frame.
            foreach (OutlineManager om in m_outlines)
            {
                if (om != null)
                {
                    if (om.transform.GetComponent<OutlineManager>() != null)
                    {
                        om.transform.GetComponent<OutlineManager>().DeactivateOutline();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Uses the same 3 unit, two-layer ray as CheckShowOutline. Looking at a gaze-triggered
    /// TriggerReaction turns the tracker animation on and calls Trigger after more than 2 seconds
    /// of accumulated frame time.
    /// </summary>
    public void CheckTriggerReaction()
    {
        Debug.DrawRay(m_PlayerTransform.transform.position, m_PlayerTransform.transform.forward, Color.white);
        RaycastHit hit;
        int defaultLayer = LayerMask.NameToLayer("Default");
        int interactableLayer = LayerMask.NameToLayer("InteractableItem");
        if (Physics.Raycast(m_PlayerTransform.transform.position, m_PlayerTransform.transform.forward, out hit, 3, (1 << interactableLayer) | (1 << defaultLayer)))
        {
            if (hit.collider.GetComponent<TriggerReaction>())
            {
                if (hit.collider.GetComponent<TriggerReaction>().gazeTriggered)
                {
                    tutorialAnimator.SetBool("TrackerOn", true);
                    // Example: at 60 frames per second deltaTime is about 0.0167, so the trigger
                    // fires around the 121st frame. The count then restarts, so holding the gaze
                    // fires it again about every 2 seconds.
                    triggerProgress += Time.deltaTime;
                    if (triggerProgress > 2)
                    {
                        hit.collider.GetComponent<TriggerReaction>().Trigger();

                        triggerProgress = 0f;
                    }
                }
            }
            else
            {
                // Reset happens only when the hit collider has no TriggerReaction. A missed ray,
                // or a TriggerReaction with gazeTriggered off, leaves both the progress and the
                // tracker flag unchanged.
                triggerProgress = 0f;
                tutorialAnimator.SetBool("TrackerOn", false);
            }
        }
    }
    public bool CheckTeleport()
    {
        // Returns true while the player controller has teleporting disabled, and false once
        // teleporting is allowed.
        if (!m_PlayerCont.canTeleport)
        {
            return true;
        }
        return false;
    }
    public bool CheckLookingAtRevolver()
    {
        // Takes the angle between the revolver's right axis and the player's forward, then inverts
        // it. A 180 degree angle gives 0 and passes, while 90 stays 90 and fails, so the player
        // must face within 45 degrees of the revolver's negative right axis.
        float angle = Vector3.Angle(m_Revolver.right, m_PlayerTransform.forward);
        angle = 180.0f - angle;
        if (angle < 45)
        {
            return true;
        }
        return false;
    }
    public bool CheckObjectTapped()
    {


        // Every call after pickup repeats the side effects of setting the anon animator flag and
        // making the apartment door require a cleaned gun. A revolver without InteractablePickup
        // makes this throw.
        InteractablePickup interPick = m_Revolver.GetComponent<InteractablePickup>();
        if (interPick.PickedUp)
        {
            anonAnimator.SetBool("AnonRevolverTapped", true);
            apartmentDoor.requireGunCleaned = true;
            return true;
        }
        return false;
    }
    public bool CheckUnknownShown()
    {
        return m_unknownShown;
    }
    public void SetUnknownShown()
    {
        m_unknownShown = true;
    }
    public bool LookingForTissue()
    {
        return tissueFound;
    }
    public bool CheckTagSeen(string myTag)
    {
        Debug.DrawRay(m_PlayerTransform.transform.position, m_PlayerTransform.transform.forward, Color.white);
        RaycastHit hit;
        // This ray reaches 20 units and uses the default layer mask, so the first collider on any
        // raycast layer decides the tag check.
        if (Physics.Raycast(m_PlayerTransform.transform.position, m_PlayerTransform.transform.forward, out hit, 20f))
        {
            if (hit.collider.tag == myTag)
            {
                //seen
                return true;
            }
            return false;
        }
        return false;
    }
    public void SkipTutorial()
    {
    }
    public float DistanceToAnon(int i)
    {
        return Vector3.Distance(m_ANONs[i].transform.position, m_PlayerCont.transform.position);
    }
    /// <summary>
    /// Seen means the anon lies within 25 degrees of the player's forward and the first collider on
    /// the ray toward it, within 10 units, is tagged Anon. A nearer wall blocks it.
    /// </summary>
    public bool AnonBeingSeen(int i)
    {
        float angle = Vector3.Angle(m_PlayerTransform.transform.forward, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position));
        RaycastHit hit;
        if (Physics.Raycast(m_PlayerTransform.transform.position, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position), out hit, 10))
        {
            if (angle < 25)
            {
                Debug.DrawRay(m_PlayerTransform.transform.position, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position), Color.blue);
                if (hit.collider.tag == "Anon")
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }
    public bool ActivateAnonNr(int i)
    {
        // Renderers are switched on before any check, so every call makes the anon visible even
        // when it returns false. The Animator is enabled only when the ray toward the anon, within
        // 10 units, first hits an Anon-tagged collider.
        m_ANONs[i].GetComponent<ActivateRendering>().ActivateRenderers();
        RaycastHit hit;

        float angle = Vector3.Angle(m_PlayerTransform.transform.forward, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position));
        if (Physics.Raycast(m_PlayerTransform.transform.position, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position), out hit, 10))
        {
            Debug.DrawRay(m_PlayerTransform.transform.position, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position), Color.blue);
            if (hit.collider.tag == "Anon")
            {
                m_ANONs[i].GetComponent<Animator>().enabled = true;
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// ActivateAnonNr runs first and always shows the anon. A true result needs that line-of-sight
    /// hit plus a view angle under 35 degrees, which is looser than the 25 used by AnonBeingSeen.
    /// </summary>
    public bool ReactToAnon(int i)
    {
        float angle = Vector3.Angle(m_PlayerTransform.transform.forward, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position));
        if (ActivateAnonNr(i))
        {
            if (angle < 35)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Hides the anon with no distance or angle test, unlike DeactivateAnonNr.
    /// </summary>
    public void DeactivateAnonNrImmediately(int i)
    {
        m_ANONs[i].GetComponent<ActivateRendering>().DeactivateRenderers();
    }
    /// <summary>
    /// Hides the anon only when the player is within 4 units and facing it within 35 degrees. No
    /// ray is cast, so walls do not matter. Example: 3 units away at 20 degrees hides it, but 5
    /// units away does not.
    /// </summary>
    public bool DeactivateAnonNr(int i)
    {
        float playerToAnonDistance = Vector3.Distance(m_PlayerTransform.transform.position, m_ANONs[i].transform.position);
        float angle = Vector3.Angle(m_PlayerTransform.transform.forward, (m_ANONs[i].transform.position - m_PlayerTransform.transform.position));
        if (playerToAnonDistance < 4)
        {
            if (angle < 35)
            {
                m_ANONs[i].GetComponent<ActivateRendering>().DeactivateRenderers();
                return true;
            }
        }

        return false;

    }
    public void PlayGlitchSound()
    {
        // The integer Random.Range excludes its upper bound, so any clip index from 0 to Count-1
        // can play. An empty list makes the index 0 access throw.
        m_ANONGlitchPlayer.PlayOneShot(m_ANONGlitchSounds[Random.Range(0, m_ANONGlitchSounds.Count)]);
    }
    public void OpenDoor()
    {
    }
    public void CloseDoor()
    {
    }
    public void TasksToBeDone(int audioIndex, string keyString)
    {
        // The key lookup must return at least two entries, because only the second one is passed
        // to the reference manager's audio call along with the index.
        string[] parameters = KeyDatabase.Instance.GetKey(keyString);
        m_refManager.PlayAudio(audioIndex, parameters[1]);
    }
    /// <summary>
    /// Returns true, changing nothing, when the player is within 10 units of the right door and
    /// faces it within 150 degrees. Otherwise it closes the code panel, clears codePanelOpen and
    /// re-enables teleporting. Example: standing 12 units away always closes it, whatever the
    /// angle.
    /// </summary>
    public bool ActivateCodePanel()
    {
        float angle = Vector3.Angle(m_PlayerTransform.forward, m_rightDoor.position - m_PlayerTransform.position);
        if (Vector3.Distance(m_PlayerTransform.position, m_rightDoor.position) < 10 && angle < 150)
        {
            return true;
        }

        codePanelOpen = false;
        m_codePanel.SetActive(false);
        m_PlayerCont.canTeleport = true;
        return false;
    }
    /// <summary>
    /// Timeline: the third camera turns on at once. After 1 second the intro camera turns off and
    /// the main camera turns on, and after 7.5 seconds the third camera turns off again.
    /// </summary>
    public void SwitchToPlayerControl()
    {
        thirdCam.SetActive(true);
        StartCoroutine(_DeActivateWithDelay(introCam, 1, false));
        StartCoroutine(_DeActivateWithDelay(mainCam, 1, true));
        StartCoroutine(_DeActivateWithDelay(thirdCam, 7.5f, false));
    }
    private IEnumerator _DeActivateWithDelay(GameObject gO, float waittime, bool active)
    {
        // WaitForSeconds uses scaled time, so a zero timeScale stalls the switch. A camera with
        // SetCameraToInitial is reset before it is toggled.
        yield return new WaitForSeconds(waittime);
        if (gO.GetComponent<SetCameraToInitial>() != null)
        {
            gO.GetComponent<SetCameraToInitial>().SetToInitial();
        }
        gO.SetActive(active);
    }
}
