/*
 * Exercises guard patrol, sight, hearing, hiding, knock-out, camera and coin alerts, and the
 * awareness displays, by building scenes in code and stepping frames through the HostTest helpers.
 * Every test calls MakePlayer before building guards, because Guard wires the player field into
 * each one. Components are added to inactive objects and configured through SetField before
 * activation, so their start-up code sees the wired fields. Assertions read the guard's
 * m_ActiveAwarenessLevel, its NavMeshAgent and Animator, and the state of the sound, prompt and
 * post-processing objects the tests create.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using Xunit;
using Level = GuardCharacter.AwarenessLevel;

public class GuardTests : HostTest
{
    /// <summary>
    /// Set by MakePlayer and handed to every guard, so MakePlayer must run before Guard.
    /// </summary>
    PlayerCharacter player;
    /// <summary>
    /// The punch prompt given to the player; tests read its activeSelf to see whether a punch is
    /// offered.
    /// </summary>
    GameObject prompt;

    /// <summary>
    /// Gives a character a 0.6 by 2.2 by 0.6 box collider centred 1 unit up. With speed zero it
    /// stops there and returns null, which is how the player is built; any other speed also adds a
    /// NavMeshAgent with that speed and a 0.5 stopping distance.
    /// </summary>
    internal static NavMeshAgent Body(GameObject go, float speed = 0f)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(0.6f, 2.2f, 0.6f);
        if (speed == 0f) return null;
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        agent.stoppingDistance = 0.5f;
        return agent;
    }

    void MakePlayer(Vector3 position, PostProcessingChanger changer = null)
    {
        GameObject go = Go("Player", null, position);
        // Kept inactive so PlayerCharacter is configured before its start-up code runs on
        // SetActive(true).
        go.SetActive(false);
        Body(go);
        prompt = Go("TapToPunch");
        player = go.AddComponent<PlayerCharacter>();
        player.SetField("m_PostProcessingChanger", changer).SetField("m_TapToPunch", prompt);
        go.SetActive(true);
    }

    /// <summary>
    /// Builds a guard at the origin whose patrol points become fresh GameObjects at the given
    /// positions.
    /// </summary>
    GuardCharacter Guard(float speed, params Vector3[] points)
    {
        GameObject go = Go("Guard");
        go.SetActive(false);
        Body(go, speed);
        go.AddComponent<Animator>();
        GuardCharacter guard = go.AddComponent<GuardCharacter>();
        // The head is the guard's own transform and the line of sight is a child named Sight,
        // which the knock-out test finds by name; hearing sensitivity starts at 1 and tests
        // override it.
        guard.SetField("m_PlayerChar", player).SetField("m_HeadTransform", go.transform).SetField("m_LineOfSight", Go("Sight", go.transform)).m_HearSensitivity = 1;
        // GuardNavigation is not added here, so this relies on it being present once
        // GuardCharacter is added; the 2 s m_StopCountdown is the wait the patrol test measures.
        go.GetComponent<GuardNavigation>().SetField("m_Points", Array.ConvertAll(points, p => Go("Point", null, p).transform)).SetField("m_StopCountdown", 2f);
        go.SetActive(true);
        return guard;
    }

    /// <summary>
    /// The comparison is strict, so a distance exactly at the limit fails.
    /// </summary>
    internal static void Near(Vector3 a, Vector3 b, float distance = 0.6f) { Assert.True(Vector3.Distance(a, b) < distance); }
    static NavMeshAgent Agent(GuardCharacter guard) { return guard.GetComponent<NavMeshAgent>(); }
    static void Is(Level level, GuardCharacter guard) { Assert.Equal(level, guard.m_ActiveAwarenessLevel); }

    [Fact]
    public void GuardWalksItsPointsWaitingFromTheSecondOnAndDrivesItsLocomotion()
    {
        MakePlayer(new Vector3(50, 0, -50));
        GuardCharacter guard = Guard(2f, new Vector3(2, 0, 0), new Vector3(2, 0, 4), new Vector3(6, 0, 4));
        Frames(1);
        // After one frame the guard already stands on its first point, although its object was
        // created at the origin.
        Near(guard.transform.position, new Vector3(2, 0, 0), 0.1f);
        RunFor(0.5f);
        Assert.True(guard.GetComponent<Animator>().GetFloat("Speed") > 1f);
        // 3.49 lies just inside the 0.5 stopping distance in front of the second point at z = 4,
        // so this waits for arrival.
        RunUntil(() => guard.transform.position.z > 3.49f);
        Vector3 atSecond = guard.transform.position;
        // 1.8 s is shorter than the 2 s m_StopCountdown, so the guard must not have moved at all
        // and its Speed parameter must have dropped.
        RunFor(1.8f);
        Assert.Equal(atSecond, guard.transform.position);
        Assert.True(guard.GetComponent<Animator>().GetFloat("Speed") < 0.1f);
        // 2.8 s after arriving, the wait is over and the guard must be heading for (6,0,4).
        RunFor(1f);
        Assert.True(guard.transform.position.x > 3f);
    }

    [Fact]
    public void SeenGuardChecksHalfwayCoolsDownThenAlarmedRunsToCatchThePlayer()
    {
        MakePlayer(new Vector3(0, 0, 6));
        GuardCharacter guard = Guard(1.1f, Vector3.zero);
        // Zero sensitivity rules out hearing, so only sight can raise awareness here.
        guard.m_HearSensitivity = 0;
        Frames(1);
        Is(Level.Cautious, guard);
        // The check goes halfway: guard at z = 0 and player at z = 6 give (0,0,3).
        Assert.Equal(new Vector3(0, 0, 3), Agent(guard).destination);
        RunFor(1f);
        // Moving the player 20 units behind takes it out of sight before the guard arrives.
        player.transform.position = new Vector3(0, 0, -20);
        RunFor(1.8f);
        // 2.8 s at speed 1.1 is at most about 3.08 units of travel, enough to reach stopping
        // distance of (0,0,3).
        Assert.True(Agent(guard).isStopped);
        // After a further 6.2 s the guard moves again but is still Cautious; half a second later
        // it is Calm and heading back to its only patrol point at the origin.
        RunFor(6.2f);
        Assert.False(Agent(guard).isStopped);
        Is(Level.Cautious, guard);
        RunFor(0.5f);
        Is(Level.Calm, guard);
        Assert.Equal(Vector3.zero, Agent(guard).destination);
        RunFor(3f);
        // The player now stands 6 units behind on the guard's way back, so the guard must see it
        // again, turn Cautious, then Alarmed 0.2 s later with agent speed 5.
        player.transform.position = new Vector3(0, 0, -6);
        RunFor(3f);
        Is(Level.Cautious, guard);
        Near(guard.transform.position, new Vector3(0, 0, -2.27f), 0.02f);
        RunFor(0.2f);
        Is(Level.Alarmed, guard);
        Assert.Equal(5f, Agent(guard).speed);
        // Allows 100 frames (2 s) for the chase to end with m_PlayerCatched, with the guard then
        // within 0.6 of the player.
        RunUntil(() => guard.GetComponent<GuardNavigation>().m_PlayerCatched, 100);
        Near(guard.transform.position, player.transform.position);
    }

    [Fact]
    public void GuardsHearTheMovingPlayerByLoudnessOverDistanceWithinTenUnits()
    {
        // With the player at (0,0,-1), each guard's first point sets its distance: calm 5,
        // cautious and alarmed about 4.12 each, far 11, loud 1.
        MakePlayer(new Vector3(0, 0, -1));
        GuardCharacter calm = Guard(1f, new Vector3(0, 0, 4)), cautious = Guard(1f, new Vector3(4, 0, 0));
        GuardCharacter alarmed = Guard(1f, new Vector3(-4, 0, 0)), far = Guard(1f, new Vector3(0, 0, -12));
        // At the same distance, sensitivity 4 gives Cautious and 12 gives Alarmed; far stays Calm
        // at 11 units even with 100, beyond the ten units in the test name.
        cautious.m_HearSensitivity = 4;
        alarmed.m_HearSensitivity = 12;
        far.m_HearSensitivity = 100;
        GuardCharacter loud = Guard(1f, new Vector3(1, 0, -1));
        loud.m_HearSensitivity = 10;
        // Ten steps of 0.02 along x keep the player moving for ten frames, 0.2 units in all.
        for (int i = 0; i < 10; i++)
        {
            player.transform.position += new Vector3(0.02f, 0, 0);
            Frames(1);
        }
        Is(Level.Calm, calm);
        Is(Level.Cautious, cautious);
        Is(Level.Alarmed, alarmed);
        Is(Level.Calm, far);
        Is(Level.Alarmed, loud);
        // (0.04,0,-1) is where the player stood after the second step; the cautious guard's
        // destination is not there yet but must be within 1.35 s.
        Vector3 heard = new Vector3(0.04f, 0, -1);
        Assert.True(Vector3.Distance(Agent(cautious).destination, heard) > 0.5f);
        RunFor(1.35f);
        Near(Agent(cautious).destination, heard, 0.01f);
    }

    [Fact]
    public void HiddenPlayerIsNeitherSeenNorChasedAndTheVignetteRises()
    {
        PostProcessingProfile profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        PostProcessingChanger changer = Go("PostProcessing").AddComponent<PostProcessingChanger>();
        changer.SetField("m_PostProcessing", profile);
        // The vignette starts at 0.3 so the test can watch it rise while hidden and come back
        // afterwards.
        profile.vignette.settings = new VignetteModel.Settings { intensity = 0.3f };
        GameObject zone = Go("HideZone");
        zone.tag = "HideZone";
        BoxCollider trigger = zone.AddComponent<BoxCollider>();
        Animation arrow = zone.AddComponent<Animation>();
        // The zone's Animation is started here; it is expected to stop while the player is inside
        // and play again after it leaves.
        zone.AddComponent<HideZone>().SetField("m_SafeAnimation", arrow);
        arrow.Play();
        MakePlayer(new Vector3(0, 0, 5), changer);
        GuardCharacter guard = Guard(1.1f, Vector3.zero);
        Frames(1);
        Is(Level.Cautious, guard);
        Assert.Equal(0.3f, profile.vignette.settings.intensity);
        // Trigger messages are sent directly instead of waiting for physics, with the zone's
        // collider as the argument.
        player.SendMessage("OnTriggerEnter", trigger);
        Assert.True(player.m_Hidden);
        Assert.False(arrow.isPlaying);
        // Intensity goes from 0.3 to 0.65 after 1 s and to 0.8 after 7.1 s in all, checked to 2
        // and then 1 decimal places.
        RunFor(1f);
        Assert.Equal(0.65f, profile.vignette.settings.intensity, 2);
        RunFor(6.1f);
        Assert.Equal(0.8f, profile.vignette.settings.intensity, 1);
        // While hidden, the guard calms down and stays Calm even with the player moved into the
        // open at z = -3.
        Is(Level.Calm, guard);
        player.transform.position = new Vector3(0, 0, -3);
        RunFor(1.5f);
        Is(Level.Calm, guard);
        // Leaving the zone makes the guard see the player within one frame, and the vignette is
        // back at 0.3 after 1.5 s.
        player.SendMessage("OnTriggerExit", trigger);
        Assert.True(arrow.isPlaying);
        Frames(1);
        Is(Level.Cautious, guard);
        RunFor(1.5f);
        Assert.Equal(0.3f, profile.vignette.settings.intensity);
    }

    [Fact]
    public void PunchFromBehindKnocksTheGuardOutUntilItWakes()
    {
        PostProcessingChanger changer = Go("PostProcessing").AddComponent<PostProcessingChanger>();
        changer.SetField("m_PostProcessing", ScriptableObject.CreateInstance<PostProcessingProfile>());
        GameObject zone = Go("HideZone");
        zone.tag = "HideZone";
        zone.AddComponent<HideZone>().SetField("m_SafeAnimation", zone.AddComponent<Animation>());
        // The player stands 1.5 units behind the guard, whose patrol runs from (0,0,2) toward
        // (0,0,20), so the guard faces away from it.
        MakePlayer(new Vector3(0, 0, 0.5f), changer);
        AudioSource punch = Go("Punch").AddComponent<AudioSource>(), grunt = Go("Grunt").AddComponent<AudioSource>();
        punch.clip = Clip("punch");
        grunt.clip = Clip("grunt");
        player.SetField("m_PunchAudio", punch).SetField("m_MaxPunchAngle", 60).SetField("m_PunchCooldown", 30f);
        player.SetField("m_gruntAudios", new List<AudioSource> { grunt });
        GuardCharacter guard = Guard(1f, new Vector3(0, 0, 2), new Vector3(0, 0, 20));
        Frames(1);
        Assert.True(prompt.activeSelf);
        // E is held for exactly one frame to punch.
        Input.SetKey(KeyCode.E, true);
        Frames(1);
        Input.SetKey(KeyCode.E, false);
        Is(Level.KnockedOut, guard);
        Assert.True(guard.GetComponent<Animator>().IsTriggerSet("Nockout"));
        Assert.False(prompt.activeSelf);
        // The punch sound plays at once; the grunt comes only after a delay and is seen 0.12 s
        // later.
        Assert.Single(punch.playedClips);
        Assert.Empty(grunt.playedClips);
        RunFor(0.12f);
        Assert.Single(grunt.playedClips);
        Assert.True(Agent(guard).isStopped);
        Assert.False(guard.transform.Find("Sight").gameObject.activeSelf);
        // Hiding the player keeps the guard from seeing it on waking; a new collider on the zone
        // serves as the trigger.
        player.SendMessage("OnTriggerEnter", zone.AddComponent<BoxCollider>());
        // The guard is still knocked out about 21.8 s after the punch and Calm by about 22.1 s.
        RunFor(21.7f);
        Is(Level.KnockedOut, guard);
        RunFor(0.3f);
        Is(Level.Calm, guard);
        Assert.False(prompt.activeSelf);
        // 8 s of patrol toward (0,0,20) takes the guard past z = 9.
        RunFor(8f);
        Assert.True(guard.transform.position.z > 9f);
        // One unit behind the guard again; by now about 30.1 s have run since the punch, just past
        // the 30 s m_PunchCooldown, and the prompt shows again.
        player.transform.position = guard.transform.position - Vector3.forward;
        Frames(1);
        Assert.True(prompt.activeSelf);
    }

    [Fact]
    public void SecurityCameraAndCoinSendTheirGuardsToInvestigate()
    {
        MakePlayer(new Vector3(5, 0, -5));
        GuardCharacter first = Guard(2f, Vector3.zero), second = Guard(2f, new Vector3(-6, 0, 0));
        GameObject camera = Go("SecurityCamera");
        // The camera is pitched 30° and its cone child sits 30 units ahead on the world z axis,
        // tagged SecurityCam.
        camera.transform.rotation = Quaternion.Euler(30, 0, 0);
        camera.AddComponent<SecurityCamera>().SetField("m_PlayerChar", player).SetField("m_Guards", new List<GuardCharacter> { first });
        GameObject cone = Go("Cone", camera.transform, new Vector3(0, 0, 30));
        cone.tag = "SecurityCam";
        GameObject floor = Go("Floor", null, new Vector3(0, 0, -30));
        floor.tag = "Floor";
        Coin coin = Go("Coin", null, new Vector3(-6, 0, 4)).AddComponent<Coin>();
        // The coin counts as in flight until it touches a Floor-tagged collider, which must clear
        // m_CoinThrown.
        coin.SetField("m_Guard", second).m_CoinThrown = true;
        Frames(1);
        // Both alerts are raised in the same frame, then the player is moved away so the first
        // guard's destination comes from the alert, not from seeing the player.
        player.SendMessage("OnTriggerEnter", cone.AddComponent<BoxCollider>());
        coin.SendMessage("OnTriggerEnter", floor.AddComponent<BoxCollider>());
        Assert.False(coin.m_CoinThrown);
        player.transform.position = new Vector3(50, 0, 50);
        Is(Level.Cautious, first);
        RunFor(5f);
        // After 5 s each guard stands where its alert pointed: the first where the player was
        // seen, the second at the coin.
        Near(first.transform.position, new Vector3(5, 0, -5));
        Near(second.transform.position, new Vector3(-6, 0, 4));
        // The camera keeps its 30° pitch while turning 30° of yaw every 5 s.
        Near(camera.transform.eulerAngles, new Vector3(30, 30, 0), 0.5f);
        RunFor(5f);
        Near(camera.transform.eulerAngles, new Vector3(30, 60, 0), 0.5f);
    }

    /// <summary>
    /// Returns true only if every colour getter, over about seconds/0.02 frames, both came within
    /// 0.05 of the target (summed absolute RGB difference, alpha ignored) and at some point was
    /// more than 0.3 away, so a steady colour fails. Yellow (1,1,0) against white differs by 1 and
    /// counts as away. With no getters it returns true.
    /// </summary>
    static bool Pulses(Color to, float seconds, params Func<Color>[] colors)
    {
        bool[] reached = new bool[colors.Length], away = new bool[colors.Length];
        for (float t = 0; t < seconds; t += 0.02f)
        {
            Frames(1);
            for (int i = 0; i < colors.Length; i++)
            {
                Color c = colors[i]();
                float d = Mathf.Abs(c.r - to.r) + Mathf.Abs(c.g - to.g) + Mathf.Abs(c.b - to.b);
                reached[i] |= d < 0.05f;
                away[i] |= d > 0.3f;
            }
        }
        return Array.TrueForAll(reached, r => r) && Array.TrueForAll(away, a => a);
    }

    [Fact]
    public void IndicatorAndSignsShowTheLevelAndTheSurveillanceCameraSweeps()
    {
        MakePlayer(new Vector3(50, 0, 50));
        GuardCharacter guard = Guard(1f, Vector3.zero);
        GameObject go = Go("Indicator"), ask = Go("?"), exclaim = Go("!"), mapAsk = Go("map?"), mapExclaim = Go("map!"), normal = Go("normal");
        // Both start inactive: the indicator so AwarenessIndicator gets its guard before start-up,
        // and normal so the minimap sign must switch it on at Calm.
        go.SetActive(false);
        normal.SetActive(false);
        Light light = go.AddComponent<Light>();
        Renderer renderer = go.AddComponent<MeshRenderer>();
        go.AddComponent<AwarenessIndicator>().SetField("m_GuardCharacter", guard);
        go.SetActive(true);
        Go("Sign").AddComponent<AwarenessSign>().SetField("m_GuardCharacter", guard).SetField("m_SignQustion", ask).SetField("m_SignExcla", exclaim);
        Go("MapSign").AddComponent<AwarenessSignMinimap>().SetField("m_GuardCharacter", guard).SetField("m_SignQustion", mapAsk).SetField("m_SignExcla", mapExclaim).SetField("m_SignNormal", normal);
        GameObject camera = Go("SurveillanceCamera");
        camera.AddComponent<SurveillanceCamera>();
        Frames(1);
        // Expects a VertexLit material with _EMISSION on the renderer; both light colour and
        // emission colour are sampled below.
        Assert.True(renderer.sharedMaterial.shader.name == "VertexLit" && renderer.sharedMaterial.IsKeywordEnabled("_EMISSION"));
        Func<Color> lit = () => light.color, emission = () => renderer.sharedMaterial.GetColor("_Emission");
        Assert.True(light.color == Color.white && emission() == Color.white);
        Assert.True(normal.activeSelf && !ask.activeSelf && !exclaim.activeSelf && !mapAsk.activeSelf && !mapExclaim.activeSelf);
        // Starting both at 0 lets the 150-frame (3 s) sweep show the yaw swinging about 23° to
        // each side of forward.
        float min = 0, max = 0;
        for (int i = 0; i < 150; i++)
        {
            Frames(1);
            float yaw = Vector3.SignedAngle(Vector3.forward, camera.transform.forward, Vector3.up);
            min = Mathf.Min(min, yaw);
            max = Mathf.Max(max, yaw);
        }
        Assert.InRange(min, -24f, -22f);
        Assert.InRange(max, 22f, 24f);
        // Levels are set directly; each must pulse light and emission toward its colour: yellow
        // for Cautious over 4 s, red for Alarmed and blue for KnockedOut over 2 s.
        guard.m_ActiveAwarenessLevel = Level.Cautious;
        Assert.True(Pulses(new Color(1, 1, 0), 4f, lit, emission));
        Assert.True(ask.activeSelf && !exclaim.activeSelf && mapAsk.activeSelf && !mapExclaim.activeSelf);
        guard.m_ActiveAwarenessLevel = Level.Alarmed;
        Assert.True(Pulses(Color.red, 2f, lit, emission));
        Assert.True(!ask.activeSelf && exclaim.activeSelf && !mapAsk.activeSelf && mapExclaim.activeSelf);
        guard.m_ActiveAwarenessLevel = Level.KnockedOut;
        Assert.True(Pulses(Color.blue, 2f, lit, emission));
    }
}
