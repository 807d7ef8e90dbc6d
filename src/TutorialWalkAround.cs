using UnityEngine;

public class TutorialWalkAround : MonoBehaviour
{
    [SerializeField]
    private Transform m_Player;
    private float m_InitialY;
    // Start is called before the first frame update
    void Start()
    {
        m_InitialY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the marker 2.5 units ahead of the player at its starting height, lying flat (90°
        // on x) and turning with the player's yaw.
        transform.position = m_Player.transform.position + m_Player.transform.forward * 2.5f;
        transform.position = new Vector3(transform.position.x, m_InitialY, transform.position.z);
        transform.eulerAngles = new Vector3(90, m_Player.eulerAngles.y, 0);
    }
}
