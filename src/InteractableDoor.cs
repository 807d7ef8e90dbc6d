/*
 * Opens or closes a door each time the linked trigger fires, by rotating targetTransform, moving
 * it, or both, as useRotation and usePosition select. Start places it in its inspector state at
 * once; later changes run over about one second in coroutines. A running rotation or movement
 * blocks a new one of the same kind, although isOpen still flips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractableDoor : InteractableReciever {
	[SerializeField] public bool isOpen;
	[SerializeField] Transform targetTransform;
	[SerializeField] Vector3 closedAngle;
	[SerializeField] Vector3 openAngle;
	[SerializeField] Vector3 closedPosition;
	[SerializeField] Vector3 openPosition;
	[SerializeField] private bool useRotation; //because direction
	[SerializeField] private bool usePosition; //because translation

	bool isLerpingRotation;
	bool isLerpingPosition;

	private void Start() {
		if (targetTransform == null) {
			// Without an assigned target, the door's own transform moves.
			targetTransform = transform;
		}

		if (isOpen) {
			SetOpen(false);
		} else {
			SetClosed(false);
		}
	}

	protected override void OnTriggered(InteractableItem item) {
		ToggleOpen();
	}

	private void ToggleOpen() {
		if (isOpen) {
			SetClosed();
		} else {
			SetOpen();
		}
	}

	private void SetOpen(bool lerp = true) {
		isOpen = true;
		// openAngle is applied as an absolute local rotation, not added to the current one.
		Quaternion deltaDirection = Quaternion.Euler(openAngle);


		if (lerp) {
			if (useRotation) 
			{
				// If a rotation is already running, this request is dropped.
				if (!isLerpingRotation) { StartCoroutine(_Lerp(targetTransform.localRotation, deltaDirection)); }
			}
			
			if (usePosition) 
			{
				if (!isLerpingPosition) { StartCoroutine(_Lerp(targetTransform.localPosition, openPosition)); }
			}
			
		} else {

			if (useRotation)
			{
				if (!isLerpingRotation) { targetTransform.localRotation = deltaDirection; }
			}

			
			if (usePosition)
			{
				if (!isLerpingPosition) { targetTransform.localPosition = openPosition; }
			}
		}
	}

	private void SetClosed(bool lerp = true) {
		isOpen = false;
		Quaternion deltaDirection = Quaternion.Euler(closedAngle); 
		if (lerp) {
			if (useRotation)
			{
				if (!isLerpingRotation) { StartCoroutine(_Lerp(targetTransform.localRotation, deltaDirection)); }
			}
			
			
			if(usePosition)
			{
				if (!isLerpingPosition) { StartCoroutine(_Lerp(targetTransform.localPosition, closedPosition)); }
			}
			
		} else {

			if(useRotation)
			{
				if (!isLerpingRotation) { targetTransform.localRotation = deltaDirection; }
			}

			if(usePosition)
			{
				if (!isLerpingPosition) { targetTransform.localPosition = closedPosition; }
			}
			
		}
	}

	private IEnumerator _Lerp(Quaternion start, Quaternion end) {
		isLerpingRotation = true;
		// f grows by frame time, so the motion lasts about one second whatever the distance; start
		// is fixed when the coroutine begins.
		for (float f = 0f; f < 1f; f += Time.deltaTime) {
			targetTransform.localRotation = Quaternion.Lerp(start, end, f);
			yield return null;
		}
		// The loop ends before f reaches 1, so this sets the exact end pose.
		targetTransform.localRotation = end;
		isLerpingRotation = false;
	}

	private IEnumerator _Lerp(Vector3 start, Vector3 end) {
		isLerpingPosition = true;
		for (float f = 0f; f < 1f; f += Time.deltaTime) {
			targetTransform.localPosition = Vector3.Lerp(start, end, f);
			yield return null;
		}
		targetTransform.localPosition = end;
		isLerpingPosition = false;
	}

	void OnDrawGizmosSelected() {
		if (targetTransform == null) {
			targetTransform = transform;
		}
		Gizmos.color = Color.red;
		// The red line shows the closed facing and the green line the open one, both turned from
		// the object's own forward axis.
		Gizmos.DrawLine(targetTransform.position, targetTransform.position + (Quaternion.Euler(closedAngle) * transform.forward));
		Gizmos.color = Color.green;
		Gizmos.DrawLine(targetTransform.position, targetTransform.position + (Quaternion.Euler(openAngle) * transform.forward));
		Gizmos.color = Color.white;
	}
}
