using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that keeps a database of each closed caption key.
/// </summary>
public class KeyDatabase
{
    private static KeyDatabase sInstance;
    //Dictionary that has the list of keys and applies index 0 as the category and 1 as the corresponding caption
    private Dictionary<string, string[]> keys;

    private KeyDatabase()
    {
        Init();
    }

    /// <summary>
    /// Gets instance of the singleton
    /// </summary>
    public static KeyDatabase Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new KeyDatabase();
            }
            return sInstance;
        }
    }

    private void Init()
    {
        // Keys.json must map each caption key to a string array. Callers read index 1 as the
        // caption, so each array needs at least two entries.
        keys = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(Resources.Load<TextAsset>("Keys").text);
    }

    /// <summary>
    /// Gets the caption 
    /// </summary>
    /// <param name="key">The closed caption keey</param>
    /// <returns></returns>
    public string[] GetKey(string key)
    {
        // Throws KeyNotFoundException for an unknown key, so check HasKey first. The stored array
        // is returned, so a caller's edits change later lookups.
        return keys[key];
    }

    /// <summary>
    /// Checks if the key exists within the keys
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool HasKey(string key)
    {
        return keys.ContainsKey(key);
    }
}
