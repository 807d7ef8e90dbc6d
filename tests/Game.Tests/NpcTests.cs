/*
 * Runs guard NPCs through patrol, sighting, chase, search, alarm, distraction, knockout and
 * item-found behaviour. Each NPC gets an agent, a root and a model Animator, and NPCAI wired to a
 * shared player and NPCManager. NpcStateMachine then moves each NPC between its State* behaviours
 * by the animator parameters those behaviours set. Tests step time and check the current state
 * name, agent speed and destination, the seen meter and animator flags. Durations such as the
 * 3-second alarm or 20-second knockout are pinned by stepping just under and then just over them.
 */
using System.Collections.Generic;
using System.Linq;
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The animator's part: enters, updates and exits the NPC's state behaviours as its parameters call for, while it is enabled.
class NpcStateMachine : MonoBehaviour
{
    /// <summary>
    /// Each entry is "from,parameter,to". "*" matches any state except the target itself,
    /// KnockedOut and WakingUp. A leading "!" fires the rule when the parameter is false.
    /// LateUpdate takes the first rule that matches, so knockedOut is checked before everything
    /// else.
    /// </summary>
    static readonly string[] Rules = ("*,knockedOut,KnockedOut KnockedOut,!knockedOut,WakingUp WakingUp,wakingUp,Patrol *,alarmed,Alarmed "
        + "Alarmed,!alarmed,Search *,distracted,Distracted Distracted,!distracted,Patrol Patrol,playerSeen,Chase Search,playerSeen,Chase "
        + "Chase,playerCatched,Catched Chase,visualContactLost,Search Search,giveUp,Patrol Patrol,itemFound,ItemFound Search,itemFound,ItemFound").Split(' ');
    /// <summary>
    /// One behaviour instance per state name per NPC, so a behaviour keeps its own fields from
    /// entry through exit and later re-entry.
    /// </summary>
    readonly Dictionary<string, NPCBaseFSM> states = new Dictionary<string, NPCBaseFSM>();
    public string State = "Patrol";

    NPCBaseFSM Behaviour(string name)
    {
        // The behaviour type is looked up as "State" plus the state name in the assembly that
        // holds NPCAI.
        if (!states.ContainsKey(name)) states[name] = (NPCBaseFSM)ScriptableObject.CreateInstance(typeof(NPCAI).Assembly.GetType("State" + name));
        return states[name];
    }

    void Enter(Animator a, string name)
    {
        // State is updated before the enter callback runs, and tests read the state name from this
        // field.
        State = name;
        a.Play(name);
        Behaviour(name).OnStateEnter(a, a.GetCurrentAnimatorStateInfo(0), 0);
    }

    /// <summary>
    /// The starting state comes from the field that Npc sets before activating the object.
    /// </summary>
    void Start() { Enter(GetComponent<Animator>(), State); }

    void LateUpdate()
    {
        Animator a = GetComponent<Animator>();
        // A disabled animator stops both transitions and OnStateUpdate for this NPC.
        if (!a.enabled) return;
        foreach (string[] r in Rules.Select(rule => rule.Split(',')))
        {
            string param = r[1].TrimStart('!');
            // Named rules match only the current state. Wildcard rules match anything but their
            // own target and the two knockout states.
            bool from = r[0] == State || r[0] == "*" && State != r[2] && State != "KnockedOut" && State != "WakingUp";
            // The parameter counts as set if it is either a true bool or a pending trigger. The
            // "!" prefix inverts the test.
            if (from && (a.GetBool(param) || a.IsTriggerSet(param)) != r[1].StartsWith("!"))
            {
                // The trigger is cleared so it cannot fire a second transition. Old state exits,
                // new state enters, and the frame ends without an update call, so at most one
                // transition happens per frame.
                a.ResetTrigger(param);
                Behaviour(State).OnStateExit(a, a.GetCurrentAnimatorStateInfo(0), 0);
                Enter(a, r[2]);
                return;
            }
        }
        Behaviour(State).OnStateUpdate(a, a.GetCurrentAnimatorStateInfo(0), 0);
    }
}

public class NpcTests : HostTest
{
    /// <summary>
    /// The player, manager and prompt are shared by every NPC in a test, so MakePlayer must run
    /// before Npc.
    /// </summary>
    Player player;
    NPCManager manager;
    GameObject prompt;

