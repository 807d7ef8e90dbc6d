/*
 * Each frame, lets an IHitter on the same GameObject attempt a hit and, while T is held, throws
 * the assigned BottleThrow with a small fixed vector. Trigger entries and exits are passed on to
 * any ICollider on the other object.
 */
using UnityEngine;
using UnityEngine.AI;

public class Player : MonoBehaviour {


    private IHitter hitter;
    [SerializeField] BottleThrow throwable;

    public float visibilityCoefficient = 1f;
    [SerializeField] bool _hidden = false;


    public bool Hidden {
        get { return _hidden; }
        set { _hidden = value; }
    }


    // Use this for initialization
    void Start () {
        hitter = GetComponent <IHitter>();

        if (hitter == null)
        {
            Debug.Log("No IHitter found!");
        }

        // Resets Hidden at startup, overriding any inspector value.
        Hidden = false;
    }

    // Update is called once per frame
    void Update () {

        CheckHit();

        // GetKey is true on every frame T is held, so Thrown is called repeatedly.
        if (Input.GetKey(KeyCode.T) && throwable != null)
        {
            throwable.Thrown(new Vector3(0.1f,0.1f,0.1f));
        }
    }

    private void CheckHit(){

        if (hitter != null)
        {
            hitter.HitNPC();
        }
    }

    private void OnTriggerEnter(Collider collider){
        if(collider.gameObject.GetComponent<ICollider>()!=null){

            collider.gameObject.GetComponent<ICollider>().Entered();
        }
    }

    private void OnTriggerExit(Collider collider){
        if(collider.gameObject.GetComponent<ICollider>()!=null){

            collider.gameObject.GetComponent<ICollider>().Exited();
        }
    }

}
