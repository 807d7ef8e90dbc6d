/*
 * Every frame this colors the light and this object's emissive material to match the guard's
 * awareness level. Calm gives steady white, cautious pulses yellow, alarmed pulses red and knocked
 * out pulses blue.
 */
using UnityEngine;

public class AwarenessIndicator : MonoBehaviour
{
    [SerializeField]
    private GuardCharacter m_GuardCharacter;

    [SerializeField]
    private Light m_MyLight;
    private Material m_Material;




    // Use this for initialization
    void Start()
    {

        if (!m_MyLight)
        {
            m_MyLight = GetComponent<Light>();
        }
        m_Material = GetComponent<Renderer>().material;

        // A new VertexLit material with emission turned on replaces the one just read. It is
        // assigned back to the renderer, so the per-frame color changes affect this object.
        m_Material = new Material(Shader.Find("VertexLit"));
        m_Material.EnableKeyword("_EMISSION");
        m_Material.SetColor("_Emission", Color.white);
        GetComponent<Renderer>().material = m_Material;

    }

    // Update is called once per frame
    void Update()
    {
        IndicateAwareness();
    }

    private void IndicateAwareness()
    {
        Color red = new Color(1, 0, 0, 1);
        Color yellow = new Color(1, 1, 0, 1);
        Color white = new Color(1, 1, 1, 1);
        Color black = new Color(0, 0, 0, 1);
        Color blue = new Color(0, 0, 1, 1);


        if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Calm)
        {

            m_MyLight.color = white;
            m_Material.SetColor("_Emission", white);
        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Cautious)
        {

            // PingPong with length 2 moves from 0 to 2 and back over four seconds, but Lerp clamps
            // above 1. The color blends for one second, holds yellow for two, then blends back.
            m_MyLight.color = Color.Lerp(white, yellow, Mathf.PingPong(Time.time, 2));
            m_Material.SetColor("_Emission", Color.Lerp(black, yellow, Mathf.PingPong(Time.time, 2)));

        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Alarmed)
        {
            // With length 1, the light swings red to white and back every two seconds. The
            // material dims toward black over the same period.
            m_MyLight.color = Color.Lerp(red, white, Mathf.PingPong(Time.time, 1));
            m_Material.SetColor("_Emission", Color.Lerp(red, black, Mathf.PingPong(Time.time, 1)));

        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.KnockedOut)
        {
            m_MyLight.color = Color.Lerp(blue, white, Mathf.PingPong(Time.time, 1));
            m_Material.SetColor("_Emission", Color.Lerp(blue, black, Mathf.PingPong(Time.time, 1)));

        }
    }
}
