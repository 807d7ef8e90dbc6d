using UnityEngine;

public class StartTeaser : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
#if UNITY_ANDROID
        Handheld.PlayFullScreenMovie("Anon_Teaser.mp4", Color.black,FullScreenMovieControlMode.Minimal);
#endif //UNITY_ANDROID
    }

    // Update is called once per frame

    void Update()
    {
        
    }


}
