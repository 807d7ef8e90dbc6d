/*
 * Puts a waypoint image, parented under the UIManager, over this object's screen position while
 * the object is within 90 degrees of the main camera's forward; otherwise the image stays where it
 * last was.
 */
using UnityEngine;
using UnityEngine.UI;

public class Waypoint : MonoBehaviour
{
    [SerializeField]
    private Image waypointPrefab;
    private Image waypoint;

    void Start()
    {
        waypoint = Instantiate(waypointPrefab);
        waypoint.transform.parent = UIManager.Instance.transform;
    }
    void Update()
    {
        if (Vector3.Angle(Camera.main.transform.forward, transform.position - Camera.main.transform.position) < 90)
            waypoint.transform.position = Camera.main.WorldToScreenPoint(transform.position);
    }
}
