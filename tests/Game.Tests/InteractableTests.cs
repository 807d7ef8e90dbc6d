/*
 * Drives tutorial-scene interactables on a stepped frame clock and checks their sounds, subtitles,
 * UI and motion at set moments. RigTest.Build creates the shared rig: player camera and
 * controller, UI manager, inventory, tutorial controller, voice player and text UI. Each group is
 * made inactive, wired with SetField and only then activated. Each test calls Build, adds its own
 * objects the same way, triggers them with Activate, UI handlers or simulated input, and advances
 * time with Frames and RunFor. Timing asserts come in pairs just before and after an expected
 * moment.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// A tutorial scene's shared objects: player rig, UI, inventory, tutorial, voice and subtitles.
public abstract class RigTest : HostTest
{
    /// <summary>
    /// Subtitle texts the tests expect: a failed try shows CarryLine, and the follow-up line or the
    /// final line of a sequence shows OutLine.
    /// </summary>
    protected const string CarryLine = "I'd better not carry that around.", OutLine = "Now get out of here.";
    protected Transform Rig, Player, RightDoor;
    protected Camera Cam;
    protected PlayerController Pc;
    protected UIManager Ui;
    protected TutorialController Tut;
    protected Animator TutAnim;
    protected AudioSource Voice;
    protected Text Subtitle, Message;
    protected GameObject CodePanel, Intro, Main, Third, DoorFx;

    /// <summary>
    /// Creates the object inactive so callers can add components and set their fields before
    /// SetActive(true) starts them.
    /// </summary>
    protected static GameObject Off(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = Go(name, parent, position);
        go.SetActive(false);
        return go;
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

    protected static List<T> L<T>(params T[] items) { return new List<T>(items); }

    protected void Yaw(float degrees) { Player.localRotation = Quaternion.Euler(0, degrees, 0); }

    /// <summary>
    /// Names both the object and its clip after the given text, so a test can find the source later
    /// with GameObject.Find, as the door test does with drop.
    /// </summary>
    protected static AudioSource Src(string clip, float seconds = 1f)
    {
        AudioSource s = Add<AudioSource>(clip);
        s.clip = Clip(clip, seconds);
        return s;
    }

    /// <summary>
    /// Adds the 0.2-unit box collider and sets the interactable ID while the object is inactive,
    /// then activates the pickup.
    /// </summary>
    protected static InteractablePickup Pickup(string id, Vector3 position)
    {
        GameObject go = Off(id, null, position);
        go.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        InteractablePickup item = go.AddComponent<InteractablePickup>().SetField("interactableID", id);
        go.SetActive(true);
        return item;
    }

    /// <summary>
    /// Any test that reads the shared fields must call this first; every part refers to the same
    /// Cam and Player built here.
    /// </summary>
    protected void Build()
    {
        GameObject ind = Engine.MakePrefab(Add<MeshRenderer>("Indicator").gameObject);
        Rig = Go("Rig").transform;
        GameObject p = Off("Player", Rig);
        // Unity's Camera.main finds cameras by the MainCamera tag, so that lookup returns this
        // player camera.
        p.tag = "MainCamera";
        p.AddComponent<MobileGlitchCameraShader>().enabled = false;
        Player = p.transform;
        Cam = p.AddComponent<Camera>();
        Pc = p.AddComponent<PlayerController>().SetField("mainCamera", Cam).SetField("teleportIndicatorPrefab", ind);
        p.SetActive(true);

        GameObject r = Go("Reticle");
        r.AddComponent<Reticle>().SetField("reticleParent", r.AddComponent<RectTransform>()).SetField("text", Add<Text>("Text", r.transform));
        GameObject u = Off("UI");
        Ui = u.AddComponent<UIManager>().SetField("mainCam", Cam);
        Ui.reticlePrefab = Engine.MakePrefab(r).GetComponent<Reticle>();
        // One Button object stands in for all six button fields.
        Ui.dropButton = Ui.pickupButton = Ui.leftArrow = Ui.rightArrow = Ui.inventoryButton = Ui.placeButton = Add<Button>("Button");
        Ui.inventoryReticle = Add<RectTransform>("InvReticle");
        Go("Icon", Ui.inventoryReticle);
        Add<Text>("Label", Ui.inventoryReticle);
        Ui.objectUI = Go("ObjectUI");
        u.SetActive(true);
        Add<Inventory>("Inventory");

        GameObject t = Off("Tutorial");
        TutAnim = t.AddComponent<Animator>();
        // RightDoor sits five units along z; the code panel and the three camera objects are
        // created active.
        Tut = t.AddComponent<TutorialController>().SetField("m_PlayerTransform", Player).SetField("m_PlayerCont", Pc).SetField("tutorialAnimator", TutAnim)
            .SetField("m_rightDoor", RightDoor = Go("RightDoor", null, new Vector3(0, 0, 5)).transform).SetField("m_codePanel", CodePanel = Go("CodePanel"))
            .SetField("introCam", Intro = Go("Intro")).SetField("mainCam", Main = Go("Main")).SetField("thirdCam", Third = Go("Third"));
        Tut.doorFx = DoorFx = Off("DoorFx");
        t.SetActive(true);

        // The same source is the VoicePlayer's object and the TextUI's voiceSource, so tests count
        // spoken lines through Voice.playedClips.
        Voice = Add<AudioSource>("Voice");
        Voice.gameObject.AddComponent<VoicePlayer>();
        GameObject x = Off("TextUI");
        x.AddComponent<TextUI>().SetField("subtitleText", Subtitle = Add<Text>("Subtitle")).SetField("tutorialMessage", Message = Add<Text>("Message"))
            .SetField("voiceSource", Voice);
        x.SetActive(true);
    }
}

public class InteractableTests : RigTest
{
    /// <summary>
    /// Takes the ID from the object's name and requires every listed item. The try, open and drop
    /// sounds are separate named sources, so the trigger object's own AudioSource records its plays
    /// apart from them. tryKey makes a failed try show CarryLine.
    /// </summary>
    static InteractableTrigger Trigger(GameObject go, params string[] required)
    {
        go.AddComponent<AudioSource>();
        return go.AddComponent<InteractableTrigger>().SetField("requireItemIDList", L(required)).SetField("interactableID", go.name)
            .SetField("playOnTryInteract", Src("try")).SetField("playOnInteract", Src("open")).SetField("playOnDrop", Src("drop"))
            .SetField("tryKey", "SamsonCarryAround");
    }

    [Fact]
    public void TriggerNeedsItemThenOpensDoorSwitchesLightFreesAnon()
    {
        // Needs a Tissue. Asserted effects of a successful try: the light goes off, sounds play,
        // the drop sound comes half a second in, the Anon animator gets NextAnon, and the hinge
        // swings to 90° before the trigger and door components go.
        Build();
        GameObject d = Off("Door");
        Transform hinge = Go("Hinge", d.transform).transform;
        hinge.localRotation = Quaternion.Euler(0, 30, 0);
        InteractableTrigger t = Trigger(d, "Tissue").SetField("playOnCanInteract", Src("can")).SetField("canKey", "SamsonOutOfHere");
        InteractableDoor door = d.AddComponent<InteractableDoor>().SetField("trigger", t).SetField("targetTransform", hinge)
            .SetField("openAngle", new Vector3(0, 90, 0)).SetField("useRotation", true);
        Animator anon = Add<Animator>("Anon");
        d.AddComponent<CheckDoorOpen>().SetField("m_Door", door).SetField("m_anonAnimator", anon);
        d.AddComponent<InteractableLight>().SetField("trigger", t);
        AudioSource creak = Src("creak"), squeak = Src("squeak"), drop = GameObject.Find("drop").GetComponent<AudioSource>();
        d.AddComponent<ExtraSound>().SetField("m_item", t).SetField("m_trySound", creak).SetField("m_interactSound", squeak);
        d.SetActive(true);
        Frames(1);
        // The hinge was set to 30°, so an angle of 0 after one frame shows the door put itself
        // closed on start.
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, hinge.localRotation), 2);

        Assert.False(t.Activate());
        Assert.Equal(CarryLine, Subtitle.text);
        Assert.Single(creak.playedClips);
        RunFor(3.1f);
        Inventory.Instance.PickupItem("Tissue");
        // At 0.9 s after pickup only one voice clip (the try line) has played; by 1.1 s the
        // subtitle shows OutLine, so the can-interact line comes about a second after pickup.
        RunFor(0.9f);
        Assert.Single(Voice.playedClips);
        RunFor(0.2f);
        Assert.Equal(OutLine, Subtitle.text);

        // A successful try flips OriginalState and turns the light off. The trigger's own source
        // plays once, and ExtraSound's interact sound plays once.
        Assert.True(t.Activate() && !t.OriginalState && !d.GetComponent<Light>().enabled);
        Assert.Single(d.GetComponent<AudioSource>().playedClips);
        Assert.Single(squeak.playedClips);
        // The drop sound lands between 0.45 s and 0.55 s after the interaction.
        RunFor(0.45f);
        Assert.Empty(drop.playedClips);
        RunFor(0.1f);
        Assert.Single(drop.playedClips);
        Assert.True(anon.GetBool("NextAnon"));
        // The hinge reaches 90° by about 1.15 s. By 1.25 s the trigger and door components are
        // gone, and two voice clips have played in all.
        RunFor(0.6f);
        Assert.Equal(90f, hinge.localEulerAngles.y, 2);
        RunFor(0.1f);
        Assert.False(d.GetComponent<InteractableTrigger>() || d.GetComponent<InteractableDoor>());
        Assert.Equal(2, Voice.playedClips.Count);
    }

    [Fact]
    public void GunCleanedRequirementShowsDoorFxThenSlidesDoor()
    {
        Build();
        GameObject d = Off("Apartment");
        InteractableTrigger t = Trigger(d);
        t.requireGunCleaned = true;
        // usePosition with isOpen and openPosition (1,0,0) makes the door start slid to x = 1, as
        // the first-frame check shows.
        d.AddComponent<InteractableDoor>().SetField("trigger", t).SetField("usePosition", true).SetField("isOpen", true).SetField("openPosition", Vector3.right);
        d.SetActive(true);
        string used = null;
        // Captures the ID passed to the static global-interact event, so the test can tell whether
        // a try counted.
        InteractableItem.OnGlobalInteract += id => used = id;
        Frames(1);
        Assert.Equal(Vector3.right, d.transform.localPosition);

        // While the gun is not cleaned the try fails: DoorFx shows, no global event fires, and
        // CarryLine appears.
        Assert.False(t.Activate());
        Assert.True(DoorFx.activeSelf && used == null);
        Assert.Equal(CarryLine, Subtitle.text);
        Tut.GunCleaned = true;
        // With GunCleaned set, the same try succeeds, hides DoorFx and reports the object's name
        // as the ID. The trigger object's own source stays silent.
        Assert.True(t.Activate() && !DoorFx.activeSelf);
        Assert.Equal("Apartment", used);
        Assert.Empty(d.GetComponent<AudioSource>().playedClips);
        // The door slides back from x = 1, reaching about 0.5 at 0.5 s and 0 by 1.1 s, checked to
        // one decimal.
        RunFor(0.5f);
        Assert.Equal(0.5f, d.transform.localPosition.x, 1);
        RunFor(0.6f);
        Assert.Equal(0f, d.transform.localPosition.x, 1);
    }

    [Fact]
    public void TriggerOnPickupUsableOnlyWhileHeldFlipsBackOnDrop()
    {
        Build();
        GameObject d = Off("Drum");
        // The drum is parented under the gun pickup and flagged usable only while picked up, so
        // its state follows the gun's.
        InteractableTrigger drum = d.AddComponent<InteractableTrigger>().SetField("onlyUsableWhilePickedUp", true);
        InteractablePickup gun = Pickup("Revolver", Vector3.forward);
        d.transform.SetParent(gun.transform);
        d.SetActive(true);
        Frames(1);
        // Before the gun is held, the drum is neither interactable nor activatable. One frame
        // after pickup both hold, and activating flips OriginalState.
        Assert.False(drum.Interactable || drum.Activate());
        Assert.True(gun.Activate());
        Frames(1);
        Assert.True(drum.Interactable && drum.Activate() && !drum.OriginalState);
        RunFor(0.6f);
        // Dropping through the UI button resets OriginalState at once, but Interactable turns
        // false only on the next frame.
        Ui.OnDropButtonPressed();
        Assert.True(!gun.PickedUp && drum.OriginalState);
        Frames(1);
        Assert.False(drum.Interactable);
    }

    [Fact]
    public void KeypadOpensPanelWithLineOnceAndCloseHidesIt()
    {
        Build();
        GameObject k = Off("Keypad");
        InteractableTrigger keypad = k.AddComponent<InteractableTrigger>();
        k.AddComponent<ActivateCodePanel>().SetField("m_codePanel", CodePanel).SetField("m_Trigger", keypad).SetField("m_codeAudio", Src("pincode"))
            .SetField("m_PlayerCont", Pc);
        k.SetActive(true);
        AudioSource close = Src("close");
        InteractableCodePanel panel = CodePanel.AddComponent<InteractableCodePanel>().SetField("closeAudio", close);
        Frames(1);
        // Activating the keypad speaks the pin-code line and opens the code panel. It also marks
        // the panel open on the tutorial, and CheckTeleport returns true while it is open.
        Assert.True(keypad.Activate());
        Assert.Equal("Damn, a pin code.", Subtitle.text);
        Assert.True(CodePanel.activeSelf && Tut.codePanelOpen && Tut.CheckTeleport());
        // HidePanel plays the close sound at once, but the panel and subtitle stay up for between
        // 0.2 s and 0.3 s.
        panel.HidePanel();
        Assert.Single(close.playedClips);
        RunFor(0.2f);
        Assert.True(CodePanel.activeSelf && Subtitle.text != "");
        RunFor(0.1f);
        Assert.False(CodePanel.activeSelf || Tut.codePanelOpen);
        // The subtitle is cleared by about 3.3 s. A second keypad activation adds no voice clip,
        // so the line is spoken once.
        RunFor(3f);
        Assert.Equal("", Subtitle.text);
        keypad.Activate();
        Assert.Single(Voice.playedClips);
    }

    [Fact]
    public void RightCodeLocksPanelSavesCapturesAndFadesAudio()
    {
        Build();
        Add<AnimCreator>("AnimCreator").SetField("mainCam", Add<AnimationCapturerCSV>("MainCam")).SetField("arInterfaceCam", Add<AnimationCapturerCSV>("ARCam"));
        GameObject m = Off("Atmo");
        AtmoSnapshots atmo = m.AddComponent<AtmoSnapshots>();
        // Gives each AudioMixerSnapshot field of AtmoSnapshots a snapshot named after that field,
        // so the current snapshot's name shows which one the panel chose.
        foreach (var f in typeof(AtmoSnapshots).GetFields()) if (f.FieldType == typeof(AudioMixerSnapshot)) f.SetValue(atmo, new AudioMixerSnapshot { name = f.Name });
        m.SetActive(true);
        Text current = Add<Text>("Current");
        AudioSource right = Src("right"), opened = Src("opened");
        // One digit object is reused for every press; ActivateThisButton receives the digit value.
        InteractableCodePanelDigit key = Add<InteractableCodePanelDigit>("Key");
        CodePanel.AddComponent<InteractableCodePanel>().SetField("code", "3428").SetField("lockAfterCorrectCode", true).SetField("currentCodeText", current)
            .SetField("wrongCodeText", Add<Text>("Wrong")).SetField("digits", new[] { key }).SetField("rightCodeAudio", right)
            .SetField("doorOpenedAudio", opened).SetField("atmoSnapshot", atmo);
        Frames(1);
        CodePanel.SetActive(true);
        Frames(1);

        // Entering 3, 4, 2, 8 matches the code. The right and opened sounds each play once, the
        // mixer moves to the fade-out snapshot and the fade is logged. Two Capture CSV files
        // appear, matching the two capturers.
        foreach (int i in new[] { 3, 4, 2, 8 })
            key.ActivateThisButton(i);
        Assert.True(right.playedClips.Count == 1 && opened.playedClips.Count == 1);
        Assert.Equal("AtmoFadeOutNonResonance", atmo.MusicInit.audioMixer.currentSnapshot.name);
        Assert.Contains("Should fade out the music", Logs);
        Assert.Equal(2, Directory.GetFiles(Application.persistentDataPath, "Capture*.csv").Length);
        // With lockAfterCorrectCode set, another digit leaves the display at ****.
        key.ActivateThisButton(1);
        Assert.Equal("****", current.text);
    }

    [Fact]
    public void CodePanelControllerTakesFourButtonDigits()
    {
        GameObject wrong = Go("WrongCode");
        Text shown = Add<Text>("Code");
        CodePanelController panel = Add<CodePanelController>("Panel").SetField("m_CodeText", shown).SetField("m_WrongCode", wrong);
        // Each character gets a new button whose Label child holds the digit. ThisClicked hands
        // the digit to the panel, then one frame runs.
        void Click(string digits)
        {
            foreach (char c in digits)
            {
                CodeButtonClicked b = Add<CodeButtonClicked>("Button").SetField("m_NextDigit", panel);
                Add<Text>("Label", b.transform).text = c.ToString();
                b.ThisClicked();
            }
            Frames(1);
        }
        // Four digits of a wrong code show **** and the wrong-code object.
        Click("1234");
        Assert.True(shown.text == "****" && wrong.activeSelf);
        // The next digit starts a new entry: the display resets to 3 and the wrong-code object
        // hides.
        Click("3");
        Assert.True(shown.text == "3" && !wrong.activeSelf);
        // With 3 already entered, 428 completes 3428 and the fifth digit 9 is not added, so the
        // display stays 3428 and Right Code is logged.
        Click("4289");
        Assert.Equal("3428", shown.text);
        Assert.Contains("Right Code", Logs);
    }

    [Fact]
    public void FingerPrintsPulseOnPickupAndWipeOnlyWithTissue()
    {
        Build();
        // The gun sits one unit straight ahead of the camera at the origin, where a touch at the
        // screen centre points.
        InteractablePickup gun = Pickup("Revolver", Vector3.forward);
        gun.tag = "Revolver";
        FingerPrintManager manager = gun.gameObject.AddComponent<FingerPrintManager>();
        List<FingerPrint> prints = L<FingerPrint>();
        for (int i = 0; i < 2; i++)
            prints.Add(Add<Image>("Print", gun.transform).gameObject.AddComponent<FingerPrint>().SetField("m_FingerPrintManager", manager));
        AudioSource wipe = Src("wipe");
        manager.SetField("m_FingerPrints", prints).SetField("m_Player", Player).SetField("m_soundEffect", wipe).SetField("m_cleanedSource", Src("okay"))
            .SetField("m_getTheHellOut", Src("out"));
        Frames(1);
        // Prints start fully transparent and pulse to a partial alpha 0.3 s after the gun is
        // picked up.
        Assert.Equal(0f, prints[1].GetComponent<Image>().color.a);
        gun.Activate();
        RunFor(0.3f);
        Assert.InRange(prints[1].GetComponent<Image>().color.a, 0.1f, 0.9f);

        // Clearing without a tissue only logs; no wipe sound plays.
        prints[0].Clear();
        Assert.Contains("Tissue missing", Logs);
        Assert.Empty(wipe.playedClips);
        // Simulates one touch ending at the screen centre for a single frame, then removes all
        // touches.
        void TapCenter()
        {
            Input.SetTouches(new Touch { position = new Vector2(Screen.width, Screen.height) / 2f, phase = TouchPhase.Ended });
            Frames(1);
            Input.SetTouches();
        }
        TapCenter();
        Assert.False(Tut.GunCleaned);
        Inventory.Instance.PickupItem("Tissue");
        // With the tissue held, the same tap cleans the gun: GunCleaned is set, the wipe plays
        // once and every print goes transparent.
        TapCenter();
        Assert.True(Tut.GunCleaned && wipe.playedClips.Count == 1);
        Assert.All(prints, p => Assert.Equal(0f, p.GetComponent<Image>().color.a));
        // The cleaned line has not played at 0.9 s but is showing by 1.1 s; OutLine follows about
        // five seconds later.
        RunFor(0.9f);
        Assert.Empty(Voice.playedClips);
        RunFor(0.2f);
        Assert.Equal("Okay, that should be enough.", Subtitle.text);
        RunFor(5f);
        Assert.Equal(OutLine, Subtitle.text);
    }

    [Fact]
    public void FirstLinePlaysCloseOnesDropTextTypesFadesClears()
    {
        // Every frame advances by 1/45 s, so typing and fade timings are measured on an even step.
        const float dt = 1f / 45;
        Build();
        Frames(1, dt);
        VoicePlayer.Instance.PlaySound(Clip("long", 10f), "Hello");
        TextUI.Instance.NextString("Look around the room.");
        RunFor(0.7f, dt);
        // About 0.7 s in, 8 to 10 characters of the message have been typed.
        Assert.InRange(Message.text.Length, 8, 10);
        // A line sent 0.7 s into the 10 s clip is dropped, and the subtitle stays Hello.
        VoicePlayer.Instance.PlaySound(Clip("early"), "Dropped");
        Assert.Equal("Hello", Subtitle.text);
        RunFor(2.5f, dt);
        Assert.Equal("Look around the room.", Message.text);
        // A line sent at 3.2 s does play and replaces the subtitle, which is empty within 1.1 s.
        // Only two clips play in all, and the message is partly faded by then.
        VoicePlayer.Instance.PlaySound(Clip("next"), "Next");
        Assert.Equal("Next", Subtitle.text);
        RunFor(1.1f, dt);
        Assert.Equal("", Subtitle.text);
        Assert.Equal(2, Voice.playedClips.Count);
        Assert.InRange(Message.color.a, 0.5f, 0.9f);

        TextUI.Instance.NextString("Look around the room.");
        RunFor(0.6f, dt);
        // Replacing a message mid-typing shows the new one in full 0.9 s later.
        TextUI.Instance.NextString("Find the gun.");
        RunFor(0.9f, dt);
        Assert.Equal("Find the gun.", Message.text);
        // Sending the same message again leaves it shown rather than clearing it.
        TextUI.Instance.NextString("Find the gun.");
        RunFor(0.6f, dt);
        Assert.NotEqual("", Message.text);
        // ClearText empties the message and fades its alpha to 0 within 0.3 s.
        TextUI.Instance.ClearText();
        RunFor(0.3f, dt);
        Assert.True(Message.text == "" && Message.color.a == 0f);
    }

    [Fact]
    public void TriggerReactionShowsInfoPlaysLinesInTurn()
    {
        Build();
        GameObject o = Go("Painting", null, new Vector3(0, 0, 2));
        InformationObject info = o.AddComponent<InformationObject>().SetField("text", "Painting").SetField("mainCam", Cam);
        TriggerReaction reaction = o.AddComponent<TriggerReaction>().SetField("keyStr", L("SamsonCarryAround", "SamsonOutOfHere"))
            .SetField("audioList", L(Clip("k0", 4f), Clip("k1"))).SetField("audioTemplate", Voice).SetField("tutorialAnimator", TutAnim);
        RunFor(2f);
        // Before the animator's TutorialOn flag is set, Trigger shows nothing.
        reaction.Trigger();
        Assert.Empty(Ui.activated);

        // With TutorialOn set, the first Trigger shows the info object and plays k0 with
        // CarryLine.
        TutAnim.SetBool("TutorialOn", true);
        reaction.Trigger();
        Assert.Contains(info, Ui.activated);
        Assert.Equal(CarryLine, Subtitle.text);
        // Five calls over 7.3 s play only three clips, in the order k0, k1, k0, so the list wraps
        // around; OutLine is showing by 4.1 s.
        RunFor(3.5f);
        reaction.Trigger();
        RunFor(0.6f);
        reaction.Trigger();
        Assert.Equal(OutLine, Subtitle.text);
        RunFor(1.2f);
        reaction.Trigger();
        RunFor(2f);
        reaction.Trigger();
        Assert.Equal(new[] { "k0", "k1", "k0" }, Voice.playedClips.ConvertAll(c => c.name));
    }
}
