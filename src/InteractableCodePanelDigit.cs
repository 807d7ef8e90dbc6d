/*
 * Keypad button: forwards its digit to DigitPressed subscribers, plays its interact sound if set,
 * then ends the interaction through FinishInteraction.
 */
using UnityEngine;

public class InteractableCodePanelDigit : InteractableItem {
	public event System.Action<int> DigitPressed;
	public void ActivateThisButton(int digit) {
		
		Debug.Log(digit);
		if (DigitPressed != null) {
			DigitPressed(digit);
		}

		if (playOnInteract != null) {

			Debug.Log("should play " + playOnInteract.clip);

			playOnInteract.PlayOneShot(playOnInteract.clip);

		} else {
			Debug.Log("play on interact is null");
		}


		FinishInteraction();
	}
}
