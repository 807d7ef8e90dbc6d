/*
 * Swaps the shader of every listed material to one mobile shader chosen by the enum field at
 * Start, and puts each material's earlier shader back in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShaderSwitcher : MonoBehaviour
{

    Dictionary<Material, Shader> m_oldShader = new Dictionary<Material, Shader>();

    enum ShaderTypeName { BumpDiffus, BumpSpec, Unlit, TransparentAdditive, TransparentMultioly }

    [SerializeField]
    List<Material> m_Materials;
    [SerializeField]
    ShaderTypeName ShaderName;

    // Use this for initialization
    void Start()
    {
        // Every enum value has its own case below, so this first value matters only for an
        // out-of-range enum.
        Shader SelectedShader = Shader.Find("Mobile/Bumped Diffuse");

        switch (ShaderName)
        {
            case ShaderTypeName.BumpSpec:
                SelectedShader = Shader.Find("Mobile/Bumped Specular");
                break;
            case ShaderTypeName.BumpDiffus:
                SelectedShader = Shader.Find("Mobile/Bumped Diffuse");
                break;
            case ShaderTypeName.Unlit:
                SelectedShader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
                break;
            case ShaderTypeName.TransparentAdditive:
                SelectedShader = Shader.Find("Mobile/Particles/Additive");
                break;
            case ShaderTypeName.TransparentMultioly:
                SelectedShader = Shader.Find("Mobile/Particles/Multiply");
                break;
        }


        foreach (var mat in m_Materials)
        {
            // Only the first sighting of a material records its shader, so a material listed twice
            // keeps its true original rather than the newly assigned one.
            if (!m_oldShader.ContainsKey(mat))
            {
                m_oldShader.Add(mat, mat.shader);
            }
            mat.shader = SelectedShader;
        }
    }

    void OnDestroy()
    {
        foreach (var entry in m_oldShader)
        {
            // Materials are shared references, so without this restore every renderer using them
            // would keep the swapped shader.
            entry.Key.shader = entry.Value;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
