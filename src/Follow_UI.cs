/*
 * Draws two fixed text labels through Unity's immediate-mode GUI each pass.
 */
using UnityEngine;
using UnityEngine.AI;

public class Follow_UI : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.Label("Bear revenge!!");
        GUILayout.Label("Basic follow script, with randomized animator.speed to unsync followers");
    }
}
