/*
 * Sweeps this object back and forth between its starting rotation and that rotation turned 60
 * degrees about the world up axis. PlayerIsSeen passes a seen position to every assigned guard,
 * and each guard investigates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecurityCamera : MonoBehaviour
{
    private float m_TVal;
    private Quaternion m_FromQuaternion;
    private Quaternion m_ToQuaternion;
    private float m_FieldOfView;

    [SerializeField] private PlayerCharacter m_PlayerChar;
    [SerializeField] private List<GuardCharacter> m_Guards;
    // Start is called before the first frame update
    void Start()
    {
        m_FromQuaternion = Quaternion.Euler(Vector3.up * 0) * transform.rotation;
        // Multiplying on the left applies the turn in world space, around the vertical axis.
        m_ToQuaternion = Quaternion.Euler(Vector3.up * 60) * transform.rotation;
        m_FieldOfView = 30.0f;
    }

    // Update is called once per frame
    void Update()
    {
        RotateCamera();
    }

    void VisualizeSight()
    {
        if (!gameObject.GetComponent<LineRenderer>())
        {
            gameObject.AddComponent<LineRenderer>();
        }
        LineRenderer sight = gameObject.GetComponent<LineRenderer>();
        sight.SetVertexCount(2);
        sight.SetPosition(0, transform.position);
        sight.SetPosition(1, transform.forward * 3 + transform.position);
    }

    void RotateCamera()
    {
        // PingPong(Time.time × 0.1, 1) takes 10 seconds to rise from 0 to 1 and 10 to fall back,
        // so one full sweep lasts 20 seconds.
        m_TVal = Mathf.PingPong(Time.time * 0.1f, 1);
        transform.rotation = Quaternion.Slerp(m_FromQuaternion, m_ToQuaternion, m_TVal);
    }
    void CheckIfPlayerSeen()
    {
        var dir = transform.forward * 2;
        Debug.DrawRay(transform.position, dir, Color.red);
        float angle = 180 - Vector3.Angle(transform.forward, transform.position - m_PlayerChar.transform.position);
        if (Physics.Raycast(transform.position, dir, out RaycastHit hit, 5))//if hit check with angle
        {
            if (hit.collider.gameObject.GetComponent<PlayerCharacter>() && angle < (m_FieldOfView / 2))
            {
                PlayerIsSeen(m_PlayerChar.transform.position);
            }
        }
    }
    /// <summary>
    /// Public entry point: each guard resumes moving and walks to seenPos after a 1.5 s wait.
    /// </summary>
    public void PlayerIsSeen(Vector3 seenPos)
    {
        Debug.Log("Player seen at position " + seenPos + " by " + gameObject.name);
        // Entries in m_Guards that are unassigned or destroyed are skipped.
        foreach (GuardCharacter guard in m_Guards)
        {
            if (guard)
            {
                guard.SignalFromSecurityCam(seenPos);
            }
        }
    }
}
