using UnityEngine;

public class AnimCreator : MonoBehaviour
{


    public AnimationCapturerCSV mainCam;
    public AnimationCapturerCSV arInterfaceCam;

    public static AnimCreator Instance;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CreateAnim()
    {
        mainCam.SaveAnim();
        arInterfaceCam.SaveAnim();
    }
}
