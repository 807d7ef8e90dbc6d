/*
 * Shows the smoothed frame rate as a whole number in this object's Text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        Text text = GetComponent<Text>();
        // Truncates, so a smoothed 0.016 s frame shows 62.
        text.text = ((int)(1.0f / Time.smoothDeltaTime)).ToString();
    }
}
