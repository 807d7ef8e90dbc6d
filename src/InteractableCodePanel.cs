/*
 * Keypad that collects digits from its button components and checks them against the stored code.
 * Each press appends a digit and shows it as an asterisk; a full-length wrong entry shows the
 * wrong-code text, plays its sound and clears the input. A match runs the base trigger Activate,
 * then plays sounds, fades music and ambience, waits two seconds, tells the game manager and hides
 * the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractableCodePanel : InteractableTrigger {
	[SerializeField] bool lockAfterCorrectCode;
	[SerializeField] private string code;
	[SerializeField] private Text wrongCodeText;
	[SerializeField] private Text currentCodeText;
	private string currentCode;

	[SerializeField] private InteractableCodePanelDigit[] digits;
	[SerializeField] private AudioSource rightCodeAudio;
	[SerializeField] private AudioSource doorOpenedAudio;
	[SerializeField] private AudioSource closeAudio;

	[SerializeField] AtmoSnapshots atmoSnapshot;

	void Start() {
		foreach (InteractableCodePanelDigit digit in digits) {
			digit.DigitPressed += OnDigitPressed;
		}
	}

	void OnDigitPressed(int digit) {
		if (!interactable) {
			return;
		}
		// The int is appended as decimal text; currentCode starts null, which concatenates as
		// empty, so a first press of 3 gives "3".
		currentCode += digit;

		// Add asterixes to hide code
		string hiddenCodeTxt = "";
		for (int i = 0; i < currentCode.Length; i++)
		{
			hiddenCodeTxt	+= "*";

		}
		currentCodeText.text = hiddenCodeTxt;

		if (currentCode == code) {
			Activate();
		} else {
			Debug.Log(currentCode);
			// For a code of 4711, entering 4712 reaches length 4 without a match and resets.
			if (currentCode.Length >= code.Length) {
				wrongCodeText.gameObject.SetActive(true);
				currentCode = string.Empty;
				currentCodeText.text = currentCode;
				if (wrongCodeText.gameObject.GetComponent<AudioSource>() != null) {
					wrongCodeText.gameObject.GetComponent<AudioSource>().PlayOneShot(wrongCodeText.gameObject.GetComponent<AudioSource>().clip);
				}
			} else {
				wrongCodeText.gameObject.SetActive(false);
			}
		}
	}



	public override bool Activate() {
		if (!base.Activate()) {
			return false;
		}

		StartCoroutine(_CorrectCode());

		if (lockAfterCorrectCode) {
			// Further presses are then ignored by the interactable check.
			interactable = false;
		}

		return true;
	}

	public void HidePanel()
    {
		StartCoroutine(_HidePanel());
	}
	IEnumerator _HidePanel()
    {
		if (closeAudio != null)
		{
			closeAudio.PlayOneShot(closeAudio.clip);
		}

		// The short delay lets the close sound start before the panel is disabled.
		yield return new WaitForSeconds(0.25f);
		this.gameObject.SetActive(false);
		Debug.Log("panel should be hidden");
		TutorialController.Instance.codePanelOpen = false;

	}

	IEnumerator _CorrectCode() {

		if (AnimCreator.Instance != null)
		{ AnimCreator.Instance.CreateAnim(); }




		atmoSnapshot.FadeOutTheMusic();
		atmoSnapshot.FadeOutTheAtmo();

		if (rightCodeAudio != null) {
			rightCodeAudio.PlayOneShot(rightCodeAudio.clip);
		}
		if (doorOpenedAudio != null) {
			doorOpenedAudio.PlayOneShot(doorOpenedAudio.clip);
		}
		yield return new WaitForSeconds(2f);
		GameManager.Instance.PinCodeCorrect();
		this.gameObject.SetActive(false);
	}
}
