using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEffectsManager : MonoBehaviour
{
	private void Awake()
	{
		UIEffectsManager.Instance = this;
	}

	public void ShowErrorScreen()
	{
		if (this.errorRoutine != null)
		{
			return;
		}
		this.errorRoutine = base.StartCoroutine(this._Flash(this.errorScreen, 0.2f, 999f));
	}

	public void HideErrorScreen()
	{
		if (this.errorRoutine != null)
		{
			base.StopCoroutine(this.errorRoutine);
		}
		this.errorScreen.gameObject.SetActive(false);
		this.errorRoutine = null;
	}

	public Coroutine Flash(RectTransform g, float interval, float duration)
	{
		return base.StartCoroutine(this._Flash(g, interval, duration));
	}

	private IEnumerator _Flash(RectTransform g, float interval, float duration)
	{
		float f = 0f;
		while (f < duration)
		{
			g.gameObject.SetActive(false);
			yield return new WaitForSecondsRealtime(interval / 2f);
			g.gameObject.SetActive(true);
			yield return new WaitForSecondsRealtime(interval / 2f);
			f += interval;
		}
		yield break;
	}

	public static UIEffectsManager Instance;

	[SerializeField]
	private RectTransform errorScreen;

	public RectTransform takePicture;

	public Image teleportCooldownIndicator;

	private Coroutine errorRoutine;
}
