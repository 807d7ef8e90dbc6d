/*
 * Puts this object at a serialized local position on start. It can later translate its parent in
 * world space by the gap between that position and its current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetCameraToInitial : MonoBehaviour {

    [SerializeField]
    Vector3 m_localPos;

    void Start () {
        transform.localPosition = m_localPos;
    }

    void Update () {
        
    }

    public void SetToInitial()
    {
        // Moves the parent, not this object. For example, target (0,1,0) with current (0,1.5,0)
        // moves the parent 0.5 down, and localPosition itself stays unchanged in the log.
        transform.parent.Translate(m_localPos - transform.localPosition, Space.World);
        Debug.Log(gameObject.name + " set to : " + m_localPos + " current pos : " + transform.localPosition);
    }
}
