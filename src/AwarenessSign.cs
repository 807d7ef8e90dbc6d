/*
 * Shows m_SignQustion while the guard is cautious and m_SignExcla while it is alarmed, and hides
 * both at any other level. The check runs at Start and every frame, so the signs follow level
 * changes immediately.
 */
using UnityEngine;

public class AwarenessSign : MonoBehaviour
{
    [SerializeField]
    private GuardCharacter m_GuardCharacter;
    [SerializeField]
    private GameObject m_SignExcla;
    [SerializeField]
    private GameObject m_SignQustion;


    // Use this for initialization
    void Start()
    {
        IndicateAwareness();
    }

    // Update is called once per frame
    void Update()
    {
        IndicateAwareness();
    }

    private void IndicateAwareness()
    {
        // Either sign may be left unassigned. Each one is null-checked, so the other still
        // toggles.
        if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Cautious)
        {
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
            // Calm, knocked out and any other level reach this branch and hide both signs.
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
