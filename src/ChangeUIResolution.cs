/*
 * Shrinks this object's scale once at startup when the screen's aspect ratio is nearer 16:9 than
 * 4:3, picking the shrink factor from the screen width.
 */
using UnityEngine;

public class ChangeUIResolution : MonoBehaviour
{
    float m_factor = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        if (Mathf.Abs((float)Screen.width / Screen.height - 1.3333334f) > Mathf.Abs((float)Screen.width / Screen.height - 1.7777778f))
        {
            // Widths of exactly 1200 or 1400, or 2000 and above, match no branch and keep the
            // default 0.5; a 1920-wide screen gets 0.75.
            if(Screen.width < 1200)
            {
                m_factor = 0.4f;
            } else if(Screen.width > 1200 && Screen.width < 1400)
            {
                m_factor = 0.5f;
            } else if (Screen.width > 1400 && Screen.width < 2000)
            {
                m_factor = 0.75f;
            }
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * m_factor, gameObject.transform.localScale.y * m_factor, gameObject.transform.localScale.z * m_factor);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
