using UnityEngine;

public class NewtonsCradle : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] AudioSource tickTackAudio;
    bool playing;

    public void startTickTack()
    {
        if (!playing)
        {
            playing = true;
            if (anim != null)
            {
                anim.SetTrigger("StartPlaying");
            }
            if (tickTackAudio != null)
            {
                tickTackAudio.Play();
            }
        }
    }
}
