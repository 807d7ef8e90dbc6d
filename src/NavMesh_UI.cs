/*
 * Draws two fixed text labels on every IMGUI pass.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMesh_UI : MonoBehaviour {

	void OnGUI() {
		GUILayout.Label ("Basic Animator Controller, with NavMesh");
		GUILayout.Label ("Press Left mouse button to select a destination");
	}
}
