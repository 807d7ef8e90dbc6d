/*
 * Holds screen flash effects. _Flash turns a RectTransform off, then on, each interval in unscaled
 * time, and leaves it active. ShowErrorScreen runs it on the error screen unless a run is already
 * stored; HideErrorScreen stops the run and hides the screen.
 */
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
		if (errorRoutine != null)
		{
			return;
		}
		errorRoutine = StartCoroutine(_Flash(errorScreen, 0.2f, 999f));
	}

	public void HideErrorScreen()
	{
		if (errorRoutine != null)
		{
			StopCoroutine(errorRoutine);
		}
		errorScreen.gameObject.SetActive(false);
		errorRoutine = null;
	}

	public Coroutine Flash(RectTransform g, float interval, float duration)
	{
		return StartCoroutine(_Flash(g, interval, duration));
	}

	private IEnumerator _Flash(RectTransform g, float interval, float duration)
	{
		float elapsed = 0f;
		while (elapsed < duration)
		{
			g.gameObject.SetActive(false);
			// Realtime waits keep the flashing going while timeScale is 0. For the error screen,
			// 999 / 0.2 gives 4995 cycles.
			yield return new WaitForSecondsRealtime(interval / 2f);
			g.gameObject.SetActive(true);
			yield return new WaitForSecondsRealtime(interval / 2f);
			elapsed += interval;
		}
	}

	public static UIEffectsManager Instance;

	[SerializeField]
	private RectTransform errorScreen;

	public RectTransform takePicture;

	public Image teleportCooldownIndicator;

	private Coroutine errorRoutine;
}
