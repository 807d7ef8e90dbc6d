/*
 * Tests for the game's flow between scenes: the GameManager singleton and its menu actions, the
 * loader and its plates, the back button, game over, saving and loading, the load button and the
 * FSM. Scenes registers builders that SceneManager runs when a scene loads, and those builders
 * fill popUp and loader, so a test reads them only after loading that scene. Level builds two
 * pickups, a player under a Rig, the UI and the inventory, and adds a GameManager only in Level
 * itself. Saves are JSON at SavePath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class GameFlowTests : HostTest
{
    /// <summary>
    /// Set by the Menu and SceneLoader builders each time those scenes load.
    /// </summary>
    GameObject popUp;
    SceneLoader loader;

    static string Active { get { return SceneManager.GetActiveScene().name; } }
    static string SavePath { get { return Application.persistentDataPath + "/Save"; } }

    void Scenes()
    {
        SceneManager.AddScene("Menu", () =>
        {
            GameManager manager = Go("GameManager").AddComponent<GameManager>();
            popUp = Go("PopUp", manager.transform);
            popUp.SetActive(false);
            manager.SetField("m_googleWorkaroundPopUp", popUp);
        });
        SceneManager.AddScene("SceneLoader", () =>
        {
            loader = Go("Loader").AddComponent<SceneLoader>();
            loader.plate1 = Go("Plate1").transform;
            loader.plate2 = Go("Plate2").transform;
            loader.plate2.gameObject.SetActive(false);
            loader.SetField("m_progressBar", Go("Bar").AddComponent<Image>());
        });
        SceneManager.AddScene("TreppenhausScene", () => Level(false));
        SceneManager.AddScene("Level", () => Level(true));
        foreach (string name in new[] { "LoftOptimized", "Shop", "Impressum" }) SceneManager.AddScene(name, null);
    }

    static void Level(bool withManager)
    {
        foreach (string id in new[] { "Coin", "Tissue" })
        {
            // Both pickups sit at (10, 0, 10) with a collider and an id that Inventory.PickupItem
            // and the save's itemID use.
            GameObject item = Go(id, null, new Vector3(10, 0, 10));
            item.AddComponent<BoxCollider>();
            item.AddComponent<InteractablePickup>().SetField("interactableID", id);
        }
        // The player stands 1.6 above its Rig, which is why a rig saved at (1, 0, 2) restores the
        // player to (1, 1.6, 2).
        GameObject player = Go("Player", Go("Rig").transform, new Vector3(0, 1.6f, 0));
        GameObject indicator = Go("Indicator");
        indicator.AddComponent<MeshRenderer>();
        player.AddComponent<PlayerController>().SetField("teleportIndicatorPrefab", Engine.MakePrefab(indicator));
        UIManager ui = Go("UI").AddComponent<UIManager>();
        ui.inventoryReticle = Go("Reticle", ui.transform).AddComponent<RectTransform>();
        ui.objectUI = Go("ObjectUI", ui.transform);
        Go("Inventory").AddComponent<Inventory>();
        if (withManager) Go("GameManager").AddComponent<GameManager>();
    }

    /// <summary>
    /// Resets the manager and clears the player and inventory singletons before reloading Level, so
    /// that the new scene's player and inventory become the instances and the game starts fresh.
    /// </summary>
    static void Relaunch()
    {
        GameManager.Instance.Reset();
        PlayerController.Instance = null;
        Inventory.Instance = null;
        SceneManager.LoadScene("Level");
    }

    [Fact]
    public void ApartmentStartGoesThroughLoaderAndASecondManagerDestroysItself()
    {
        Scenes();
        SceneManager.LoadScene("Menu");
        GameManager manager = GameManager.Instance;
        manager.StartGame(true);
        Assert.Equal("SceneLoader", Active);
        RunUntil(() => Active == "LoftOptimized");
        Assert.Equal(GameManager.GameState.PlayAnonTrailer, manager.CurrentState);

        // Loading Menu again builds a second GameManager, which must destroy itself and leave the
        // first as Instance.
        SceneManager.LoadScene("Menu");
        Assert.Same(manager, GameManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndShowTheAndroidPopUpUntilRebootDone()
    {
        Application.platform = RuntimePlatform.Android;
        Scenes();
        SceneManager.LoadScene("Menu");
        GameManager manager = GameManager.Instance;
        // Hides the pop-up first, so each check sees only what that one action did.
        void Press(Action button, bool shown)
        {
            popUp.SetActive(false);
            button();
            Assert.Equal(shown, popUp.activeSelf);
        }

        Press(manager.TeaserScene, true);
        Assert.Equal("Anon_Teaser.mp4", Handheld.lastMovie);
        Press(manager.Shop, false);
        Assert.Equal("Shop", Active);
        Press(manager.ShowImpressum, true);
        Assert.Equal("Impressum", Active);
        Press(manager.BackAlley, true);

        // Once a RebootDone exists and a frame has run, none of the actions show the pop-up any
        // more.
        Go("Reboot").AddComponent<RebootDone>();
        Engine.Frame();
        Press(manager.TeaserScene, false);
        Press(manager.ShowImpressum, false);
        Press(manager.BackAlley, false);
    }

    [Fact]
    public void BackButtonTogglesItsPanelAndResetsTheManagerOnTheWayToTheMenu()
    {
        Scenes();
        SceneManager.LoadScene("Menu");
        GameManager manager = GameManager.Instance;
        manager.Shop();
        GameObject panel = Go("Panel");
        BackButton back = Go("Back").AddComponent<BackButton>().SetField("m_Panel", panel);
        Engine.Frame();
        Assert.False(panel.activeSelf);
        back.ShowPanel();
        Assert.True(panel.activeSelf);
        back.HidePanel();
        Assert.False(panel.activeSelf);

        // A stale entry is put in the static pickup table to show that BackToMenu clears it.
        InteractablePickup.pickupItems["Coin"] = null;
        back.BackToMenu();
        Assert.Equal("Menu", Active);
        // The old manager is destroyed and the Menu scene builds a new one.
        Assert.False(manager);
        Assert.Empty(InteractablePickup.pickupItems);
        Assert.True(GameManager.Instance);
    }

    [Fact]
    public void GameOverPlaysTheVideoThenOffersRetryThroughTheLoader()
    {
        Scenes();
        SceneManager.LoadScene("Menu");
        GameObject hud = Go("Hud"), retry = Go("Retry"), panel = Go("GameOverPanel");
        retry.SetActive(false);
        panel.SetActive(false);
        VideoPlayer video = Go("Video").AddComponent<VideoPlayer>();
        video.playOnAwake = false;
        // playOnAwake is off so the video starts only through PlayVideo; its 20 s length outlasts
        // the 6.1 s the test runs.
        video.clip = new VideoClip { length = 20 };
        PostProcessingBehaviour post = Go("Camera").AddComponent<PostProcessingBehaviour>();
        GameOverController over = Go("GameOver").AddComponent<GameOverController>().SetField("m_VideoPlayer", video)
            .SetField("m_RetryButton", retry).SetField("m_PostProcessing", post).SetField("m_UIElements", new List<GameObject> { hud });
        UIManager ui = Go("UI").AddComponent<UIManager>();
        ui.gameOver = panel;
        Engine.Frame();

        ui.GameOver();
        over.PlayVideo();
        Assert.False(hud.activeSelf);
        Assert.True(video.isPlaying);
        Assert.False(post.enabled);
        // The panel appears between 2.9 and 3.1 s after PlayVideo and the retry button between 5.9
        // and 6.1 s (2.9 + 0.2 + 2.8, then + 0.2).
        RunFor(2.9f);
        Assert.False(panel.activeSelf);
        RunFor(0.2f);
        Assert.True(panel.activeSelf);
        RunFor(2.8f);
        Assert.False(retry.activeSelf);
        RunFor(0.2f);
        Assert.True(retry.activeSelf);

        over.RetryScene();
        Assert.Equal("SceneLoader", Active);
        RunUntil(() => Active == "TreppenhausScene");
    }

    [Fact]
    public void DebugLoadManagerOutsideTheMenuLoadsTheSaveAtAwake()
    {
        SceneManager.AddScene("Menu", null);
        SceneManager.AddScene("Debug", () => Go("GameManager").AddComponent<GameManager>().debugLoad = true);
        // With debugLoad set outside the menu, the manager loads the save during Awake; with no
        // save file it logs Reboot: 0.
        SceneManager.LoadScene("Debug");
        Assert.False(SaveManager.Instance.HasSaveFile);
        Assert.Contains("Reboot: 0", Logs);

        // Reset lets the reloaded scene's manager become Instance, and the written state 2 comes
        // back as BackAlleyMessage.
        GameManager.Instance.Reset();
        File.WriteAllText(SavePath, "{\"gameManagerState\":{\"state\":2}}");
        SceneManager.LoadScene("Debug");
        Assert.Equal(GameManager.GameState.BackAlleyMessage, GameManager.Instance.CurrentState);
    }

    [Fact]
    public void LoaderBarFollowsProgressAndPlatesSwapOnlyOnSlowLoads()
    {
        Scenes();
        SceneManager.AddScene("Next", null);
        // Run once with 0.02 s frames and once with 1 s frames: plate 2 may show only when the bar
        // is past half and more than 6 s have passed, exactly one plate is active on every frame,
        // and only the slow run gets as far as the swap.
        foreach (float dt in new[] { 0.02f, 1f })
        {
            SceneLoader.SetNextScene("Next");
            SceneManager.LoadScene("SceneLoader");
            GameObject plate1 = loader.plate1.gameObject, plate2 = loader.plate2.gameObject;
            Image bar = GameObject.Find("Bar").GetComponent<Image>();
            Engine.Frame(dt);
            float start = Time.time;
            List<float> fills = new List<float>();
            bool swapped = false;
            while (Active == "SceneLoader")
            {
                Assert.Equal(bar.fillAmount > 0.5f && Time.time - start > 6f, plate2.activeSelf);
                Assert.NotEqual(plate1.activeSelf, plate2.activeSelf);
                fills.Add(bar.fillAmount);
                swapped |= plate2.activeSelf;
                Engine.Frame(dt);
            }
            Assert.Equal(0f, fills[0]);
            Assert.True(fills.Last() > 0.5f);
            Assert.Equal(dt > 0.5f, swapped);
        }

        PlateChanger changer = Go("Changer").AddComponent<PlateChanger>();
        changer.plate1 = Go("P1").transform;
        changer.plate2 = Go("P2").transform;
        changer.plate2.gameObject.SetActive(false);
        Engine.Frame();
        // PlateChanger swaps its plates between 4.9 and 5.1 s after it starts.
        RunFor(4.9f);
        Assert.False(changer.plate2.gameObject.activeSelf);
        RunFor(0.2f);
        Assert.True(changer.plate2.gameObject.activeSelf);
        Assert.False(changer.plate1.gameObject.activeSelf);
    }

    [Fact]
    public void SaveWritesTheRunningGameAndLoadRestoresItInAFreshScene()
    {
        Scenes();
        SceneManager.LoadScene("Menu");
        GameManager.Instance.BackAlley();
        RunUntil(() => Active == "TreppenhausScene");
        Transform rig = GameObject.Find("Rig").transform;
        rig.position = new Vector3(1, 0, 2);
        rig.rotation = Quaternion.Euler(0, 90, 0);
        Inventory.Instance.PickupItem("Coin");
        Inventory.Instance.PickupItem("Tissue");
        SaveManager.Instance.SaveGame();

        JObject json = JObject.Parse(File.ReadAllText(SavePath));
        Assert.Equal(1, (int)json["gameManagerState"]["state"]);
        Assert.Equal(1, (int)json["gameManagerState"]["scene"]);
        Assert.False((bool)json["gameManagerState"]["foundRing"]);
        Assert.Equal(2f, (float)json["playerControllerState"]["position"]["z"], 3);
        Assert.Equal("Tissue", (string)json["inventoryState"]["slots"][1]["itemID"]);

        // Checked after each way of loading: the state, the player's pose from the rig, both items
        // in their slots, and the picked-up objects gone from the scene.
        void AssertRestored()
        {
            Assert.Equal(GameManager.GameState.BackAlley, GameManager.Instance.CurrentState);
            Transform player = PlayerController.Instance.transform;
            Assert.True(Vector3.Distance(new Vector3(1, 1.6f, 2), player.position) < 1e-3f);
            Assert.InRange(player.eulerAngles.y, 89.9f, 90.1f);
            Assert.Equal(new[] { "Coin", "Tissue" }, Inventory.Instance.slots.Where(s => s.containsItem).Select(s => s.itemID));
            Assert.Null(GameObject.Find("Coin"));
            Assert.Null(GameObject.Find("Tissue"));
        }
        // First way: back to the menu, then StartGame(false) loads the save through the loader;
        // one more frame is needed before the restored state holds.
        Go("Back").AddComponent<BackButton>().BackToMenu();
        GameManager.Instance.StartGame(false);
        Assert.Equal("SceneLoader", Active);
        RunUntil(() => Active == "TreppenhausScene");
        Engine.Frame();
        AssertRestored();

        // Second way: a fresh Level starts at PlayAnonTrailer and LoadGame restores it in place;
        // picking up a third item must still find a free slot.
        Relaunch();
        Assert.Equal(GameManager.GameState.PlayAnonTrailer, GameManager.Instance.CurrentState);
        SaveManager.Instance.LoadGame();
        AssertRestored();
        Inventory.Instance.PickupItem("Box");
        Assert.True(Inventory.Instance.HasItem("Box"));
        Assert.DoesNotContain("Not enough Inventory Slots!", Logs);

        // Third way: DebugLoad restores from the saved text alone, with the file deleted, and must
        // not write it again.
        string text = File.ReadAllText(SavePath);
        File.Delete(SavePath);
        Relaunch();
        SaveManager.Instance.DebugLoad(text);
        AssertRestored();
        Assert.False(File.Exists(SavePath));
    }

    [Fact]
    public void LoadGameButtonIsEnabledAndWhiteOnlyWithASave()
    {
        GameObject go = Go("LoadGame");
        Button button = go.AddComponent<Button>();
        go.AddComponent<Image>();
        Text text = Go("Label").AddComponent<Text>();
        go.AddComponent<LoadGameButton>().SetField("grayText", text);
        // With no save file the button is disabled and its label gray; after SaveGame, one more
        // frame makes it enabled and white.
        Engine.Frame();
        Assert.False(button.enabled);
        Assert.Equal(Color.gray, text.color);
        SaveManager.Instance.SaveGame();
        Engine.Frame();
        Assert.True(button.enabled);
        Assert.Equal(Color.white, text.color);
    }

    enum Phase { Idle, Run }

    /// <summary>
    /// State methods are private and named after the enum members; Run has only an Enter method, so
    /// its missing Update and Exit are skipped without error.
    /// </summary>
    class Owner
    {
        public readonly List<string> Calls = new List<string>();
        void Idle_Enter() { Calls.Add("Idle_Enter"); }
        void Idle_Update() { Calls.Add("Idle_Update"); }
        void Idle_Exit() { Calls.Add("Idle_Exit"); }
        void Run_Enter() { Calls.Add("Run_Enter"); }
    }

    [Fact]
    public void FsmCallsStateMethodsByNameAndRunsActionsOnChange()
    {
        Owner owner = new Owner();
        FSM<Phase> fsm = new FSM<Phase>();
        fsm.Init(owner, Phase.Idle, () => owner.Calls.Add("save"));
        fsm.Start();
        // Frame(0.5f) makes deltaTime 0.5, so two Idle updates give TimeInState 1, and the one
        // update after the change gives 0.5 because the change resets it.
        Engine.Frame(0.5f);
        fsm.Update();
        fsm.Update();
        Assert.Equal(1f, fsm.TimeInState, 3);
        // Changing state calls Idle_Exit, then the action given to Init, then Run_Enter.
        fsm.ChangeState(Phase.Run);
        fsm.Update();
        Assert.Equal(Phase.Run, fsm.CurrentState);
        Assert.Equal(0.5f, fsm.TimeInState, 3);
        Assert.Equal(new[] { "Idle_Enter", "Idle_Update", "Idle_Update", "Idle_Exit", "save", "Run_Enter" }, owner.Calls);
        // int is not an enum, and FSM<int> must throw on construction.
        Assert.Throws<Exception>(() => new FSM<int>());
    }
}
