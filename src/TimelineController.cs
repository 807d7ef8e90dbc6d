/*
 * Wraps a PlayableDirector. Stop parks time at 0.01 and pauses, and Toggle treats any time at or
 * below 0.01 as stopped and plays.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineController : MonoBehaviour
{

	public void Play()
	{
		playableDirector.Play();
	}

	public void Stop()
	{
		playableDirector.time = 0.01f;
		playableDirector.Pause();
	}

	public void Toggle()
	{
		if (playableDirector.time <= 0.01f)
		{
			Play();
			return;
		}
		Stop();
	}

	private void Start()
	{
		playableDirector.time = 0.0;
		playableDirector.Pause();
	}

	public PlayableDirector playableDirector;
}
