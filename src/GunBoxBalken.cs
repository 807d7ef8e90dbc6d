/*
 * Animates an Image fill that moves by a random step each frame, bounces at empty and full, and
 * rarely draws a new step.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunBoxBalken : MonoBehaviour
{
    [SerializeField]
    Image m_image;
    float m_change;

    private void NewChange()
    {
        if (Random.Range(0f, 1f) < 0.5f)
        {
            m_change = Random.Range(-0.03f, -0.01f);
        }
        else
        {
            m_change = Random.Range(0.03f, 0.01f);
        }
    }
    
	void Start ()
    {
        NewChange();
	}

	void Update ()
    {
        float fillAmount = m_image.fillAmount;

        // The int overload returns 0 to 9999, so this is true only on 0, about once per 10000
        // frames.
        if (Random.Range(0, 10000) <.1f)
        {
            NewChange();
        }

        fillAmount += m_change;
        
        if (fillAmount > 1)
        {
            m_change *= -1;
            fillAmount = 1;
        }
        
        if (fillAmount < 0)
        {
            m_change *= -1;
            fillAmount = 0;
        }

        m_image.fillAmount = fillAmount;
	}
}
