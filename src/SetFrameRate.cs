/*
 * Requests 120 frames per second on awake, with vSync off, since the target frame rate is ignored
 * while vSync is on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetFrameRate : MonoBehaviour
{

    void Awake()
    {
        Application.targetFrameRate = 120;

        QualitySettings.vSyncCount = 0;
    }

    void Start ()
    {

    }

    void Update ()
    {
        
    }
}
