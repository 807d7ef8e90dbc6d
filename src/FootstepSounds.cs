/*
 * Plays the footstep AudioSource each time this object's trigger enters a collider tagged "Floor".
 * When no source is assigned, it falls back to an AudioSource on the same object.
 */
using UnityEngine;

public class FootstepSounds : MonoBehaviour {

    [SerializeField] private AudioSource m_FootstepAudio;

    void Start()
    {
        if (m_FootstepAudio == null)
        {
            m_FootstepAudio = GetComponent<AudioSource>();
        }
    }

    void Update () {
		
	}

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Floor")
        {
            //set audio
            m_FootstepAudio.Play();
        }
    }
    private void OnTriggerStay(Collider collider)
    {
    }
}
