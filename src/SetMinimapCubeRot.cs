using UnityEngine;

public class SetMinimapCubeRot : MonoBehaviour
{
    [SerializeField] private Transform m_TargetRotation;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.eulerAngles = new Vector3(0, m_TargetRotation.eulerAngles.y, 0);
    }
}
