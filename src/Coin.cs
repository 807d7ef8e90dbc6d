using UnityEngine;

public class Coin : MonoBehaviour
{
	[SerializeField] GuardCharacter m_Guard; 
	public bool m_CoinThrown; 





    // Start is called before the first frame update

	void Start()
    {
        
    }


	// Update is called once per frame
	void Update()
    {
        
    }

	public void AlertNearbyGuards()
	{
	}


	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Floor" && m_CoinThrown == true) 
		{
			//begin the search
			m_Guard.SignalFromSecurityCam(gameObject.transform.position);



			m_CoinThrown = false;
		}




	}



}
