/*
 * Loads a prefab from Resources under "MinimapPrefabs/" plus the given name, places it at a world
 * position and puts it on layer 12.
 */
using UnityEngine;

public class CreateMinimapObject : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void InstantiateMMObject(Vector3 targetPos, string objectName)
    {
        GameObject InstantiatedMMObj = (GameObject)Instantiate(Resources.Load("MinimapPrefabs/" + objectName));
        InstantiatedMMObj.transform.position = targetPos;
        InstantiatedMMObj.layer = 12;
    }
}
