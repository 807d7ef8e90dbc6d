using UnityEngine;

public class GlitchDeformer : MonoBehaviour
{
    Mesh deformingMesh;
    Vector3[] originalVertices;
    Vector3[] displacedVertices;

    public float force = 10;

    // Start is called before the first frame update
    void Start()
    {
        // A copy is deformed, so the shared mesh asset and its other users stay as they are.
        deformingMesh = Instantiate(GetComponent<SkinnedMeshRenderer>().sharedMesh);
        GetComponent<SkinnedMeshRenderer>().sharedMesh = deformingMesh;
        originalVertices = deformingMesh.vertices;
        displacedVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
        {
            displacedVertices[i] = originalVertices[i];
        }
    }



    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < displacedVertices.Length; i++)
        {
            UpdateVertex(i);
        }

        deformingMesh.vertices = displacedVertices;
        deformingMesh.RecalculateNormals();


    }

    void UpdateVertex(int i)
    {
        displacedVertices[i] = originalVertices[i] * Mathf.Sin(Time.time);
    }


}
