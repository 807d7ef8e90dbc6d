/*
 * Animates a reticle built from several RectTransforms. Activating blinks them and lengthens them
 * from a start to an end size, and deactivating blinks them and shortens them back. Blink and
 * Extend run as separate coroutines started together: one toggles visibility, and the other sets
 * sizeDelta each frame. SetSize scales the parent and places the label at a fixed offset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public sealed class Reticle : MonoBehaviour
{
    [SerializeField]
    private float reticleWidth;

    [SerializeField]
    private int blinkCount;

    [SerializeField]
    private float blinkInterval;

    [SerializeField]
    private float extendStart;

    [SerializeField]
    private float extendEnd;

    [SerializeField]
    private float extendTime;

    [SerializeField]
    private Text text;

    [SerializeField]
    private RectTransform[] graphicsToAnimate;

    [SerializeField]
    private RectTransform reticleParent;

    public Text Text { get { return text; } }

    void Awake()
    {
    }

    public void Activate()
    {
        StartCoroutine(Blink(blinkCount, blinkInterval));
        StartCoroutine(Extend(extendStart, extendEnd, extendTime)); 
    }

    public void Deactivate()
    {
        StartCoroutine(Blink(blinkCount, blinkInterval));
        StartCoroutine(Extend(extendEnd, extendStart, extendTime));
    }

    private IEnumerator Blink(int blinkCount, float blinkInterval)
    {
        // Each cycle hides every graphic for half the interval and shows it for the other half, so
        // three blinks at 0.2 s take 0.6 s and end visible.
        for (int i = 0; i < blinkCount; i++)
        {
            foreach (RectTransform rt in graphicsToAnimate)
            {
                rt.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(blinkInterval / 2);

            foreach (RectTransform rt in graphicsToAnimate)
            {
                rt.gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(blinkInterval / 2);
        }
    }

    private IEnumerator Extend(float extendStart, float extendEnd, float extendTime)
    {
        // The x scale is read once, and the height is reticleWidth divided by it, so a width of 4
        // at scale 2 sets a height of 2.
        float s = transform.localScale.x;
        // t grows by each frame's share of extendTime, so a 0.5 s extend at 60 fps takes about 30
        // frames.
        for(float t = 0.0f; t < 1.0f; t += Time.deltaTime / extendTime)
        {
            foreach (RectTransform rt in graphicsToAnimate)
            {
                rt.sizeDelta = new Vector2(Mathf.Lerp(extendStart, extendEnd, t), reticleWidth / s);
            }
            yield return null;
        }

        // The loop exits before t reaches 1, so the exact end length is set here.
        foreach (RectTransform rt in graphicsToAnimate)
        {
            rt.sizeDelta = new Vector2(extendEnd, reticleWidth / s);
        }
    }

    public void SetSize(float size)
    {
        reticleParent.transform.localScale = new Vector3(size, size, size);
        // The label goes to local (-75, 85, 0) whatever the size.
        text.transform.localPosition = new Vector3(-75f, 85f);
    }
}
