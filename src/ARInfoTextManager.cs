/*
 * Each frame this sets the body's local y to 162 plus 25 for every line after the first, so three
 * lines give 212.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARInfoTextManager : MonoBehaviour
{
	public Text body;


	void Start()
	{

		
	}

	// Update is called once per frame
	void Update()
	{
		TextGenerator textGen = body.cachedTextGenerator;
		body.transform.localPosition = new Vector3(body.transform.localPosition.x, 162 + (textGen.lineCount-1)*25, body.transform.localPosition.z);
	}
}
