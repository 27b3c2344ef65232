/// <summary>
/// BgMusic is the background music under another name, so it follows the music switch.
/// </summary>
public enum AudioType
{
    Sound,
    Background,
    BgMusic = Background
}
