/*
 * Lowers the music volume once the active scene is no longer the one this object started in, and
 * destroys the object once a chosen scene is active. The object survives scene loads, so
 * FixedUpdate compares each active scene against the start scene, an ignored scene and the
 * fade-out scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeOutInScene : MonoBehaviour
{
	private string initialScene;
	[SerializeField] private string fadeOutScene;
	[SerializeField] private string ignoreFadeOutScene;
	[SerializeField] private SequencedMusicPlayer musicVolume;
    [SerializeField] private bool useAudioSource;
    [SerializeField] private AudioSource audioSource;

	public static FadeOutInScene Instance;

	void Awake ()
	{
		// A later copy with the same object name destroys itself, so the surviving instance keeps
		// the start scene it recorded.
		if (Instance != null && Instance.name == gameObject.name)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		initialScene = SceneManager.GetActiveScene().name;

		if (ignoreFadeOutScene == null)
			ignoreFadeOutScene = "empty";
	}

	void Start ()
	{
	
	}
	
	void FixedUpdate ()
	{
		if (SceneManager.GetActiveScene().name != ignoreFadeOutScene)
		{
			if (initialScene	!= SceneManager.GetActiveScene().name)
			{
				// Runs each physics step and lowers the volume by the step length, so with a 0.02
				// s step a volume of 1 reaches 0 after 50 steps.
				FadeOutTheMusic();
			}
		}

		if (fadeOutScene != null)
		{
			if (SceneManager.GetActiveScene().name == fadeOutScene)
			{
				StartCoroutine (_DestroyWithDelay());
			}
		}

	}

	public void FadeOutTheMusic()
    {
        if (useAudioSource)
        {
            if (audioSource.volume > 0)
                audioSource.volume -= Time.deltaTime;
        }
        else
        {
            if (musicVolume.volume > 0)
                musicVolume.volume -= Time.deltaTime;
        }
	}

	IEnumerator _DestroyWithDelay()
	{
		yield return new WaitForSeconds (3);
		Destroy(gameObject);
	}
}
