/*
 * Plays optional sounds when an InteractableItem raises its try-interact and interact events. It
 * subscribes while enabled and unsubscribes when disabled.
 */
using UnityEngine;

public class ExtraSound : MonoBehaviour
{
    [SerializeField]
    private AudioSource m_trySound;

    [SerializeField]
    private InteractableItem m_item;

    private void OnEnable()
    {
        // m_item must be assigned before the component is enabled. Pairing this with OnDisable
        // keeps the handlers from being added twice after a re-enable.
        m_item.OnTryInteract += TryInteract;
        m_item.OnInteract += Interact;
    }

    private void OnDisable()
    {
        m_item.OnTryInteract -= TryInteract;
        m_item.OnInteract -= Interact;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void TryInteract(InteractableItem item)
    {
        // Either sound may be left empty, and that event then plays nothing.
        if(m_trySound != null)
        {
            m_trySound.PlayOneShot(m_trySound.clip);
        }
    }

    [SerializeField]
    private AudioSource m_interactSound;

    private void Interact(InteractableItem item)
    {
        if (m_interactSound != null)
        {
            m_interactSound.PlayOneShot(m_interactSound.clip);
        }
    }
}
