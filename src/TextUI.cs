/*
 * A static-instance UI that types tutorial strings letter by letter into one message and shows
 * voice subtitles. NextString resets a countdown and starts ShowText, which waits half a second of
 * realtime and then appends one letter per 1/45 s. Update runs only while the object is active; it
 * ticks the countdown, fades the message in its last second, and clears the subtitle once the
 * voice source stops. LoadText and Deactivate keep the speaker and text set and raise
 * FinishedText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextUI : MonoBehaviour {

    public static TextUI Instance;

    [SerializeField]
    private AnimationCurve moveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [SerializeField]
    private RectTransform textInstancePrefab;

    [SerializeField]
    private RectTransform scrollParent;

    [SerializeField]
    private Text subtitleText;

    private const int LettersPerSecond = 45;

    private int currentTextIndex;
    private string currentSpeaker;
    private string[] currentTexts;

    private Coroutine coroutine;
    public bool debugNext;

    private TextInstance lastText;
    private bool isReadyForNextString;
    private float tutorialTimer = 3;

    /// <summary>
    /// Stays true from Awake until the tutorial countdown runs out, and is set back to true each
    /// frame while the countdown runs.
    /// </summary>
    public bool ShowingText;
    [SerializeField]
    float autoTextInterval = 1f;
    [SerializeField]
    AudioSource voiceSource;
    [SerializeField]
    private Text tutorialMessage;

    public event System.Action FinishedText;

    private List<TextInstance> textInstances = new List<TextInstance>();
    private bool tutorialStartTimer;
    

    void Awake()
    {
        // Instance is set before the object hides itself, and NextString or UpdateSubtitle turns it back on.
        Instance = this;
        gameObject.SetActive(false);
        lastTextTime = float.MaxValue;
        isReadyForNextString = true;
        ShowingText = true;
    }
    private float lastTextTime;
    private bool stopShowing = false;

    void Update()
    {
        if (debugNext)
        {
            debugNext = false;
        }
        UpdateTextInstances();

        // _ClearSubtitle empties the text before its first yield, so the subtitle clears in this
        // same frame.
        if (voiceSource !=null && !voiceSource.isPlaying && subtitleText.text != string.Empty) {
            StartCoroutine(_ClearSubtitle());
        }
    }
    public void UpdateSubtitle(string subtitle)
    {
        if(subtitleText != null){
            Activate();
            subtitleText.text = subtitle;
        }
    }
    IEnumerator _ClearSubtitle() {
        subtitleText.text = string.Empty;
        yield return new WaitForSeconds(0f);
    }

    public void ClearText()
    {
        tutorialMessage.text = string.Empty;
        tutorialMessage.color = new Color(1, 1, 1, 0);
         // Makes ShowText skip its remaining letters without waiting, so a running typewriter
         // finishes at its next step.
         stopShowing = true;   
    }
    IEnumerator _ClearText() {
        tutorialMessage.text = string.Empty;
        yield return new WaitForSeconds(0f);
    }


    void UpdateTextInstances()
    {
        if (tutorialStartTimer) {
            // Unscaled time keeps the countdown going while time scale is zero; from NextString's
            // 5, alpha starts falling at 1, e.g. 0.5 after 4.5 s.
            tutorialTimer -= Time.unscaledDeltaTime;
            if (tutorialTimer < 1) {
                tutorialMessage.color = new Color(1, 1, 1, tutorialTimer);
            }
            ShowingText = true;
            if (tutorialTimer < 0)
            {
                tutorialMessage.text = "done";
                ShowingText = false;
                tutorialStartTimer = false;
            }
        }
    }

    public void DebugThis()
    {
    }

    public void LoadText(string speaker, string[] texts, int startIndex = 0)
    {
        // Returns without loading once coroutine holds a value, which NextString sets when it
        // starts typing.
        if (coroutine != null)
            return;

        currentTexts = texts;
        currentSpeaker = speaker;
        // Stored one below startIndex, e.g. 0 gives -1.
        currentTextIndex = startIndex - 1;
    }

    public void Deactivate()
    {
        currentTexts = null;

        // FinishedText is raised after currentTexts is cleared but before the speaker is.
        if (FinishedText != null)
            FinishedText();

        
        lastTextTime = float.MaxValue;
        lastText = null;
        currentSpeaker = string.Empty;
    }

    private void Activate()
    {
        gameObject.SetActive(true);
    }

    public void NextString(string str)
    {
        stopShowing = false;
        tutorialStartTimer = true;
        // These resets run before the readiness check, so a call during the half-second delay
        // clears the message and restarts the countdown yet keeps typing the earlier string.
        tutorialMessage.text = string.Empty;
        tutorialTimer = 5;
        tutorialMessage.color = new Color(1, 1, 1, 1);
        Debug.Log("next strng");
        if (!isReadyForNextString)
            return;

        Activate();

        // A string still typing stops, so only the new one fills the message.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(ShowText(str));
    }

    IEnumerator MoveParent()
    {
        yield return null;
    }

    IEnumerator ShowText(string str)
    {
        
 
        // New strings are blocked only during this 0.5 s realtime delay. After it, another call
        // stops this coroutine and starts its own.
        isReadyForNextString = false;

        yield return new WaitForSecondsRealtime(0.5f);
        
        isReadyForNextString = true;


        for (int i = 0; i < str.Length; i++)
        {
            if(!stopShowing){
                tutorialMessage.text += str[i];
                // At 45 letters per second, a 90-letter string takes 2 s after the 0.5 s delay.
                yield return new WaitForSecondsRealtime((1f / LettersPerSecond));
            }
        }
    }

    private class TextInstance
    {
        public float time;
        public Text sender;
        public Text message;
        public RectTransform obj;

        public TextInstance(Text sender, Text message, RectTransform obj)
        {
            this.sender = sender;
            this.message = message;
            this.obj = obj;

            time = 10;
        }
    }
}
