/*
 * Base for objects the player can interact with. Activate raises try events, then checks the
 * required inventory items and the gun-cleaned tutorial gate; on failure it may play a voice line
 * and returns false. On success it records the static current ID, raises the instance and global
 * interact events and sets the static interacting flag, which FinishInteraction later clears after
 * raising the stop events. The static fields are shared by every instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class InteractableItem : MonoBehaviour {
	public const int InteractableLayer = 13;
	public const int ItemInHand = 18;

	/// <summary>
	/// One value for all items, set on a successful Activate and cleared by FinishInteraction.
	/// </summary>
	protected static string currentInteractingID;

	public static System.Action<string> OnGlobalInteract;
	public static event System.Action<string> OnGlobalStopInteract;
	public static event System.Action<string> OnGlobalTryInteract;

	[SerializeField] protected List<string> requireItemIDList;
	public bool requireGunCleaned;
	[SerializeField] protected bool onlyUsableWhilePickedUp;
	[SerializeField] protected string interactableID;
	[SerializeField] protected AudioSource playOnTryInteract;
	[SerializeField] protected AudioSource playOnInteract;
	[SerializeField] protected AudioSource playOnDrop;
	[SerializeField] protected AudioSource playOnCanInteract;
	[SerializeField] protected string tryKey;
	[SerializeField] protected string canKey;
	private AudioSource source;
	[SerializeField] private bool debugActivate;



	protected static bool interacting;
	public static bool Interacting {
		get { return interacting; }
	}

	public event System.Action<InteractableItem> OnTryInteract;
	public event System.Action<InteractableItem> OnInteract;
	public event System.Action<InteractableItem> OnStopInteract;

	[SerializeField] protected bool interactable = true;
	public bool OnlyUsableWhilePickedUp {
		get { return onlyUsableWhilePickedUp; }
	}
	public bool Interactable {
		get { return interactable; }
	}

	public static string CurrentInteractingID {
		get { return currentInteractingID; }
	}

	protected bool originalState = true;
	public bool OriginalState {
		get { return originalState; }
	}

	protected float lastInteractTime;

	public string ID {
		get { return interactableID; }
	}

	protected InteractablePickup pickupItem;

	protected void Awake() {
		gameObject.layer = InteractableLayer;
		source = GetComponent<AudioSource>();

		// Such items start non-interactable; Update then copies the parent pickup's PickedUp flag
		// each frame.
		if (onlyUsableWhilePickedUp) {
			interactable = false;
			pickupItem = GetComponentInParent<InteractablePickup>();
		}
	}

	public virtual bool Activate() {
		// Unity's overloaded equality makes a destroyed component compare equal to null.
		if (this == null) {
			return false;
		}

		if (OnTryInteract != null) {
			OnTryInteract(this);
		}

		if (OnGlobalTryInteract != null) {
			OnGlobalTryInteract(ID);
		}
		
		lastInteractTime = Time.unscaledTime;
		// An empty list yields one empty string, so the loop still runs once and the Interactable
		// check still applies; for example, an empty list on a non-interactable item fails.
		foreach (string item in requireItemIDList.DefaultIfEmpty(string.Empty)) {
			if (!Interactable || (item != string.Empty && !Inventory.Instance.HasItem(item))) {
				if (playOnTryInteract != null) {
					// Index 1 of the key entry is used as the subtitle.
					string[] text = KeyDatabase.Instance.GetKey(tryKey);

					PlayAudio(playOnTryInteract.clip, text[1]);
					


				} else {
					Debug.Log(playOnTryInteract);
				}
				Debug.Log("Tried Interacting with "+name);
				return false;
			}
		}

		if (requireGunCleaned && !TutorialController.Instance.GunCleaned)
		{
			if (playOnTryInteract != null)
			{
				if(TutorialController.Instance.doorFx != null)
				{ TutorialController.Instance.doorFx.SetActive(true); }
				
				
				string[] text = KeyDatabase.Instance.GetKey(tryKey);
				PlayAudio(playOnTryInteract.clip, text[1]);
			}
			Debug.Log("Tried Interacting with " + name);
			return false;
		}

		if (TutorialController.Instance != null && TutorialController.Instance.doorFx != null)
		{
			TutorialController.Instance.doorFx.SetActive(false);
		}
		
		currentInteractingID = ID;

		if (OnInteract != null) {
			OnInteract(this);
		}

		if (OnGlobalInteract != null) {
			OnGlobalInteract(this.ID);
		}
		interacting = true;

		return true;
	}

	protected void Update() {
		// Ticking debugActivate in the inspector triggers one Activate and resets itself.
		if (debugActivate) {
			debugActivate = false;
			Activate();
		}

		if (pickupItem) {
			interactable = pickupItem.PickedUp;
		}
	}

	protected void FinishInteraction() {
		if (playOnDrop != null) {
			StartCoroutine(_playDropSound());
		}


		if (OnStopInteract != null) {
			OnStopInteract(this);
		}
		if (OnGlobalStopInteract != null) {
			OnGlobalStopInteract(ID);
		}
		interacting = false;
		currentInteractingID = string.Empty;
	}

	IEnumerator _playDropSound()
	{
		// The drop sound plays half a second after the interaction ends.
		yield return new WaitForSeconds(0.5f);
		playOnDrop.PlayOneShot(playOnDrop.clip);
	}

	protected void PlayAudio(AudioClip clip) {
		source.PlayOneShot(clip);
	}

	protected void PlayAudio(AudioClip clip, string subtitle) {
		//so we call the sound here from the voice player
		VoicePlayer.Instance.PlaySound(clip, subtitle);
	}

	protected void OnDestroy() {
		// Clearing the events drops all subscribers of the destroyed item.
		OnInteract = null;
		OnStopInteract = null;
		OnTryInteract = null;
	}
}
