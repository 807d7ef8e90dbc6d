using UnityEngine;
using UnityEngine.Events;

public class PlateChanger : MonoBehaviour
{

    public Transform plate1;

    public Transform plate2;

    private float m_time;


    // Start is called before the first frame update
    void Start()
    {
        m_time = Time.time;

    }

    // Update is called once per frame
    void Update()
    {
        Loader();
    }

    void Loader()
    {
        Debug.Log("Time difference " +(Time.time -m_time));

        if(Time.time - m_time > 5)
        {
            Debug.Log("Change plates");

            //Change icon
            plate1.gameObject.SetActive(false);
            plate2.gameObject.SetActive(true);

        }
    }

}
