/*
 * Whole-texture pixel edits for Texture2D: one replaces colour with its grey value, and one
 * resizes and fills with a single colour. Both write every pixel and then call Apply once.
 */
using UnityEngine;

namespace ChromaPaint {
    public static class Texture2DExtensions {

        public static void Desaturate (this Texture2D target)
        {
            for (int x = 0; x < target.width; x++)
            {
                for (int y = 0; y < target.height; y++)
                {
                    Color colorHere = target.GetPixel (x, y);
                    // Color.grayscale gives the luminance, written to all three channels with
                    // alpha unchanged.
                    target.SetPixel (x, y, new Color (colorHere.grayscale, colorHere.grayscale, colorHere.grayscale, colorHere.a));
                }
            }
            target.Apply ();
        }

        public static void Reset (this Texture2D target, int width, int height, Color color)
        {
            // Resizing comes first so the loops cover the new dimensions, and every pixel is then
            // overwritten.
            target.Resize (width, height);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    target.SetPixel (x, y, color);
                }
            }

            target.Apply ();
        }
    }
}
