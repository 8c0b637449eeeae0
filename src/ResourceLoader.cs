/*
 * Loads prefabs, sprites and textures from Resources by short name and keeps each result in a
 * per-type cache held by one lazily created shared instance, so repeated requests return the same
 * loaded asset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ResourceLoader
{
    #region Singleton
    private static ResourceLoader instance = null;
    public static ResourceLoader Get
    {
        get
        {
            if (instance == null)
            {
                instance = new ResourceLoader();
            }
            return instance;
        }
    }
    #endregion

    Dictionary<string, Transform> DicResourceLoad = new Dictionary<string, Transform>();
    Dictionary<string, Sprite> DicImageResourceLoad = new Dictionary<string, Sprite>();
    Dictionary<string, Texture> DicTextureResourceLoad = new Dictionary<string, Texture>();
    /// <summary>
    /// Prefabs load from Prefabs/&lt;name&gt;. Sprites and textures both load from
    /// Image/&lt;name&gt; but are cached separately.
    /// </summary>
    private readonly string PrefabPath = "Prefabs/{0}";
    private readonly string ImagePath = "Image/{0}";

    // 원본 읽기
    public Transform GetLoadResources(string strName)
    {
        // 체크 
        if (DicResourceLoad.ContainsKey(strName))
        {
            return DicResourceLoad[strName];
        }

        Transform prefab = Resources.Load<Transform>(string.Format(PrefabPath, strName));
        // A missing asset loads as null and that null is cached too, so later calls return null
        // without trying again.
        DicResourceLoad.Add(strName, prefab);

        // Returns the loaded prefab asset, not a scene instance of it.
        return prefab;
    }

    // 원본 읽기
    public Sprite GetLoadResourcesImage(string strName)
    {
        // 체크 
        if (DicImageResourceLoad.ContainsKey(strName))
        {
            return DicImageResourceLoad[strName];
        }

        Sprite sprite = Resources.Load<Sprite>(string.Format(ImagePath, strName));
        DicImageResourceLoad.Add(strName, sprite);

        return sprite;
    }

    public Texture GetLoadResourcesTexture(string strName)
    {
        // 체크 
        if (DicTextureResourceLoad.ContainsKey(strName))
        {
            return DicTextureResourceLoad[strName];
        }
        // A name also requested as a sprite maps to the same file path, loaded here as a Texture.
        Texture texture = Resources.Load<Texture>(string.Format(ImagePath, strName));
        DicTextureResourceLoad.Add(strName, texture);

        return texture;
    }
}
