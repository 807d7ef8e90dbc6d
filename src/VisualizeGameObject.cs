/*
 * Draws a 0.1-unit sphere gizmo at this object while it is selected.
 */
using UnityEngine;

public class VisualizeGameObject : MonoBehaviour {
    void OnDrawGizmosSelected()
    {
         Gizmos.DrawSphere(transform.position, 0.1f);
     }
}
