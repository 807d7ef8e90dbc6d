using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that loads all sprites to a dictionary
/// </summary>
public class InventorySpriteDatabase
{
    /// <summary>
    /// Built on first Instance access, which loads every sprite under Resources/InventoryTextures
    /// once.
    /// </summary>
    private static InventorySpriteDatabase sInstance;
    //Dictionary that holds the key and sprite
    private Dictionary<string, Sprite> spriteDatabase;

    private InventorySpriteDatabase()
    {
        Init();
    }

    /// <summary>
    /// Gets the sprite database instance
    /// </summary>
    public static InventorySpriteDatabase Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new InventorySpriteDatabase();
            }
            return sInstance;
        }
    }

    private void Init()
    {
        spriteDatabase = new Dictionary<string, Sprite>();
        Sprite[] sprites = Resources.LoadAll<Sprite>("InventoryTextures");
        foreach (Sprite s in sprites)
        {
            // Add throws on a repeated key, so sprite names in that folder must be unique.
            spriteDatabase.Add(s.name, s);
        }
    }

    /// <summary>
    /// Checks if there's a sprite associated to key
    /// </summary>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public bool HasSprite(string spriteName)
    {
        return spriteDatabase.ContainsKey(spriteName);
    }
    /// <summary>
    /// Gets sprite associated to key
    /// </summary>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public Sprite GetSprite(string spriteName)
    {
        // Throws KeyNotFoundException for an unknown name. Call HasSprite first when the name may
        // be absent.
        return spriteDatabase[spriteName];
    }
}
