/*
 * Screen-space label with a header and body that hovers beside a world Transform and draws a line
 * toward it. SetTarget snaps it next to the target. Update is empty, so the label moves only when
 * something calls UpdatePosition, which eases it beside the target and re-aims the line. FadeIn
 * and FadeOut tween every listed graphic's alpha, one fade at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIAmbientText : MonoBehaviour
{
	public void SetText(string header, string body)
	{
		this.header.text = header;
		this.body.text = body;
	}

	public void SetHoverMode(HoverMode mode)
	{
		this.mode = mode;
	}

	public void UpdatePosition()
	{
		// Unity's overloaded bool check also treats a destroyed Transform as missing.
		if (!target)
		{
			Debug.Log("UIAmbientText Target not set: " + m_targetIsSet);
			return;
		}
		switch (mode)
		{
		case HoverMode.Right:
			// Eases about a sixth of the way per call at 60 fps (0.0167 × 10). Assigning the
			// Vector2 result sets z to 0. heightOffset is the horizontal distance and
			// randomHeightOffset the vertical one.
			transform.position = Vector2.Lerp(transform.position, Camera.main.WorldToScreenPoint(target.position) + Vector3.right * heightOffset + Vector3.up * randomHeightOffset, Time.deltaTime * 10f);
			break;
		case HoverMode.Left:
			transform.position = Vector2.Lerp(transform.position, Camera.main.WorldToScreenPoint(target.position) + Vector3.left * heightOffset + Vector3.up * randomHeightOffset, Time.deltaTime * 10f);
			break;
		}
		Vector2 targetScreenPosition = Camera.main.WorldToScreenPoint(target.position);
		Vector2 toTarget = targetScreenPosition - (Vector2)transform.position;
		// Length is measured from the line's own position to the target. The angle adds 180
		// degrees to the label-to-target direction: a target straight to the right gives 0 + 180 =
		// 180.
		float lineLength = Vector2.Distance(line.transform.position, targetScreenPosition);
		line.sizeDelta = new Vector2(lineLength, line.sizeDelta.y);
		float lineAngle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg + 180f;
		line.transform.localRotation = Quaternion.Euler(0f, 0f, lineAngle);
	}

	public void SetTarget(Transform target)
	{
		if (!target)
		{
			Debug.Log("Set Target empty!!!!");
			return;
		}
		m_targetIsSet = true;
		this.target = target;
		transform.position = Camera.main.WorldToScreenPoint(target.position) + Vector3.right * heightOffset + Vector3.up * randomHeightOffset;
	}

	private void Awake()
	{
		foreach (Graphic graphic in graphicsToFade)
		{
			graphic.color = new Color(1f, 1f, 1f, 0f);
		}
		// All faded graphics start as transparent white, and the vertical offset starts equal to
		// heightOffset.
		randomHeightOffset = heightOffset;
	}

	private void Update()
	{
	}

	public void FadeIn(float time = 1f)
	{
		// Stopping the running fade keeps two fades from writing colours at once. The new fade
		// starts from the first graphic's current colour.
		if (fadeRoutine != null)
		{
			StopCoroutine(fadeRoutine);
		}
		fadeRoutine = StartCoroutine(_Fade(time, new Color(1f, 1f, 1f, 1f)));
	}

	public void FadeOut(float time = 1f, bool destroy = false)
	{
		if (fadeRoutine != null)
		{
			StopCoroutine(fadeRoutine);
		}
		fadeRoutine = StartCoroutine(_Fade(time, new Color(1f, 1f, 1f, 0f)));
		if (destroy)
		{
			Destroy(gameObject, time);
		}
	}

	private IEnumerator _Fade(float time, Color to)
	{
		Color from = graphicsToFade[0].color;
		for (float p = 0f; p < 1f; p += Time.deltaTime / time)
		{
			Color c = Color.Lerp(from, to, p);
			foreach (Graphic graphic in graphicsToFade)
			{
				graphic.color = c;
			}
			yield return null;
		}
		foreach (Graphic graphic in graphicsToFade)
		{
			graphic.color = to;
		}
	}

	public float heightOffset;

	[SerializeField]
	private Text header;

	[SerializeField]
	private Text body;

	[SerializeField]
	private Graphic[] graphicsToFade;

	[SerializeField]
	private RectTransform line;

	private Transform target;

	public HoverMode mode;

	private Coroutine fadeRoutine;

	private bool m_targetIsSet;

	private float randomHeightOffset;

	public enum HoverMode
	{
		Right,
		Left
	}
}
