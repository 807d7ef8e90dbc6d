/*
 * Each frame, checks whether the assigned camera's position lies inside this object's box collider
 * and writes the result to the tutorial controller's isInBedroom flag. When no controller instance
 * exists, it logs a message instead.
 */
using UnityEngine;

public class IsInBedroom : MonoBehaviour
{
    [SerializeField]
    private Camera player;

    private BoxCollider collider;

    // Start is called before the first frame update
    void Start()
    {
        // Requires a BoxCollider on this GameObject, because Update reads its bounds every frame.
        collider = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        // Bounds is the world-space axis-aligned box, so a rotated collider is tested by its
        // enclosing box.
        if (collider.bounds.Contains(player.transform.position))
        {
            if(TutorialController.Instance != null)
            {
                TutorialController.Instance.isInBedroom = true;
            }
            else
            {
                Debug.Log("Tutorial controller null");
            }
        } else
        {
            if (TutorialController.Instance != null)
            {
                TutorialController.Instance.isInBedroom = false;
            }
            else
            {
                Debug.Log("Tutorial controller null");
            }
        }
    }
}
