using UnityEngine;

public class ActivateCodePanel : MonoBehaviour
{
    [SerializeField] private GameObject m_codePanel;
    [SerializeField] private InteractableTrigger m_Trigger;

    [SerializeField] private AudioSource m_codeAudio;
    [SerializeField] private PlayerController m_PlayerCont;

    private bool m_soundPlayed;
    // Start is called before the first frame update
    void Start()
    {
        // Registers Interacted so it receives callbacks when the trigger is interacted with
        m_Trigger.OnInteract += Interacted;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Gets called once the trigger raises its interact event.
    /// Plays the pincode voice once and opens the code panel when the tutorial allows it.
    /// </summary>
    public void Interacted(InteractableItem item)
    {
        if(m_soundPlayed == false)
        {
            if (m_codeAudio.isPlaying == false)
            {
                string[] code = KeyDatabase.Instance.GetKey("SamsonShitPincode");

                VoicePlayer.Instance.PlaySound(m_codeAudio.clip, code[1]);

            }
            m_soundPlayed = true;
        }

        if (TutorialController.Instance.ActivateCodePanel())
        {

            m_PlayerCont.canTeleport = false;
            m_codePanel.gameObject.SetActive(true);
        }

        //set to true no matter what.
       
        TutorialController.Instance.codePanelOpen = true;

    }

}
