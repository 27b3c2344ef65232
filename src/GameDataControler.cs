/*
 * Loads a tab-separated table from Resources into a dictionary. The first row names fields, and
 * each non-blank later row becomes one record whose matching fields are filled from its cells,
 * keyed by its id field. Instance creates one shared loader on first access.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads config tables: tab-separated text with a header row of field names, one record a row,
/// keyed by its int field id.
/// </summary>
public class GameDataControler : DataLoader
{
    private static GameDataControler mInstance;

    public static GameDataControler Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameDataControler();
            }
            return mInstance;
        }
    }

    public object FormatData(string fileName, Type dicType, Type type)
    {
        IDictionary dic = (IDictionary)Activator.CreateInstance(dicType);
        TextAsset table = Resources.Load<TextAsset>(fileName);
        if (table == null)
        {
            Debug.LogError("没有这个表 = " + fileName);
            // A missing table logs an error and returns the empty dictionary, not null, so callers
            // can still iterate it.
            return dic;
        }
        // Carriage returns are stripped so CRLF and LF files split alike, and a trailing newline's
        // empty row is skipped below.
        string[] lines = table.text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split('\t');
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            object item = Activator.CreateInstance(type, true);
            // A short row leaves its trailing fields at their defaults, cells past the header are
            // ignored, and header names with no matching field are skipped.
            for (int j = 0; j < header.Length && j < cells.Length; j++)
            {
                FieldInfo field = type.GetField(header[j], flags);
                if (field != null)
                {
                    // Enum.Parse takes a member name or number. Other types convert with the
                    // invariant culture, so "1.5" reads the same on any locale. A cell that fails
                    // to convert, such as an empty cell for an int field, throws and ends the
                    // load.
                    field.SetValue(item, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, cells[j])
                        : Convert.ChangeType(cells[j], field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            // A record type without an id field, or a repeated id, throws here.
            dic.Add(type.GetField("id", flags).GetValue(item), item);
        }
        return dic;
    }
}