    void MakePlayer(Vector3 position)
    {
        GameObject go = Go("Player", null, position);
        // Kept inactive while components are added, so their Awake and OnEnable run only after the
        // fields are wired.
        go.SetActive(false);
        GuardTests.Body(go);
        prompt = Go("TapToPunch");
        go.AddComponent<PlayerFight>().SetField("m_TapToPunch", prompt);
        player = go.AddComponent<Player>();
        manager = Go("NPCManager").AddComponent<NPCManager>();
        go.SetActive(true);
    }

    NPCAI Npc(Vector3 position, string state = "Patrol", params Vector3[] waypoints)
    {
        GameObject go = Go("NPC", null, position);
        go.SetActive(false);
        // The agent speed given here is the patrol speed the tests expect, 1.1.
        NavMeshAgent agent = GuardTests.Body(go, 1.1f);
        Animator animator = go.AddComponent<Animator>(), model = Go("Model", go.transform).AddComponent<Animator>();
        NPCAI ai = go.AddComponent<NPCAI>();
        go.AddComponent<LocomotionSetup>().SetField("locomotionAnimator", model).SetField("agent", agent).SetField("player", player).SetField("artificialIntelligence", ai);
        // With no waypoints given, the NPC patrols a single waypoint at its own position.
        go.AddComponent<NPCNavPoints>().SetField("waypoints", waypoints.DefaultIfEmpty(position).Select(p => Go("Waypoint", null, p).transform).ToList());
        ai.SetField("_npcManager", manager).SetField("_player", player).SetField("_eyes", go.transform).SetField("animator", animator);
        ai.SetField("seenIndicator", Go("Seen", go.transform).AddComponent<Image>()).SetField("puppetMaster", go.AddComponent<PuppetMaster>());
        go.AddComponent<NpcStateMachine>().State = state;
        go.SetActive(true);
        return ai;
    }

    static string State(NPCAI npc) { return npc.GetComponent<NpcStateMachine>().State; }
    static NavMeshAgent Agent(NPCAI npc) { return npc.GetComponent<NavMeshAgent>(); }
    static Animator Model(NPCAI npc) { return npc.transform.Find("Model").GetComponent<Animator>(); }
    /// <summary>
    /// The angle between the NPC's forward and the direction to the player. Small values mean it
    /// faces the player.
    /// </summary>
    float Facing(NPCAI npc) { return Vector3.Angle(npc.transform.forward, player.transform.position - npc.transform.position); }
    /// <summary>
    /// The seen meter is the fill of the first Image under the NPC, the Seen indicator.
    /// </summary>
    static float Seen(NPCAI npc) { return npc.GetComponentInChildren<Image>().fillAmount; }

    [Fact]
    public void PatrolWaitsAtEachWaypointAndFillsTheSeenMeterWhileThePlayerIsInView()
    {
        MakePlayer(new Vector3(0, 0, -40));
        NPCAI npc = Npc(Vector3.zero, "Patrol", new Vector3(0, 0, 3), new Vector3(4, 0, 3));
        RunFor(10f);
        // Within 10 s the NPC reaches the first waypoint and waits there. One second later it has
        // set off toward x = 4.
        GuardTests.Near(npc.transform.position, new Vector3(0, 0, 3), 0.55f);
        RunFor(1f);
        Assert.True(npc.transform.position.x > 0.5f);
        // This puts the player ahead and to the side, inside the NPC's view.
        player.transform.position = npc.transform.position + new Vector3(5, 0, 3);
        RunFor(1f);
        // The meter has filled to about 0.5 in one second. Meanwhile the NPC stands still and
        // turns toward the player.
        Assert.Equal(0.5f, Seen(npc), 1);
        Assert.Equal(0f, Agent(npc).speed);
        Assert.True(Facing(npc) < 15f);
        player.transform.position = npc.transform.position - npc.transform.forward * 5;
        RunFor(0.6f);
        // With the player behind it the meter falls from 0.5 to 0.2 in 0.6 s, 0.5 per second, and
        // the NPC patrols again.
        Assert.Equal(0.2f, Seen(npc), 1);
        Assert.Equal(1.1f, Agent(npc).speed);
        player.transform.position = npc.transform.position + npc.transform.forward * 6;
        RunFor(1.5f);
        Assert.Equal("Patrol", State(npc));
        RunFor(0.2f);
        // From 0.2, filling to 1 at 0.5 per second takes 1.6 s. So the state is still Patrol at
        // 1.5 s and Chase at 1.7 s.
        Assert.Equal("Chase", State(npc));
    }

