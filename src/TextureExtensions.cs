/*
 * Adds a flood fill to Texture2D that works on a copy of the pixel array and writes it back with
 * SetPixels; the texture still needs Apply before the change is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TextureExtensions
{
    /// <summary>
    /// Fills, in place, the area of pixels connected to (x, y) that have its colour.
    /// </summary>
    public static void FloodFillArea(this Texture2D texture, int x, int y, Color fillColor)
    {
        int width = texture.width;
        int height = texture.height;
        if (x < 0 || y < 0 || x >= width || y >= height)
        {
            return;
        }
        Color[] pixels = texture.GetPixels();
        Color areaColor = pixels[y * width + x];
        // Filled pixels would still match the area colour and keep pushing their neighbours, so
        // the loop would never end.
        if (areaColor == fillColor)
        {
            return;
        }
        // An explicit stack instead of recursion keeps large areas from exhausting the call stack.
        Stack<int> open = new Stack<int>();
        open.Push(y * width + x);
        while (open.Count > 0)
        {
            int index = open.Pop();
            // A pixel can be pushed by several neighbours; once filled it no longer matches, so
            // repeats are skipped.
            if (pixels[index] != areaColor)
            {
                continue;
            }
            pixels[index] = fillColor;
            // Row-major index, index = y * width + x: with width 8, index 19 is (3, 2).
            int px = index % width;
            int py = index / width;
            if (px > 0) open.Push(index - 1);
            if (px < width - 1) open.Push(index + 1);
            if (py > 0) open.Push(index - width);
            if (py < height - 1) open.Push(index + width);
        }
        texture.SetPixels(pixels);
    }
}
