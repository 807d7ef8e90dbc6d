using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part for the start of the game: the scenes built in code as the engine would load them,
// and the player's taps and presses, from the menu through the loading screen and the stairway's
// code panel to the GameOver scene.
public static class StartFlow
{
    public const string RightCode = "1234";

    public static void Main()
    {
        RegisterScenes();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        NewGame();
        RunUntilScene("TreppenhausScene");
        Run(1.5f);
        TapScreenCenter();
        Run(0.5f);
        EnterCode("1111");
        EnterCode(RightCode);
        RunUntilScene("GameOver");
        Debug.Log("Active scene: " + SceneManager.GetActiveScene().name);
    }

    public static void RegisterScenes()
    {
        SceneManager.AddScene("Menu", () => new GameObject("GameManager").AddComponent<GameManager>());
        SceneManager.AddScene("SceneLoader", BuildLoader);
        SceneManager.AddScene("TreppenhausScene", BuildStairway);
        SceneManager.AddScene("GameOver", () => new GameObject("GameOver").AddComponent<GameOverController>());
    }

    // The menu's New Game button.
    public static void NewGame() { GameManager.Instance.BackAlley(); }

    public static void TapScreenCenter()
    {
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.SetTouches(new Touch { position = center, phase = TouchPhase.Began, tapCount = 1 });
        Engine.Frame();
        Input.SetTouches(new Touch { position = center, phase = TouchPhase.Ended, tapCount = 1 });
        Engine.Frame();
        Input.SetTouches();
        Engine.Frame();
    }

    // The code panel's digit buttons, pressed in turn.
    public static void EnterCode(string code)
    {
        foreach (char c in code)
        {
            GameObject.Find("Digit" + c).GetComponent<InteractableCodePanelDigit>().ActivateThisButton(c - '0');
            Engine.Frame();
        }
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f) Engine.Frame();
    }

    public static void RunUntilScene(string name)
    {
        for (int i = 0; i < 2000 && SceneManager.GetActiveScene().name != name; i++) Engine.Frame();
    }

    static void BuildLoader()
    {
        SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        loader.plate1 = new GameObject("Plate1").transform;
        loader.plate2 = new GameObject("Plate2").transform;
        loader.plate2.gameObject.SetActive(false);
        loader.SetField("m_progressBar", new GameObject("ProgressBar").AddComponent<Image>());
    }

    static void BuildStairway()
    {
        GameObject rig = new GameObject("PlayerRig");
        GameObject player = new GameObject("Player") { tag = "MainCamera" };
        player.transform.SetParent(rig.transform, false);
        player.transform.localPosition = new Vector3(0, 1.6f, 0);
        Camera camera = player.AddComponent<Camera>();
        GameObject indicator = new GameObject("TeleportIndicator");
        indicator.SetActive(false);
        indicator.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.SetField("mainCamera", camera).SetField("teleportIndicatorPrefab", Engine.MakePrefab(indicator));

        GameObject voice = new GameObject("VoicePlayer");
        voice.AddComponent<AudioSource>();
        voice.AddComponent<VoicePlayer>();
        new GameObject("TextUI").AddComponent<TextUI>().SetField("subtitleText", new GameObject("Subtitle").AddComponent<Text>());

        AtmoSnapshots atmo = new GameObject("AtmoSnapshots").AddComponent<AtmoSnapshots>();
        atmo.InitAtmoResonance = atmo.WakeUpAtmoResonance = atmo.InitAtmoNonResonance = atmo.WakeUpAtmoNonResonance = new AudioMixerSnapshot();
        atmo.MusicInit = new AudioMixerSnapshot { name = "MusicInit" };
        atmo.MusicFadeOut = new AudioMixerSnapshot { name = "MusicFadeOut" };
        atmo.AtmoFadeOutResonance = atmo.AtmoFadeOutNonResonance = new AudioMixerSnapshot { name = "AtmoFadeOut" };

        GameObject panel = new GameObject("CodePanel");
        InteractableCodePanelDigit[] digits = new InteractableCodePanelDigit[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject digit = new GameObject("Digit" + i);
            digit.transform.SetParent(panel.transform, false);
            digits[i] = digit.AddComponent<InteractableCodePanelDigit>();
        }
        panel.AddComponent<InteractableCodePanel>().SetField("code", RightCode).SetField("digits", digits).SetField("atmoSnapshot", atmo)
            .SetField("wrongCodeText", new GameObject("WrongCode").AddComponent<Text>())
            .SetField("currentCodeText", new GameObject("CurrentCode").AddComponent<Text>());

        GameObject codeLock = new GameObject("CodeLock");
        codeLock.transform.position = new Vector3(0, 1.6f, 2f);
        codeLock.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
        AudioSource codeAudio = codeLock.AddComponent<AudioSource>();
        codeAudio.clip = AudioClip.Create("SamsonShitPincode", 2000, 1, 1000, false);
        InteractableTrigger trigger = codeLock.AddComponent<InteractableTrigger>();
        codeLock.AddComponent<ActivateCodePanel>().SetField("m_codePanel", panel).SetField("m_Trigger", trigger)
            .SetField("m_codeAudio", codeAudio).SetField("m_PlayerCont", controller);

        GameObject door = new GameObject("RightDoor");
        door.transform.position = new Vector3(0, 1f, 3f);
        GameObject tutorial = new GameObject("TutorialController");
        tutorial.AddComponent<TutorialController>().SetField("m_PlayerTransform", player.transform).SetField("m_PlayerCont", controller)
            .SetField("m_rightDoor", door.transform).SetField("m_codePanel", panel).SetField("tutorialAnimator", tutorial.AddComponent<Animator>())
            .SetField("introCam", new GameObject("IntroCam")).SetField("mainCam", new GameObject("MainCam")).SetField("thirdCam", new GameObject("ThirdCam"));
    }
}
