/*
 * Assigns serialized render queue values to this object's materials on awake, pairing them by
 * index.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new[]
        {
            3000,
        };

    protected void Awake()
    {
        var mr = GetComponent<MeshRenderer>();
        // materials returns this renderer's own copies, so shared materials elsewhere keep their
        // queues.
        var materials = mr.materials;

        // Stops at the shorter array, so the default single entry 3000 changes only the first
        // material.
        for (var i = 0; i < materials.Length && i < m_queues.Length; i++)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
