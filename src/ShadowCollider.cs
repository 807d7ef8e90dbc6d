using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the visibility coefficient value based on whether the object is in a shadow zone.
/// </summary>
public class ShadowCollider : MonoBehaviour, ICollider
{
    /// <summary>
    /// The distance from the centre of the shadow zone within which the visibility coefficient of the object becomes 0.
    /// </summary>
    [SerializeField]
    private float shadowThreshold = 1;

    private bool playerInside;
    private Vector3 center;
    private float boundsDistance;

    private float thresholdDistance;
    private float playerDistance;

    [SerializeField]
    private Player player;

    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        if (player == null) {
            Debug.Log("Player not set on " + gameObject.name);
        }

        center = GetComponent<BoxCollider>().bounds.center;
        center = new Vector3(center.x, player.transform.position.y, center.z); // vertical scale should not influence this calculation
        boundsDistance = Vector3.Distance(GetComponent<BoxCollider>().bounds.max, center);
    }

    // Update is called once per frame
    private void Update()
    {
        if (playerInside)
        {
            playerDistance = Vector3.Distance(player.transform.position, center);

            if (playerDistance < shadowThreshold)
            {
                player.Hidden = true;
                player.visibilityCoefficient = 0f;
            }
            else
            {
                player.Hidden = false;
                thresholdDistance = shadowThreshold;
                playerDistance = Vector3.Distance(player.transform.position, center);
                player.visibilityCoefficient = Mathf.Abs(playerDistance - thresholdDistance) / (boundsDistance - thresholdDistance);
            }
        }
    }

    public void Entered()
    {
        playerInside = true;
    }

    public void Exited()
    {
        player.Hidden = false;
        player.visibilityCoefficient = 1f;
        playerInside = false;
    }
}
