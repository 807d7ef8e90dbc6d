/*
 * The first turn fires the empty trigger and switches the audio source's clip from fullSound to
 * emptySound. Every later turn fires the turn trigger. Nothing happens if anim is unassigned.
 */
using UnityEngine;

public class Ashtray : MonoBehaviour
{

    [SerializeField]
    private Animator anim;
    bool isEmpty;
    public AudioClip fullSound;
    public AudioClip emptySound;
    public AudioSource interactAudioSource;


    void Start()
    {
        // This replaces any source set in the inspector with this object's own AudioSource.
        interactAudioSource = GetComponent<AudioSource>();
        interactAudioSource.clip = fullSound;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void turn()
    {
        if(anim != null)
        {
            if (!isEmpty)
            {
                anim.SetTrigger("empty");
                isEmpty = true;
                interactAudioSource.clip = emptySound;
            }
            else
            {
                anim.SetTrigger("turn");
            }
            
        }
    }
}
