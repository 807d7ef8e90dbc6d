/*
 * Holds a serialized UI toggle; DoorChange reads whether it is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorToggel : MonoBehaviour
{
    [SerializeField]
    private Toggle m_doorToggle;

    public void DoorChange()
    {
        if (m_doorToggle.isOn)
        {
            return;
        }
    }
}
