using System;
using System.Collections.Generic;
using UnityEngine;

public class NavigationPath : MonoBehaviour
{
    [SerializeField] Mesh connectionMesh;
    [SerializeField] Vector2 meshWidthHeight; // x is the width and y is the height
    [SerializeField] Material[] materials;

    void Start()
    {
        GeneratePath();
    }

    void GeneratePath()
    {
        // Create path
        List<Transform> path = new List<Transform>();

        // Loop through Nodes storing them in a list
        foreach(Transform child in transform)
        {
            path.Add(child);
        }

        // Sort objects by name in ascending order
        path.Sort((x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name)));

        // Loop through list and create a pathway
        for(int i = 0; i < path.Count - 1; i++)
        {
            // Prepare item that will be created
            GameObject itemCreated = new GameObject("NodeMesh");

            // Variables
            MeshRenderer meshRenderer = itemCreated.AddComponent<MeshRenderer>();
            MeshFilter meshFilter = itemCreated.AddComponent<MeshFilter>();
            meshRenderer.sharedMaterials = materials;
            meshFilter.mesh = connectionMesh;
            float distanceBetween = Vector3.Distance(path[i].transform.position, path[i + 1].transform.position);

            // Scale the item created
            itemCreated.transform.localScale = new Vector3(meshWidthHeight.x, meshWidthHeight.y,
                distanceBetween);

            // Set the position and mesh rotation
            itemCreated.transform.position = path[i].position + ((path[i + 1].position - path[i].position) * 0.5f);
            itemCreated.transform.LookAt(path[i + 1]);

            // Set the path as a child to the waypoints
            itemCreated.transform.parent = transform;
        }
    }
}
