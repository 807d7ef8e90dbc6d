/*
 * Picture-taking overlay that registers itself as Instance and hides itself in Awake. ToggleUI
 * flips its visibility, and TakePicture starts a white flash and raises PictureTaken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TakePicturesUI : MonoBehaviour
{
	public event Action PictureTaken;

	private void Awake()
	{
		TakePicturesUI.Instance = this;
		gameObject.SetActive(false);
	}

	public void ToggleUI()
	{
		gameObject.SetActive(!gameObject.activeInHierarchy);
	}

	public void TakePicture()
	{
		StartCoroutine(_Flash());
		if (PictureTaken != null)
		{
			PictureTaken();
		}
	}

	private IEnumerator _Flash()
	{
		// Alpha falls from 1 to 0 in about half a second, because p grows by twice the frame time.
		for (float p = 0f; p < 1f; p += Time.deltaTime * 2f)
		{
			pictureFlash.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), p);
			yield return null;
		}
		pictureFlash.color = new Color(1f, 1f, 1f, 0f);
	}

	public static TakePicturesUI Instance;

	[SerializeField]
	private Image pictureFlash;
}
