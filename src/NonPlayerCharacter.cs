/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class NonPlayerCharacter : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
