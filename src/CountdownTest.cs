/*
 * Runs a three-second countdown coroutine each time m_StartCountDown is set, then logs the
 * leftover value, which is zero or just below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountdownTest : MonoBehaviour
{
    public bool m_StartCountDown;

    private float m_CountdownVal = 3;
    void Start()
    {
        
    }

    void Update()
    {
        if (m_StartCountDown)
        {
            StartCoroutine(StartCD(m_CountdownVal));
        }
    }
    IEnumerator StartCD(float countdown)
    {
        // Cleared before the first yield, so the next Update does not start a second countdown.
        m_StartCountDown = false;

        while (countdown > 0.0f)
        {
            countdown -= Time.deltaTime;
            yield return new WaitForSeconds(0.0f);
        }
        Debug.Log("Time up " + countdown);
    }
}
