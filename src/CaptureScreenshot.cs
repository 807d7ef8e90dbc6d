using System;
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Z))
        {
            ScreenCapture.CaptureScreenshot(getPath());
            Debug.Log("taken screenshot");
        }
    }

    private string getPath()
    {
        var date = DateTime.Now.ToString("yyyyMMdd");
        var time = DateTime.Now.ToString("HHmmss");
        
        return Application.persistentDataPath + "/Screenshot" +  gameObject.name + " " + date+time + ".png";
    }
}
