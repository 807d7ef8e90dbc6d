/*
 * On game over, hides the listed UI objects, plays a video, switches off post-processing and
 * reveals a retry button six seconds later. The retry handler hands the scene reload to
 * GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.PostProcessing;

public class GameOverController : MonoBehaviour
{
    [SerializeField] VideoPlayer m_VideoPlayer;

    [SerializeField] private GameObject m_RetryButton;

    [SerializeField] private PostProcessingBehaviour m_PostProcessing;

    [SerializeField] private List<GameObject> m_UIElements;

    public static GameOverController Instance;

    void Start()
    {
        // Instance is set only once Start has run, and the last controller to start is the one it
        // points to.
        Instance = this;
    }
    void Update()
    {
        
    }

    public void PlayVideo()
    {
        foreach (GameObject element in m_UIElements)
        {
            element.SetActive(false);
        }
        m_VideoPlayer.Play();
        m_PostProcessing.enabled = false;

        StartCoroutine(_RevealRetryButton());
    }

    public void RetryScene()
    {
        GameManager.Instance.RetryScene();
    }

    IEnumerator _RevealRetryButton()
    {
        yield return new WaitForSeconds(6.0f);
        m_RetryButton.SetActive(true);
    }
}
