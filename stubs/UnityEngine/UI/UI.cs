// Stand-in for Unity's UI package (UnityEngine.UI): graphics and controls as plain state, nothing is drawn.

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        static Material s_DefaultMaterial;
        static Graphic() { Engine.s_ResetHooks += () => s_DefaultMaterial = null; }
        Material m_Material;

        public Color color { get; set; } = Color.white;
        public Material material
        {
            get { return m_Material ?? (s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" })); }
            set { m_Material = value; }
        }
    }

    public class Text : Graphic
    {
        readonly TextGenerator m_Generator = new TextGenerator();
        public string text { get; set; } = "";
        /// <summary>
        /// lineCount here counts newline-split lines of text, ignoring wrapping, unlike Unity's
        /// laid-out count.
        /// </summary>
        public TextGenerator cachedTextGenerator { get { m_Generator.m_Text = text; return m_Generator; } }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>
    /// Unity's Button has an onClick event; this stub has none.
    /// </summary>
    public class Button : Behaviour { }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class Slider : Behaviour
    {
        float m_Value, m_MinValue, m_MaxValue = 1f;
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }
}
