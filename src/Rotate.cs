/*
 * Spins this object each frame by speed in degrees per second about each axis, in world or local
 * space.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    [SerializeField]
    private Vector3 speed;

    [SerializeField]
    private bool useWorldSpace;

    private void Update()
    {
        transform.Rotate(speed * Time.deltaTime, useWorldSpace ? Space.World : Space.Self);
    }
}
