/*
 * Plays an intro video, then switches to a looping one. Both players are prepared at start with
 * only the intro object shown, and when the intro player reaches its end, the loop object is shown
 * and the intro object hidden.
 */
using UnityEngine;
using UnityEngine.Video;

public class BackGroundVideoController : MonoBehaviour
{
    [SerializeField] 
    VideoPlayer m_VideoPlayer;
    [SerializeField]
    VideoPlayer m_VideoPlayerLoop;

    [SerializeField]
    GameObject m_StartVideo;
    [SerializeField]
    GameObject m_LoopVideo;


    // Start is called before the first frame update
    void Start()
    {
        m_VideoPlayer.Prepare();
        m_VideoPlayerLoop.Prepare();
        m_VideoPlayer.loopPointReached += EndReached;
        m_StartVideo.SetActive(true);
        m_LoopVideo.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
       
    }
    void EndReached(UnityEngine.Video.VideoPlayer vp)
    {
        m_LoopVideo.SetActive(true);
        m_StartVideo.SetActive(false);
    }
}
