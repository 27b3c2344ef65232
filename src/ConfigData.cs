/*
 * Turns a table class into an int-keyed map of its rows. GetDataMap finds the class's fileName
 * field by reflection, then passes that name, the map type and the row type to
 * GameDataControler.Instance.FormatData for parsing.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Config data.
/// 如果表格添加了新的字段，请运行Generate/Data Table来生成最新的脚本，必要的时候还需要编写自定义逻辑
/// </summary>
public abstract class ConfigData
{
    /// <summary>
    /// 通过表格字符文件串 和表格类型 转化为具体的类型数据
    /// </summary>
    /// <returns>The data map.</returns>
    protected static Dictionary<int, T> GetDataMap<T>()
    {
        Dictionary<int, T> dataMap = null;
        Stopwatch st = new Stopwatch();
        st.Start();

        System.Type type = typeof(T);
        // With no binding flags, GetField finds only a public field, and GetValue(null) below
        // needs that field to be static.
        FieldInfo field = type.GetField("fileName");
        if (field == null)
        {
            // A type with no fileName field gets an empty map rather than null.
            dataMap = new Dictionary<int, T>();
        }
        else
        {
            //采用反射调试技术访问该类中的fileName静态字段
            string fileName = field.GetValue(null) as string;
            //通过文件名 
            dataMap = GameDataControler.Instance.FormatData(fileName, typeof(Dictionary<int, T>), type) as Dictionary<int, T>;
        }
        st.Stop();
        return dataMap;
    }

    protected ConfigData()
    {
    }

}
