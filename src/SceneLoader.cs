/*
 * Loads the scene named through the static SetNextScene, filling a progress bar during the load
 * and swapping two plates partway through. The name is static, so a caller sets it before this
 * loading scene starts, and it stays set for later loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour {

    public Transform plate1;
    public Transform plate2;

    private float m_time;
	private static string m_nextScene = string.Empty;

	[SerializeField]
	private Image m_progressBar;

    public static void SetNextScene(string name)
    {
        m_nextScene = name;
    }

	void Start  ()
    {
        m_time = Time.time;
        StartCoroutine(Loader());
	}

	IEnumerator Loader()
	{
		var asyncOP = SceneManager.LoadSceneAsync(m_nextScene);

		while(!asyncOP.isDone)
		{
            Debug.Log("Time difference " + (Time.time - m_time));
			m_progressBar.fillAmount = asyncOP.progress;

			// Both conditions must hold. For example, a load at 0.6 progress after 4 s keeps
			// plate1, but past 6 s plate2 replaces it, and the swap repeats every frame after
			// that.
			if ((asyncOP.progress) > 0.5f && (Time.time - m_time) > 6.0f)
            {
                Debug.Log("Change plates");
                plate1.gameObject.SetActive(false);
                plate2.gameObject.SetActive(true);
            }

			yield return null;
		}
	}
}
