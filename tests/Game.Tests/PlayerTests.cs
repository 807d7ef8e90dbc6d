/*
 * Tests the first-person player: holding on the floor to dash, moves that are undone on collision,
 * height probing, the fly camera and locomotion input. It also covers tapping world objects to
 * work devices, show info reticles, and inspect, rotate, drop, store and browse pickups.
 * PlayerScene builds the rig and the UI, inventory, tutorial, voice and subtitle objects the
 * player scripts reach. Its Touch and Tap helpers feed touches through Input.SetTouches and
 * advance the engine one frame at a time. Tests then step frames or seconds and assert positions,
 * flags and which UI is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A player rig on a floor with the UI, inventory, tutorial and voice objects its scripts reach.
public class PlayerScene
{
    public Transform Rig;
    public Camera Cam;
    public PlayerController Pc;
    public UIManager Ui;
    public Inventory Inv;
    public TutorialController Tut;
    public GameObject CodePanel;
    public Image Cooldown;
    public Text Label, Subtitle;

    public PlayerScene()
    {
        // The indicator prefab that PlayerController clones as "Indicator(Clone)" to mark a dash
        // target.
        GameObject ind = new GameObject("Indicator");
        ind.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        Engine.MakePrefab(ind);
        // The floor is on layer 8 with its top at y = 0 and spans 40 × 40 units.
        Box("Floor", 8, new Vector3(0, -0.1f, 0), new Vector3(40, 0.2f, 40)).tag = "Floor";
        Rig = new GameObject("Rig").transform;
        GameObject p = new GameObject("Player") { tag = "MainCamera" };
        // The player object stays inactive until every field is wired, so its components start
        // with their references in place.
        p.SetActive(false);
        p.transform.SetParent(Rig);
        // The camera sits 1.6 units above the rig.
        p.transform.position = new Vector3(0, 1.6f, 0);
        GameObject probe = new GameObject("Probe");
        probe.transform.SetParent(p.transform, false);
        SetPlayerHeight height = probe.AddComponent<SetPlayerHeight>();
        Cam = p.AddComponent<Camera>();
        Transform sphere = new GameObject("Stencil").transform;
        // Scale 4 gives the stencil sphere a unit-sphere radius of 2.
        sphere.localScale = Vector3.one * 4f;
        CodePanel = new GameObject("CodePanel");
        Pc = p.AddComponent<PlayerController>().SetField("mainCamera", Cam).SetField("stencilSphere", sphere)
            .SetField("teleportIndicatorPrefab", ind).SetField("codePanel", CodePanel);
        // The probe reads the controller through this field, which is why it is wired before the
        // player is activated.
        height.SetField("m_playerCont", Pc);
        p.SetActive(true);
        new GameObject("FX").AddComponent<UIEffectsManager>().teleportCooldownIndicator = Cooldown = new GameObject("CD").AddComponent<Image>();
        GameObject tut = new GameObject("Tutorial");
        Tut = tut.AddComponent<TutorialController>().SetField("m_PlayerTransform", p.transform).SetField("m_PlayerCont", Pc)
            .SetField("m_rightDoor", new GameObject("RightDoor").transform).SetField("m_codePanel", CodePanel)
            .SetField("introCam", new GameObject()).SetField("mainCam", new GameObject()).SetField("thirdCam", new GameObject())
            .SetField("tutorialAnimator", tut.AddComponent<Animator>());
        GameObject voice = new GameObject("Voice");
        voice.AddComponent<AudioSource>();
        voice.AddComponent<VoicePlayer>();
        Subtitle = new GameObject("Subtitle").AddComponent<Text>();
        GameObject text = new GameObject("TextUI");
        // Inactive until both text fields are set, so TextUI starts with them.
        text.SetActive(false);
        text.AddComponent<TextUI>().SetField("subtitleText", Subtitle).SetField("tutorialMessage", Subtitle);
        text.SetActive(true);
        GameObject rp = new GameObject("InfoReticle");
        Reticle reticle = rp.AddComponent<Reticle>().SetField("reticleParent", rp.AddComponent<RectTransform>());
        // Reticle prefab: a RectTransform root with a Text child. UIManager clones it for info
        // reticles, and Reticles() reads the texts back.
        reticle.SetField("text", Child(rp.transform, "Text").AddComponent<Text>());
        Engine.MakePrefab(rp);
        // The inventory reticle's Label shows the name of the item in view.
        RectTransform inv = new GameObject("InvReticle").AddComponent<RectTransform>();
        Child(inv, "Icon");
        Label = Child(inv, "Label").AddComponent<Text>();
        Ui = new GameObject("UI").AddComponent<UIManager>().SetField("mainCam", Cam);
        Ui.reticlePrefab = reticle;
        Ui.inventoryReticle = inv;
        Ui.objectUI = new GameObject("ObjectUI");
        foreach (string b in new[] { "dropButton", "pickupButton", "leftArrow", "rightArrow", "inventoryButton", "placeButton" })
            Ui.SetField(b, new GameObject(b).AddComponent<Button>());
        Inv = new GameObject("Inventory").AddComponent<Inventory>().SetField("usingItemImage", new GameObject("Using").AddComponent<Image>());
    }

    public static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local position at zero rather than preserving its world
        // position.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Box(string name, int layer, Vector3 position, Vector3 size)
    {
        // Layers matter in these tests: 8 is floor height ground, 9 walls, 13 loose objects.
        GameObject go = new GameObject(name) { layer = layer };
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    // A pickup as the scene or Resources/ItemPrefabs holds it: collider, rigidbody, its item ID.
    public static InteractablePickup Item(string id, Vector3 position, bool prefab = false)
    {
        GameObject go = new GameObject(id);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
        InteractablePickup item = go.AddComponent<InteractablePickup>().SetField("interactableID", id);
        // A prefab copy stays inactive and is only registered under ItemPrefabs/ plus its ID. A
        // scene copy is activated at once.
        if (prefab) Resources.Add("ItemPrefabs/" + id, go);
        else go.SetActive(true);
        return item;
    }

    public static void Touch(Vector2 position, TouchPhase phase)
    {
        // The touch stays set until the next SetTouches call, and exactly one frame is stepped.
        Input.SetTouches(new Touch { position = position, phase = phase, tapCount = 1 });
        Engine.Frame();
    }

    public void Tap(Vector3 world)
    {
        // The world point is turned into the screen position of the main camera.
        Vector2 s = Cam.WorldToScreenPoint(world);
        Touch(s, TouchPhase.Began);
        Touch(s, TouchPhase.Ended);
        Input.SetTouches();
        // Began, Ended, then a frame with no touches: three frames in all.
        Engine.Frame();
    }

    /// <summary>
    /// Reads a public UIManager field of that name by reflection, so only public fields can be
    /// checked.
    /// </summary>
    public bool Shown(string button) => ((Button)typeof(UIManager).GetField(button).GetValue(Ui)).gameObject.activeSelf;
}

public class PlayerTests : HostTest
{
    /// <summary>
    /// Shadows the base helper with a fixed 0.001 tolerance and a message showing both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

    [Fact]
    public void HoldOnFloorDashesToClampedPointThenCoolsDown()
    {
        PlayerScene w = new PlayerScene();
        // Teleporting is allowed again only after a start-up wait, so the test runs 1.1 s first.
        RunFor(1.1f);
        Assert.True(w.Pc.canTeleport);
        // Bottom centre of the screen. With the default 60° field the ray leaves 1.6 m up at 30°
        // below horizontal and meets the floor at 1.6 / tan 30° ≈ 2.77.
        Vector2 low = new Vector2(Screen.width / 2f, 0f);
        PlayerScene.Touch(low, TouchPhase.Began);
        for (int i = 0; i < 5; i++) PlayerScene.Touch(low, TouchPhase.Stationary);
        GameObject indicator = GameObject.Find("Indicator(Clone)");
        // The indicator is expected at √3 ≈ 1.732 ahead, nearer than the floor hit.
        Vector3 target = new Vector3(0, 0, Mathf.Sqrt(3f));
        Near(target, indicator.transform.position);
        Near(Vector3.zero, w.Rig.position);
        // While the touch is held, the dash is armed, canTeleport drops and the cooldown fill
        // starts near full.
        RunUntil(() => !w.Pc.canTeleport, 30);
        Engine.Frame();
        Assert.InRange(w.Cooldown.fillAmount, 0.9f, 1f);
        RunFor(0.5f);
        PlayerScene.Touch(low, TouchPhase.Ended);
        Input.SetTouches();
        Engine.Frame();
        // Releasing moves the rig to the indicated point and hides the indicator. The cooldown is
        // part spent but not yet over.
        Near(target, w.Rig.position);
        Assert.False(indicator.activeSelf);
        Assert.InRange(w.Cooldown.fillAmount, 0.2f, 0.5f);
        Assert.False(w.Pc.canTeleport);
        RunFor(0.5f);
        // Within another half second the cooldown ends.
        Assert.True(w.Pc.canTeleport);
    }

    static void Hold(Vector2 at, float seconds)
    {
        PlayerScene.Touch(at, TouchPhase.Began);
        // The stationary touch stays set while RunFor steps time, then the touch is cleared for
        // one frame.
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
        RunFor(seconds);
        Input.SetTouches();
        Engine.Frame();
    }

    [Fact]
    public void HoldOnDoorOrPickupOrWithCodePanelOpenStays()
    {
        PlayerScene w = new PlayerScene();
        RunFor(1.1f);
        Vector2 low = new Vector2(Screen.width / 2f, 0f);
        // This is the floor hit of the bottom-centre ray, so the door and the coin sit right under
        // it.
        Vector3 spot = new Vector3(0, 0.01f, 2.77f);
        GameObject door = PlayerScene.Box("Door", 0, spot, new Vector3(1, 0.02f, 1));
        door.tag = "Door";
        Hold(low, 0.6f);
        door.SetActive(false);
        InteractablePickup coin = PlayerScene.Item("Coin", spot);
        coin.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.02f, 0.3f);
        Hold(low, 0.6f);
        coin.gameObject.SetActive(false);
        w.CodePanel.SetActive(true);
        Hold(low, 0.6f);
        // A door, a pickup or an open code panel under the ray each stop the dash.
        Near(Vector3.zero, w.Rig.position);
        w.CodePanel.SetActive(false);
        Hold(low, 1.2f);
        // With nothing in the way a longer hold dashes the rig forward.
        Assert.True(w.Rig.position.z > 1f);
    }

    [Fact]
    public void MoveIntoWallIsUndoneUnlessItsTagIsExempt()
    {
        PlayerScene w = new PlayerScene();
        // The wall is on layer 9 at camera height and spans z from 2.7 to 3.7.
        GameObject wall = PlayerScene.Box("Wall", 9, new Vector3(0, 1.6f, 3.2f), Vector3.one);
        Engine.Frame();
        w.Pc.Translate(Vector3.forward);
        Engine.Frame();
        Assert.Equal(1f, w.Pc.Speed, 3);
        RunUntil(() => w.Pc.LastSecondDistance > 0f, 15);
        // Speed and LastSecondDistance both report the 1-unit move. LastSecondDistance is filled
        // in within 15 frames.
        Assert.Equal(1f, w.Pc.LastSecondDistance, 3);
        w.Pc.Translate(Vector3.forward);
        Engine.Frame();
        Near(Vector3.forward, w.Rig.position);
        // The second step toward the wall is undone, so the rig stays at z = 1 and speed reads 0.
        Assert.Equal(0f, w.Pc.Speed);
        wall.tag = "HideZone";
        w.Pc.Translate(Vector3.forward);
        Engine.Frame();
        // A HideZone tag exempts the wall, and the same step goes through.
        Near(Vector3.forward * 2f, w.Rig.position);
    }

    [Fact]
    public void ProbeKeepsHeightOverFloorAndStairsAndUndoesOtherMoves()
    {
        PlayerScene w = new PlayerScene();
        // Step top at 0.5, tagged Stairs on the floor layer under the rig. The untagged Table at x
        // = 6 has its top at 0.4.
        PlayerScene.Box("StepA", 8, new Vector3(0, 0.25f, 0), new Vector3(2, 0.5f, 2)).tag = "Stairs";
        PlayerScene.Box("Table", 8, new Vector3(6, 0.2f, 0), new Vector3(2, 0.4f, 2));
        w.Rig.position = Vector3.up;
        Engine.Frame();
        // The probe lowers the rig from 1 to 0.7 over the step.
        Assert.Equal(0.7f, w.Rig.position.y, 3);
        w.Pc.Translate(Vector3.right * 3f);
        Engine.Frame();
        // Over the bare floor the rig drops to 0.2, 0.5 lower, matching the step's top at 0.5
        // against the floor's at 0.
        Assert.Equal(0.2f, w.Rig.position.y, 3);
        w.Pc.Translate(Vector3.right * 3f);
        Engine.Frame();
        // Moving over the untagged table is undone, and x stays at 3.
        Assert.Equal(3f, w.Rig.position.x, 3);
    }

    static void Press(KeyCode key)
    {
        // The key is down for exactly one frame.
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
    }

    [Fact]
    public void FlyCameraMovesTurnsLocksAndSwitchesCollidersAndGravity()
    {
        Collider wall = PlayerScene.Box("Wall", 0, Vector3.down * 5f, Vector3.one).GetComponent<Collider>();
        GameObject floor = PlayerScene.Box("Floor", 0, Vector3.down * 9f, Vector3.one);
        floor.tag = "Floor";
        GameObject fly = new GameObject("Fly");
        fly.AddComponent<UserControl>();
        Engine.Frame();
        Input.SetKey(KeyCode.W, true);
        Input.SetKey(KeyCode.E, true);
        Frames(10);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.E, false);
        // Ten frames holding W and E move the camera 1 forward and 1 up.
        Near(new Vector3(0, 1, 1), fly.transform.position);
        Input.SetAxis("Mouse X", 1f);
        Engine.Frame();
        // Mouse X of 1 for one frame turns the yaw by 2.4°.
        Assert.Equal(2.4f, fly.transform.eulerAngles.y, 2);
        Press(KeyCode.Escape);
        Engine.Frame();
        // After Escape the Mouse X value is still set, yet another frame leaves the yaw unchanged.
        Assert.Equal(2.4f, fly.transform.eulerAngles.y, 2);
        Press(KeyCode.Z);
        // Z turns off the untagged wall's collider but keeps the Floor collider, and makes the
        // rigidbody kinematic without gravity.
        Assert.True(!wall.enabled && floor.GetComponent<Collider>().enabled);
        Rigidbody rb = fly.GetComponent<Rigidbody>();
        Assert.True(rb.isKinematic && !rb.useGravity);
        Press(KeyCode.G);
        // G switches the rigidbody back to dynamic with gravity.
        Assert.True(!rb.isKinematic && rb.useGravity);
    }

    [Fact]
    public void ResponsiveFeedsAxesToLocomotion()
    {
        Animator animator = new GameObject("Walker").AddComponent<Responsive>().GetComponent<Animator>();
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", 1f);
        // Two hundred frames let the values settle.
        Frames(200);
        Assert.Equal(12f, animator.GetFloat("Speed"), 2);
        // Direction 45 is atan2(1, 1) in degrees for equal horizontal and vertical input.
        Assert.Equal(45f, animator.GetFloat("Direction"), 2);
    }

    static GameObject Thing(string name, float z, Transform parent = null)
    {
        // Layer-13 boxes at camera height, straight ahead on the z axis.
        GameObject go = PlayerScene.Box(name, 13, new Vector3(0, 1.6f, z), Vector3.one * 0.2f);
        go.transform.SetParent(parent);
        return go;
    }

    static InformationObject Info(GameObject go, string text, Camera cam) => go.AddComponent<InformationObject>().SetField("text", text).SetField("mainCam", cam);

    static string[] Reticles() => Object.FindObjectsOfType<Reticle>().Select(r => r.Text.text).ToArray();

    static InteractableTrigger Switch(PlayerScene w, out AudioSource click)
    {
        GameObject lamp = new GameObject("Lamp");
        GameObject sw = Thing("Switch", 4f, lamp.transform);
        click = sw.AddComponent<AudioSource>();
        click.clip = Clip("click");
        // The lamp's info child shows its reticle on interaction for 1 s.
        Info(PlayerScene.Child(lamp.transform, "Info"), "Lamp", w.Cam).SetField("showOnInteract", true).SetField("showOnInteractTime", 1f);
        // The switch is a child of the lamp at z = 4 and plays the click when used.
        return sw.AddComponent<InteractableTrigger>().SetField("playOnInteract", click);
    }

    [Fact]
    public void TapActivatesItemShowsInfoAndWorksDevicesOnTheWay()
    {
        PlayerScene w = new PlayerScene();
        // The cradle, ashtray, record player and gaze object lie at z 2 to 3.5, between the camera
        // and the switch at z = 4.
        GameObject cradle = Thing("Cradle", 2f), ash = Thing("Ashtray", 2.5f), record = Thing("Record", 3f), gaze = Thing("Gaze", 3.5f);
        cradle.AddComponent<NewtonsCradle>().SetField("anim", cradle.AddComponent<Animator>());
        ash.AddComponent<AudioSource>();
        ash.AddComponent<Ashtray>().SetField("anim", ash.AddComponent<Animator>());
        AudioSource music = record.AddComponent<AudioSource>();
        music.clip = Clip("music");
        AudioMixerSnapshot snapshot = new AudioMixerSnapshot();
        record.AddComponent<RecordPlayer>().SetField("anim", record.AddComponent<Animator>()).SetField("recordMusicL", music).SetField("recordMusicR", music)
            .SetField("recordLoopL", music).SetField("recordLoopR", music).SetField("MuteMelodyAndRhythm", snapshot).SetField("InitSnapshot", snapshot);
        AudioSource busy = gaze.AddComponent<AudioSource>();
        // The 100-second clip is still playing when the tap lands.
        busy.clip = Clip("busy", 100f);
        Animator tutorial = gaze.AddComponent<Animator>();
        tutorial.SetBool("TutorialOn", true);
        // The tutorial is on and the gaze is already triggered.
        gaze.AddComponent<TriggerReaction>().SetField("audioTemplate", busy).SetField("tutorialAnimator", tutorial).gazeTriggered = true;
        InformationObject gazeInfo = Info(gaze, "Gaze", w.Cam);
        InteractableTrigger sw = Switch(w, out AudioSource click);
        Frames(2);
        busy.Play();
        w.Tap(sw.transform.position);
        Assert.False(sw.OriginalState);
        Assert.Contains(click.clip, click.playedClips);
        // One tap on the switch toggles it, plays the click, and fires the trigger of every device
        // the ray passes.
        Assert.True(cradle.GetComponent<Animator>().IsTriggerSet("StartPlaying") && record.GetComponent<Animator>().IsTriggerSet("StartPlaying") && ash.GetComponent<Animator>().IsTriggerSet("empty"));
        // The gaze info object is added to UIManager's activated list.
        Assert.Contains(gazeInfo, w.Ui.activated);
        Assert.Contains("Lamp", Reticles());
        RunFor(1.1f);
        Assert.DoesNotContain("Lamp", Reticles());
        // The lamp reticle goes after its 1-second show time, while the gaze reticle stays.
        Assert.Contains("Gaze", Reticles());
    }

    [Fact]
    public void TapBehindSolidOrWithCodePanelOpenActivatesNothing()
    {
        PlayerScene w = new PlayerScene();
        InteractableTrigger sw = Switch(w, out AudioSource click);
        // The solid wall at z = 3 blocks the ray to the switch at z = 4.
        GameObject wall = PlayerScene.Box("Wall", 0, new Vector3(0, 1.6f, 3f), new Vector3(1, 1, 0.1f));
        Frames(2);
        w.Tap(sw.transform.position);
        wall.SetActive(false);
        w.Tut.codePanelOpen = true;
        w.Tap(sw.transform.position);
        Assert.True(sw.OriginalState);
        // Neither tap toggled the switch or played the click.
        Assert.Empty(click.playedClips);
        w.Tut.codePanelOpen = false;
        w.Tap(sw.transform.position);
        // With the wall gone and the code panel closed, the tap works.
        Assert.False(sw.OriginalState);
    }

    [Fact]
    public void PickupComesIntoViewTurnsWithDragAndIsThrown()
    {
        PlayerScene w = new PlayerScene();
        InteractablePickup coin = PlayerScene.Item("Coin", new Vector3(0.3f, 1.2f, 1.5f));
        Coin thrown = coin.gameObject.AddComponent<Coin>();
        coin.objectUIOffset = new Vector3(0.1f, 0f, 0f);
        coin.SetField("distanceFromScreen", 0.5f).SetField("pickupRotation", new Vector3(0, 90, 0));
        int picked = 0, dropped = 0;
        coin.OnPickedUp += p => picked++;
        coin.OnDropped += p => dropped++;
        // The tutorial object is switched off for this test.
        w.Tut.gameObject.SetActive(false);
        Frames(2);
        // The first tap brings the coin into view, and 0.5 s lets it settle.
        w.Tap(coin.transform.position);
        RunFor(0.5f);
        string used = null;
        // The handler is attached after the first tap, so the second tap is the one that raises
        // the global event with the item ID.
        InteractableItem.OnGlobalInteract += id => used = id;
        w.Tap(coin.transform.position);
        Assert.Equal("Coin", used);
        Rigidbody rb = coin.GetComponent<Rigidbody>();
        Collider col = coin.GetComponent<Collider>();
        Assert.Same(w.Cam.transform, coin.transform.parent);
        // The coin is parented to the camera at (objectUIOffset x, 0, distanceFromScreen) and
        // turned by pickupRotation.
        Near(new Vector3(0.1f, 0f, 0.5f), coin.transform.localPosition);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), coin.transform.localRotation) < 0.1f);
        // While held, the coin is kinematic, a trigger and on layer 18, and OnPickedUp fired once.
        Assert.True(rb.isKinematic && col.isTrigger && coin.gameObject.layer == 18 && picked == 1);
        Assert.True(w.Shown("dropButton") && w.Shown("pickupButton") && w.Ui.inventoryReticle.gameObject.activeSelf);
        Assert.Equal("Coin", w.Label.text);
        Quaternion before = coin.transform.rotation;
        Vector2 at = new Vector2(900f, 500f);
        PlayerScene.Touch(at, TouchPhase.Began);
        PlayerScene.Touch(at + Vector2.right * 50f, TouchPhase.Moved);
        Input.SetTouches();
        Engine.Frame();
        // A 50-pixel drag to the right turns the coin −10° about world up, 0.2° per pixel.
        Assert.True(Quaternion.Angle(Quaternion.AngleAxis(-10f, Vector3.up) * before, coin.transform.rotation) < 0.1f);
        w.Ui.OnDropButtonPressed();
        Assert.Null(coin.transform.parent);
        // Dropping unparents the coin, restores physics and layer 13, fires OnDropped once and
        // marks the coin thrown.
        Assert.True(!rb.isKinematic && !col.isTrigger && coin.gameObject.layer == 13 && dropped == 1 && thrown.m_CoinThrown);
        Assert.False(w.Shown("dropButton") || w.Shown("pickupButton") || w.Ui.inventoryReticle.gameObject.activeSelf || w.Ui.objectUI.activeSelf);
        Frames(12);
        // Twelve frames after the drop the coin moves at 5 units per second along +z.
        Near(Vector3.forward * 5f, rb.velocity);
    }

    [Fact]
    public void PickupButtonStoresItemRevolverOnlySpeaksClothesGoIn()
    {
        PlayerScene w = new PlayerScene();
        InteractablePickup tissue = PlayerScene.Item("Tissue", new Vector3(0, 1.6f, 1.5f));
        Frames(2);
        w.Tap(tissue.transform.position);
        RunFor(0.5f);
        w.Ui.OnPickupButtonPressed();
        Engine.Frame();
        // The pickup button stores the tissue, sets the tutorial flag, destroys the scene object
        // and hides the button.
        Assert.True(w.Inv.HasItem("Tissue") && w.Tut.tissueFound && !tissue && !w.Shown("pickupButton"));
        InteractablePickup gun = PlayerScene.Item("Revolver", new Vector3(0, 1.6f, 1.5f));
        AudioSource line = gun.gameObject.AddComponent<AudioSource>();
        line.clip = Clip("carry");
        gun.SetField("voiceAudio", line);
        // The wait lets the previous pickup finish before the revolver is tapped.
        RunFor(2.5f);
        w.Tap(gun.transform.position);
        RunFor(0.5f);
        w.Ui.OnPickupButtonPressed();
        Engine.Frame();
        Assert.True(gun && !w.Inv.HasItem("Revolver"));
        Assert.Equal("I'd better not carry that around.", w.Subtitle.text);
        // The revolver stays in the scene and out of the inventory. The refusal subtitle is shown
        // and its voice clip played through VoicePlayer.
        Assert.Contains(line.clip, Object.FindObjectOfType<VoicePlayer>().GetComponent<AudioSource>().playedClips);
        w.Ui.OnDropButtonPressed();
        InteractablePickup clothes = PlayerScene.Item("Coin", new Vector3(0.5f, 1.6f, 1.5f));
        // The Clothes tag sends an item straight to the inventory on a single tap.
        clothes.gameObject.tag = "Clothes";
        w.Tap(clothes.transform.position);
        Assert.True(w.Inv.HasItem("Coin") && !clothes);
    }

    [Fact]
    public void ContainerArrowsCycleItsContentsAndATakenOneLeavesIt()
    {
        // Both prefabs are registered under ItemPrefabs/ before the scene is built.
        PlayerScene.Item("Tissue", Vector3.zero, true);
        PlayerScene.Item("Coin", Vector3.zero, true);
        PlayerScene w = new PlayerScene();
        InteractablePickup box = PlayerScene.Item("Box", new Vector3(0, 1.6f, 1.5f));
        Frames(2);
        w.Tap(box.transform.position);
        RunFor(0.5f);
        // At the start of the box's list only the right arrow is shown, with no pickup button.
        Assert.True(w.Shown("rightArrow") && !w.Shown("leftArrow") && !w.Shown("pickupButton"));
        w.Ui.OnRightArrowButtonPressed();
        RunFor(0.6f);
        GameObject shown = GameObject.Find("Tissue(Clone)");
        Assert.Same(w.Cam.transform, shown.transform.parent);
        // The browsed item is cloned 0.7 ahead of the camera.
        Near(Vector3.forward * 0.7f, shown.transform.localPosition);
        Assert.True(w.Shown("rightArrow") && w.Shown("leftArrow") && w.Shown("pickupButton"));
        Assert.Equal("Tissue", w.Label.text);
        w.Ui.OnRightArrowButtonPressed();
        RunFor(0.6f);
        // Moving on destroys the previous clone. At the last item the right arrow hides.
        Assert.True(!shown && GameObject.Find("Coin(Clone)") && !w.Shown("rightArrow"));
        w.Ui.OnLeftArrowButtonPressed();
        RunFor(0.6f);
        Assert.Equal("Tissue", w.Label.text);
        w.Ui.OnPickupButtonPressed();
        RunFor(0.6f);
        Assert.True(w.Inv.HasItem("Tissue"));
        // Taking the shown item stores it and the label returns to the box.
        Assert.Equal("Box", w.Label.text);
        w.Ui.OnRightArrowButtonPressed();
        RunFor(0.6f);
        Assert.Equal("Coin", w.Label.text);
        // Only the coin is left, so it is both first and last and the right arrow stays hidden.
        Assert.False(w.Shown("rightArrow"));
    }
}
