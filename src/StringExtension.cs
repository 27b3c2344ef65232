/*
 * Extension method giving a path's directory part through Path.GetDirectoryName.
 */
using System.IO;

public static class StringExtension
{
    public static string GetDirectoryName(this string fileName)
    {
        return Path.GetDirectoryName(fileName);
    }
}
