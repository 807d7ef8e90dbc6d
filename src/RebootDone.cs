using UnityEngine;

public class RebootDone : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("Reboot", 1);
    }

}
