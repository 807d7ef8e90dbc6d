using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour {

    [SerializeField] private Text m_CountdownText;
    /// <summary>
    /// 15 * 60 = 900 seconds.
    /// </summary>
    private float m_Seconds = 15 * 60;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Shows the value before this frame's subtraction.
        string timeString = "" + (int)m_Seconds / 60 + ":" + ((int)m_Seconds % 60).ToString("00");
        m_Seconds -= Time.deltaTime; //subtracts 1 per second

        m_CountdownText.text = timeString;
    }
}
