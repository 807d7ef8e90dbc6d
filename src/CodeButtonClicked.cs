/*
 * Sends a button's label, read from its child Text, as one digit to the code panel when
 * ThisClicked runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodeButtonClicked : MonoBehaviour
{
    [SerializeField]
    private CodePanelController m_NextDigit;
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ThisClicked()
    {
        string digit = GetComponentInChildren<Text>().text;
        m_NextDigit.DigitClicked(digit);
    }
}
