/*
 * Gives each table class its own cached row map. The self-referencing constraint makes m_dataMap a
 * separate static for each T. The map is filled from ConfigData.GetDataMap on the first read of
 * dataMap and refilled by LoadConfig.
 */
using System.Collections.Generic;


/// <summary>
/// Config data.
/// </summary>
public abstract class ConfigDataT<T> : ConfigData where T : ConfigDataT<T>
{
    private static Dictionary<int, T> m_dataMap = null;

    public static Dictionary<int, T> dataMap
    {
        get
        {
            if (m_dataMap == null)
            {
                m_dataMap = ConfigData.GetDataMap<T>();
            }
            return m_dataMap;
        }
        set
        {
            m_dataMap = value;
        }
    }

    #region  Static Common Methods

    public static void LoadConfig()
    {
        if (m_dataMap != null)
        {
            // Clearing first also empties the old map for any caller still holding a reference to
            // it.
            m_dataMap.Clear();
        }
        m_dataMap = ConfigData.GetDataMap<T>();
    }

    #endregion

    protected ConfigDataT() : base()
    {

    }

}
