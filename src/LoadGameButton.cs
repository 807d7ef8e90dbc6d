/*
 * Polls SaveManager every frame, enabling the button with white text when a save file exists and
 * otherwise disabling it with grey text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadGameButton : MonoBehaviour
{
	private void Start()
	{
		button = GetComponent<Button>();
		image = GetComponent<Image>();
	}

	private void Update()
	{
		if (SaveManager.Instance.HasSaveFile)
		{
			button.enabled = true;
			grayText.color = Color.white;
			return;
		}
		button.enabled = false;
		grayText.color = Color.gray;
	}

	private Button button;

	private Image image;

	[SerializeField]
	private Text grayText;
}
