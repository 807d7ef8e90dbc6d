using UnityEngine;

public class OutlineManager : MonoBehaviour
{
    // Variables
    Outline[] outlines;

    // Start is called before the first frame update
    void Start()
    {
        // Get all outlines in children
        outlines = GetComponentsInChildren<Outline>();

        // Set all outlines disabled at the start of the game
        foreach(Outline outline in outlines)
        {
            outline.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ActivateOutline()
    {
        // Enable all outlines
        foreach (Outline outline in outlines)
        {
            outline.enabled = true;
        }
    }

    public void DeactivateOutline()
    {
        // Disable all outlines
        foreach (Outline outline in outlines)
        {
            outline.enabled = false;
        }
    }
}
