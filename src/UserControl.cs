/*
 * Free-fly keyboard and mouse controls: W, A, S, D, E, Space and Q move the object along its own
 * axes, and the mouse turns it. Escape freezes turning, Z toggles scene colliders and G toggles
 * gravity. Start ensures the object has a kinematic, gravity-free Rigidbody and some collider, and
 * it caches the colliders found at that moment for the Z toggle.
 */
using System;
using UnityEngine;

public class UserControl : MonoBehaviour
{
    private Vector3 lastMouse = new Vector3(255, 255, 255);
    private bool lockRot;
    [Range(0f,10f)]
    public float speedFactor = 5f;
    private Collider[] colls;
    /// <summary>
    /// Tracks the state last requested with Z; it starts true, so the first press disables the
    /// colliders.
    /// </summary>
    private bool collidersActive = true;
    private Rigidbody rb = null;

    // Use this for initialization
    void Start()
    {
        // Colliders created after Start are not in this array and are not affected by the Z
        // toggle.
        colls = FindObjectsOfType(typeof(Collider)) as Collider[];

        if (!GetComponent<Rigidbody>())
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }
        else
        {
            rb = GetComponent<Rigidbody>();
        }
        rb.useGravity = false;
        // A kinematic body with no gravity ignores physics forces until G is pressed.
        rb.isKinematic = true;

        if (!GetComponent<Collider>())
        {
            gameObject.AddComponent<SphereCollider>();
        }
    }

    public void SetAllCollidersStatus(bool active)
    {
        Debug.Log("Disabling colliders...");
        foreach (var col in colls)
        {
            // Colliders tagged MainCamera, Floor or Player keep their current state.
            if (col.tag != "MainCamera" && col.tag != "Floor" && col.tag != "Player")
            {
                col.enabled = active;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            lockRot = !lockRot;
        }

        DebugMovement();
    }

    private void ActivateGravity()
    {
        // Both flags flip together, and Start sets them to opposite values, so each G press swaps
        // between a floating kinematic body and a falling dynamic one.
        rb.useGravity = !rb.useGravity;
        rb.isKinematic = !rb.isKinematic;
    }

    private void DebugMovement()
    {
        // wasd translation
        if (Input.GetKey(KeyCode.W))
        {
            Vector3 pos = transform.forward;
            // Moves along the object's own facing in world space at speedFactor units per second.
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.S))
        {
            Vector3 pos = -transform.forward;
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.A))
        {
            Vector3 pos = -transform.right;
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.D))
        {
            Vector3 pos = transform.right;
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.E))
        {
            Vector3 pos = transform.up;
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }
        // Space does the same as E.
        if (Input.GetKey(KeyCode.Space))
        {
            Vector3 pos = transform.up;
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }

        if (Input.GetKey(KeyCode.Q))
        {
            Vector3 pos = -transform.up;
            transform.Translate(pos * speedFactor * Time.deltaTime, Space.World);
        }


        if (Input.GetKeyDown(KeyCode.Z))
        {
            collidersActive = !collidersActive;
            SetAllCollidersStatus(collidersActive);
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            ActivateGravity();
        }

        if (!lockRot)
        {
            // Mouse Y is negated so that moving the mouse up pitches the view up;
            // unscaledDeltaTime keeps turning at 120 degrees per second per axis unit even when
            // time scale is changed or zero.
            transform.Rotate(new Vector3(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X")) * 120.0f * Time.unscaledDeltaTime);
        }

        // Roll is reset to zero after each turn, so combined pitch and yaw do not tilt the
        // horizon.
        if (!lockRot)
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);
    }
}
