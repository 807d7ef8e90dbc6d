/*
 * Each frame this copies the position and rotation of the first active, enabled camera in
 * m_cameras onto this object. If no camera is active, the object stays where it is.
 */
using UnityEngine;

public class AudioListernerFollowsCameras : MonoBehaviour
{

    [SerializeField]
    private Camera[] m_cameras;


    // Update is called once per frame
    void Update()
    {
        foreach (var cam in m_cameras)
        {
            if (cam.isActiveAndEnabled)
            {
                transform.position = cam.transform.position;
                transform.rotation = cam.transform.rotation;
                break;
            }
        }
    }


}
