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
        Color InitialColor = new Color(1, 0, 0, 1);
        Color Cautious = new Color(1, 1, 0, 1);
        Color Alarmed = new Color(1, 1, 1, 1);
        Color NoColor = new Color(0, 0, 0, 1);
        Color Unconscious = new Color(0, 0, 1, 1);


        if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Calm)
        {

            m_MyLight.color = Alarmed;
            m_Material.SetColor("_Emission", Alarmed);
        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Cautious)
        {

            m_MyLight.color = Color.Lerp(Alarmed, Cautious, Mathf.PingPong(Time.time, 2));
            m_Material.SetColor("_Emission", Color.Lerp(NoColor, Cautious, Mathf.PingPong(Time.time, 2)));

        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.Alarmed)
        {
            m_MyLight.color = Color.Lerp(InitialColor, Alarmed, Mathf.PingPong(Time.time, 1));
            m_Material.SetColor("_Emission", Color.Lerp(InitialColor, NoColor, Mathf.PingPong(Time.time, 1)));

        }
        else if (m_GuardCharacter.m_ActiveAwarenessLevel == GuardCharacter.AwarenessLevel.KnockedOut)
        {
            m_MyLight.color = Color.Lerp(Unconscious, Alarmed, Mathf.PingPong(Time.time, 1));
            m_Material.SetColor("_Emission", Color.Lerp(Unconscious, NoColor, Mathf.PingPong(Time.time, 1)));

        }
    }
}
