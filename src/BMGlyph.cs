/*
 * Stores one glyph's rectangle in a font texture, with its draw offsets, advance, channel and
 * kerning pairs. SetKerning fills the kerning list and GetKerning searches it. Trim clips the
 * rectangle to bounds and shifts the offsets so the glyph still draws in the same place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single character's reference within a UnityEngine.UIFont.
/// </summary>

[System.Serializable]
public class BMGlyph
{
    public int index;
    public int x;
    public int y;
    public int width;
    public int height;
    public int offsetX;
    public int offsetY;
    public int advance;
    public int channel;
    /// <summary>
    /// Flat pairs: each even index holds a previous character and the following index holds its
    /// kerning amount.
    /// </summary>
    public List<int> kerning;

    /// <summary>
    /// Helper function that retrieves the kerning value for the specified character.
    /// </summary>

    public int GetKerning(int previousChar)
    {
        // A previous character of 0 always yields 0, and so does a glyph with no kerning list.
        if (kerning != null && previousChar != 0)
        {
            for (int i = 0, imax = kerning.Count; i < imax; i += 2)
            {
                if (kerning[i] == previousChar)
                {
                    return kerning[i + 1];
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Used to trim the glyph by the specified values.
    /// </summary>

    public void Trim(int xMin, int yMin, int xMax, int yMax)
    {
        int x1 = x + width;
        int y1 = y + height;

        if (x < xMin)
        {
            // Example: x=2 and xMin=5 give an offset of 3, so x becomes 5, width shrinks by 3 and
            // offsetX grows by 3, which keeps the visible pixels where they were.
            int offset = xMin - x;
            x += offset;
            width -= offset;
            offsetX += offset;
        }

        if (y < yMin)
        {
            int offset = yMin - y;
            y += offset;
            height -= offset;
            offsetY += offset;
        }

        if (x1 > xMax) width -= x1 - xMax;
        if (y1 > yMax) height -= y1 - yMax;
    }

    public void SetKerning(int previousChar, int amount)
    {
        if (kerning == null) kerning = new List<int>();

        for (int i = 0; i < kerning.Count; i += 2)
        {
            if (kerning[i] == previousChar)
            {
                kerning[i + 1] = amount;
                return;
            }
        }

        kerning.Add(previousChar);
        kerning.Add(amount);
    }
}
