/*
 * Sweeps the object back and forth around its own Y axis across rotationAngle degrees, centred on
 * its starting forward direction. When the object is selected, that arc is drawn as gizmo rays.
 */
using UnityEngine;

public class SurveillanceCamera : MonoBehaviour
{

    bool swap = false;
    Vector3 initialForward;
    [SerializeField]
    float rotationAngle = 45;

    [SerializeField]
    float rotationSpeed = 45; // deg/seg

    private void Start()
    {
        initialForward = transform.forward;
    }

    void Update()
    {
        Rotate();
    }

    private void Rotate()
    {

        if (swap)
        {
            transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
        }
        else
        {
            transform.Rotate(0, -rotationSpeed * Time.deltaTime, 0);
        }

        // While turning negative, the angle is checked against +half, and while turning positive,
        // against -half. With 45, the direction flips at 22.5 degrees either side, about 0.5 s
        // from the centre at 45 degrees per second.
        float angle = Vector3.SignedAngle(transform.forward, initialForward, Vector3.up);
        if ((angle > rotationAngle / 2 && !swap) || (angle < -rotationAngle / 2 && swap))
        {
            swap = !swap;
        }
       
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
    }

    void OnDrawGizmosSelected()
    {
        if (!Application.isPlaying)
        {
            Vector3 start = Quaternion.Euler(.0f, rotationAngle / 2, .0f) * transform.forward;
            // Draws one ray per whole degree, stepping down from +half the angle. In play mode the
            // arc uses initialForward, because the current forward keeps moving.
            for (int i = 0; i < rotationAngle; i++)
            {
                Vector3 direction = Quaternion.Euler(.0f, -i, .0f) * start;
                Gizmos.DrawRay(transform.position, direction);
            }

        }
        else
        {
            Vector3 start = Quaternion.Euler(.0f, rotationAngle / 2, .0f) * initialForward;
            for (int i = 0; i < rotationAngle; i++)
            {
                Vector3 direction = Quaternion.Euler(.0f, -i, .0f) * start;
                Gizmos.DrawRay(transform.position, direction);
            }

        }
    }
}
