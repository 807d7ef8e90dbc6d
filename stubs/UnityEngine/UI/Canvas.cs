// Stand-in for the Unity engine's Canvas and TextGenerator (text layout reduced to counting lines).
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class TextGenerator
    {
        internal string m_Text;
        public int lineCount { get { return string.IsNullOrEmpty(m_Text) ? 0 : m_Text.Split('\n').Length; } }
    }
}
