using UnityEngine;
using UnityEngine.UI;

public class PlateScript : MonoBehaviour
{
	private void Start()
	{
		this.Texts = base.GetComponentsInChildren<Text>();
		this.Images = base.GetComponentsInChildren<Image>();
	}

	private void Update()
	{
		if (this.toggle && !this.isActive)
		{
			foreach (Transform child in base.transform)
			{
				foreach (Text text in this.Texts)
				{
					this.anim = text.GetComponent<Animator>();
					this.anim.SetTrigger("DoFade");
				}
				foreach (Image image in this.Images)
				{
					this.anim = image.GetComponent<Animator>();
					this.anim.SetTrigger("DoFade");
				}
			}
			this.isActive = true;
		}
		if (!this.toggle && this.isActive)
		{
			foreach (Transform child in base.transform)
			{
				foreach (Text text in this.Texts)
				{
					this.anim = text.GetComponent<Animator>();
					this.anim.SetTrigger("DoFade");
				}
				foreach (Image image in this.Images)
				{
					this.anim = image.GetComponent<Animator>();
					this.anim.SetTrigger("DoFade");
				}
			}
			this.isActive = false;
		}
	}

	public bool toggle;

	public bool isActive;

	public UnityEngine.Component[] Texts;

	public UnityEngine.Component[] Images;

	private Animator anim;
}
