using UnityEngine;
using UnityEngine.Playables;

public class TimelineController : MonoBehaviour
{

	public void Play()
	{
		this.playableDirector.Play();
	}

	public void Stop()
	{
		this.playableDirector.time = 0.009999999776482582;
		this.playableDirector.Pause();
	}

	public void Toggle()
	{
		if (this.playableDirector.time <= 0.009999999776482582)
		{
			this.Play();
			return;
		}
		this.Stop();
	}

	private void Start()
	{
		this.playableDirector.time = 0.0;
		this.playableDirector.Pause();
	}

	public PlayableDirector playableDirector;
}
