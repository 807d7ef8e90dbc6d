/*
 * Shows or hides an optional panel and returns to the menu scene, first resetting the GameManager
 * singleton when one exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour
{
    /// <summary>
    /// Build index passed to SceneManager.LoadScene.
    /// </summary>
    [SerializeField] private int menuScene;

    [SerializeField] private GameObject m_Panel;

    // Start is called before the first frame update
    private void Start()
    {
        if (m_Panel != null)
        {
            m_Panel.SetActive(false);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Unlike Start, this does not check m_Panel for null.
    /// </summary>
    public void ShowPanel()
    {
        m_Panel.SetActive(true);
    }

    public void HidePanel()
    {
        m_Panel.SetActive(false);
    }

    public void BackToMenu()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.Reset();
        }
        SceneManager.LoadScene(menuScene);
    }
}
