using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only exposes a Text slot to the Inspector, and does no work at startup or per frame.
/// </summary>
public class BackgroundImageScaler : MonoBehaviour
{
    [SerializeField] private Text m_Text;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
