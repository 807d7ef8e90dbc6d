/*
 * Shows a floating info panel for this object and destroys it once lifetime seconds pass without a
 * call to ActivateInfo. ActivateInfo spawns the panel at the bounds center of the first child
 * renderer, so at least one child renderer is needed. The panel is turned along the
 * camera-to-object direction. If a panel already exists, the call only restarts the timer.
 */
using System;
using UnityEngine;

public class ARInfoManager : MonoBehaviour
{
	Renderer[] renderer;
	public Canvas ARInfoCanvas;
	public GameObject ARInfo;
	public Camera m_Camera;
	float lastInteraction;
	public float lifetime = 3f;


	public string m_text;

	void Start()
	{
		renderer = GetComponentsInChildren<Renderer>();
	}

	void Update()
	{
		if (Time.time - lastInteraction > lifetime)
		{
			Destroy(ARInfo);
		}
	}

	public void ActivateInfo()
	{
		if (ARInfo == null)
		{
			Vector3 center = renderer[0].bounds.center + new Vector3(0, 0, 0);

			Vector3 direction = center - m_Camera.transform.position;
			Quaternion rotation = Quaternion.LookRotation(direction);

			ARInfo = Instantiate(Resources.Load("ARObjectInfo"), center, rotation) as GameObject;

			// Literal backslash-n pairs in m_text become real line breaks.
			ARInfo.GetComponent<ARInfoTextManager>().body.text = m_text.Replace("\\n", "\n");

			ARInfo.transform.SetParent(ARInfoCanvas.transform, false);

			lastInteraction = Time.time;
		}
		else
			lastInteraction = Time.time;

	}

	public void DeactivateInfo()
	{
		if (ARInfo != null) Destroy(ARInfo);
	}
}
