/*
 * Tests for the game's music, mixer-snapshot, record-player, footstep, ashtray, background-video,
 * movie and timeline scripts. Each test builds objects with Go and Clip, attaches the component
 * under test, then advances simulated time with Frames, RunFor or RunUntil and asserts on what the
 * engine objects recorded: played clips, current snapshot and transition time, triggers, active
 * states, the last movie and the director's time. Comp is shared with other test classes to fill a
 * component's private fields before it starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

public class AudioVideoTests : HostTest
{
    /// <summary>
    /// Adds T with the object switched off, assigns each named field, then restores the previous
    /// active state, so the component's start-up callbacks run with those fields already set; an
    /// object that was inactive stays inactive.
    /// </summary>
    internal static T Comp<T>(GameObject go, params object[] fields) where T : Component
    {
        bool active = go.activeSelf;
        go.SetActive(false);
        var c = go.AddComponent<T>();
        // fields alternates a field name and its value, e.g. ("anim", anim, "InitSnapshot", init)
        // sets two fields; an odd count makes fields[i + 1] throw IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2) c.SetField((string)fields[i], fields[i + 1]);
        go.SetActive(active);
        return c;
    }

    /// <summary>
    /// The source doesn't start by itself, so only the script under test plays it; its clip takes
    /// the source's name and the given length.
    /// </summary>
    static AudioSource Src(string name, float seconds = 1f, bool loop = false)
    {
        var s = Go(name).AddComponent<AudioSource>();
        s.playOnAwake = false;
        s.clip = Clip(name, seconds);
        s.loop = loop;
        return s;
    }

    static AudioMixerSnapshot Snap(AudioMixer mixer) { return new AudioMixerSnapshot { audioMixer = mixer }; }

    /// <summary>
    /// Checks the current snapshot and the time of the last transition together, with exact float
    /// equality.
    /// </summary>
    static void At(AudioMixer mixer, AudioMixerSnapshot snapshot, float time) { Assert.True(mixer.currentSnapshot == snapshot && mixer.lastTransitionTime == time); }

    /// <summary>
    /// Only clips under Music/ may be chosen, so Sounds/c never appears; the 1.1 seconds run past
    /// the end of the first clip, after which exactly one more clip has started.
    /// </summary>
    [Fact]
    public void MusicPlayerPlaysRandomMusicAndAnotherWhenItEnds()
    {
        Resources.Add("Music/a", Clip("a"));
        Resources.Add("Music/b", Clip("b"));
        Resources.Add("Sounds/c", Clip("c"));
        var go = Go("Music");
        var src = go.AddComponent<AudioSource>();
        go.AddComponent<MusicPlayer>();
        Frames(1);
        Assert.Single(src.playedClips);
        RunFor(1.1f);
        Assert.Equal(2, src.playedClips.Count);
        Assert.All(src.playedClips, c => Assert.Contains(c.name, new[] { "a", "b" }));
    }

    /// <summary>
    /// The 1 s intro starts non-looping and nearly silent; 1.1 s later the 2 s loop clip has
    /// replaced it and loops, each clip was started once, and the volume then rises until it is
    /// exactly 1.
    /// </summary>
    [Fact]
    public void MusicSetPlaysIntroOnceThenLoopFadingIn()
    {
        var src = Go("Player").AddComponent<SequencedMusicPlayer>().GetComponent<AudioSource>();
        var set = Go("Set").AddComponent<MusicSet>();
        set.introClip = Clip("intro", 1f);
        set.loopClip = Clip("loop", 2f);
        Frames(1);
        Assert.True(src.isPlaying && !src.loop && src.clip == set.introClip && src.volume < 0.05f);
        RunFor(1.1f);
        Assert.True(src.isPlaying && src.loop && src.clip == set.loopClip);
        Assert.Equal(new[] { set.introClip, set.loopClip }, src.playedClips);
        RunUntil(() => src.volume == 1f);
    }

    /// <summary>
    /// Only SequencedMusicPlayer2 exists, so the MusicSet's clip reaches no player and only
    /// MusicSet2's clip is played.
    /// </summary>
    [Fact]
    public void MusicSetsReachOnlyTheirOwnPlayer()
    {
        var src2 = Go("Player2").AddComponent<SequencedMusicPlayer2>().GetComponent<AudioSource>();
        var set = Go("Set").AddComponent<MusicSet>();
        set.loopClip = Clip("one");
        var set2 = Go("Set2").AddComponent<MusicSet2>();
        set2.loopClip = Clip("two");
        Frames(2);
        Assert.Equal(new[] { set2.loopClip }, src2.playedClips);
    }

    /// <summary>
    /// A FadeOutInScene is built in every scene but End; after Intro loads only one remains, and it
    /// is the first, whose source the volumes are read from. Intro is its ignore scene, so the
    /// volume stays 1; half a second into Level it is about 0.5; in End, its fade-out scene, it
    /// still exists after 2.9 s and is destroyed by 3.1 s.
    /// </summary>
    [Fact]
    public void FadeOutInSceneLivesOnOnePerNameFadesAndLeavesInItsFadeOutScene()
    {
        System.Action music = () =>
        {
            var go = Go("Music");
            Comp<FadeOutInScene>(go, "fadeOutScene", "End", "ignoreFadeOutScene", "Intro", "useAudioSource", true, "audioSource", go.AddComponent<AudioSource>());
        };
        SceneManager.AddScene("Menu", music);
        SceneManager.AddScene("Intro", music);
        SceneManager.AddScene("Level", music);
        SceneManager.AddScene("End", null);
        SceneManager.LoadScene("Menu");
        FadeOutInScene first = FadeOutInScene.Instance;
        var src = first.GetComponent<AudioSource>();
        RunFor(0.5f);
        SceneManager.LoadScene("Intro");
        RunFor(0.5f);
        Assert.Equal(1f, src.volume);
        Assert.Single(Object.FindObjectsOfType<FadeOutInScene>());
        SceneManager.LoadScene("Level");
        RunFor(0.5f);
        Assert.Equal(0.5f, src.volume, 2);
        SceneManager.LoadScene("End");
        RunFor(2.9f);
        Assert.True(first);
        RunFor(0.2f);
        Assert.False(first);
    }

    /// <summary>
    /// AtmoSnapshots sets MusicInit with no transition on its first frame and both wake-up
    /// snapshots, over 6 s, on the next; the fade-outs take 2 s for music and 3 s for atmo. The
    /// stairs script likewise waits a frame, then gives the stairs mixer 2 s and the non-resonance
    /// mixer 0 s, while the menu script's fade-out takes 3 s.
    /// </summary>
    [Fact]
    public void SnapshotScriptsMoveTheMixersWithTheirTimes()
    {
        AudioMixer music = new AudioMixer(), res = new AudioMixer(), non = new AudioMixer();
        var atmo = Go("Atmo").AddComponent<AtmoSnapshots>();
        atmo.MusicInit = Snap(music); atmo.MusicFadeOut = Snap(music);
        atmo.InitAtmoResonance = Snap(res); atmo.WakeUpAtmoResonance = Snap(res); atmo.AtmoFadeOutResonance = Snap(res);
        atmo.InitAtmoNonResonance = Snap(non); atmo.WakeUpAtmoNonResonance = Snap(non); atmo.AtmoFadeOutNonResonance = Snap(non);
        Frames(1);
        At(music, atmo.MusicInit, 0f);
        Assert.Null(res.currentSnapshot);
        Frames(1);
        At(res, atmo.WakeUpAtmoResonance, 6f);
        At(non, atmo.WakeUpAtmoNonResonance, 6f);
        atmo.FadeOutTheMusic();
        atmo.FadeOutTheAtmo();
        At(music, atmo.MusicFadeOut, 2f);
        At(res, atmo.AtmoFadeOutResonance, 3f);
        At(non, atmo.AtmoFadeOutNonResonance, 3f);

        AudioMixer menu = new AudioMixer(), stairs = new AudioMixer(), stairsNon = new AudioMixer();
        AudioMixerSnapshot init = Snap(menu), fade = Snap(menu), wake = Snap(stairs), stairsInit = Snap(stairsNon);
        var sm = Comp<SnapshotsMenu>(Go("Menu"), "InitMusic", init, "MusicFadeOut", fade);
        Comp<InitSnapshotsTreppenhaus>(Go("Stairs"), "InitAtmoResonance", Snap(stairs), "WakeUpAtmoResonance", wake, "InitAtmoNonResonance", stairsInit, "InitMusic", Snap(menu));
        Frames(1);
        Assert.Null(stairs.currentSnapshot);
        Frames(1);
        At(stairs, wake, 2f);
        At(stairsNon, stairsInit, 0f);
        Assert.Equal(0f, menu.lastTransitionTime);
        sm.FadeOutTheMusic();
        At(menu, fade, 3f);
    }

    /// <summary>
    /// PlayRecord fires StartPlaying, stops both loops and moves to the mute snapshot over 10 s;
    /// the record halves start between 1.9 and 2.1 s later. A second PlayRecord doesn't restart
    /// them; the mixer stays muted at 65.9 s (1.9 + 0.2 + 63.8) and is back on the init snapshot,
    /// over 10 s, by 66.1 s, and neither the record nor the loops are started again.
    /// </summary>
    [Fact]
    public void RecordPlayerPlaysItsRecordOnce()
    {
        AudioSource loopL = Src("loopL", 1f, true), loopR = Src("loopR", 1f, true), musicL = Src("musicL", 200f), musicR = Src("musicR", 200f);
        var anim = Go("Anim").AddComponent<Animator>();
        var mixer = new AudioMixer();
        AudioMixerSnapshot init = Snap(mixer), mute = Snap(mixer);
        var rp = Comp<RecordPlayer>(Go("Record"), "anim", anim, "recordMusicL", musicL, "recordMusicR", musicR,
            "recordLoopL", loopL, "recordLoopR", loopR, "InitSnapshot", init, "MuteMelodyAndRhythm", mute);
        Frames(1);
        Assert.True(loopL.isPlaying && loopR.isPlaying);
        rp.PlayRecord();
        Assert.True(anim.IsTriggerSet("StartPlaying") && !loopL.isPlaying && !loopR.isPlaying);
        At(mixer, mute, 10f);
        RunFor(1.9f);
        Assert.False(musicL.isPlaying);
        RunFor(0.2f);
        Assert.True(musicL.isPlaying && musicR.isPlaying);
        rp.PlayRecord();
        RunFor(63.8f, 0.1f);
        Assert.True(mixer.currentSnapshot == mute);
        RunFor(0.2f, 0.1f);
        At(mixer, init, 10f);
        Assert.Single(musicL.playedClips);
        Assert.Single(loopL.playedClips);
    }

    /// <summary>
    /// FootstepSounds plays only on contact with the Floor-tagged collider. FootStepSound plays
    /// nothing for a floor contact right after start, and 0.2 s later gives a single sound for two
    /// floor contacts in a row.
    /// </summary>
    [Fact]
    public void FootstepsPlayOnTheFloorOnly()
    {
        var floor = Go("Floor").AddComponent<BoxCollider>();
        var wall = Go("Wall").AddComponent<BoxCollider>();
        floor.gameObject.tag = "Floor";
        AudioSource a = Src("FeetA"), b = Src("FeetB");
        a.gameObject.AddComponent<FootstepSounds>();
        Comp<FootStepSound>(b.gameObject, "footStepAudio", b);
        Frames(1);
        a.gameObject.SendMessage("OnTriggerEnter", wall);
        Assert.Empty(a.playedClips);
        a.gameObject.SendMessage("OnTriggerEnter", floor);
        Assert.Single(a.playedClips);
        b.gameObject.SendMessage("OnTriggerEnter", floor);
        Assert.Empty(b.playedClips);
        RunFor(0.2f);
        b.gameObject.SendMessage("OnTriggerEnter", wall);
        b.gameObject.SendMessage("OnTriggerEnter", floor);
        b.gameObject.SendMessage("OnTriggerEnter", floor);
        Assert.Single(b.playedClips);
    }

    /// <summary>
    /// Start puts the full sound on the source; the first turn empties the tray with the empty
    /// trigger and sound, and a later turn fires turn instead. Resetting empty first shows it is
    /// not set a second time.
    /// </summary>
    [Fact]
    public void AshtrayEmptiesOnceThenTurns()
    {
        Animator anim = Go("AshAnim").AddComponent<Animator>();
        var go = Go("Ashtray");
        go.AddComponent<AudioSource>();
        var ash = Comp<Ashtray>(go, "anim", anim);
        ash.fullSound = Clip("full");
        ash.emptySound = Clip("empty");
        Frames(1);
        Assert.Same(ash.fullSound, ash.interactAudioSource.clip);
        ash.turn();
        Assert.True(anim.IsTriggerSet("empty") && !anim.IsTriggerSet("turn"));
        Assert.Same(ash.emptySound, ash.interactAudioSource.clip);
        anim.ResetTrigger("empty");
        ash.turn();
        Assert.True(anim.IsTriggerSet("turn") && !anim.IsTriggerSet("empty"));
    }

    /// <summary>
    /// The 1 s intro plays with the loop object hidden; between 0.9 and 1.1 s the controller hides
    /// the intro and shows the loop, whose player, set to play on awake, starts on the next frame.
    /// </summary>
    [Fact]
    public void BackgroundVideoShowsTheLoopWhenTheIntroEnds()
    {
        GameObject root = Go("Background"), start = Go("Start", root.transform), loop = Go("Loop", root.transform);
        VideoPlayer intro = start.AddComponent<VideoPlayer>(), looping = loop.AddComponent<VideoPlayer>();
        intro.clip = new VideoClip { length = 1.0 };
        looping.clip = new VideoClip { length = 2.0 };
        looping.isLooping = true;
        Comp<BackGroundVideoController>(root, "m_VideoPlayer", intro, "m_VideoPlayerLoop", looping, "m_StartVideo", start, "m_LoopVideo", loop);
        Frames(1);
        Assert.True(start.activeSelf && !loop.activeSelf);
        RunFor(0.9f);
        Assert.True(intro.isPlaying && !loop.activeSelf);
        RunFor(0.2f);
        Assert.True(!start.activeSelf && loop.activeSelf);
        Frames(1);
        Assert.True(looping.isPlaying);
    }

    [Fact]
    public void PlayVideoPlaysAtStartWhenAskedAndTheTeaserOnlyInAndroidBuilds()
    {
        Comp<PlayVideo>(Go("Quiet"), "m_VideoName", "Other.mp4");
        Frames(1);
        Assert.Null(Handheld.lastMovie);
        Go("Teaser").AddComponent<StartTeaser>();
        Frames(1);
        Assert.Equal("Anon_Teaser.mp4", Handheld.lastMovie);
        Comp<PlayVideo>(Go("Video"), "m_VideoName", "Intro.mp4", "m_PlayOnStart", true);
        Frames(1);
        Assert.Equal("Intro.mp4", Handheld.lastMovie);
    }

    /// <summary>
    /// TimelineController pauses the already playing director at start and rewinds it to 0. Ten
    /// playing frames give 0.2, so each frame is 0.02 s. After the toggle to pause the time reads
    /// 0.01 and stays there, and ten more playing frames give 0.21.
    /// </summary>
    [Fact]
    public void TimelineControllerPlaysStopsAndToggles()
    {
        var d = Go("Director").AddComponent<PlayableDirector>();
        d.time = 5.0;
        d.Play();
        var tc = Go("Timeline").AddComponent<TimelineController>();
        tc.playableDirector = d;
        Frames(1);
        Assert.Equal((PlayState.Paused, 0.0), (d.state, d.time));
        tc.Toggle();
        Frames(10);
        Assert.Equal((PlayState.Playing, 0.2), (d.state, System.Math.Round(d.time, 4)));
        tc.Toggle();
        Frames(10);
        Assert.Equal((PlayState.Paused, 0.01), (d.state, System.Math.Round(d.time, 6)));
        tc.Toggle();
        Frames(10);
        Assert.Equal((PlayState.Playing, 0.21), (d.state, System.Math.Round(d.time, 4)));
    }
}
