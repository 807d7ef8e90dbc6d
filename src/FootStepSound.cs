using UnityEngine;

public class FootStepSound : MonoBehaviour
{
    [SerializeField] private AudioSource footStepAudio;
    private float timer;
    private int collisionCounter;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
    }


    private void OnTriggerEnter(Collider col)
    {
        if (footStepAudio != null)
        {
            collisionCounter++;
            if (col.gameObject.tag == "Floor" && timer > 0.2f)
            {
                footStepAudio.PlayOneShot(footStepAudio.clip);
                timer = 0;

            }
        }
        else
            Debug.Log("Footstepaudio null");
    }
}
