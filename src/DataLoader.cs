// 数据导入相关.

using System;
using UnityEngine;


/// <summary>
/// Abstract base for loaders that holds a resource path, a file extension, a preload flag, an (int,
/// int) progress callback and a finish callback.
/// </summary>
public abstract class DataLoader
{
    protected static readonly bool m_isPreloadData = true;

    protected readonly string m_resourcePath;

    protected readonly string m_fileExtention;

    protected Action<int, int> m_progress = null;

    protected Action m_finished = null;

    protected DataLoader()
    {
    }

}
