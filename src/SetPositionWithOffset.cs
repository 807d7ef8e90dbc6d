/*
 * Each frame places this object at the camera's position plus a fixed world-space offset, leaving
 * its rotation unchanged.
 */
using UnityEngine;

public class SetPositionWithOffset : MonoBehaviour
{
    [SerializeField] private Vector3 m_OffsetVector;
    [SerializeField] private Transform m_CameraTransform;

    private Vector3 m_CameraPos;

    void Start()
    {
        
    }

    void Update()
    {
        m_CameraPos = m_CameraTransform.position;
        transform.gameObject.transform.position = m_OffsetVector + m_CameraPos;
    }
}
