/*
 * At start, reads every baked light probe and stores one grayscale brightness and one position for
 * each. It then instantiates a prefab at each probe position under a parent and attaches a
 * ShowMyDarknessValue that carries that probe's value. Values must be collected before the areas
 * are built, because area i reads value i.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class DarknessValues : MonoBehaviour {

    /// <summary>
    /// Both lists are only appended to, so they must start empty for entry i of each list to
    /// describe the same probe.
    /// </summary>
    [SerializeField] private List<float> m_DarknessValues;
    [SerializeField] private List<Vector3> m_LightProbePositions;

    public GameObject m_Prefab;
    public GameObject m_DarknessValueAreasParent;

    void Start()
    {
        GetProbeDarkness();
        GetProbePositions();
        CreateDarknessAreas(m_LightProbePositions);
    }

    private void GetProbeDarkness()
    {
        SphericalHarmonicsL2[] BakedProbes = LightmapSettings.lightProbes.bakedProbes;

        Debug.Log("Baked probes length : " + BakedProbes.Length);

        int counter = 0;
        foreach (SphericalHarmonicsL2 SHCoeff in BakedProbes)
        {
            Vector3[] dirs = new Vector3[1];
            dirs[0] = new Vector3(0, 1, 0);

            Color[] probeCol = new Color[1];

            // Evaluates the probe's lighting for the straight-up direction only, and the grayscale
            // of that colour becomes the stored value.
            SHCoeff.Evaluate(dirs, probeCol);

            m_DarknessValues.Add(probeCol[0].grayscale);
            Debug.Log("m_Counter  : " + counter + "a - " + m_DarknessValues[counter]);
            counter++;
        }
    }

    private void GetProbePositions()
    {
        int counter = 0;

        Vector3[] LightProbesPositions = LightmapSettings.lightProbes.positions;

        foreach (Vector3 pos in LightProbesPositions)
        {
            m_LightProbePositions.Add(pos);
            Debug.Log(m_LightProbePositions[counter]);
            counter++;
        }
    }

    void CreateDarknessAreas(List<Vector3> lightProbePositions)
    {
        int counter = 0;
        foreach (Vector3 pos in lightProbePositions)
        {
            GameObject instantiatedPrefab = Instantiate(m_Prefab, pos, Quaternion.identity);
            instantiatedPrefab.transform.parent = m_DarknessValueAreasParent.transform;
            // The component is added at runtime, so the prefab itself does not need to carry it.
            ShowMyDarknessValue script = instantiatedPrefab.AddComponent<ShowMyDarknessValue>();
            script.m_MyDarknessValue = m_DarknessValues[counter];
            counter++;
        }
    }

    void Update ()
    {
		
	}
}
