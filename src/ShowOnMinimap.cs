/*
 * While a target is outside the minimap camera's view, this object is moved to where a ray from
 * the target toward the camera hits a collider tagged MinimapRaycastCube on the OnlyMinimap layer.
 * While the target is in view, the object stays where it was last placed.
 */
using UnityEngine;

public class ShowOnMinimap : MonoBehaviour
{
    [SerializeField]
    private Camera m_MinimapCamera;

    private Vector3 m_ActualTargetViewPoint;
    [SerializeField]
    private Transform m_ActualTarget;

    private int m_LayerMask;

    private void Awake()
    {
        m_LayerMask = LayerMask.GetMask("OnlyMinimap");
        // Layer 12 is kept from colliding with the default layer and the information-object layer.
        Physics.IgnoreLayerCollision(0,12,true);
        Physics.IgnoreLayerCollision(Data.GameLayers.InformationObjectLayer,12,true);
    }
    
    // Update is called once per frame
    private void Update()
    {
        if(!CheckIfGOSeen())
        {
            var targetToCamera = (m_MinimapCamera.transform.position - m_ActualTarget.position);

            Debug.DrawRay(m_ActualTarget.position,targetToCamera,Color.white);
            
            if (Physics.Raycast(
                        m_ActualTarget.position,
                        targetToCamera,
                        out var hitInfo,
                        100f,
                        m_LayerMask)
                        && hitInfo.collider.tag == "MinimapRaycastCube"
                        )
            {
                transform.position = hitInfo.point;
            }
        }
    }

    private bool CheckIfGOSeen()
    {
        m_ActualTargetViewPoint = m_MinimapCamera.WorldToViewportPoint(m_ActualTarget.position);

        // Viewport x and y run from 0 to 1 across the view, and z is positive in front of the
        // camera, so (1.2, 0.5, 10) counts as unseen.
        return m_ActualTargetViewPoint.z > 0f
                        && m_ActualTargetViewPoint.x > 0f 
                        && m_ActualTargetViewPoint.x < 1f 
                        && m_ActualTargetViewPoint.y > 0f 
                        && m_ActualTargetViewPoint.y < 1f;
    }
}