    [Fact]
    public void CaughtPlayerEndsTheGameThreeSecondsLater()
    {
        GameObject gameOver = Go("GameOver");
        gameOver.SetActive(false);
        Go("UI").AddComponent<UIManager>().gameOver = gameOver;
        MakePlayer(new Vector3(0, 0, 9));
        NPCAI npc = Npc(Vector3.zero);
        RunUntil(() => State(npc) == "Chase", 150);
        // Chase speed is 3.3, three times the patrol speed.
        Assert.Equal(3.3f, Agent(npc).speed, 3);
        RunUntil(() => State(npc) == "Catched", 100);
        // The catch happens while the NPC is still between 4.5 and 5 units from the player. It
        // then stops, raises PlayerCatched on the model and shows a full meter.
        Assert.InRange(Vector3.Distance(npc.transform.position, player.transform.position), 4.5f, 5f);
        Assert.Equal(0f, Agent(npc).speed);
        Assert.True(Model(npc).GetBool("PlayerCatched"));
        Assert.Equal(1f, Seen(npc));
        player.transform.position = new Vector3(4, 0, 9);
        RunFor(2.9f);
        Assert.False(gameOver.activeSelf);
        Assert.True(Facing(npc) < 10f);
        RunFor(0.2f);
        // Game over appears between 2.9 and 3.1 s after the catch, and meanwhile the NPC keeps
        // turning to face the moved player.
        Assert.True(gameOver.activeSelf);
    }

    [Fact]
    public void ChaseLosesThePlayerBehindAWallThenSearchSpotsItAgain()
    {
        BoxCollider wall = Go("Wall", null, new Vector3(0, 0, 25)).AddComponent<BoxCollider>();
        // The wall is 10 wide and 4 high at z = 25, between the NPC at the origin and the player
        // at z = 40.
        wall.size = new Vector3(10, 4, 1);
        MakePlayer(new Vector3(0, 0, 40));
        NPCAI npc = Npc(Vector3.zero, "Chase");
        npc.PlayerLastSeen = player.transform.position;
        // The player moves off the last-seen point, but the chase still heads for PlayerLastSeen.
        player.transform.position = new Vector3(3, 0, 40);
        RunFor(4.9f);
        Assert.Equal("Chase", State(npc));
        Assert.Equal(3.3f, Agent(npc).speed, 3);
        Assert.Equal(new Vector3(0, 0, 40), Agent(npc).destination);
        RunFor(0.2f);
        // Five seconds without sight of the player turn the chase into a search.
        Assert.Equal("Search", State(npc));
        RunUntil(() => State(npc) == "Chase", 400);
        // The search sights the player again from just around the wall's depth, z between 24 and
        // 27.
        Assert.InRange(npc.transform.position.z, 24f, 27f);
    }

    [Fact]
    public void SearchVisitsPointsNearTheLastSeenPositionThenGivesUp()
    {
        MakePlayer(new Vector3(0, 0, -300));
        NPCAI npc = Npc(Vector3.zero, "Search");
        Vector3 lastSeen = new Vector3(0, 0, 2);
        npc.PlayerLastSeen = lastSeen;
        Frames(2);
        // The search first heads for the last-seen point.
        Assert.Equal(lastSeen, Agent(npc).destination);
        RunFor(8.6f);
        Assert.NotEqual(lastSeen, Agent(npc).destination);
        // Later points are picked within 15 units of the last-seen position.
        Assert.True(Vector3.Distance(lastSeen, Agent(npc).destination) <= 15f);
        RunFor(21.2f);
        Assert.Equal("Search", State(npc));
        RunFor(0.3f);
        // The search gives up between 29.8 and 30.1 s after the first two frames and returns to
        // patrol.
        Assert.Equal("Patrol", State(npc));
    }

    [Fact]
    public void PatrolIsAlarmedByAKnockedOutNpcAndStopsForAPlacedItemInView()
    {
        MakePlayer(new Vector3(0, 0, -40));
        // The victim stands 4 ahead of the watcher on z. The finder at x = 10 has the bottle 2.5
        // ahead of it.
        NPCAI watcher = Npc(Vector3.zero), victim = Npc(new Vector3(0, 0, 4));
        NPCAI finder = Npc(new Vector3(10, 0, 0));
        Go("Inventory").AddComponent<Inventory>();
        GameObject bottle = Go("Bottle", null, new Vector3(10, 0, 2.5f));
        // The bottle stays inactive until its collider, pickup and ItemPlaced are all added.
        bottle.SetActive(false);
        bottle.AddComponent<BoxCollider>();
        bottle.AddComponent<InteractablePickup>();
        ItemPlaced item = bottle.AddComponent<ItemPlaced>();
        bottle.SetActive(true);
        // One frame lets every component start before the hit and the placed item are reported.
        Frames(1);
        victim.IAmHit();
        manager.ItemPlaced(item);
        // Knocking out the victim sets knockedOut on it, and the watcher seeing it is alarmed. The
        // finder stops and starts the bottle pick-up animation.
        Frames(3);
        Assert.Equal("Alarmed", State(watcher));
        Assert.Equal("ItemFound", State(finder));
        Assert.Equal(0f, Agent(finder).speed);
        Assert.True(Model(finder).GetBool("PickUpBottle"));
    }

