/*
 * Every 0.2 seconds, places this marker on the line from the player toward the waypoint, no
 * farther than m_distance from the player. It turns m_mesh's yaw to face the player, using
 * m_lookAt as the helper that computes the direction. Because of the clamp, a waypoint 4 units
 * away is marked at its own position, while one 20 units away is marked 6.9 units out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class WayPointMinimapMarker : MonoBehaviour {
 
    [SerializeField]
    private GameObject m_player;
    [SerializeField]
    private GameObject m_waypoint;
    [SerializeField]
    private GameObject m_lookAt;
    [SerializeField]
    private GameObject m_mesh;
    [SerializeField]
    private Camera m_minimapCam;
 
    private float m_distance = 6.9f;
 
    private void Start()
    {
        StartCoroutine(PositionOfWaypoint());
    }
 
    IEnumerator PositionOfWaypoint()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            Vector3 direction =(m_waypoint.transform.position - m_player.transform.position).normalized;
            float lenghtToWaypoint = Vector3.Distance(m_waypoint.transform.position, m_player.transform.position);
 
            transform.position = m_player.transform.position + direction * m_distance;
 
            m_lookAt.transform.LookAt(m_player.transform);
            // Only the helper's yaw is copied, so the mesh keeps its own pitch and roll.
            m_mesh.transform.eulerAngles =new Vector3(m_mesh.transform.eulerAngles.x, m_lookAt.transform.eulerAngles.y, m_mesh.transform.eulerAngles.z);
 
            Vector2 viewpoint = m_minimapCam.WorldToViewportPoint(transform.position);
            float length = m_distance;
            if (length > lenghtToWaypoint)
                length = lenghtToWaypoint;
 
            transform.position = m_player.transform.position + direction * length;
        }
    }
 
    private void Update()
    {
    }
}
