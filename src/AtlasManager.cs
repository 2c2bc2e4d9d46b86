/*
 * Lazily created singleton that caches SpriteAtlas assets loaded by name from Resources/Atlases
 * and returns sprites from them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AtlasManager
{
    
    public static AtlasManager _instance;

    private Dictionary<string, SpriteAtlas> atlasDic = new Dictionary<string, SpriteAtlas>();

    public static AtlasManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AtlasManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A failed load is not cached and returns null, so each later call for that atlas retries
    /// Resources.Load; loaded atlases stay cached for the life of the instance.
    /// </summary>
    public Sprite GetSpriteByName(string atlasName,string spriteName)
    {
        SpriteAtlas atlas = null;
        if (atlasDic.ContainsKey(atlasName))
        {
            atlas = atlasDic[atlasName];
        }
        else
        {
            atlas = Resources.Load<SpriteAtlas>("Atlases/"+atlasName);
            if (atlas != null)
            {
                atlasDic.Add(atlasName, atlas);
            }
            else
            {
                return null;
            }
        }
        return atlas.GetSprite(spriteName);
    }

}
