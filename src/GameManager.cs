/*
 * Keeps one game manager alive across scene loads, drives the game's state machine, and moves
 * between start, loading and level scenes. The nested State class captures the found flags, state
 * and scene for saving through the save manager. It restores them by re-initializing the FSM with
 * Autosave as the action that runs on every state change. StartGame picks the scene and either
 * prepares the FSM for a new game or loads a saved one. It then starts the FSM after a short
 * delay, and from then on Update advances it every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    public bool debugLoad;

    public static GameManager Instance;

    /// <summary>
    /// Stays false until StartFSM runs, so Update does not drive the FSM before it has been
    /// initialized and started.
    /// </summary>
    bool gameIsRunning;

    bool foundLetter;
    bool foundRing;

    FSM<GameState> fsm;

    public GameState CurrentState { get { return fsm.CurrentState; } }


    enum CurrentScene
    {
        Apartment,
        BackAlley,
        Impressum,
        Teaser,
        Shop,
        GameOver
    }
    private CurrentScene currentScene;

    private string menuScene = "Menu";
    private string apartmentScene = "LoftOptimized";
    private string stairwayScene = "TreppenhausScene";
    private string impressumScene = "Impressum";
    private string teaserScene = "Teaser";
    private string shopScene = "Shop";
    private string gameoverScene = "GameOver";

    [SerializeField]
    private GameObject m_googleWorkaroundPopUp;

    public enum GameState
    {
        PlayAnonTrailer,
        BackAlley,
        BackAlleyMessage,
        BackAlleyMessageOver,
        UnderArrest,
        TargetReached
    }

    [Serializable] //probably removeable, because of newtonsoft
    public class State
    {
        /// <summary>
        /// JsonProperty lets Newtonsoft serialize these private fields.
        /// </summary>
        [JsonProperty] bool foundLetter;
        [JsonProperty] bool foundRing;

        [JsonProperty] GameState state;
        [JsonProperty] CurrentScene scene;

        /// <summary>
        /// A null argument leaves the defaults in place: both flags false, PlayAnonTrailer and
        /// Apartment.
        /// </summary>
        public State(GameManager obj)
        {
          
            if (obj == null) return;
            state = obj.CurrentState;
            foundLetter = obj.foundLetter;
            foundRing = obj.foundRing;
            scene = obj.currentScene;

        }

        public void RestoreState(GameManager obj)
        {
            if (obj == null) return;
          
            // Re-initializing makes the saved state current and passes Autosave again, so each
            // later state change saves.
            obj.fsm.Init(obj, state, obj.Autosave);

            obj.foundRing = foundRing;
            obj.foundLetter = foundLetter;
            obj.currentScene = scene;

        }
    }

    public void LoadGame()
    {
        SaveManager.Instance.LoadGame();
    }

    public void ShowImpressum()
    {
        if (m_googleWorkaroundPopUp)
        {
            // A missing Reboot preference counts as 0, so on Android the pop-up shows until that
            // preference holds another value.
            if (PlayerPrefs.GetInt("Reboot", 0) == 0 && Application.platform == RuntimePlatform.Android)
            {
                m_googleWorkaroundPopUp.SetActive(true);
            }
        }

        SceneManager.LoadScene(impressumScene);
    }

    public void BackAlley()
    {
        currentScene = CurrentScene.BackAlley;
        StartGame(true);
    }

    public void TeaserScene()
    {
        if (m_googleWorkaroundPopUp)
        {
            if (PlayerPrefs.GetInt("Reboot", 0) == 0 && Application.platform == RuntimePlatform.Android)
            {
                m_googleWorkaroundPopUp.SetActive(true);
            }
        }
        // Any input cancels the movie.
        Handheld.PlayFullScreenMovie("Anon_Teaser.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    public void Shop()
    {
        currentScene = CurrentScene.Shop;
        SceneManager.LoadScene(shopScene);
    }

    public void StartGame(bool newGame)
    {
        Debug.Log("Reboot: " + PlayerPrefs.GetInt("Reboot", 0));
        if (m_googleWorkaroundPopUp)
        {
            if (PlayerPrefs.GetInt("Reboot", 0) == 0 && Application.platform == RuntimePlatform.Android)
            {
                m_googleWorkaroundPopUp.SetActive(true);
            }
        }

        if (!newGame)
        {
            // The handler removes itself after one use, so it acts only on the first scene loaded
            // that is not the loading screen.
            SceneManager.sceneLoaded += SceneLoaded;
        }

        if (newGame == false)
        {
            //In a level the savegame is loaded now; in the start scene (index 0) this reads the scene to load, and SceneLoaded restores the rest there
            LoadGame();
        }

        // In the scene with build index 0, Apartment and BackAlley go through the SceneLoader
        // scene, and other scene values load nothing here.
        if (SceneManager.GetActiveScene().buildIndex == 0)//dirty but works, need to go through loading screen
        {
            switch (currentScene)
            {
                case CurrentScene.Apartment:
                    SceneLoader.SetNextScene(apartmentScene);
                    SceneManager.LoadScene("SceneLoader");
                    break;
                case CurrentScene.BackAlley:
                    SceneLoader.SetNextScene(stairwayScene);
                    SceneManager.LoadScene("SceneLoader");
                    break;
                default:
                    break;
            }
        }

        // currentScene starts as Apartment, its first member, so a new game with no scene chosen
        // begins in PlayAnonTrailer. A loaded game skips both branches.
        if (newGame && currentScene == CurrentScene.BackAlley)
        {
            fsm.Init(this, GameState.BackAlley, Autosave);
        }
        else if (newGame && currentScene == CurrentScene.Apartment)
        {
            fsm.Init(this, GameState.PlayAnonTrailer, Autosave);
        }


        // StartFSM is called by name 0.1 s later through Invoke, so renaming that method stops
        // this call without a compile error.
        Invoke("StartFSM", 0.1f);
    }

    public void RetryScene()
    {
        SceneLoader.SetNextScene(stairwayScene);
        SceneManager.LoadScene("SceneLoader");
    }

    private void StartFSM()
    {
        fsm.Start();
        gameIsRunning = true;

        // Removing before adding keeps the handler from being attached twice when StartFSM runs
        // again.
        InteractableItem.OnGlobalInteract -= NextLevelDoor;
        InteractableItem.OnGlobalInteract += NextLevelDoor;
    }

    private void NextLevelDoor(string item)
    {
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "SceneLoader") return; //the loading screen comes before the saved scene
        LoadGame();
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    void Awake()
    {
        // A later GameManager, such as one placed in a reloaded scene, destroys itself so Instance
        // stays the first one.
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        fsm = new FSM<GameState>();

        Instance = this;

        // Outside the start scene, debugLoad loads the save and continues it. Otherwise a new game
        // starts in the current scene.
        if (SceneManager.GetActiveScene().buildIndex != 0 && debugLoad)
        {
            LoadGame();
        }
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            StartGame(!debugLoad);
        }
    }

    void Update()
    {
        if (!gameIsRunning) return;

        fsm.Update();
    }


    public void Reset()
    {
        // Clearing Instance before destroying the object lets the next GameManager's Awake become
        // the instance.
        Instance = null;
        InteractableItem.OnGlobalInteract -= NextLevelDoor;
        InteractablePickup.pickupItems = new Dictionary<string, InteractablePickup>();
        Destroy(this.gameObject);
    }

    private void Autosave()
    {
        SaveManager.Instance.SaveGame();
    }

    public void PinCodeCorrect()
    {
        currentScene = CurrentScene.GameOver;
        SceneLoader.SetNextScene(gameoverScene);
        SceneManager.LoadScene("GameOver");
    }
    



    //States______________
 
    void PlayAnonTrailer_Enter()
    {

    }

    void PlayAnonTrailer_Update()
    {

    }
}
