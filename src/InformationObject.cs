/*
 * Shows a screen-space reticle with a line of text over this world object. Start registers the
 * object in a static list, creates its reticle under the UI manager and may replace the text from
 * the key database. Activate chooses the text: the base text, replaced by the first alternative
 * whose id is in the inventory, then by nonOriginalStateText when the linked item has left its
 * original state. When the linked item is interacted with, Reset and then UpdateText run, in the
 * order they are subscribed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InformationObject : MonoBehaviour {
	public static List<InformationObject> InformationObjects = new List<InformationObject>();

	[SerializeField] private bool showOnInteract;
	[SerializeField] private float showOnInteractTime = 4f;
	[SerializeField] private string text;
	[SerializeField] private bool onlyVisibleWhileInteracting;
	[SerializeField] private string id;
	[SerializeField] private float size = 1f;
	[SerializeField] private AlternativeText[] alternativeTexts;
	[SerializeField] private InteractableItem originalStateTarget;
	[SerializeField] private string nonOriginalStateText;

	public bool ShowOnInteract {
		get { return showOnInteract; }
	}

	public bool OnlyVisibleWhileInteracting {
		get { return onlyVisibleWhileInteracting; }
	}

	public string ID {
		get { return id; }
	}

	private Reticle reticle;
	[HideInInspector]
	public float lookTime;
	private string currentText;
	private bool activated;
	[SerializeField] private Camera mainCam;
	public bool alreadyActivated;

	private void Start() {
		InformationObjects.Add(this);
		reticle = Instantiate(UIManager.Instance.reticlePrefab);
		reticle.transform.parent = UIManager.Instance.transform;
		reticle.Deactivate();
		reticle.SetSize(size);

		// If key database has value with id == this.id, set text to value 
		if (KeyDatabase.Instance.HasKey(id)) {
			// Uses the first string of the database entry as the text.
			text = KeyDatabase.Instance.GetKey(id)[0];
		}

		if (originalStateTarget != null) {
			originalStateTarget.OnInteract += Reset;
		}

		if (originalStateTarget != null) {
			originalStateTarget.OnInteract += UpdateText;
		}
	}

	/// <summary>
	/// Deactivate clears the activated flag first, otherwise Activate would return early and keep
	/// the old text.
	/// </summary>
	public void Reset(InteractableItem item) {
		Deactivate();
		Activate(false);
	}

	public void UpdateInformationObject() {
		Vector3 screenPos = mainCam.WorldToScreenPoint(transform.position);

		if (reticle != null) {
			reticle.transform.position = screenPos;
		}
	}

	public void Activate(bool timed = false) {

		if (gameObject.tag == "DeadWoman") {
			Debug.Log("Looked at deadwoman");
			TutorialController.Instance.SetUnknownShown();
		}

		// The tutorial call above runs on every call, even when the object is already active.
		if (activated) {
			return;
		}

		// With no text, no reticle is shown and the object stays inactive.
		if (text == null) {
			return;
		}

		reticle.Activate();
		activated = true;

		if (reticle == null) {
			Debug.Log("Reticle is null");
		}
		if (mainCam == null)
		{
			Debug.Log("mainCam is null");
		}
		reticle.transform.position = mainCam.WorldToScreenPoint(transform.position);

		string displayText = text;

		// Array order decides: the first alternative whose item is held wins.
		foreach (var alternativeText in alternativeTexts) {
			if (Inventory.Instance.HasItem(alternativeText.id)) {
				displayText = alternativeText.text;
				break;
			}
		}

		if (originalStateTarget != null && !originalStateTarget.OriginalState) {
			displayText = nonOriginalStateText;
		}

		currentText = displayText;

		reticle.Text.text = displayText;

		if (timed) {
			StartCoroutine(Timed());
		}
	}

	private IEnumerator Timed() {
		// f reaches 1 after showOnInteractTime seconds; with the default of 4 at 60 frames per
		// second, each step adds about 0.0042.
		for (float f = 0; f < 1f; f += Time.deltaTime / showOnInteractTime) {
			// Once the UI manager lists this object as activated, the loop stops without
			// deactivating and leaves the reticle to it.
			if (UIManager.Instance.activated.Contains(this)) {
				yield break;
			}
			UpdateInformationObject();
			yield return null;
		}
		Deactivate();
	}

	private void UpdateText(InteractableItem item) {
		string displayText = text;
		foreach (var alternativeText in alternativeTexts) {
			if (Inventory.Instance.HasItem(alternativeText.id)) {
				displayText = alternativeText.text;
				break;
			}
		}

		if (originalStateTarget != null && originalStateTarget.OriginalState) {
			displayText = nonOriginalStateText;
		}

		currentText = displayText;


		reticle.Text.text = displayText;
	}

	public void Deactivate() {
		Debug.Log("Deactivating");
		activated = false;
		reticle.Deactivate();
		reticle.Text.text = string.Empty;
	}

	private void OnDestroy() {
		if (reticle != null) {
			Destroy(reticle.gameObject);
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, .1f);
	}

	[System.Serializable]
	private class AlternativeText
	{
		public string id;
		public string text;
	}
}
