/*
 * Hides a list of skinned meshes at start and lets callers show or hide them again through
 * coroutines. Hiding turns the player controller's glitch on for half a second and disables the
 * sound object at once, so the meshes vanish only after the glitch has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateRendering : MonoBehaviour
{
    [SerializeField]
    List<SkinnedMeshRenderer> m_MeshRenderers;
    [SerializeField]
    GameObject m_anonSound;

    [SerializeField]
    PlayerController m_playerController;

    // Start is called before the first frame update
    void Start()
    {
        foreach (SkinnedMeshRenderer rend in m_MeshRenderers)
        {
            rend.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateRenderers()
    {
        StartCoroutine(_ActivateRenderers());
    }

    IEnumerator _ActivateRenderers()
    {
        // Yielding a zero-second wait still postpones the enabling past the calling frame instead
        // of doing it immediately.
        yield return new WaitForSeconds(0);
        foreach (SkinnedMeshRenderer rend in m_MeshRenderers)
        {
            if (rend.enabled == false)
            {
                rend.enabled = true;
            }
        }
    }

    public void DeactivateRenderers()
    {
        StartCoroutine(_DeactivateRenderers());
        // This runs straight away rather than after the coroutine's half-second wait, so the sound
        // stops before the meshes hide.
        m_anonSound.SetActive(false);
    }

    IEnumerator _DeactivateRenderers()
    {
        m_playerController.ActivateGlitch(true);
        yield return new WaitForSeconds(0.5f);
        m_playerController.ActivateGlitch(false);
        foreach (SkinnedMeshRenderer rend in m_MeshRenderers)
        {
            if (rend.enabled == true)
            {
                rend.enabled = false;
            }
        }
    }
}
