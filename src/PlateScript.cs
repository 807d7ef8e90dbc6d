/*
 * Fades a panel's child Text and Image elements when the public toggle changes. Start caches those
 * components. When toggle and isActive differ, Update fires the same DoFade trigger on each cached
 * element's Animator in either direction. It then records the new state, so nothing happens until
 * toggle changes again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlateScript : MonoBehaviour
{
	private void Start()
	{
		Texts = GetComponentsInChildren<Text>();
		Images = GetComponentsInChildren<Image>();
	}

	private void Update()
	{
		if (toggle && !isActive)
		{
			foreach (Transform child in transform)
			{
				foreach (Text text in Texts)
				{
					anim = text.GetComponent<Animator>();
					anim.SetTrigger("DoFade");
				}
				foreach (Image image in Images)
				{
					anim = image.GetComponent<Animator>();
					anim.SetTrigger("DoFade");
				}
			}
			isActive = true;
		}
		if (!toggle && isActive)
		{
			foreach (Transform child in transform)
			{
				foreach (Text text in Texts)
				{
					anim = text.GetComponent<Animator>();
					anim.SetTrigger("DoFade");
				}
				foreach (Image image in Images)
				{
					anim = image.GetComponent<Animator>();
					anim.SetTrigger("DoFade");
				}
			}
			isActive = false;
		}
	}

	public bool toggle;

	public bool isActive;

	public Component[] Texts;

	public Component[] Images;

	private Animator anim;
}
