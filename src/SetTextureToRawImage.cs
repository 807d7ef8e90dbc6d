/*
 * On start, makes a camera render into a new screen-sized texture and shows that texture in a
 * RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextureToRawImage : MonoBehaviour
{

    public RawImage m_rawImage;
    public Camera m_camera;

    void Start()
    {
        // Half-precision ARGB colour with a 24-bit depth buffer, sized to the screen at start.
        m_camera.targetTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGBHalf);
        m_rawImage.texture = m_camera.targetTexture;
        m_rawImage.material.mainTexture = m_camera.targetTexture;
    }

    void Update()
    {

    }
}
