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
		base.gameObject.SetActive(false);
	}

	public void ToggleUI()
	{
		base.gameObject.SetActive(!base.gameObject.activeInHierarchy);
	}

	public void TakePicture()
	{
		base.StartCoroutine(this._Flash());
		if (this.PictureTaken != null)
		{
			this.PictureTaken();
		}
	}

	private IEnumerator _Flash()
	{
		for (float p = 0f; p < 1f; p += Time.deltaTime * 2f)
		{
			this.pictureFlash.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), p);
			yield return null;
		}
		this.pictureFlash.color = new Color(1f, 1f, 1f, 0f);
		yield break;
	}

	public static TakePicturesUI Instance;

	[SerializeField]
	private Image pictureFlash;
}
