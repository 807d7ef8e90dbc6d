using System.Collections.Generic;
using UnityEngine;

public class NPCNavPoints : MonoBehaviour
{
    [SerializeField] private List<Transform> waypoints;

    private List<Vector3> waypointsPos;

    [SerializeField] private GameObject newPointPrefab;

	private void Awake()
	{
        waypointsPos = new List<Vector3>();
        foreach (Transform entry in waypoints)
        {
            waypointsPos.Add(entry.position);
        }
	}

	// Update is called once per frame
	void Update()
    {
        
    }

    public List<Vector3> GetWayPoints()
    {
        return waypointsPos;
    }

    // Prefab was temporarily used to aid in path creation in alpha scene
    public GameObject NewWayPointPrefab()
    {
        return newPointPrefab;
    }
}
