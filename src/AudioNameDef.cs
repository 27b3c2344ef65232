/*
 * Holds the string keys that name audio clips; SEHAudioManager loads each key from the Audio
 * resource folder, and s_PreLoadName lists the keys it loads ahead of time.
 */
using UnityEngine;

/// <summary>
/// Every key is a const string, so callers pass these values directly to PlayAudio. As declared,
/// the preload array is empty, so AdvanceResLoad loads no clips.
/// </summary>
public class AudioNameDef
{
    /// <summary>
    /// 按键声音(freesound.org  id = 136578)
    /// </summary>
    public const string Button = "Button";

    public const string Button1 = "Button1";
    public const string Button2 = "Button2";

    public const string bg_music = "bg_music";

    public const string ui_button = "ui_button";

    public const string ui_celebrate = "ui_celebrate";

    public const string ui_choose = "ui_choose";

    public const string ui_collide = "ui_collide";

    public const string ui_died = "ui_died";

    public const string ui_getaward = "ui_getaward";

    public const string ui_getgolds = "ui_getgolds";

    public const string ui_next = "ui_next";

    public const string ui_pass = "ui_pass";

    public const string ui_property = "ui_property";

    public const string ui_time = "ui_time";

    public const string ui_unlock = "ui_unlock";

    /// <summary>
    /// 预加载的声音列表
    /// </summary>
    public static string[] s_PreLoadName = new string[]
    {
    };
}
