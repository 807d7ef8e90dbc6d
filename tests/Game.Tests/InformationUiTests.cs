/*
 * Tests the on-screen information UI (reticles over information objects, ambient hover text, the
 * information bar and AR info panels) against a camera at the origin. UiHostTest adds shared
 * helpers: a tagged main camera and Build, which adds a component to an inactive object, sets its
 * fields and reactivates it. Ui wires a Reticle prefab and a UIManager that several tests drive
 * through InformationObjects made by Io 3 units in front of the camera, checking screen positions,
 * reticle text and timed fades.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class UiHostTest : HostTest
{
    /// <summary>
    /// Default tolerance here is 0.01, and a failure shows the actual vector.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) { Assert.True(Vector3.Distance(expected, actual) < tolerance, actual.ToString()); }
    protected static void Turned(Quaternion expected, Transform t) { Assert.True(Quaternion.Angle(expected, t.rotation) < 0.1f, t.eulerAngles.ToString()); }

    protected static Camera MainCam()
    {
        Camera c = Go("Cam").AddComponent<Camera>();
        // Tagged MainCamera so lookups of the main camera by tag find it.
        c.tag = "MainCamera";
        return c;
    }

    /// <summary>
    /// fields are name/value pairs set through SetField while the object is inactive, so start-up
    /// code sees them on reactivation.
    /// </summary>
    protected static T Build<T>(GameObject go, params (string name, object value)[] fields) where T : Component
    {
        go.SetActive(false);
        T c = go.AddComponent<T>();
        foreach (var f in fields) c.SetField(f.name, f.value);
        go.SetActive(true);
        return c;
    }
}

public class InformationUiTests : UiHostTest
{
    Camera cam;
    UIManager ui;

    void Ui()
    {
        cam = MainCam();
        // One Button fills all four button fields of the UIManager.
        Button button = Go("Button").AddComponent<Button>();
        Build<Inventory>(Go("Inventory"), ("usingItemImage", Go("Using").AddComponent<Image>()));
        GameObject r = Go("Reticle");
        RectTransform parent = Go("P", r.transform).AddComponent<RectTransform>(), graphic = Go("G", parent).AddComponent<RectTransform>();
        // P holds the graphic G and the text T; reticleWidth 4 and extendEnd 100 reappear as G's
        // 100 by 4 size in the first test.
        Build<Reticle>(r, ("reticleWidth", 4f), ("blinkCount", 1), ("blinkInterval", 0.2f), ("extendEnd", 100f), ("extendTime", 0.2f),
            ("text", Go("T", parent).AddComponent<Text>()), ("graphicsToAnimate", new[] { graphic }), ("reticleParent", parent));
        Engine.MakePrefab(r);
        ui = Build<UIManager>(Go("UI"), ("mainCam", cam), ("reticlePrefab", r.GetComponent<Reticle>()), ("informationObjectMaxDistance", 5f),
            ("leftArrow", button), ("rightArrow", button), ("inventoryButton", button), ("dropButton", button), ("inventoryReticle", Go("R").AddComponent<RectTransform>()));
    }

    /// <summary>
    /// Builds an InformationObject 3 units ahead with size 2 and a 1 s showOnInteractTime.
    /// AlternativeText is a non-public nested type, so it is created by reflection; with altItem
    /// the array holds one entry with that id and the text Loaded, otherwise it is empty.
    /// </summary>
    InformationObject Io(string id, string text = "", InteractableItem target = null, string altItem = null)
    {
        Type altType = typeof(InformationObject).GetNestedType("AlternativeText", BindingFlags.NonPublic);
        Array alts = Array.CreateInstance(altType, altItem == null ? 0 : 1);
        if (altItem != null) alts.SetValue(Activator.CreateInstance(altType, true).SetField("id", altItem).SetField("text", "Loaded"), 0);
        return Build<InformationObject>(Go("Io", null, new Vector3(0, 0, 3)), ("id", id), ("text", text), ("mainCam", cam), ("size", 2f), ("alternativeTexts", alts),
            ("originalStateTarget", target), ("nonOriginalStateText", "Open box"), ("showOnInteractTime", 1f));
    }

    Reticle Ret() { return ui.GetComponentInChildren<Reticle>(); }

    [Fact]
    public void ReticleShowsWhileObjectIsMidScreen()
    {
        Ui();
        InformationObject io = Io("SamsonOutOfHere");
        RunFor(0.5f);
        // P is scaled to the object's size 2, and G starts with no width.
        RectTransform graphic = (RectTransform)Ret().transform.Find("P/G");
        Assert.Equal(new Vector3(2, 2, 2), Ret().transform.Find("P").localScale);
        Assert.Equal(0f, graphic.sizeDelta.x);

        // Activation first hides the graphic; 0.3 s later it is shown at its full 100 by 4 size
        // with the text.
        ui.ActivateIOImmediately(io);
        Assert.False(graphic.gameObject.activeSelf);
        RunFor(0.3f);
        Assert.True(graphic.gameObject.activeSelf);
        Assert.Equal(new Vector2(100f, 4f), graphic.sizeDelta);
        Assert.Equal("Samson", Ret().Text.text);
        // An object straight ahead maps to (960,540) at depth 3.
        Near(new Vector3(960, 540, 3), Ret().transform.position);

        // 0.5 units right at depth 3 moves the reticle about 156 pixels, to 1116; at 2 units right
        // the text and width are cleared within 0.3 s.
        io.transform.position = new Vector3(0.5f, 0, 3);
        Frames(1);
        Assert.Equal(1116f, Ret().transform.position.x, 1f);
        io.transform.position = new Vector3(2f, 0, 3);
        RunFor(0.3f);
        Assert.Equal("", Ret().Text.text);
        Assert.Equal(0f, graphic.sizeDelta.x);

        // Returning to mid-screen doesn't bring the text back within 1.2 s.
        io.transform.position = new Vector3(0, 0, 3);
        RunFor(1.2f);
        Assert.Equal("", Ret().Text.text);

        // Two frames after the destroy, the static InformationObjects list, the manager's
        // activated collection and the reticle must all be gone.
        UnityEngine.Object.Destroy(io.gameObject);
        Frames(2);
        Assert.Empty(InformationObject.InformationObjects);
        Assert.Empty(ui.activated);
        Assert.Null(Ret());
    }

    [Fact]
    public void ReticleTextFollowsInventoryAndTargetState()
    {
        Ui();
        GameObject tc = Go("Tutorial");
        tc.SetActive(false);
        // The instance is set by hand on an inactive object, so TutorialController's start-up code
        // doesn't run.
        TutorialController.Instance = tc.AddComponent<TutorialController>();
        InteractableTrigger box = Go("Box").AddComponent<InteractableTrigger>();
        InformationObject io = Io("", "Box", box, "gun");
        RunFor(0.5f);
        ui.ActivateIOImmediately(io);
        Assert.Equal("Box", Ret().Text.text);
        io.Deactivate();
        // With gun held, reactivation shows the alternative text Loaded; activating the target box
        // then switches to nonOriginalStateText.
        Inventory.Instance.PickupItem("gun");
        io.Activate();
        Assert.Equal("Loaded", Ret().Text.text);
        box.Activate();
        Assert.Equal("Open box", Ret().Text.text);
    }

    [Fact]
    public void InteractShowTimesOutAndGazeNeedsRules()
    {
        Ui();
        InformationObject io = Io("", "Cup");
        RunFor(0.5f);
        // Activate(true) shows the text for showOnInteractTime (1 s), even after the object moves
        // off-centre to (1,0,6).
        io.Activate(true);
        io.transform.position = new Vector3(1f, 0, 6);
        RunFor(0.6f);
        Assert.Equal("Cup", Ret().Text.text);
        // One unit right at depth 6 gives the same 156-pixel shift as 0.5 units at depth 3.
        Assert.Equal(1116f, Ret().transform.position.x, 1f);
        // At 1.1 s the 1 s display has run out.
        RunFor(0.5f);
        Assert.Equal("", Ret().Text.text);

        RunFor(2f);
        Assert.Equal("", Ret().Text.text);
        io.transform.position = new Vector3(0, 0, 3);
        // With the object back in view, an open inventory still keeps its text hidden; one frame
        // after closing, Cup shows again.
        Inventory.Instance.ToggleInventory();
        RunFor(2f);
        Assert.Equal("", Ret().Text.text);
        Inventory.Instance.ToggleInventory();
        Frames(1);
        Assert.Equal("Cup", Ret().Text.text);
    }

    [Fact]
    public void ButtonsCallWhatIsSubscribed()
    {
        Ui();
        // With nothing subscribed, the pickup and place presses log the messages checked below.
        ui.OnDropButtonPressed();
        ui.OnPickupButtonPressed();
        ui.OnPlaceButtonPressed();
        Assert.Contains("Pickup button null", Logs);
        Assert.Contains("Place button null", Logs);
        int calls = 0;
        // One counting handler on all three events, so each press must call it once.
        ui.DropButtonPressed = ui.PickupButtonPressed = ui.PlaceButtonPressed = () => calls++;
        ui.OnDropButtonPressed();
        ui.OnPickupButtonPressed();
        ui.OnPlaceButtonPressed();
        Assert.Equal(3, calls);
    }

    [Fact]
    public void AmbientTextFadesAndHoversBesideItsTarget()
    {
        cam = MainCam();
        GameObject p = Go("Ambient");
        Text header = Go("H", p.transform).AddComponent<Text>(), body = Go("B", p.transform).AddComponent<Text>();
        UIAmbientText amb = Build<UIAmbientText>(p, ("header", header), ("body", body), ("graphicsToFade", new Graphic[] { header, body }),
            ("line", Go("Line", p.transform).AddComponent<RectTransform>()), ("heightOffset", 50f));
        Build<InformationObjectAmbient>(p, ("ui", amb));
        Engine.MakePrefab(p);

        // The instance is a clone, so its components and header are looked up again on it.
        GameObject go = UnityEngine.Object.Instantiate(p);
        amb = go.GetComponent<UIAmbientText>();
        header = amb.transform.Find("H").GetComponent<Text>();
        Assert.Equal(0f, header.color.a);
        go.GetComponent<InformationObjectAmbient>().Activate();
        // Activation fades the texts to opaque white within 1.1 s; deactivation leaves them at
        // about half alpha after 0.5 s.
        RunFor(1.1f);
        Assert.Equal(Color.white, header.color);
        go.GetComponent<InformationObjectAmbient>().Deactivate();
        RunFor(0.5f);
        Assert.Equal(0.5f, header.color.a, 0.05f);

        // A target 3 units ahead sits at (960,540); the text goes to (1010,590), 50 pixels right
        // and up of it.
        amb.SetTarget(Go("Target", null, new Vector3(0, 0, 3)).transform);
        Near(new Vector3(1010, 590, 3), amb.transform.position);
        amb.SetHoverMode(UIAmbientText.HoverMode.Left);
        // UpdatePosition is called after each of the 60 frames while left hover mode moves the
        // text to (910,590), 50 left and 50 up.
        for (int i = 0; i < 60; i++) { Frames(1); amb.UpdatePosition(); }
        Near(new Vector3(910, 590, 0), amb.transform.position);
        RectTransform line = (RectTransform)amb.transform.Find("Line");
        // 70.71 is √(50²+50²) and 135° is the direction of (−50, 50), matching that offset.
        Assert.Equal(70.71f, line.sizeDelta.x, 0.1f);
        Assert.Equal(135f, line.localEulerAngles.z, 0.1f);
        // With true, FadeOut is expected to destroy the object once its 0.5 s fade ends.
        amb.FadeOut(0.5f, true);
        RunFor(0.6f);
        Assert.False(go);
    }

    [Fact]
    public void InformationBarMarksObjectsDriftsNumbersAndFollowsHeading()
    {
        cam = MainCam();
        Transform obj = Go("AB", null, new Vector3(-1, 1, 3)).transform;
        obj.gameObject.AddComponent<InformationObjectReticle>();
        Image bar = Go("Bar", null, new Vector3(100, 0, 0)).AddComponent<Image>();
        GameObject p = Go("Marker");
        p.AddComponent<Image>();
        Go("Text", p.transform).AddComponent<Text>();
        Engine.MakePrefab(p);
        Build<UIInformationBar>(Go("InfoBar"), ("useRealObjectPositions", true), ("useHeading", true), ("randomTextAmount", 1),
            ("infoLocationPrefab", p.GetComponent<Image>()), ("bar", bar));
        // A gyro yaw of 10° and random seed 7 make the heading and random values repeatable.
        Input.gyro.attitude = Quaternion.Euler(0, 10, 0);
        UnityEngine.Random.InitState(7);
        Frames(1);

        // The bar's children are read by index: the object's marker, the drifting number, then the
        // heading strip.
        Transform marker = bar.transform.GetChild(0), number = bar.transform.GetChild(1), heading = bar.transform.GetChild(2);
        Assert.Equal("56", marker.GetChild(0).GetComponent<Text>().text);
        Near(new Vector3(100, 851.77f, 0), marker.position);
        Assert.Equal(1f, marker.localScale.x);
        // Moving the object from x = -1 to x = 1 flips the marker's x scale from 1 to -1.
        obj.position = new Vector3(1, 1, 3);
        Frames(1);
        Assert.Equal(-1f, marker.localScale.x);

        Assert.True(Input.gyro.enabled);
        Assert.Equal("90", heading.GetChild(180).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(840f, heading.position.y, 0.5f);

        Assert.False(number.gameObject.activeSelf);
        // The number must appear within 300 frames, stay for at least 0.5 s, hold an integer in
        // -999..998 and move vertically meanwhile.
        RunUntil(() => number.gameObject.activeSelf, 300);
        RunFor(0.5f);
        Assert.True(number.gameObject.activeSelf);
        Assert.InRange(int.Parse(number.GetChild(0).GetComponent<Text>().text), -999, 998);
        float y = number.position.y;
        RunFor(0.5f);
        Assert.NotEqual(y, number.position.y);
    }

    [Fact]
    public void ARPanelShowsTextForItsLifetimeAndTypesIt()
    {
        cam = MainCam();
        GameObject info = Go("ARObjectInfo");
        info.AddComponent<ARInfoTextManager>().body = Go("Body", info.transform).AddComponent<Text>();
        // Registers the panel prefab under the name ARObjectInfo.
        Resources.Add("ARObjectInfo", info);
        Canvas canvas = Go("ARCanvas").AddComponent<Canvas>();
        GameObject lamp = Go("Lamp");
        Go("Shade", lamp.transform, new Vector3(3, 0, 4)).AddComponent<MeshRenderer>();
        // m_text holds literal backslash-n sequences, which the panel must show as real line
        // breaks.
        ARInfoManager ar = Build<ARInfoManager>(lamp, ("ARInfoCanvas", canvas), ("m_Camera", cam), ("m_text", "Lamp\\nOld\\nBroken"));
        Frames(1);

        ar.ActivateInfo();
        GameObject panel = ar.ARInfo;
        Assert.Same(canvas.transform, panel.transform.parent);
        // The panel sits on the Shade child at (3,0,4) and faces along (0.6,0,0.8), that point's
        // direction from the camera divided by its distance 5.
        Near(new Vector3(3, 0, 4), panel.transform.position);
        Near(new Vector3(0.6f, 0, 0.8f), panel.transform.forward);
        Text body = panel.GetComponent<ARInfoTextManager>().body;
        Assert.Equal("Lamp\nOld\nBroken", body.text);
        Frames(1);
        Assert.Equal(212f, body.transform.localPosition.y);
        // After a second ActivateInfo at 2 s, the panel still exists 2.5 s later and is gone
        // within the next second; DeactivateInfo removes it at once.
        RunFor(2f);
        ar.ActivateInfo();
        RunFor(2.5f);
        Assert.True(panel);
        RunFor(1f);
        Assert.False(panel);
        ar.ActivateInfo();
        ar.DeactivateInfo();
        Assert.False(ar.ARInfo);

        GameObject t = Go("Typer");
        Text text = t.AddComponent<Text>();
        text.text = "Lamp\nOld one";
        AudioSource source = t.AddComponent<AudioSource>();
        // The typer rewrites the Text set above: after one frame only La shows, in a size 35 tag
        // that wraps only the first line, and six blips have played once Old one is complete.
        Build<TextTyperARInfo>(t, ("typeSound1", Clip("a")), ("typeSound2", Clip("b")), ("blipAudioSource", source));
        Frames(1);
        Assert.Equal("<size=35>La</size>", text.text);
        RunUntil(() => text.text.EndsWith("one"));
        Assert.Equal("<size=35>Lamp</size>\nOld one", text.text);
        Assert.Equal(6, source.playedClips.Count);
    }
}
