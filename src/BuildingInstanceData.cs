/*
 * Feeds the MeshRenderer a _Tiling vector of local X and Y scale times tilingScale through a
 * property block, so the shared material stays unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BuildingInstanceData : MonoBehaviour
{
    MaterialPropertyBlock block;
    [SerializeField] Vector2 tilingScale = new Vector2(1, 1);
    void OnEnable()
    {
        UpdateValues();
        if (Application.isPlaying)
        {
            // In play mode the values are set once, and disabling the component stops Update from
            // recomputing them each frame.
            enabled = false;
        }
    }

    private void Update()
    {
        UpdateValues();
    }

    private void UpdateValues()
    {
        block = new MaterialPropertyBlock();
        block.SetVector("_Tiling", new Vector4(transform.localScale.x * tilingScale.x, transform.localScale.y * tilingScale.y, 0,0));
        GetComponent<MeshRenderer>().SetPropertyBlock(block);
    }
}
