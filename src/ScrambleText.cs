/*
 * Animates a UI Text with a scramble effect. It either reveals a string letter by letter amid
 * random characters, or clears it letter by letter into spaces. Each Activate and Deactivate
 * overload stops the running coroutine before starting a new one, so one animation drives the text
 * at a time. In each routine, two timers advanced by frame time decide when the unsettled letters
 * change and when the next letter settles.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public sealed class ScrambleText : MonoBehaviour {
    [SerializeField]
    private float scrambleInterval = 0.05f;

    [SerializeField]
    private float addLetterInterval = 0.1f;

    private Text text;

    public bool autoStart;
    private Coroutine coroutine;

    // Use this for initialization
    void Awake()
    {
		text = GetComponent<Text>();

        // With autoStart, the text set in the editor is scrambled in on load.
        if (autoStart)
        {
            Activate(text.text);
        }
    }

    public void ActivateRemote()
    {
        // Fetches the Text again, so this works even if Awake has not stored it yet.
        text = GetComponent<Text>();

        Activate(text.text);
    }

    public void Activate(string text)
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(ScrambleActivateRoutine(text, scrambleInterval, addLetterInterval));
    }

    public void Activate(string text, float scrambleTime)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        // Spreads the given time over the letters, so 2 s over 10 letters settles one letter every
        // 0.2 s.
        coroutine = StartCoroutine(ScrambleActivateRoutine(text, scrambleInterval, scrambleTime / text.Length));
    }

	public void Deactivate(string text)
	{
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(ScrambleDeactivateRoutine(text, scrambleInterval, addLetterInterval));
	}

    public void Deactivate(string text, float scrambleTime)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(ScrambleDeactivateRoutine(text, scrambleInterval, scrambleTime / text.Length));
    }

    private IEnumerator ScrambleActivateRoutine(string str, float scrambleInterval, float addLetterInterval)
    {
        // indices gives the order in which positions settle. The loop ends once each of its
        // entries has been removed from canScramble.
        int[] indices = RandomExtension.RandomizedIndices(new System.Random(), 0, str.Length);
        char[] chars = str.ToCharArray();
        float scrambleTimer = 0.0f;
        float addLetterTimer = 0.0f;
        int currentIndex = 0;
        List<int> canScramble = new List<int>(indices);

        while (canScramble.Count > 0)
        {
            scrambleTimer += Time.deltaTime;
            addLetterTimer += Time.deltaTime;
            // Each timer fires at most once per frame, so intervals shorter than a frame run at
            // the frame rate.
            if (scrambleTimer > scrambleInterval)
            {
                scrambleTimer = 0.0f;
                foreach (int i in canScramble)
                {
                    // Random.Range with ints excludes its maximum, so the random characters have
                    // codes 33 to 121.
                    chars[i] = (char)Random.Range(33, 122);
                }
                this.text.text = new string(chars);
            }

            if (addLetterTimer > addLetterInterval)
            {
                addLetterTimer = 0.0f;
                canScramble.Remove(indices[currentIndex]);
                chars[indices[currentIndex]] = str[indices[currentIndex]];
                this.text.text = new string(chars);
                currentIndex++;
            }
            yield return null;
        }
		// Sets the exact string at the end, including an empty string, for which the loop never
		// runs.
		this.text.text = str;
	}

    private IEnumerator ScrambleDeactivateRoutine(string str, float scrambleInterval, float addLetterInterval)
    {
		// A null string leaves the current text as it is.
		if (str == null) yield break;

        int[] indices = RandomExtension.RandomizedIndices(new System.Random(), 0, str.Length);
        char[] chars = str.ToCharArray();
        float scrambleTimer = 0.0f;
        float addLetterTimer = 0.0f;
        int currentIndex = 0;
		List<int> canScramble = new List<int>();

		if (str.Length > 0)
		{
			// The first position is blanked from the start, so a one-letter string skips the loop
			// and is cleared at once.
			canScramble.Add(indices [currentIndex]);
			currentIndex++;
		}

		// Ends when every position is in canScramble; each add tick puts in one more.
		while (canScramble.Count < str.Length)
        {
            scrambleTimer += Time.deltaTime;
            addLetterTimer += Time.deltaTime;
			if (scrambleTimer > scrambleInterval)
            {
                scrambleTimer = 0.0f;
                foreach (int i in canScramble)
                {
                    chars[i] = ' ';
                }
                this.text.text = new string(chars);
            }

            if (addLetterTimer > addLetterInterval)
            {
                addLetterTimer = 0.0f;
                canScramble.Add(indices[currentIndex]);
                // The newly added position shows its original letter until the next scramble tick
                // turns it into a space.
                chars[indices[currentIndex]] = str[indices[currentIndex]];
                this.text.text = new string(chars);
                currentIndex++;
            }
            yield return null;
        }
        this.text.text = string.Empty;
    }
}
