/*
 * Each frame, turns the input axes into a speed and a heading in degrees and passes them to a
 * Locomotion built around this object's Animator.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Responsive : MonoBehaviour
{
    protected Animator animator;
    private Locomotion locomotion;

    void Start()
    {
        animator = GetComponent<Animator>();
        locomotion = new Locomotion(animator);
    }

    void Update()
    {
        if (animator)
        {
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
            float magnitude = (h * h + v * v) * 6;
            // Full forward (h 0, v 1) gives magnitude 6 and angle 0; full right gives magnitude 6
            // and angle 90.
            float angle = (Mathf.Atan2(h, v) * 180) / 3.14159f;
            locomotion.Do(magnitude, angle);
        }
    }
}
