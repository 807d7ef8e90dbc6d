/*
 * Builds a code from up to four clicked digits and shows it on screen. Update compares a full
 * entry with the stored code, and a wrong entry shows the error object and clears the input.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodePanelController : MonoBehaviour
{
    private string m_ActualCode = "3428";

    [SerializeField]
    private Text m_CodeText;

    private int m_Counter;

    private string m_CodeString;

    [SerializeField]
    private GameObject m_WrongCode;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void DigitClicked(string digit)
    {
        // The first digit of a new entry hides the error object left over from a failed try.
        if(m_Counter == 0)
        {
            m_WrongCode.SetActive(false);
        }
        
        // Digits after the fourth are ignored until Update resets the counter.
        if (m_Counter < 4)
        {
            m_CodeString += digit;
            m_CodeText.text = m_CodeString;
            m_Counter++;
            
        }
        Debug.Log(m_Counter);
    }

    // Update is called once per frame
    void Update()
    {
        if(m_Counter == 4)
        {
            if(m_CodeString == m_ActualCode)
            {
                Debug.Log("Right Code");
                
            }
            else
            {
                Debug.Log("Wrong Code");
                m_WrongCode.SetActive(true);
                m_Counter = 0;
                m_CodeText.text = "****";
                m_CodeString = string.Empty;
            }
        }
    }
}
