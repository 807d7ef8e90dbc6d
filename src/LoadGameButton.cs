using UnityEngine;
using UnityEngine.UI;

public class LoadGameButton : MonoBehaviour
{
	private void Start()
	{
		this.button = base.GetComponent<Button>();
		this.image = base.GetComponent<Image>();
	}

	private void Update()
	{
		if (SaveManager.Instance.HasSaveFile)
		{
			this.button.enabled = true;
			this.grayText.color = Color.white;
			return;
		}
		this.button.enabled = false;
		this.grayText.color = Color.gray;
	}

	private Button button;

	private Image image;

	[SerializeField]
	private Text grayText;
}
