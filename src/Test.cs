using UnityEngine;

public class Test : MonoBehaviour {

    [SerializeField]
    private Transform anchor;

    [SerializeField]
    private Vector3 axis;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // Orbits about anchor on axis at 15 degrees per second; anchor must be assigned.
        transform.RotateAround(anchor.position, axis, 15 * Time.deltaTime);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(anchor.position, 0.1f);
    }
}
