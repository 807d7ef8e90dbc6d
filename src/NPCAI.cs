/*
 * Per-NPC hub the animator state behaviours read their references from: manager, player, eyes,
 * last-seen position and the NPCs to alarm. It also owns the seen indicator image and the cached
 * base speed, and turns events (hit, wake-up, thrown object, alarm, spotted, caught) into animator
 * bools or C# events. LocomotionSetup consumes OnHit and OnWakeUp and calls back HandleTransition
 * during the revive-to-idle transition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class NPCAI : MonoBehaviour, IAI
{
    [SerializeField] private NPCManager _npcManager;
    [SerializeField] private Player _player;
    [SerializeField] private Transform _eyes;
    /// <summary>
    /// Written by ObjectThrown and StateChase, and used as the destination by the chase and
    /// distracted states.
    /// </summary>
    [SerializeField] private Vector3 _playerLastSeen;
    [SerializeField] private List<NPCAI> _alarmNPCs;
    public event System.Action OnHit = delegate { };
    public event System.Action OnWakeUp = delegate { };

    [SerializeField] private Image seenIndicator;
    private float _lastSeenValue;
    private float initialSpeed;
    [SerializeField] private Animator animator;
    [SerializeField] private LocomotionSetup locomotionAnimator;
    [SerializeField] private RootMotion.Dynamics.PuppetMaster puppetMaster;
    public NPCManager NPCManager
    {
        get { return _npcManager; }
    }
    public Player Player
    {
        get { return _player; }
    }
    public Transform Eyes
    {
        get { return _eyes; }
    }
    public Vector3 PlayerLastSeen
    {
        get { return _playerLastSeen; }
        set { _playerLastSeen = value; }
    }

    public List<NPCAI> AlarmNPCs
    {
        get { return _alarmNPCs; }
    }

    public float LastSeenValue
    {
        get { return _lastSeenValue; }
        set { _lastSeenValue = value;}
    }

    void Awake()
    {
        //OK its not the best code but need to hurry.
        if (locomotionAnimator == null)
        {
            // Falls back to a LocomotionSetup on the same object; the subscription on the next
            // line needs one to exist.
            locomotionAnimator = GetComponent<LocomotionSetup>();
        }
        locomotionAnimator.OnTransitionReviveIdle += HandleTransition;
    }

    // Start is called before the first frame update
    void Start()
    {
        // haven't found the player
        seenIndicator.fillAmount = 0f;
        if (GetComponent<NavMeshAgent>())
        {
            // Cached before states change agent.speed, so they can scale from the base value;
            // StateChase runs at three times this.
            initialSpeed = GetComponent<NavMeshAgent>().speed;
        }
        else
        {
            initialSpeed = 5f;
        }
    }

    void Update()
    {
    }

    // Called to update visual indicator of opponent sighted
    public void SeenIndicator(float fillValue)
    {
        if (seenIndicator)
        {
            seenIndicator.color = Color.white;
            seenIndicator.fillAmount = fillValue;
        }
    }

    // Called to update visual indicator of opponent sighted
    public void SeenIndicatorPulse()
    {
        if (seenIndicator)
        {
            // PingPong(Time.time, 1) rises from 0 to 1 and back every 2 seconds, so the image
            // fades between opaque and transparent white on that cycle.
            seenIndicator.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), Mathf.PingPong(Time.time, 1));
        }
    }
    public float GetInitialSpeed()
    {
        return initialSpeed;
    }
    public void IAmHit()
    {
        // LocomotionSetup answers this event by firing its "Nockout" trigger.
        OnHit();

        animator.SetBool("knockedOut", true);

        GetComponent<NavMeshAgent>().speed = 0;
        puppetMaster.pinWeight = 0f;
        puppetMaster.state = RootMotion.Dynamics.PuppetMaster.State.Dead;
    }
    public void WakeUp()
    {
        OnWakeUp();
    }
    public void ObjectThrown(Vector3 invPos)
    {
        // A thrown object's position reuses PlayerLastSeen as the spot StateDistracted walks to.
        PlayerLastSeen = invPos;
        animator.SetBool("distracted", true);
    }
    private void HandleTransition()
    {
        // Invoked by LocomotionSetup on each frame of the reviving-to-idle transition.
        animator.SetBool("wakingUp", true);
    }
    public void IAmAlarmed()
    {
        animator.SetBool("alarmed", true);
        Debug.Log("I have been alarmed");
    }
    public void PlayerSpotted()
    {
        locomotionAnimator.HandlePlayerSpotted();
    }
    public void PlayerCatched()
    {
        Debug.Log("Player catched");
        locomotionAnimator.HandlePlayerCatched();
        SeenIndicator(1f);
    }
}
