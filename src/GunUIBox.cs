/*
 * Fills an Image from empty to full over m_timeSec seconds of fixed steps; Reset empties it and
 * stops any fill in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GunUIBox : MonoBehaviour
{
    [SerializeField]
    Image m_image;

    [SerializeField]
    float m_timeSec;
    
    // Use this for initialization
    void Start ()
    {
        Reset();
    }

    public void Reset()
    {
        StopAllCoroutines();
        m_image.fillAmount = 0;
    }

    IEnumerator ShowCoroutine()
    {
        float fillAmount = 0;
        m_image.fillAmount = fillAmount;

        while (fillAmount < 1)
        {
            yield return new WaitForFixedUpdate();
            // Each fixed step adds fixedDeltaTime / m_timeSec, e.g. 0.02 / 0.5 = 0.04, so the box
            // is full after 25 steps.
            fillAmount += Time.fixedDeltaTime / m_timeSec;
            m_image.fillAmount = fillAmount;
        }
    }

    public void ShowBox()
    {
        StartCoroutine(ShowCoroutine());
    }
}
