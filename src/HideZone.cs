using UnityEngine;

public class HideZone : MonoBehaviour
{
    [SerializeField]
    private Animation m_SafeAnimation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StopAnim()
    {
        m_SafeAnimation.Stop();
    }

    public void ContinueAnim()
    {
        m_SafeAnimation.Play();
    }
}