    [Fact]
    public void AlarmedNpcAlarmsItsListAndEachAlarmLastsThreeSeconds()
    {
        MakePlayer(new Vector3(0, 0, -40));
        NPCAI npc = Npc(new Vector3(3, 0, 0)), backup = Npc(new Vector3(8, 0, 0));
        // Alarming this NPC is expected to alarm every NPC in its AlarmNPCs list as well.
        npc.AlarmNPCs.Add(backup);
        Frames(1);
        npc.IAmAlarmed();
        Frames(1);
        Assert.Equal("Alarmed", State(npc));
        Assert.Equal("Alarmed", State(backup));
        Assert.Equal(1f, Seen(npc));
        RunFor(1.5f);
        // The indicator fades while the alarm runs.
        Assert.True(npc.GetComponentInChildren<Image>().color.a < 0.9f);
        RunFor(1.4f);
        Assert.Equal("Alarmed", State(npc));
        RunFor(0.2f);
        // The alarm ends between 2.9 and 3.1 s and turns into a search.
        Assert.Equal("Search", State(npc));
        // An alarm with no sighting sets the last-seen point to the NPC's own position.
        Assert.Equal(new Vector3(3, 0, 0), npc.PlayerLastSeen);
        npc.IAmAlarmed();
        // A second alarm after the search has begun brings the NPC back to Alarmed.
        RunFor(2f);
        Assert.Equal("Alarmed", State(npc));
    }

    [Fact]
    public void ThrownBottleDistractsNearbyNpcsToItsContactPointForThreeSeconds()
    {
        MakePlayer(new Vector3(0, 0, -40));
        NPCAI near = Npc(Vector3.zero), far = Npc(new Vector3(20, 0, 0));
        GameObject go = Go("Bottle", null, new Vector3(0, 0, -3));
        Rigidbody body = go.AddComponent<Rigidbody>();
        // The bottle stays kinematic until the throw releases it.
        body.isKinematic = true;
        BottleThrow bottle = go.AddComponent<BottleThrow>();
        bottle.SetField("npcList", new List<NPCAI> { near, far });
        player.SetField("throwable", bottle);
        // The T key held for one frame throws the player's throwable.
        Input.SetKey(KeyCode.T, true);
        Frames(1);
        Input.SetKey(KeyCode.T, false);
        Assert.False(body.isKinematic);
        Assert.True(body.velocity.magnitude > 0f);
        // The single contact point at (0, 0, 2) is 2 units from the near NPC and about 20.1 from
        // the far one. Only the near one is distracted.
        Collision hit = new Collision(new ContactPoint(new Vector3(0, 0, 2)));
        go.SendMessage("OnCollisionEnter", hit);
        Frames(2);
        Assert.Equal("Distracted", State(near));
        Assert.Equal("Patrol", State(far));
        Assert.Equal(new Vector3(0, 0, 2), Agent(near).destination);
        RunUntil(() => Agent(near).remainingDistance < 1f, 100);
        RunFor(2.9f);
        Assert.Equal("Distracted", State(near));
        RunFor(0.2f);
        // The distraction lasts 3 s after the NPC reaches the contact point, then it patrols
        // again.
        Assert.Equal("Patrol", State(near));
        // A second impact distracts the same NPC again.
        go.SendMessage("OnCollisionEnter", hit);
        RunFor(2f);
        Assert.Equal("Distracted", State(near));
    }

