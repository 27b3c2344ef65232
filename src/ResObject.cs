/*
 * Wraps assets loaded from Resources in typed holders. The generic Create loads a path and returns
 * a new holder of the requested subclass, or null when nothing loads. Each subclass's own Create
 * only forwards to it with its asset type, and ResGameObject can also instantiate a copy of the
 * prefab.
 */
using UnityEngine;

/// <summary>
/// An asset loaded from Resources; Create gives null where there is none.
/// </summary>
public class ResObject<T> where T : Object
{
    protected T m_asset;

    /// <summary>
    /// The new() constraint lets the base build the caller's subclass and fill its protected asset
    /// field, so subclasses need no constructor.
    /// </summary>
    protected static R Create<R>(string _path) where R : ResObject<T>, new()
    {
        T asset = Resources.Load<T>(_path);
        if (asset == null)
        {
            // No holder is made for a missing asset, so every Create result must be null-checked.
            return null;
        }
        R res = new R();
        res.m_asset = asset;
        return res;
    }
}

public class ResGameObject : ResObject<GameObject>
{
    private GameObject m_instance;

    public static ResGameObject Create(string _path, bool _createDefaultInstance)
    {
        ResGameObject res = Create<ResGameObject>(_path);
        if (res != null && _createDefaultInstance)
        {
            // The copy is a separate scene object from m_asset, made only when asked for.
            res.m_instance = Object.Instantiate(res.m_asset);
        }
        return res;
    }
}

public class ResTexture2D : ResObject<Texture2D>
{
    public static ResTexture2D Create(string _path)
    {
        return Create<ResTexture2D>(_path);
    }
}

public class ResMaterial : ResObject<Material>
{
    public static ResMaterial Create(string _path)
    {
        return Create<ResMaterial>(_path);
    }
}

public class ResTextAsset : ResObject<TextAsset>
{
    public static ResTextAsset Create(string _path)
    {
        return Create<ResTextAsset>(_path);
    }
}

public class ResSprite : ResObject<Sprite>
{
    public static ResSprite Create(string _path)
    {
        return Create<ResSprite>(_path);
    }
}

public class ResScriptableObject : ResObject<ScriptableObject>
{
    public static ResScriptableObject Create(string _path)
    {
        return Create<ResScriptableObject>(_path);
    }

    public T GetScriptableObject<T>() where T : ScriptableObject
    {
        // as gives null instead of throwing when the asset is not a T.
        return m_asset as T;
    }

    /// <summary>
    /// Lets go of the asset; the asset itself stays loaded.
    /// </summary>
    public void Destroy()
    {
        m_asset = null;
    }
}
