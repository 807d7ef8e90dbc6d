using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Singleton that holds all data for items
/// </summary>
public class ItemDatabase
{
    private static ItemDatabase sInstance;
    //Dictionary that holds the key and the Item Data
    private Dictionary<string, ItemData> database;

    private ItemDatabase()
    {

        Init();
    }

    /// <summary>
    /// Returns instance of singleton
    /// </summary>
    public static ItemDatabase Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ItemDatabase();
            }
            return sInstance;
        }
    }

    private void Init()
    {
        // Items.json must be an object that maps each item key to the ItemData fields. prefab is
        // ignored by JSON and filled in below.
        database = JsonConvert.DeserializeObject<Dictionary<string, ItemData>>(Resources.Load<TextAsset>("Items").text);

        GameObject[] prefabs = Resources.LoadAll<GameObject>("ItemPrefabs");
        //Grab every key
        List<string> keys = new List<string>(database.Keys);
        //Assign the prefab gameobject
        foreach (string key in keys)
        {
            // A prefab matches when its GameObject name equals the item key. The first match wins.
            // With no match prefab stays null and only a warning is logged.
            database[key].prefab = prefabs.FirstOrDefault(x => x.name == key);
            //Show a warning if no prefab was found
            if (database[key].prefab == null)
            {
                Debug.LogWarning("WARNING: " + key + " is missing a prefab in Resources/ItemPrefabs/ !");
            }
        }
    }

    /// <summary>
    /// Gets the item with the key associated
    /// </summary>
    /// <param name="key">The item key</param>
    /// <returns></returns>
    public ItemData GetData(string key)
    {
        // An unknown key logs an error and returns null rather than throwing, so callers must
        // check for null.
        if (!database.ContainsKey(key))
        {
            Debug.LogError("Item key does not exist in Item.json! " + key);
            return null;
        }
        return database[key];
    }

    /// <summary>
    /// Item data
    /// </summary>
    public class ItemData
    {
        //List of ItemIDs inside the item
        public string[] containsItems;
        //Throwable strength
        public int throwStrength;
        //If item can be picked up
        public bool pickup;
        //Prefab that is assigned by key
        [JsonIgnore]
        public GameObject prefab;
    }
}
