/*
 * Tests two Texture2D extension methods, Desaturate and Reset, by reading pixels back through the
 * byte-based stub.
 */
using ChromaPaint;
using UnityEngine;
using Xunit;

namespace ChromaPaint.Tests
{
    public class Texture2DExtensionsTests
    {
        [Fact]
        public void DesaturateTurnsRgbToGrayscaleAndKeepsAlpha ()
        {
            Texture2D texture = Canvas.Filled (2, 2, new Color (1, 0, 0, 0.5f));
            texture.SetPixel (1, 1, new Color (0, 0, 1, 1));

            texture.Desaturate ();

            // The weights 0.299 for red and 0.114 for blue match Color.grayscale, and alpha is
            // kept.
            Canvas.AssertColor (new Color (0.299f, 0.299f, 0.299f, 0.5f), texture.GetPixel (0, 0));
            Canvas.AssertColor (new Color (0.114f, 0.114f, 0.114f, 1), texture.GetPixel (1, 1));
        }

        [Fact]
        public void ResetGivesTheNewSizeAndOneColour ()
        {
            Texture2D texture = new Texture2D (2, 2);
            Color color = new Color (0.2f, 0.4f, 0.6f, 0.8f);

            texture.Reset (4, 3, color);

            // The size asserts are what prove the resize: with Repeat wrapping, GetPixel (3, 2)
            // would not fail on the old 2x2 texture either.
            Assert.Equal (4, texture.width);
            Assert.Equal (3, texture.height);
            Canvas.AssertColor (color, texture.GetPixel (0, 0));
            Canvas.AssertColor (color, texture.GetPixel (3, 2));
        }
    }
}
