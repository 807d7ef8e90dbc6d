// Stand-in for the camera glitch image-effect assets (MobileGlitchCameraShader, ShaderEffect_CorruptedVram): their settings only, no image effect.
using UnityEngine;

public class MobileGlitchCameraShader : MonoBehaviour { }

public class ShaderEffect_CorruptedVram : MonoBehaviour
{
    public float shift;
}
