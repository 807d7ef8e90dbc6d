using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InteractableTrigger : InteractableItem
{
    private int counter = 0;
    private bool playedSound = false;

    void Update()
    {
        base.Update();
        // The voice line plays once: playedSound is set before the coroutine starts, so later
        // frames with every item held start no second one. An empty requireItemIDList never plays
        // it.
        if (requireItemIDList.Count > 0 && playOnCanInteract != null && CheckAllInInventory() && !playedSound)
        {
            playedSound = true;
            StartCoroutine(_PlayWithDelay());
        }
    }

    IEnumerator _PlayWithDelay()
    {
        yield return new WaitForSeconds(1f);
        // Caption entries hold the category at index 0 and the caption text at index 1. GetKey
        // throws if canKey is not in Keys.
        string[] arr = KeyDatabase.Instance.GetKey(canKey);
        VoicePlayer.Instance.PlaySound(playOnCanInteract.clip, arr[1]);
        playedSound = true;
    }
    bool CheckAllInInventory()
    {
        //Check if has every item
        for (int i = 0; i < requireItemIDList.Count; i++)
        {
            if (!Inventory.Instance.HasItem(requireItemIDList[i]))
                return false;
        }
        return true;
    }
    
    void Start()
    {
        //If the we only have control of the object when it is picked
        if (onlyUsableWhilePickedUp)
        {
            //Listen to when the user lets go of it. this will reinitialize the state of the door before the control was handed
            pickupItem.OnStopInteract += ResetState;
        }
    }

    /// <summary>
    /// Only acts when the toggle is off. Activate flips it back to true, unless the base check
    /// refuses.
    /// </summary>
    void ResetState(InteractableItem item)
    {
        if (!originalState)
            Activate();
    }

    public override bool Activate()
    {

        if (!base.Activate())
            return false;
        if (playOnInteract != null && !requireGunCleaned)
        {
            PlayAudio(playOnInteract.clip);
        }

        // Each successful activation flips the state, so two activations return it to where it
        // started.
        if (originalState)
            originalState = false;
        else
            originalState = true;

        FinishInteraction();
        return true;
    }
}
