/*
 * Static facade over the Res* wrapper types: each Load method passes the asset path to the
 * matching Create factory and returns the wrapper. GetSpriteBySpriteHolder loads a SpriteHolder
 * scriptable object and returns just its sprite.
 */
using UnityEngine;


public class ObjectLoader
{
    public static ResGameObject LoadGameObject(string objPath, bool createDefaultInstance = true)
    {
        return ResGameObject.Create(objPath, createDefaultInstance);
    }

    public static ResTexture2D LoadTexture2D(string objPath)
    {
        return ResTexture2D.Create(objPath);
    }

    public static ResMaterial LoadMaterial(string objPath)
    {
        return ResMaterial.Create(objPath);
    }

    public static ResTextAsset LoadTextAsset(string objPath)
    {
        return ResTextAsset.Create(objPath);
    }

    public static ResSprite LoadSprite(string objPath)
    {
        return ResSprite.Create(objPath);
    }

    public static ResScriptableObject LoadScriptableObject(string objPath)
    {
        return ResScriptableObject.Create(objPath);
    }

    public static UnityEngine.Sprite GetSpriteBySpriteHolder(string objPath)
    {
        // Returns null when the wrapper can't be created or doesn't hold a SpriteHolder; in the
        // second case the wrapper is still destroyed before returning.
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
