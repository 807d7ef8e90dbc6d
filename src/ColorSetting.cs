/*
 * Links three sliders and their labels to the exposure, temperature and contrast values of a
 * post-processing profile's color grading. Start copies the profile's current values into the
 * sliders and labels. Each New method writes its slider's value into the profile and then
 * refreshes the label from the profile.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public class ColorSetting : MonoBehaviour
{
    [SerializeField]
    private PostProcessingProfile m_PostProcessing;

    [SerializeField]
    private Slider m_expoSlieder;

    [SerializeField]
    private Text m_expoText;

    [SerializeField]
    private Slider m_tempSlieder;

    [SerializeField]
    private Text m_tempText;

    [SerializeField]
    private Slider m_contrSlieder;

    [SerializeField]
    private Text m_contrText;

    // Start is called before the first frame update
    void Start()
    {
        // Each label is formatted as a short name and the raw float, so a temperature of 10 shows
        // as "Temp: 10".
        m_expoText.text = string.Format("Expo: {0}", m_PostProcessing.colorGrading.settings.basic.postExposure);
        m_expoSlieder.value = m_PostProcessing.colorGrading.settings.basic.postExposure;

        m_tempText.text = string.Format("Temp: {0}", m_PostProcessing.colorGrading.settings.basic.temperature);
        m_tempSlieder.value = m_PostProcessing.colorGrading.settings.basic.temperature;

        m_contrText.text = string.Format("Contr: {0}", m_PostProcessing.colorGrading.settings.basic.contrast);
        m_contrSlieder.value = m_PostProcessing.colorGrading.settings.basic.contrast;

    }

    public void NewExpo()
    {
        // settings is read into a local copy, changed, and assigned back as a whole, because
        // changing only the copy would not reach the profile.
        var tmpSettings = m_PostProcessing.colorGrading.settings;
        tmpSettings.basic.postExposure = m_expoSlieder.value;
        m_PostProcessing.colorGrading.settings = tmpSettings;

        // Label and slider are read back from the profile after the write, so both show the value
        // the profile now holds.
        m_expoText.text = string.Format("Expo: {0}", m_PostProcessing.colorGrading.settings.basic.postExposure);
        m_expoSlieder.value = m_PostProcessing.colorGrading.settings.basic.postExposure;
    }

    public void NewTemp()
    {
        // Same copy, change and assign-back step as in NewExpo, applied to temperature.
        var tmpSettings = m_PostProcessing.colorGrading.settings;
        tmpSettings.basic.temperature = m_tempSlieder.value;
        m_PostProcessing.colorGrading.settings = tmpSettings;

        m_tempText.text = string.Format("Temp: {0}", m_PostProcessing.colorGrading.settings.basic.temperature);
        m_tempSlieder.value = m_PostProcessing.colorGrading.settings.basic.temperature;
    }

    public void NewContr()
    {
        // Same step again, applied to contrast.
        var tmpSettings = m_PostProcessing.colorGrading.settings;
        tmpSettings.basic.contrast = m_contrSlieder.value;
        m_PostProcessing.colorGrading.settings = tmpSettings;

        m_contrText.text = string.Format("Contr: {0}", m_PostProcessing.colorGrading.settings.basic.contrast);
        m_contrSlieder.value = m_PostProcessing.colorGrading.settings.basic.contrast;
    }
}
