/*
 * Mirrors this object on both axes in the macOS editor and on Android, and keeps normal scale
 * elsewhere, set once in Awake.
 */
using UnityEngine;

public class CanvasIOSAndroid : MonoBehaviour
{
    void Awake()
    {
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android)
        {
            transform.localScale = new Vector3(-1, -1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
