/*
 * Toggles the required Light each time the linked trigger fires; base.Awake keeps the trigger
 * subscription.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class InteractableLight : InteractableReciever {
	private Light light;

	protected void Awake() {
		base.Awake();
		light = GetComponent<Light>();
	}

	protected override void OnTriggered(InteractableItem item) {
		light.enabled = !light.enabled;
	}
}
