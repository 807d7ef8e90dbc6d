/*
 * Scales this object once at start to cover the view of the orthographic minimap camera. For
 * example, size 10 and aspect 1.5 give a height of 20 and a width of 30, with depth also set to
 * 30.
 */
using UnityEngine;

public class SetMinimapRaycastCube : MonoBehaviour
{
    [SerializeField] private Camera m_MinimapCamera;

    private float m_CameraBoundsHeight;
    private float m_CameraBoundsWidth;
    void Start()
    {
        m_CameraBoundsHeight = 2f * m_MinimapCamera.orthographicSize;

        m_CameraBoundsWidth = m_CameraBoundsHeight * m_MinimapCamera.aspect;

        gameObject.transform.localScale = new Vector3(m_CameraBoundsWidth, m_CameraBoundsHeight, m_CameraBoundsWidth);
    }

    void Update()
    {
        
    }
}
