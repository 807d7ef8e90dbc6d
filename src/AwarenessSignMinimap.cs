/*
 * Shows one of three sign objects for the linked guard's current awareness level, checked in Start
 * and then every frame in Update. Calm shows the normal sign, Cautious the question sign and
 * Alarmed the exclamation sign, with the other two turned off. Each sign is optional and is
 * skipped when unassigned.
 */
using UnityEngine;

public class AwarenessSignMinimap : MonoBehaviour
{
    [SerializeField] private GuardCharacter m_GuardCharacter;

    [SerializeField] private GameObject m_SignExcla;
    [SerializeField] private GameObject m_SignQustion;
    [SerializeField] private GameObject m_SignNormal;

    private void Start()
    {
        IndicateAwareness();
    }
    private void Update()
    {
        IndicateAwareness();
    }
    private void IndicateAwareness()
    {
        // The Calm check stands on its own, so a Calm guard also reaches the final else below,
        // which switches the question and exclamation signs off a second time.
        if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Calm)
        {
            if (m_SignNormal)
            {
                m_SignNormal.SetActive(true);
            }
            if (m_SignQustion)
            {
                m_SignQustion.SetActive(false);
            }
            if (m_SignExcla)
            {
                m_SignExcla.SetActive(false);
            }
        }
        if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Cautious)
        {
            if (m_SignNormal)
            {
                m_SignNormal.SetActive(false);
            }
            if(m_SignQustion)
            {
                m_SignQustion.SetActive(true);
            }
            if (m_SignExcla)
            {
                m_SignExcla.SetActive(false);
            }
        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Alarmed)
        {
            if (m_SignNormal)
            {
                m_SignNormal.SetActive(false);
            }
            if (m_SignQustion)
            {
                m_SignQustion.SetActive(false);
            }
            if (m_SignExcla)
            {
                m_SignExcla.SetActive(true);
            }
        }
        else
        {
            // KnockedOut lands here too: both alert signs are hidden, but the normal sign keeps
            // whatever state it already had.
            if (m_SignQustion)
            {
                m_SignQustion.SetActive(false);
            }
            if (m_SignExcla)
            {
                m_SignExcla.SetActive(false);
            }
        }
    }
}
