// Stand-in for the Unity engine's Texture2D: keeps its pixels in memory as four 8-bit channels.
using System;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture2D
    {
        byte[] pixels;

        public Texture2D (int width, int height)
        {
            wrapMode = TextureWrapMode.Repeat;
            Resize (width, height);
        }

        public int width { get; private set; }

        public int height { get; private set; }

        public TextureWrapMode wrapMode { get; set; }

        public Color GetPixel (int x, int y)
        {
            int i = Index (x, y);
            return new Color (pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        public void SetPixel (int x, int y, Color color)
        {
            int i = Index (x, y);
            for (int c = 0; c < 4; c++) {
                pixels[i + c] = (byte)Math.Round (Math.Clamp (color[c], 0f, 1f) * 255f);
            }
        }

        /// <summary>
        /// Nothing to upload here: the pixels live in memory only.
        /// </summary>
        public void Apply ()
        {
        }

        /// <summary>
        /// Gives the texture the new size, every pixel cleared to transparent black.
        /// </summary>
        public void Resize (int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        int Index (int x, int y)
        {
            return (Wrap (y, height) * width + Wrap (x, width)) * 4;
        }

        int Wrap (int value, int length)
        {
            if (wrapMode == TextureWrapMode.Clamp) {
                return Math.Clamp (value, 0, length - 1);
            }
            return ((value % length) + length) % length;
        }
    }
}
