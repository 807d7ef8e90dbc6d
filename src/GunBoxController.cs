/*
 * Drives a staged gun panel reveal with coroutines. ShowGunBox fills the title, main and DNA boxes
 * with short pauses, sweeps a scanner line across and back, then fills the gun info box.
 * ShowFingerPrint fills the fingerprint box, sweeps its scanner down and up, then enables the line
 * renderer and fills the data box. Start takes the sweep limits from four marker RectTransforms,
 * so the serialized min and max values only hold until then. HideGunBox halts both sequences and
 * empties every box.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GunBoxController : MonoBehaviour
{
    [SerializeField]
    GameObject m_titelRoot;

    [SerializeField]
    GunUIBox m_mainBox;

    [SerializeField]
    GunUIBox m_DNA;

    [SerializeField]
    GameObject m_DNABalken;

    [SerializeField]
    GameObject m_mainScanner;

    [SerializeField]
    GunUIBox m_GunInfo;

    [SerializeField]
    GunUIBox m_fingerPrint;

    [SerializeField]
    GameObject m_fingerPrintScanner;

    [SerializeField]
    GunUIBox m_fingerPrintData;

    [SerializeField]
    RectTransform m_VerticalMax;
    [SerializeField]
    RectTransform m_VerticalMin;
    [SerializeField]
    RectTransform m_HorizontalMax;
    [SerializeField]
    RectTransform m_HorizontalMin;

    [SerializeField]
    LineRenderer m_LineRenderer;

    /// <summary>
    /// Sweep limits in local units; Start overwrites all four from the marker positions.
    /// </summary>
    [SerializeField]
    float m_mainScannerMin = -614.34f;

    [SerializeField]
    float m_mainScannerMax = -604.65f;

    [SerializeField]
    float m_fingerPrintMin = -375.71f;

    [SerializeField]
    float m_fingerPrintMax = -374.17f;

    /// <summary>
    /// Distance moved per fixed step, so a sweep takes (max - min) / speed steps each way; a gap of
    /// 9.69 at 0.4 gives 25 steps down and about 25 back.
    /// </summary>
    [SerializeField]
    float m_LineSpeed = 0.4f;
    [SerializeField]
    float m_LineSpeedFinger = 0.4f;

    // Use this for initialization
    void Start ()
    {
        m_mainScannerMax        = (m_VerticalMax  .anchoredPosition.x);
        m_mainScannerMin        = (m_VerticalMin  .anchoredPosition.x);
        m_fingerPrintMax        = (m_HorizontalMax.anchoredPosition.y);
        m_fingerPrintMin        = (m_HorizontalMin.anchoredPosition.y);
    }

    public void ShowFingerPrint()
    {
        StartCoroutine(ShowFingerPrintCo());
    }

    public void ShowGunBox()
    {
        StartCoroutine(ShowAllCo());
    }

    /// <summary>
    /// Stops a running ShowAllCo or ShowFingerPrintCo and hides the panel.
    /// </summary>
    public void HideGunBox()
    {
        // This only stops sequences running on this component; each box runs its own fill
        // coroutine, which its Reset stops.
        StopAllCoroutines();
        m_titelRoot.SetActive(false);
        m_mainBox.Reset();
        m_DNA.Reset();
        m_DNABalken.SetActive(false);
        m_mainScanner.SetActive(false);
        m_GunInfo.Reset();
        m_fingerPrint.Reset();
        m_fingerPrintScanner.SetActive(false);
        m_fingerPrintData.Reset();
    }
    
    IEnumerator ShowFingerPrintCo()
    {
        float fingerPrintScannerYPos = m_fingerPrintMax;

        m_fingerPrint.ShowBox();
        
        yield return new WaitForSeconds(0.25f);
        m_fingerPrintScanner.SetActive(true);

        // Moves only Y, keeping the scanner's current X and Z; the position is written before
        // stepping, so the last placed value stays just above the minimum.
        while (fingerPrintScannerYPos > m_fingerPrintMin)
        {
            m_fingerPrintScanner.transform.localPosition = new Vector3(m_fingerPrintScanner.transform.localPosition.x, fingerPrintScannerYPos, m_fingerPrintScanner.transform.localPosition.z);
            fingerPrintScannerYPos -= m_LineSpeedFinger;
            yield return new WaitForFixedUpdate();
        }
        while (fingerPrintScannerYPos < m_fingerPrintMax)
        {
            m_fingerPrintScanner.transform.localPosition = new Vector3(m_fingerPrintScanner.transform.localPosition.x, fingerPrintScannerYPos, m_fingerPrintScanner.transform.localPosition.z);
            fingerPrintScannerYPos += m_LineSpeedFinger;
            yield return new WaitForFixedUpdate();
        }
        
        m_LineRenderer.enabled= true;
        m_fingerPrintScanner.SetActive(false);
        m_fingerPrintData.ShowBox();

        yield return null;
    }

    IEnumerator ShowAllCo()
    {
        yield return new WaitForSeconds(1f);

        // The sweep starts at the maximum X, so the line runs toward the minimum first and then
        // returns.
        float mainScannerXPos = m_mainScannerMax;

        m_titelRoot.SetActive(true);

        m_mainBox.ShowBox();
        
        yield return new WaitForSeconds(0.25f);
        
        m_DNA.ShowBox();
        
        yield return new WaitForSeconds(0.25f);

        m_mainScanner.SetActive(true);
        m_DNABalken.SetActive(true);

        while (mainScannerXPos > m_mainScannerMin)
        {
            m_mainScanner.transform.localPosition = new Vector3(mainScannerXPos, m_mainScanner.transform.localPosition.y, m_mainScanner.transform.localPosition.z);
            mainScannerXPos -= m_LineSpeed;
            yield return new WaitForFixedUpdate();
        }
        while (mainScannerXPos < m_mainScannerMax)
        {
            m_mainScanner.transform.localPosition = new Vector3(mainScannerXPos, m_mainScanner.transform.localPosition.y, m_mainScanner.transform.localPosition.z);
            mainScannerXPos += m_LineSpeed;
            yield return new WaitForFixedUpdate();
        }
        
        // Hiding the scanner before filling the gun info box leaves it off after the sweep;
        // HideGunBox also turns it off if the sequence is cut short.
        m_mainScanner.SetActive(false);

        m_GunInfo.ShowBox();
    }
    
}
