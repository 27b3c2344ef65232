/*
 * Keeps one static, shared table of five rising float values.
 */
using UnityEngine;

public class LevelAwardData
{
    /// <summary>
    /// Valid indices are 0 to 4; index 5 throws IndexOutOfRangeException.
    /// </summary>
    public static float[] lAward = new float[] { 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
}
