using UnityEngine;

public class ActivateDeactivateUIResolution : MonoBehaviour
{
    [SerializeField] GameObject m_43;
    [SerializeField] GameObject m_169;
    // Start is called before the first frame update
    void Start()
    {
        if (Mathf.Abs((float)Screen.width / Screen.height - 1.3333334f) < Mathf.Abs((float)Screen.width / Screen.height - 1.7777778f))
        {
            m_43.SetActive(true);
            m_169.SetActive(false);
        }
        else
        {
            m_43.SetActive(false);
            m_169.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
