/*
 * Saves and loads game progress as indented JSON in one file under the app's persistent data path.
 * The lazily created singleton reads that file on first access. SaveGame captures the game
 * manager, player controller and inventory singletons into SaveData and writes it. LoadGame reads
 * the file again and pushes the stored state back into those same singletons.
 */
using UnityEngine;
using System;
using System.IO;
using Newtonsoft.Json;

public class SaveManager
{
    private static SaveManager sInstance;

    [Serializable]
    public class SaveData
    {
        [JsonProperty]
        private GameManager.State gameManagerState;

        [JsonProperty]
        private PlayerController.State playerControllerState;

        [JsonProperty]
        private Inventory.State inventoryState;

        /// <summary>
        /// Json.NET also calls this public constructor when deserializing, so a load first captures
        /// the live state and then overwrites each field found in the JSON.
        /// </summary>
        public SaveData()
        {
            gameManagerState = new GameManager.State(GameManager.Instance);
            playerControllerState = new PlayerController.State(PlayerController.Instance);
            inventoryState = new Inventory.State(Inventory.Instance);
        }

        public void RestoreState()
        {
            // Restores in a fixed order: game manager, then player controller, then inventory.
            gameManagerState.RestoreState(GameManager.Instance);
            playerControllerState.RestoreState(PlayerController.Instance);
            inventoryState.RestoreState(Inventory.Instance);
        }
    }

    private SaveData saveData;
    private bool hasSave;

    private SaveManager()
    {
        Init();
    }

    public static SaveManager Instance
    {
        get
        {
            if(sInstance == null)
            {
                // Construction runs Init, so the first access to Instance reads the save file from
                // disk.
                sInstance = new SaveManager();
            }
            return sInstance;
        }
    }

    private string SavePath
    {
        get
        {
            // The file is named Save, with no extension.
            return Application.persistentDataPath + "/Save";
        }
    }

    public bool HasSaveFile
    {
        get
        {
            return hasSave;
        }
    }

    private void Init()
    {
        TryLoadSaveFile();
    }

    /// <summary>
    /// Sets hasSave to true once the file is read; with no file it returns, leaving hasSave as it is.
    /// An unreadable file still throws from ReadAllText.
    /// </summary>
    private void TryLoadSaveFile()
    {
        if (!File.Exists(SavePath)) { return; }

        string json = File.ReadAllText(SavePath);

        saveData = JsonConvert.DeserializeObject<SaveData>(json);

        hasSave = true;
    }

    public void SaveGame()
    {
        saveData = new SaveData();

        string json = JsonConvert.SerializeObject(saveData, Formatting.Indented);

        // WriteAllText creates the file or replaces it whole.
        File.WriteAllText(SavePath, json);

        hasSave = true;
    }

    public void LoadGame()
    {
        // If the file is gone after an earlier save or load in this session, hasSave stays true
        // and the previous in-memory data is restored.
        TryLoadSaveFile();

        if (!hasSave) { return; }

        saveData.RestoreState();
    }

    /// <summary>
    /// Restores from a given JSON string without touching the file, and marks a save as present
    /// although nothing is written.
    /// </summary>
    public void DebugLoad(string data)
    {
        saveData = JsonConvert.DeserializeObject<SaveData>(data);

        hasSave = true;

        saveData.RestoreState();
    }
}
