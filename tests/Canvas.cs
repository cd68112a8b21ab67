/*
 * Shared test helpers build a texture filled with one colour, a red brush whose opaque square
 * cookie matches its size, and a per-channel colour check that allows 1/255 because the stub
 * stores each channel as a byte.
 */
using UnityEngine;
using Xunit;

namespace ChromaPaint.Tests
{
    static class Canvas
    {
        public static readonly Color White = new Color (1, 1, 1, 1);

        public static Texture2D Filled (int width, int height, Color color)
        {
            // A new stub texture starts out transparent black, so Reset gives it the fill colour.
            Texture2D texture = new Texture2D (width, height);
            texture.Reset (width, height, color);
            return texture;
        }

        /// <summary>
        /// A red brush of the given size with an opaque cookie, painting onto the canvas.
        /// </summary>
        public static Brush Brush (int size, Texture2D canvas)
        {
            Brush brush = new Brush (size, Color.red, canvas, null);
            brush.Cookie = Filled (size, size, White);
            return brush;
        }

        public static void AssertColor (Color expected, Color actual)
        {
            for (int c = 0; c < 4; c++) {
                Assert.Equal (expected[c], actual[c], 1f / 255f);
            }
        }
    }
}
