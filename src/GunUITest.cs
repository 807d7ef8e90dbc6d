using UnityEngine;

public class GunUITest : MonoBehaviour
{
    [SerializeField]
    GunBoxController m_gunBoxController;

    // Use this for initialization
    void Start ()
    {
        m_gunBoxController.ShowGunBox();
    }

    // Update is called once per frame
    void Update ()
    {
        // Any key press starts another fingerprint sweep, even while one is still running.
        if (Input.anyKeyDown)
        {
            m_gunBoxController.ShowFingerPrint();
        }
    }
}
