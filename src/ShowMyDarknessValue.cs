/*
 * Holds one probe darkness value, set by DarknessValues when it adds this component.
 */
using UnityEngine;

public class ShowMyDarknessValue : MonoBehaviour {

    public float m_MyDarknessValue;

    void Start () {
		
	}
	
	void Update () {
		
	}
}
