/*
 * Keeps this object m_playerHeight above the floor by casting a 10-unit ray straight down each
 * frame and moving its grandparent by the difference. If the ray hits something tagged neither
 * Floor nor Stairs, the player controller undoes the last frame's movement.
 */
using UnityEngine;

public class SetPlayerHeight : MonoBehaviour
{
    [SerializeField] private PlayerController m_playerCont;
    [SerializeField] private float m_playerHeight = 1.8f;

    private void Awake()
    {
        SetMyHeight();
    }
    void Start()
    {
    }

    void Update()
    {
        SetMyHeight();
    }
    private void SetMyHeight()
    {
        RaycastHit hit;
        Vector3 dir = new Vector3(0, -1, 0);
        if (transform.rotation.x > -50.0f)
        {
            if(transform.rotation.x < 50.0f)
            {
                Debug.DrawRay(transform.position, dir, Color.blue);
                // Only colliders on the "Floor" layer can be hit. The tag check below then
                // separates floors and stairs from anything else on that layer.
                int layerMask = 1 << LayerMask.NameToLayer("Floor");

                if (Physics.Raycast(transform.position, dir, out hit, 10.0f, layerMask))
                {
                    if (hit.collider.gameObject.tag == "Floor" || hit.collider.gameObject.tag == "Stairs")
                    {
                        // With a height of 1.8, a hit at 1.5 raises the grandparent by 0.3, and a
                        // hit at 2.0 lowers it by 0.2.
                        float distBetweenFloorAndP = m_playerHeight - hit.distance;

                        if (transform.parent.position.y > m_playerHeight)
                        {
                            transform.parent.parent.position = new Vector3(transform.parent.parent.position.x, transform.parent.parent.position.y + distBetweenFloorAndP, transform.parent.parent.position.z);
                        }

                    }

                    else
                    {
                        m_playerCont.ReverseLastFramesTransformChanges();
                    }
                }
            }

          
        }
    }
}
