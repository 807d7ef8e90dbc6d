/*
 * Now and then starts a short burst that jumps a corrupted-VRAM shader's shift value around, then
 * resets it and waits before allowing the next burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GlitchController : MonoBehaviour
{
    [SerializeField]
    private ShaderEffect_CorruptedVram m_CorruptedVram;

    private bool m_vramBugRunning;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With this threshold, about 0.8% of frames start a burst, and only while no burst is
        // running.
        if(Random.Range(0f,1f) > 0.992f && !m_vramBugRunning)
        {
            m_vramBugRunning = true;
            StartCoroutine(RunVramBug());
        }
    }

    private IEnumerator RunVramBug()
    {
        // maxI is 1 to 5, so the loop sets 2 to 6 random shifts, each held for 0.01 to 0.1
        // seconds.
        int maxI = Random.Range(1,6);
        for(int i=0;i <= maxI;i++)
        {
            m_CorruptedVram.shift = Random.Range(-3f,3f);

            yield return new WaitForSeconds(Random.Range(0.01f,0.1f));
        }
        m_CorruptedVram.shift = 0;

        yield return new WaitForSeconds(0.5f);

        m_vramBugRunning = false;
    }
}
