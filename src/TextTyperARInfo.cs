/*
 * Reveals a UI Text's starting text one character at a time, treating everything before the first
 * newline as a title. Start captures the text, clears the component and launches the TypeText
 * coroutine. The coroutine rebuilds the title inside size tags on each title letter and appends
 * later letters directly. On every second letter it can play a blip with a random clip and pitch,
 * and it pauses after each group of boost letters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextTyperARInfo : MonoBehaviour {

    public AudioClip typeSound1;
    public AudioClip typeSound2;
    public AudioSource blipAudioSource;
    string message;
    Text textComp;
    string Title;
    public int titleSize;
    public int bodySize;
   
    string TitleStart = "<size=35>";
    string TitleEnd = "</size>";
    bool isTitle = true;

    public float letterPause = 0.2f;
    public int boost = 5;

    public float lowPitch = 0.95f;
    public float highPitch = 1.05f;


    void Start()
    {
        textComp = GetComponent<Text>();
        message = textComp.text;
        // The text is cleared only after it is copied into message, so the coroutine types the
        // authored content from empty.
        textComp.text = string.Empty;
        blipAudioSource = GetComponent<AudioSource>();
        StartCoroutine(TypeText());
    }

    IEnumerator TypeText()
    {
        
        int i =0;
        foreach (char letter in message.ToCharArray())
        {
            i++;
            // The newline itself fails the isTitle check below, so it is appended after the
            // closing size tag and begins the body.
            if (letter == '\n')
            {
                isTitle = false;
                
            }
             if (isTitle)
            {
               // Title starts null, and concatenating null with a char gives just that char, so
               // the first title letter needs no special case.
               Title +=  letter ;

               textComp.text = TitleStart + Title + TitleEnd;
               
            }
            else
                textComp.text += letter;

            if (typeSound1 && typeSound2 && blipAudioSource != null && i%2 == 0)
            {
               
                // The integer Range excludes its upper bound, so this yields 0 or 1, choosing
                // between the two clips evenly.
                int randomSound = Random.Range(0, 2);
                float randomPitch = Random.Range(lowPitch, highPitch);
                blipAudioSource.pitch = randomPitch;
                if (randomSound == 0)
                {
                    blipAudioSource.clip = typeSound1;
                }
                else
                {
                    blipAudioSource.clip = typeSound2;
                }
                blipAudioSource.Play();

                // Waiting one frame after a blip keeps sounded letters from all appearing in the
                // same frame.
                yield return 0;
            }

            // With boost 5 and letterPause 0.2, letters 5, 10 and 15 are each followed by a 0.2
            // second wait.
            if (i % boost == 0)
            {
                yield return new WaitForSeconds(letterPause);
            }
        }
    }
}
