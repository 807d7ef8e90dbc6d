/*
 * Types menu strings into Text fields one entry at a time, starting one second after launch, and
 * keeps the screen from sleeping. Each run starts the next, so entries go strictly in order. The
 * three lists are matched by index, and the animator count decides how many entries run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuEffectActivator : MonoBehaviour
{
    /// <summary>
    /// Index of the entry being typed; it advances only after that entry finishes.
    /// </summary>
    private int m_Counter;
    private bool m_Done;

    [SerializeField] private GameObject m_MenuCanvas;
    [SerializeField] private List<ScrambleText> m_ScrambleList = new List<ScrambleText>();
    [SerializeField] private List<string> m_stringList = new List<string>();
    [SerializeField] private List<Text> m_textList = new List<Text>();
    [SerializeField] private List<Animator> m_animator = new List<Animator>();

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(StartActivating());
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private IEnumerator StartActivating()
    {
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(TypeWithDelay(m_Counter));
    }

    private IEnumerator ActivateWithDelay(ScrambleText scrambleText)
    {
        yield return new WaitForSeconds(Random.Range(0.0f, 1.5f));
        scrambleText.ActivateRemote();
    }

    private IEnumerator TypeWithDelay(int counter)
    {
        m_animator[counter].enabled = true;

        m_textList[counter].text = string.Empty;

        for (int i = 0, j = 0; i < m_stringList[counter].Length; i++, j++)
        {
            m_textList[counter].text += m_stringList[counter][j];
            // The first entry types slowly. A four-character string there takes 4 × 0.3 = 1.2 s,
            // plus a 1 s pause; later entries use 0.03 s per character.
            if (m_Counter == 0)
            {
                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                yield return new WaitForSeconds(0.03f);
            }
        }

        if (m_Counter == 0)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(0.03f);
        }

        m_Counter++;
        // Chaining from the end of each run keeps the entries from typing at the same time.
        if (m_Counter < m_animator.Count)
        {
            StartCoroutine(TypeWithDelay(m_Counter));
        }
    }
}
