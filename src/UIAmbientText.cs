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

	public void SetHoverMode(UIAmbientText.HoverMode mode)
	{
		this.mode = mode;
	}

	public void UpdatePosition()
	{
		if (!this.target)
		{
			Debug.Log("UIAmbientText Target not set: " + this.m_targetIsSet);
			return;
		}
		switch (this.mode)
		{
		case UIAmbientText.HoverMode.Right:
			base.transform.position = Vector2.Lerp(base.transform.position, Camera.main.WorldToScreenPoint(this.target.position) + Vector3.right * this.heightOffset + Vector3.up * this.randomHeightOffset, Time.deltaTime * 10f);
			break;
		case UIAmbientText.HoverMode.Left:
			base.transform.position = Vector2.Lerp(base.transform.position, Camera.main.WorldToScreenPoint(this.target.position) + Vector3.left * this.heightOffset + Vector3.up * this.randomHeightOffset, Time.deltaTime * 10f);
			break;
		}
		Vector2 vector = Camera.main.WorldToScreenPoint(this.target.position);
		Vector2 normalized = vector - (Vector2)base.transform.position;
		float z = Vector2.Distance(this.line.transform.position, vector);
		this.line.sizeDelta = new Vector2(z, this.line.sizeDelta.y);
		float z2 = Mathf.Atan2(normalized.y, normalized.x) * 57.29578f + 180f;
		this.line.transform.localRotation = Quaternion.Euler(0f, 0f, z2);
	}

	public void SetTarget(Transform target)
	{
		if (!target)
		{
			Debug.Log("Set Target empty!!!!");
			return;
		}
		this.m_targetIsSet = true;
		this.target = target;
		base.transform.position = Camera.main.WorldToScreenPoint(target.position) + Vector3.right * this.heightOffset + Vector3.up * this.randomHeightOffset;
	}

	private void Awake()
	{
		foreach (Graphic graphic in this.graphicsToFade)
		{
			graphic.color = new Color(1f, 1f, 1f, 0f);
		}
		this.randomHeightOffset = this.heightOffset;
	}

	private void Update()
	{
	}

	public void FadeIn(float time = 1f)
	{
		if (this.fadeRoutine != null)
		{
			base.StopCoroutine(this.fadeRoutine);
		}
		this.fadeRoutine = base.StartCoroutine(this._Fade(time, new Color(1f, 1f, 1f, 1f)));
	}

	public void FadeOut(float time = 1f, bool destroy = false)
	{
		if (this.fadeRoutine != null)
		{
			base.StopCoroutine(this.fadeRoutine);
		}
		this.fadeRoutine = base.StartCoroutine(this._Fade(time, new Color(1f, 1f, 1f, 0f)));
		if (destroy)
		{
			UnityEngine.Object.Destroy(base.gameObject, time);
		}
	}

	private IEnumerator _Fade(float time, Color to)
	{
		Color from = this.graphicsToFade[0].color;
		for (float p = 0f; p < 1f; p += Time.deltaTime / time)
		{
			Color c = Color.Lerp(from, to, p);
			foreach (Graphic graphic in this.graphicsToFade)
			{
				graphic.color = c;
			}
			yield return null;
		}
		foreach (Graphic graphic2 in this.graphicsToFade)
		{
			graphic2.color = to;
		}
		yield break;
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

	public UIAmbientText.HoverMode mode;

	private Coroutine fadeRoutine;

	private bool m_targetIsSet;

	private float randomHeightOffset;

	public enum HoverMode
	{
		Right,
		Left
	}
}
