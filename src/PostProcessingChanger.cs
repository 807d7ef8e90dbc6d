/*
 * Fades the vignette intensity of the assigned post-processing profile toward 1 while
 * m_CharacterHidden is set, and back to its starting value once it is cleared. The current value
 * is written into the profile every frame.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class PostProcessingChanger : MonoBehaviour
{
    [Header("PostProcessing Changes")]
    [SerializeField] private PostProcessingProfile m_PostProcessing;
    private float m_InitialVignette;
    private float m_CurrentVignette;
    private float m_LerpVal;

    public bool m_CharacterHidden;
    /// <summary>
    /// Upper limit of the blend factor, not an intensity: from a starting intensity of 0.3, full
    /// hiding gives 0.3 + 0.7 × 0.7 = 0.79.
    /// </summary>
    private float m_HiddenVignette = 0.7f;

    void Start()
    {
        m_InitialVignette = m_CurrentVignette = m_PostProcessing.vignette.settings.intensity;
        HideZoneExited();
    }

    void HideZoneEntered()
    {
        //set new vignette val
        VignetteModel.Settings pp = m_PostProcessing.vignette.settings;
        pp.intensity = m_CurrentVignette;
        m_PostProcessing.vignette.settings = pp;
    }

    void HideZoneExited()
    {
        //set new vignette val
        VignetteModel.Settings pp = m_PostProcessing.vignette.settings;
        pp.intensity = m_CurrentVignette;
        m_PostProcessing.vignette.settings = pp;
    }
    void Update()
    {
        if (m_CharacterHidden)
        {
            if (m_LerpVal < m_HiddenVignette)
            {
                // The blend factor moves by 0.5 per second, so reaching 0.7 takes about 1.4 s.
                // Lerp clamps its factor, so a slight drop below 0 on the way back still yields
                // the initial value.
                m_LerpVal += Time.deltaTime / 2;
                // vignette amount increases
                m_CurrentVignette = Mathf.Lerp(m_InitialVignette, 1, m_LerpVal);
            }

            //apply
            HideZoneEntered();
        }

        else
        {
            if (m_LerpVal > 0)
            {
                m_LerpVal -= Time.deltaTime / 2;
                // vignette amount decreases
                m_CurrentVignette = Mathf.Lerp(m_InitialVignette, 1, m_LerpVal);
            }

            //apply
            HideZoneExited();
        }
    }

}
