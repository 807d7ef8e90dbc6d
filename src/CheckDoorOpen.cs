/*
 * Polls a door each frame and, once it is open, sets NextAnon on an animator and stops polling. If
 * this object has an InteractableTrigger, that and this object's InteractableDoor are destroyed
 * after 1.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckDoorOpen : MonoBehaviour
{
    [SerializeField]
    InteractableDoor m_Door;

    [SerializeField]
    Animator m_anonAnimator;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(m_Door.isOpen)
        {
            m_anonAnimator.SetBool("NextAnon", true);
            // Disabling stops further Update calls, but the coroutine started below keeps running
            // on the disabled component.
            enabled = false;
            if(GetComponent<InteractableTrigger>())
            {
                StartCoroutine(_DestroyInteractable());
            }
        }
    }

    IEnumerator _DestroyInteractable()
    {
        yield return new WaitForSeconds(1.2f);
        Destroy(GetComponent<InteractableTrigger>());
        Destroy(GetComponent<InteractableDoor>());
    }
}
