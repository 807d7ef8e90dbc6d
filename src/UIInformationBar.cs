/*
 * Lays UI markers along a vertical bar: one marker per registered information object, a set of
 * drifting random numbers, and an optional heading ladder of numbered ticks. Init runs once from
 * Start, instantiates every marker from the same prefab and parents it to the bar; the prefab's
 * first child must carry the Text that gets written. Each frame, Update moves the object markers
 * to their targets' screen heights and slides the ladder by the gyro reading. Each random number
 * is driven by its own endless coroutine. Object markers are matched to objects by list position,
 * so both lists must keep the same order and length.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public sealed class UIInformationBar : MonoBehaviour
{
    /// <summary>
    /// Number of random-number markers created in Init, each with its own coroutine; zero creates
    /// none.
    /// </summary>
    [SerializeField]
    private int randomTextAmount;
    [SerializeField]  // The max speed the random numbers can move across the screen
    private float maxSpeed = 50.0f;
    [SerializeField]  // Amount, in pixels, between the heading markers
    private float headingSpacing = 30.0f;
    [SerializeField]  // How long, in seconds, each blink should last
    private float blinkTime = 0.02f;
    [SerializeField]  // How many times the numbers blink when they reappear
    private int blinkCount = 10;
    [SerializeField]  // Whether or not the heading markers should be generated
    private bool useHeading;
    /// <summary>
    /// Negates the gyro reading in UpdateHeadingText, so the ladder moves the opposite way for the
    /// same device turn.
    /// </summary>
    [SerializeField]
    private bool invertHeading;
    /// <summary>
    /// Places the ladder on the other side of the bar and mirrors its markers.
    /// </summary>
    [SerializeField]
    private bool flipHeadingMarkers;
    /// <summary>
    /// When set, Init creates one marker per information object and Update repositions them every
    /// frame through UpdateText.
    /// </summary>
    [SerializeField]
    private bool useRealObjectPositions;
    /// <summary>
    /// Subtracted from the bar's x, so a positive value puts the ladder left of the bar unless
    /// flipHeadingMarkers reverses the sign.
    /// </summary>
    [SerializeField]
    private float headingMarkersXOffset;
    /// <summary>
    /// Degrees added to the gyro's y Euler angle before it is scaled into a ladder shift.
    /// </summary>
    [SerializeField]
    private float headingReadingOffset;
    [SerializeField]
    private Image infoLocationPrefab;
    [SerializeField]
    private Image bar;
    /// <summary>
    /// Created in Init only when useHeading is set; moving it in UpdateHeadingText carries every
    /// ladder tick with it.
    /// </summary>
    private RectTransform headingParent;
    [SerializeField]
    private float debugYHeading;
    /// <summary>
    /// Holds only the object markers, in the same order as
    /// InformationObjectBase.InformationObjects; random-number containers are kept by their
    /// coroutines instead.
    /// </summary>
    private List<InformationTextContainer> informationText = new List<InformationTextContainer>();
    private void Start()
    {
        Init();
    }

    private void Init()
    {
        if(useRealObjectPositions)
        {
            foreach(var obj in InformationObjectBase.InformationObjects)
            {
                Image newObj = Instantiate(infoLocationPrefab);
                // Child 0 of the prefab holds the label, which shows the object's NumberID.
                newObj.transform.GetChild(0).GetComponent<Text>().text = obj.NumberID;
                var container = new InformationTextContainer();
                container.image = newObj;
                container.text = newObj.transform.GetChild(0).GetComponent<Text>();
                informationText.Add(container);
                // Setting parent directly keeps the world position, so the marker's real placement
                // comes later from UpdateText.
                newObj.transform.parent = bar.transform;
            }
        }

        for(int i = 0; i < randomTextAmount; i++)
        {
            Image newObj = Instantiate(infoLocationPrefab);
            // Integer Random.Range excludes its upper bound, so labels run from -999 to 998.
            newObj.transform.GetChild(0).GetComponent<Text>().text = UnityEngine.Random.Range(-999, 999).ToString();
            var container = new InformationTextContainer();
            container.image = newObj;
            container.text = newObj.transform.GetChild(0).GetComponent<Text>();
            // The container is referenced only by this coroutine, which drives the marker from
            // here on.
            StartCoroutine(UpdateRandomText(container));
            newObj.transform.parent = bar.transform;
        }

        if(useHeading)
        {
            // An empty RectTransform acts as the ladder's pivot, so shifting it moves all ticks at
            // once.
            headingParent = new GameObject("HeadingParent").AddComponent<RectTransform>();
            Debug.Log(headingParent);
            headingParent.transform.parent = bar.transform;
            // The ladder is centred vertically, with the zero tick at Screen.height / 2.
            headingParent.transform.position = new Vector3(bar.transform.position.x, Screen.height / 2f);
            Image zeroMarker = Instantiate(infoLocationPrefab);
            zeroMarker.transform.parent = headingParent.transform;
            // x is the bar's x minus the offset, or plus it when flipped; for example, a bar at
            // 100 with offset 40 gives 60, or 140 when flipped.
            zeroMarker.transform.position = new Vector3(bar.transform.position.x - (headingMarkersXOffset * (flipHeadingMarkers ? -1 : 1)), Screen.height / 2f);
            zeroMarker.transform.GetChild(0).GetComponent<Text>().text = "0";
            if(flipHeadingMarkers)
            {
                zeroMarker.transform.localScale = new Vector3(-1, 1, 1);
                // The label is mirrored a second time inside the mirrored marker, so its net scale
                // is 1 and it stays readable.
                zeroMarker.transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);
            }
            // Adds ticks 1 to 90 above and below zero, 181 ticks in all; with spacing 30, tick 90
            // sits 2700 pixels from centre, and the lower ticks carry the same unsigned labels as
            // the upper ones.
            for(int i = 1; i < 91; i++)
            {
                Image newObjPos = Instantiate(infoLocationPrefab);
                newObjPos.transform.parent = headingParent.transform;
                newObjPos.transform.position = new Vector3(bar.transform.position.x - (headingMarkersXOffset * (flipHeadingMarkers ? -1 : 1)), (Screen.height / 2f) + (headingSpacing * (i)));
                newObjPos.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                Image newObjNeg = Instantiate(infoLocationPrefab);
                newObjNeg.transform.parent = headingParent.transform;
                newObjNeg.transform.position = new Vector3(bar.transform.position.x - (headingMarkersXOffset * (flipHeadingMarkers ? -1 : 1)), (Screen.height / 2f) - (headingSpacing * (i)));
                newObjNeg.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                if(flipHeadingMarkers)
                {
                    newObjPos.transform.localScale = new Vector3(-1, 1, 1);
                    newObjPos.transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);
                    newObjNeg.transform.localScale = new Vector3(-1, 1, 1);
                    newObjNeg.transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }
    }

    private void Update()
    {
        // Only object markers and the ladder are refreshed here; random markers move inside their
        // own coroutines.
        if (useRealObjectPositions)
        {
            UpdateText();
        }
        if (useHeading)
        {
            UpdateHeadingText();
        }
    }

    private void UpdateText()
    {
        int i = 0;
        // Markers are paired with objects by index, so the counts are compared first; a mismatch
        // is logged and the update still runs.
        if(informationText.Count != InformationObjectBase.InformationObjects.Count)
        {
            Debug.LogError("informationText.Count != InformationObjectBase.InformationObjects.Count");
        }
        foreach(var obj in InformationObjectBase.InformationObjects)
        {
            // Only the projected y sets the marker's height on the bar; x only decides which way
            // the marker faces.
            Vector2 position = Camera.main.WorldToScreenPoint(obj.transform.position);
            informationText[i].image.transform.position = new Vector3(bar.transform.position.x, position.y);
            // Screen.width / 2 is integer division; on a 1080-wide screen, an object at x 600 is
            // past 540, so its marker and text get an x scale of -1.
            if(position.x < Screen.width / 2)
            {
                informationText[i].image.transform.localScale = new Vector3(1, 1, 1);
                informationText[i].text.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                informationText[i].image.transform.localScale = new Vector3(-1, 1, 1);
                informationText[i].text.transform.localScale = new Vector3(-1, 1, 1);
            }
            ++i;
        }
    }

    private void UpdateHeadingText()
    {
        float y = 0;
        // The gyroscope is switched on at first use rather than in Init.
        if(!Input.gyro.enabled)
        {
            Input.gyro.enabled = true;
        }
        // eulerAngles.y lies in 0 to 360; for example, 10 degrees with offset 0 and spacing 30
        // lifts the ladder 300 pixels, bringing the lower tick labelled 10 to the screen centre.
        y = (invertHeading ? -1 : 1) * (Input.gyro.attitude.eulerAngles.y + headingReadingOffset);

        headingParent.transform.position = new Vector3(bar.transform.position.x, (Screen.height / 2f) + (y * headingSpacing));
    }

    private IEnumerator UpdateRandomText(InformationTextContainer container)
    {
        // Counts respawns; on the first pass it is 0, so a new marker appears without first
        // blinking out.
        int count = 0;
        while(true)
        {
            // Respawns when the lifetime runs out or the marker drifts below the bottom or above
            // the top of the screen; a fresh container has time 0, so the first frame always takes
            // this branch.
            if (container.time <= 0 || container.image.transform.position.y <= 0 || container.image.transform.position.y > Screen.height)
            {
                if (count > 0)
                {
                    // Each cycle spends two blinkTime waits, so the defaults of 10 × 2 × 0.02 s
                    // take at least 0.4 s.
                    for (int i = 0; i < blinkCount; i++)
                    {
                        container.image.gameObject.SetActive(false);
                        yield return new WaitForSeconds(blinkTime);
                        container.image.gameObject.SetActive(true);
                        yield return new WaitForSeconds(blinkTime);
                    }
                }

                container.image.gameObject.SetActive(false);

                // Stays hidden for a random 1 to 5 seconds before reappearing.
                yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));

                container.image.gameObject.SetActive(true);
                // Integer Random.Range picks a height from 0 to Screen.height - 1 at the bar's x.
                container.image.transform.position = new Vector3(bar.transform.position.x, UnityEngine.Random.Range(0, Screen.height));
                // About half of respawns face the other way, using the same mirroring as the
                // object markers.
                if(UnityEngine.Random.value < 0.5f)
                {
                    container.image.transform.localScale = new Vector3(1, 1, 1);
                    container.text.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    container.image.transform.localScale = new Vector3(-1, 1, 1);
                    container.text.transform.localScale = new Vector3(-1, 1, 1);
                }
                // This blink loop ends on SetActive(false), which is why the marker is shown again
                // right after it.
                for (int i = 0; i < blinkCount; i++)
                {
                    container.image.gameObject.SetActive(true);
                    yield return new WaitForSeconds(blinkTime);
                    container.image.gameObject.SetActive(false);
                    yield return new WaitForSeconds(blinkTime);

                }
                container.image.gameObject.SetActive(true);

                // Lifetime is 10 to 20 s and speed is a signed value up to maxSpeed per second, so
                // a negative speed moves the marker down.
                container.time = UnityEngine.Random.Range(10f, 20f);
                container.speed = UnityEngine.Random.Range(-maxSpeed, maxSpeed);
                container.text.text = UnityEngine.Random.Range(-999, 999).ToString();
                ++count;
            }
            // Runs every frame, including the one right after a respawn: the lifetime ticks down
            // and the marker slides by speed × deltaTime along its up axis.
            container.time -= Time.deltaTime;
            container.image.transform.Translate(Vector2.up * container.speed * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Per-marker state: the text and image from one prefab instance, plus drift speed and
    /// remaining lifetime, which only random markers use.
    /// </summary>
    private class InformationTextContainer
    {
        public Text text;
        public Image image;
        public float speed;
        public float time;
    }
}
