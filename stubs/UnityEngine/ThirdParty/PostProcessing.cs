// Stand-in for the Post Processing Stack v1 asset (UnityEngine.PostProcessing): the profile's settings as plain values, no effect is drawn.
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public class VignetteModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;
        }

        Settings m_Settings = new Settings { intensity = 0.45f };
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class ColorGradingModel
    {
        [Serializable]
        public struct BasicSettings
        {
            public float postExposure;
            public float temperature;
            public float contrast;
        }

        [Serializable]
        public struct Settings
        {
            public BasicSettings basic;
        }

        Settings m_Settings = new Settings { basic = new BasicSettings { contrast = 1f } };
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public VignetteModel vignette = new VignetteModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour { }
}
