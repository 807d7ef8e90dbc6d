/*
 * Shows the first value KeyDatabase holds for the serialized key in the attached Text; in the
 * editor it refreshes every frame, but in play mode only once.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class UIKeyText : MonoBehaviour
{
    [SerializeField]
    private string key = string.Empty;
    // Update is called once per frame
    void Update()
    {
        SaveManager save = SaveManager.Instance;
        
        if (key != null && KeyDatabase.Instance.HasKey(key))
        {
            GetComponent<Text>().text = KeyDatabase.Instance.GetKey(key)[0];
        }

        if(Application.isPlaying)
        {
            enabled = false;
        }    
    }
}
