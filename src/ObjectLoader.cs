using UnityEngine;


/// <summary>
/// Static factories that wrap each Res* type's Create for a resource path.
/// </summary>
public class ObjectLoader
{
    public static ResGameObject LoadGameObject(string objPath, bool createDefaultInstance = true)
    {
        ResGameObject resObject = ResGameObject.Create(objPath, createDefaultInstance);
        return resObject;
    }

    public static ResTexture2D LoadTexture2D(string objPath)
    {
        ResTexture2D resObject = ResTexture2D.Create(objPath);
        return resObject;
    }

    public static ResMaterial LoadMaterial(string objPath)
    {
        ResMaterial resObject = ResMaterial.Create(objPath);
        return resObject;
    }

    public static ResTextAsset LoadTextAsset(string objPath)
    {
        ResTextAsset resObject = ResTextAsset.Create(objPath);
        return resObject;
    }

    public static ResSprite LoadSprite(string objPath)
    {
        ResSprite resObject = ResSprite.Create(objPath);
        return resObject;
    }

    public static ResScriptableObject LoadScriptableObject(string objPath)
    {
        ResScriptableObject resObject = ResScriptableObject.Create(objPath);
        return resObject;
    }

    /// <summary>
    /// Returns the sprite of a SpriteHolder asset, or null when the load or cast fails.
    /// </summary>
    public static UnityEngine.Sprite GetSpriteBySpriteHolder(string objPath)
    {
        ResScriptableObject res = ObjectLoader.LoadScriptableObject(objPath);
        if (res != null)
        {
            SpriteHolder holder = res.GetScriptableObject<SpriteHolder>();
            if (null != holder)
            {
                // The wrapper is destroyed once the sprite is taken.
                res.Destroy();
                return holder.pSprite;
            }
            res.Destroy();
        }
        return null;
    }
}
