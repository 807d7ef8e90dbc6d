/*
 * Each frame tilts this object 90 degrees about X and copies only the target's yaw.
 */
using UnityEngine;

public class SetRotationToGO : MonoBehaviour
{
    [SerializeField] private Transform m_TargetRotation;

    void Start()
    {
        
    }

    void Update()
    {
        this.transform.eulerAngles = new Vector3(90, m_TargetRotation.eulerAngles.y, 0);
    }
}
