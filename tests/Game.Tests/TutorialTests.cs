/*
 * Exercises the tutorial controller and its helper components on a prebuilt rig: intro checks,
 * showing and hiding Anon figures with a glitch effect, gaze reactions and outlines, code panel
 * and camera hand-over timing, plate fades, and the bedroom marker. Each test calls Build, wires
 * private fields with SetField, and advances time with Frames, RunFor and Yaw before asserting.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : RigTest
{
    /// <summary>
    /// Creates the object inactive and activates it only after the collider, OutlineManager and
    /// child Outline are attached, so all of them are present when it is first enabled.
    /// </summary>
    static GameObject Thing(string name, Vector3 position)
    {
        GameObject go = Off(name, null, position);
        go.AddComponent<BoxCollider>();
        go.AddComponent<OutlineManager>();
        Add<Outline>("Outline", go.transform);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void StartsOnIntroCameraAndAnswersItsChecks()
    {
        Build();
        InteractablePickup gun = Pickup("Revolver", Vector3.left * 3), tissue = Pickup("Tissue", Vector3.right * 3);
        gun.transform.rotation = Quaternion.Euler(0, 90, 0);
        BoxCollider body = Add<BoxCollider>("Body");
        body.transform.position = new Vector3(0, 0, 5);
        body.tag = "DeadWoman";
        InformationObject info = body.gameObject.AddComponent<InformationObject>().SetField("mainCam", Cam);
        Animator anon = Add<Animator>("Anon");
        InteractableTrigger door = Add<InteractableTrigger>("Door");
        Tut.SetField("m_Revolver", gun.transform).SetField("anonAnimator", anon).SetField("apartmentDoor", door);
        Frames(1);
        // After one frame only the intro camera is active; main, third and the code panel start
        // off.
        Assert.True(Intro.activeSelf && !Main.activeSelf && !Third.activeSelf && !CodePanel.activeSelf);

        Assert.True(Tut.CheckTagSeen("DeadWoman") && !Tut.CheckTagSeen("Anon"));
        Assert.True(Tut.CheckLookingAtRevolver() && !Tut.CheckLookAround());
        Yaw(60);
        Assert.True(Tut.CheckLookAround() && !Tut.CheckLookingAtRevolver());
        // Walking is judged by rig position: 0.9 units forward fails and 1.2 passes, so the
        // threshold lies between them.
        Rig.position = new Vector3(0, 0, 0.9f);
        Assert.False(Tut.CheckWalkAround());
        Rig.position = new Vector3(0, 0, 1.2f);
        Assert.True(Tut.CheckWalkAround());

        Assert.False(Tut.CheckUnknownShown() || Tut.LookingForTissue());
        // Showing the info object marks the unknown as shown; picking up the tissue starts the
        // tissue search and puts it in the inventory.
        Ui.ActivateIOImmediately(info);
        Assert.True(Tut.CheckUnknownShown());
        tissue.Activate();
        Ui.OnPickupButtonPressed();
        Assert.True(Tut.LookingForTissue() && Inventory.Instance.HasItem("Tissue"));
        Frames(1);
        Assert.False(Tut.CheckObjectTapped());
        // Tapping the revolver sets the Anon animator flag and makes the apartment door require a
        // cleaned gun.
        gun.Activate();
        Assert.True(Tut.CheckObjectTapped() && anon.GetBool("AnonRevolverTapped") && door.requireGunCleaned);
    }

    [Fact]
    public void AnonsShowWhenReachedAndHideAfterGlitch()
    {
        Build();
        // One Anon object fills all four slots, so indices 0 and 2 act on the same figure.
        GameObject a = Off("Anon", null, new Vector3(0, 0, 3));
        a.tag = "Anon";
        a.AddComponent<BoxCollider>();
        Animator animator = a.AddComponent<Animator>();
        animator.enabled = false;
        SkinnedMeshRenderer skin = Add<SkinnedMeshRenderer>("Skin", a.transform);
        GameObject sound = Go("Sound", a.transform);
        a.AddComponent<ActivateRendering>().SetField("m_MeshRenderers", L(skin)).SetField("m_anonSound", sound).SetField("m_playerController", Pc);
        a.SetActive(true);
        // The wall at z=1.5 sits between the rig at the origin and the Anon at z=3.
        GameObject wall = Go("Wall", null, new Vector3(0, 0, 1.5f));
        wall.AddComponent<BoxCollider>();
        AudioSource glitch = Add<AudioSource>("Glitch");
        Tut.SetField("m_ANONs", L(a, a, a, a)).SetField("m_ANONGlitchPlayer", glitch).SetField("m_ANONGlitchSounds", L(Clip("g0"), Clip("g1")));
        MobileGlitchCameraShader fx = Player.GetComponent<MobileGlitchCameraShader>();
        Frames(1);
        Assert.False(skin.enabled);

        // While the wall blocks it, ActivateAnonNr returns false but the skin still shows next
        // frame with the animator off; once the wall is gone it returns true and starts the
        // animator.
        Assert.False(Tut.ActivateAnonNr(0));
        Frames(1);
        Assert.True(skin.enabled && !animator.enabled);
        Object.Destroy(wall);
        Frames(1);
        Assert.True(Tut.ActivateAnonNr(0) && animator.enabled);
        // After Yaw 30 ReactToAnon succeeds before AnonBeingSeen holds; after Yaw 20 it is seen;
        // after Yaw 40 neither reacting nor deactivating succeeds.
        Yaw(30);
        Assert.True(Tut.ReactToAnon(1) && !Tut.AnonBeingSeen(1));
        Yaw(20);
        Assert.True(Tut.AnonBeingSeen(1));
        Yaw(40);
        Assert.False(Tut.ReactToAnon(1) || Tut.DeactivateAnonNr(2));
        Yaw(0);
        // Deactivation also fails with the rig moved back to z=-2, and succeeds at the origin
        // facing forward, enabling the glitch shader and hiding the sound object.
        Rig.position = new Vector3(0, 0, -2);
        Assert.False(Tut.DeactivateAnonNr(2));
        Rig.position = Vector3.zero;
        Assert.True(Tut.DeactivateAnonNr(2) && fx.enabled && !sound.activeSelf);
        // The skin and shader switch off between 0.45 and 0.55 seconds after deactivation.
        RunFor(0.45f);
        Assert.True(skin.enabled);
        RunFor(0.1f);
        Assert.False(skin.enabled || fx.enabled);

        Tut.ActivateAnonNr(0);
        Frames(1);
        Assert.True(skin.enabled);
        // Entering the code panel state plays one of the two glitch clips and hides the shown Anon
        // within 0.55 seconds.
        ScriptableObject.CreateInstance<TutorialCodePanelActive>().OnStateEnter(animator, default(AnimatorStateInfo), 0);
        Assert.Contains(glitch.playedClips[0].name, new[] { "g0", "g1" });
        RunFor(0.55f);
        Assert.False(skin.enabled);
    }

    [Fact]
    public void GazeTriggersReactionAndOutlinesLookedAtObject()
    {
        GameObject panel = Go("ARObjectInfo");
        panel.AddComponent<ARInfoTextManager>().body = Add<Text>("Body", panel.transform);
        Resources.Add("ARObjectInfo", panel);
        Build();
        GameObject vase = Thing("Vase", new Vector3(0, 0, 2));
        Add<MeshRenderer>("Mesh", vase.transform);
        vase.AddComponent<TriggerReaction>().SetField("keyStr", L("SamsonOutOfHere")).SetField("audioList", L(Clip("k")))
            .SetField("audioTemplate", Voice).SetField("tutorialAnimator", TutAnim).gazeTriggered = true;
        Rigidbody body = vase.AddComponent<Rigidbody>();
        body.useGravity = false;
        // While the vase moves, gaze outlines it and sets TrackerOn but creates no AR info; the
        // frame after its velocity drops to zero the info appears.
        body.velocity = Vector3.right;
        ARInfoManager ar = vase.AddComponent<ARInfoManager>();
        ar.ARInfoCanvas = Add<Canvas>("Canvas");
        ar.m_Camera = Cam;
        Outline vaseLine = vase.GetComponentInChildren<Outline>(), lampLine = Thing("Lamp", new Vector3(2, 0, 2)).GetComponentInChildren<Outline>();
        TutAnim.SetBool("TutorialOn", true);
        Frames(1);
        Assert.True(vaseLine.enabled && !lampLine.enabled && TutAnim.GetBool("TrackerOn"));
        Assert.Null(ar.ARInfo);
        body.velocity = Vector3.zero;
        Frames(1);
        Assert.NotNull(ar.ARInfo);
        // The reaction clip starts between 1.9 and 2.1 seconds after the gaze and puts OutLine
        // into the subtitle.
        RunFor(1.9f);
        Assert.Empty(Voice.playedClips);
        RunFor(0.2f);
        Assert.Equal(OutLine, Subtitle.text);

        // The lamp at (2,0,2) lies 45 degrees right of forward, so Yaw 45 moves the outline from
        // the vase to the lamp; Yaw 180 looks away from both.
        Yaw(45);
        Frames(1);
        Assert.False(vaseLine.enabled || TutAnim.GetBool("TrackerOn"));
        Assert.True(lampLine.enabled);
        Yaw(180);
        Frames(1);
        Assert.False(lampLine.enabled);
    }

    [Fact]
    public void PanelClosesAwayFromDoorCamerasHandOverPlatesFade()
    {
        Build();
        Transform camRig = Go("CamRig").transform;
        Main.transform.SetParent(camRig, false);
        Main.transform.localPosition = new Vector3(1, 1.6f, 0);
        Main.AddComponent<SetCameraToInitial>().SetField("m_localPos", new Vector3(0, 1.6f, 0));
        Tut.SetField("m_refManager", Add<TutorialReferenceManager>("Refs").SetField("audioList", L(Clip("t0"), Clip("t1"))));
        PlateScript plate = Add<PlateScript>("Plate");
        Animator fade = Add<Text>("Caption", plate.transform).gameObject.AddComponent<Animator>();
        Tut.SetField("m_ActivateDeactive", L(plate));
        Frames(1);

        // With the right door at z=10 the open panel closes on the next frame; at z=5 and yaw 155
        // ActivateCodePanel returns false yet restores canTeleport.
        CodePanel.SetActive(true);
        Tut.codePanelOpen = true;
        RightDoor.position = new Vector3(0, 0, 10);
        Frames(1);
        Assert.False(CodePanel.activeSelf || Tut.codePanelOpen);
        RightDoor.position = new Vector3(0, 0, 5);
        Yaw(155);
        Pc.canTeleport = false;
        Assert.False(Tut.ActivateCodePanel());
        Assert.True(Pc.canTeleport);

        // Third shows first; between 0.95 and 1.05 seconds intro gives way to main and the rig
        // moves to (-1,0,0), which puts main's world x at 0.
        Tut.SwitchToPlayerControl();
        Assert.True(Third.activeSelf);
        RunFor(0.95f);
        Assert.True(Intro.activeSelf);
        RunFor(0.1f);
        Assert.True(!Intro.activeSelf && Main.activeSelf);
        Assert.Equal(new Vector3(-1, 0, 0), camRig.position);
        // Third stays on until between 7.45 and 7.55 seconds after the switch.
        RunFor(6.4f);
        Assert.True(Third.activeSelf);
        RunFor(0.1f);
        Assert.False(Third.activeSelf);

        // Task index 1 picks the second reference clip, t1.
        Tut.TasksToBeDone(1, "SamsonOutOfHere");
        Assert.Equal("t1", Voice.playedClips[0].name);
        Assert.Equal(OutLine, Subtitle.text);

        // Plates toggle by index or by name; each change sets DoFade, which is reset in between so
        // the deactivation is checked on its own.
        Tut.ActivateDeactivatePlate(0);
        Frames(1);
        Assert.True(plate.isActive && fade.IsTriggerSet("DoFade"));
        fade.ResetTrigger("DoFade");
        Tut.DeactivatePlate("Plate");
        Frames(1);
        Assert.True(!plate.isActive && fade.IsTriggerSet("DoFade"));
        Tut.ActivatePlate("Plate");
        Frames(1);
        Assert.True(plate.isActive);
    }

    [Fact]
    public void BedroomMarkerAndRecordPlayerStep()
    {
        Build();
        // The 4x4x4 bedroom box at the origin contains the camera at the start.
        Add<BoxCollider>("Bedroom").size = new Vector3(4, 4, 4);
        GameObject.Find("Bedroom").AddComponent<IsInBedroom>().SetField("player", Cam);
        Transform marker = Go("Marker", null, new Vector3(0, 0.1f, 0)).AddComponent<TutorialWalkAround>().SetField("m_Player", Player).transform;
        Frames(1);
        Assert.True(Tut.isInBedroom);
        // The marker stays 2.5 units ahead of the player at y=0.1: after moving to x=5 and yawing
        // 90 it sits at (7.5, 0.1, 0), laid flat with an X rotation of 90.
        Assert.Equal(new Vector3(0, 0.1f, 2.5f), marker.position);
        Rig.position = new Vector3(5, 0, 0);
        Yaw(90);
        Frames(1);
        Assert.False(Tut.isInBedroom);
        Assert.True(Vector3.Distance(new Vector3(7.5f, 0.1f, 0), marker.position) < 1e-3f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 90, 0), marker.rotation) < 0.1f);

        Animator anon = Add<Animator>("Anon");
        AnonHunQuestRecordPlayer step = ScriptableObject.CreateInstance<AnonHunQuestRecordPlayer>();
        // The record player step sets NextAnon only once GunCleaned is true.
        step.OnStateUpdate(anon, default(AnimatorStateInfo), 0);
        Assert.False(anon.GetBool("NextAnon"));
        Tut.GunCleaned = true;
        step.OnStateUpdate(anon, default(AnimatorStateInfo), 0);
        Assert.True(anon.GetBool("NextAnon"));
    }
}