    [Fact]
    public void TapOnTheBackKnocksTheNpcOutForTwentySecondsThenItWakesUp()
    {
        MakePlayer(new Vector3(0, 0, 0.5f));
        // The NPC faces +z by default, so a player at z = 0.5 stands 1.5 behind it and the punch
        // prompt is shown.
        NPCAI npc = Npc(new Vector3(0, 0, 2), "Patrol", new Vector3(0, 0, 2), new Vector3(0, 0, 6));
        PuppetMaster puppet = npc.GetComponent<PuppetMaster>();
        Frames(1);
        Assert.True(prompt.activeSelf);
        Input.SetTouches(new Touch { tapCount = 1, phase = TouchPhase.Began });
        Frames(1);
        Input.SetTouches();
        Assert.False(prompt.activeSelf);
        // A single tap knocks the NPC out: the "Nockout" trigger is raised, the agent stops, and
        // the puppet goes dead with zero pin weight.
        Assert.True(Model(npc).IsTriggerSet("Nockout"));
        Assert.Equal(0f, Agent(npc).speed);
        Assert.True(puppet.pinWeight == 0f && puppet.state == PuppetMaster.State.Dead);
        Frames(1);
        Assert.False(prompt.activeSelf);
        // The state machine enters KnockedOut one frame later, and the manager lists the NPC.
        Assert.Equal("KnockedOut", State(npc));
        Assert.Contains(npc, manager.m_KnockedOutNPCs);
        RunFor(19.9f);
        Assert.Equal("KnockedOut", State(npc));
        RunFor(0.2f);
        // After 20 s the NPC starts waking up and leaves the manager's knocked-out list.
        Assert.Equal("WakingUp", State(npc));
        Assert.Empty(manager.m_KnockedOutNPCs);
        Assert.True(Model(npc).IsTriggerSet("WakeUp"));
        Assert.Equal(0f, Agent(npc).speed);
        // The model's "Reviving -> Idle" transition is held for one frame, after which the NPC
        // patrols again.
        Model(npc).SetTransition("Reviving -> Idle");
        Frames(1);
        Model(npc).SetTransition(null);
        Assert.Equal("Patrol", State(npc));
        RunFor(10f);
        // It resumes patrolling toward the waypoint at z = 6.
        Assert.True(npc.transform.position.z > 3.5f);
    }

    [Fact]
    public void ShadowHidesThePlayerAtItsCentreLessAtItsEdge()
    {
        MakePlayer(new Vector3(0.5f, 0, 0));
        GameObject go = Go("Shadow");
        go.SetActive(false);
        BoxCollider zone = go.AddComponent<BoxCollider>();
        // The zone's half-extents are (5, 1, 5), whose length is √51.
        zone.size = new Vector3(10, 2, 10);
        go.AddComponent<ShadowCollider>().SetField("player", player);
        go.SetActive(true);
        // The trigger message is sent directly rather than through physics.
        player.SendMessage("OnTriggerEnter", zone);
        Frames(1);
        Assert.True(player.Hidden);
        // At 0.5 from the centre the player is hidden with a visibility of 0.
        Assert.Equal(0f, player.visibilityCoefficient);
        player.transform.position = new Vector3(4, 0, 0);
        Frames(1);
        Assert.False(player.Hidden);
        // (4 − 1)/(√51 − 1) ≈ 0.4885: the distance from the centre less 1, over the half-diagonal
        // less 1.
        Assert.Equal(3f / (Mathf.Sqrt(51) - 1f), player.visibilityCoefficient, 3);
        player.SendMessage("OnTriggerExit", zone);
        // Leaving the zone restores full visibility at once, with no frame stepped.
        Assert.Equal(1f, player.visibilityCoefficient);
    }

    [Fact]
    public void LocomotionFollowsTheAgentAndShowsStairs()
    {
        GameObject stairs = Go("Stairs", null, new Vector3(0, -0.5f, 3));
        stairs.tag = "Stairs";
        // The stairs' top is at y = 0 and spans z from 2 to 4 on the way to the waypoint.
        stairs.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        MakePlayer(new Vector3(0, 0, -40));
        NPCAI npc = Npc(Vector3.zero, "Patrol", new Vector3(0, 0, 8));
        RunFor(1f);
        // The model's Speed float follows the agent's patrol speed.
        Assert.Equal(1.1f, Model(npc).GetFloat("Speed"), 1);
        Assert.False(Model(npc).GetBool("StairsUp"));
        RunFor(1.5f);
        // After 2.5 s the NPC is over the tagged stairs and StairsUp is set.
        Assert.True(Model(npc).GetBool("StairsUp"));
        RunFor(2f);
        player.Hidden = true;
        RunFor(0.5f);
        // With the player hidden the model's Speed reads 0, and it still reads 0 after the player
        // is visible again.
        Assert.Equal(0f, Model(npc).GetFloat("Speed"), 1);
        player.Hidden = false;
        RunFor(3f);
        Assert.Equal(0f, Model(npc).GetFloat("Speed"), 1);
    }
}
