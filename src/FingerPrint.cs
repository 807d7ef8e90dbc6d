using UnityEngine;

public class FingerPrint : MonoBehaviour {

    [SerializeField] private FingerPrintManager m_FingerPrintManager;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Clear()
    {
        // Wiping needs a "Tissue" in the inventory. The manager then clears every print, not only
        // this one.
        if (Inventory.Instance.HasItem("Tissue")) //If they have a tissue in inventory
        {
            m_FingerPrintManager.Clear(this);
        }
        else
        {
            Debug.Log("Tissue missing");
        }

        
    }
}
