/*
 * Plays the movie named in m_VideoName full screen over black with minimal controls, starting in
 * Start when m_PlayOnStart is set.
 */
using UnityEngine;

public class PlayVideo : MonoBehaviour
{
    [SerializeField] string m_VideoName;
    [SerializeField] bool m_PlayOnStart;

    void Start()
    {
        if(m_PlayOnStart)
        {
            StartPlaying();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void StartPlaying()
    {
        Handheld.PlayFullScreenMovie(m_VideoName, Color.black, FullScreenMovieControlMode.Minimal);
    }
}
