/*
 * Base for trigger-driven objects: Awake subscribes OnTriggered to the assigned trigger's
 * OnInteract, if any.
 */
using UnityEngine;

public abstract class InteractableReciever : MonoBehaviour {
	[SerializeField] private InteractableTrigger trigger;

	protected void Awake() {
		if (trigger != null) {
			trigger.OnInteract += OnTriggered;
		}
	}

	protected abstract void OnTriggered(InteractableItem item);
}
