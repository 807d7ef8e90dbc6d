using UnityEngine;

public class RenderToDisk : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ScreenCapture.CaptureScreenshot("Placment.png",4);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
