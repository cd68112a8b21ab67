/*
 * Exercises Brush against in-memory canvases: each test builds a fresh texture and brush through
 * the Canvas helpers, drives a paint session with BeginPaintSession, optional UpdatePaintSession
 * calls and EndPaintSession, and reads single pixels back. The asserts show that in Brush and
 * Erase mode BeginPaintSession already stamps at the press point, so several tests check pixels
 * with no update at all. Properties such as Size, Spacing and Color are changed between calls to
 * show that they apply to the next step of an open or new session.
 */
using ChromaPaint;
using UnityEngine;
using Xunit;

namespace ChromaPaint.Tests
{
    public class BrushTests
    {
        /// <summary>
        /// This is the same opaque white the Canvas helpers fill with, so pixels the brush never
        /// touched compare equal to it.
        /// </summary>
        static readonly Color White = Canvas.White;

        [Fact]
        public void PaintStampsTheCookieThenAStreakAtTheSpacingUntilTheSessionEnds ()
        {
            Texture2D canvas = Canvas.Filled (32, 32, White);
            Brush brush = Canvas.Brush (5, canvas);

            // A 5-pixel stamp centred on (10,10) spans 8..12 on both axes, so the corners (8,12)
            // and (12,8) turn red while (13,10) and (10,7), one past an edge, stay white.
            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (10, 10));
            Canvas.AssertColor (Color.red, canvas.GetPixel (8, 12));
            Canvas.AssertColor (Color.red, canvas.GetPixel (12, 8));
            Canvas.AssertColor (White, canvas.GetPixel (13, 10));
            Canvas.AssertColor (White, canvas.GetPixel (10, 7));

            // Size and Spacing change mid-session. From (10,10) to (21,10) is 11 pixels, and the
            // expected result is a stamp one spacing along at x 15, white at x 17 between stamps,
            // and paint at the end point x 21.
            brush.Size = 1;
            brush.Spacing = 5;
            brush.UpdatePaintSession (new TextureCoordinate (21, 10));
            Canvas.AssertColor (Color.red, canvas.GetPixel (15, 10));
            Canvas.AssertColor (White, canvas.GetPixel (17, 10));
            Canvas.AssertColor (Color.red, canvas.GetPixel (21, 10));

            // After EndPaintSession an update has no open session, so neither x 25 nor the target
            // x 30 is painted.
            brush.EndPaintSession ();
            brush.UpdatePaintSession (new TextureCoordinate (30, 10));
            Canvas.AssertColor (White, canvas.GetPixel (25, 10));
            Canvas.AssertColor (White, canvas.GetPixel (30, 10));

            // A stroke with no alpha leaves even a fully transparent pixel as it was.
            canvas.SetPixel (25, 20, new Color (0.2f, 0.4f, 0.6f, 0));
            brush.Color = new Color (1, 0, 0, 0);
            // The brush still has Size 1 and Spacing 5 from above, so this fresh session stamps
            // only (25,20).
            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (25, 20));
            Canvas.AssertColor (new Color (0.2f, 0.4f, 0.6f, 0), canvas.GetPixel (25, 20));
        }

        [Fact]
        public void EraseFadesAlphaAndKeepsTheColour ()
        {
            Texture2D canvas = Canvas.Filled (16, 16, new Color (0.2f, 0.4f, 0.6f, 1));
            Brush brush = Canvas.Brush (3, canvas);

            // Erase drops alpha to 0 inside the 3-pixel stamp (x 4..6) but keeps r, g and b; (8,5)
            // lies outside it and stays opaque.
            brush.BeginPaintSession (Brush.ToolMode.Erase, new TextureCoordinate (5, 5));

            Canvas.AssertColor (new Color (0.2f, 0.4f, 0.6f, 0), canvas.GetPixel (5, 5));
            Canvas.AssertColor (new Color (0.2f, 0.4f, 0.6f, 1), canvas.GetPixel (8, 5));
        }

        [Fact]
        public void BucketFillsEveryPixelAtFullAlpha ()
        {
            Texture2D canvas = Canvas.Filled (8, 8, new Color (1, 1, 1, 0.5f));
            Brush brush = Canvas.Brush (1, canvas);
            brush.Color = new Color (0.2f, 0.4f, 0.6f, 0.5f);

            // The fill reaches both corners from (2,2) and ends at alpha 1, although the canvas
            // and the brush colour both have alpha 0.5; the LockAlpha test shows the same tool
            // keeping 0.5.
            brush.BeginPaintSession (Brush.ToolMode.Bucket, new TextureCoordinate (2, 2));

            Canvas.AssertColor (new Color (0.2f, 0.4f, 0.6f, 1), canvas.GetPixel (0, 0));
            Canvas.AssertColor (new Color (0.2f, 0.4f, 0.6f, 1), canvas.GetPixel (7, 7));
        }

        [Fact]
        public void SmearDragsTheColourUnderTheLastPositionForward ()
        {
            Texture2D canvas = Canvas.Filled (32, 32, White);
            Color blue = new Color (0, 0, 1, 1);
            canvas.SetPixel (10, 10, blue);
            Brush brush = Canvas.Brush (1, canvas);

            brush.BeginPaintSession (Brush.ToolMode.Smear, new TextureCoordinate (10, 10));
            // Blue sits under the start point; after a move two pixels right, the new point is
            // expected blue while the start pixel keeps its blue.
            brush.UpdatePaintSession (new TextureCoordinate (12, 10));

            Canvas.AssertColor (blue, canvas.GetPixel (12, 10));
            Canvas.AssertColor (blue, canvas.GetPixel (10, 10));
        }

        [Fact]
        public void ClampSkipsPixelsOffTheImageWhileRepeatWrapsThem ()
        {
            // Only the cookie's left column is opaque, and a stamp at x 0 puts it at x -1.
            Texture2D cookie = Canvas.Filled (3, 3, new Color (1, 1, 1, 0));
            for (int y = 0; y < 3; y++) {
                cookie.SetPixel (0, y, Canvas.White);
            }
            Texture2D clamped = Canvas.Filled (8, 8, White);
            clamped.wrapMode = TextureWrapMode.Clamp;
            Texture2D repeated = Canvas.Filled (8, 8, White);

            // Each canvas gets its own brush, but both share the one cookie, so the wrap mode is
            // the only difference.
            foreach (Texture2D canvas in new[] { clamped, repeated }) {
                Brush brush = Canvas.Brush (3, canvas);
                brush.Cookie = cookie;
                brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (0, 4));
            }

            // The stub's Clamp mode would fold x -1 onto x 0, and the cookie's middle column at x
            // 0 is transparent, so (0,4) staying white shows the off-image column was dropped, not
            // written to x 0.
            Canvas.AssertColor (White, clamped.GetPixel (0, 4));
            Canvas.AssertColor (White, clamped.GetPixel (7, 4));
            // In Repeat mode x -1 wraps to ((-1 % 8) + 8) % 8 = 7, so the opaque left column lands
            // on the far edge.
            Canvas.AssertColor (Color.red, repeated.GetPixel (7, 4));
        }

        [Fact]
        public void QuickModeStampsOnceAtTheNewPosition ()
        {
            Texture2D canvas = Canvas.Filled (32, 32, White);
            Brush brush = Canvas.Brush (1, canvas);
            brush.Spacing = 5;
            // In Quick mode the move from 10 to 20 with spacing 5 stamps only the end point,
            // leaving x 15 white, although the default mode stamps a pixel one spacing along, as
            // the first test shows.
            brush.PrecisionLevel = Brush.PrecisionMode.Quick;

            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (10, 10));
            brush.UpdatePaintSession (new TextureCoordinate (20, 10));

            Canvas.AssertColor (White, canvas.GetPixel (15, 10));
            Canvas.AssertColor (Color.red, canvas.GetPixel (20, 10));
        }

        [Fact]
        public void AMoveOfExactlyOneSpacingPaintsNothingAndTheNextMeasuresFromTheOldPoint ()
        {
            Texture2D canvas = Canvas.Filled (32, 32, White);
            Brush brush = Canvas.Brush (1, canvas);
            brush.Spacing = 5;

            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (10, 10));
            // A move of exactly 5, equal to Spacing, leaves (15,10) white.
            brush.UpdatePaintSession (new TextureCoordinate (15, 10));
            Canvas.AssertColor (White, canvas.GetPixel (15, 10));

            // x 17 is 7 from the press point (10,10). Had the move to 15 become the new start, 17
            // would be only 2 away, below the spacing; instead the new point turns red while x 15
            // stays white.
            brush.UpdatePaintSession (new TextureCoordinate (17, 10));
            Canvas.AssertColor (White, canvas.GetPixel (15, 10));
            Canvas.AssertColor (Color.red, canvas.GetPixel (17, 10));
        }

        [Fact]
        public void ASecondBeginWhileASessionIsOpenIsIgnored ()
        {
            Texture2D canvas = Canvas.Filled (16, 16, White);
            Brush brush = Canvas.Brush (1, canvas);

            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (5, 5));
            // This call asks for a bucket fill. (12,12), far from the 1-pixel stamp at (5,5),
            // stays white, which shows that no fill ran.
            brush.BeginPaintSession (Brush.ToolMode.Bucket, new TextureCoordinate (5, 5));

            Canvas.AssertColor (White, canvas.GetPixel (12, 12));
        }

        [Fact]
        public void AFillImageTintsEachColourChannel ()
        {
            Texture2D canvas = Canvas.Filled (16, 16, White);
            // The fourth argument is a 1x1 image of (0.5, 1, 0). With brush colour (1, 0.5, 1),
            // the expected (0.5, 0.5, 0) is the channel-by-channel product, and alpha is 1 * 1 =
            // 1.
            Brush brush = new Brush (1, new Color (1, 0.5f, 1, 1), canvas, Canvas.Filled (1, 1, new Color (0.5f, 1, 0, 1)));
            brush.Cookie = Canvas.Filled (1, 1, White);

            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (5, 5));

            Canvas.AssertColor (new Color (0.5f, 0.5f, 0, 1), canvas.GetPixel (5, 5));
        }

        [Fact]
        public void CloneCopiesThePixelsAtTheOffsetAlongTheStroke ()
        {
            Texture2D canvas = Canvas.Filled (32, 32, White);
            Color blue = new Color (0, 0, 1, 1);
            canvas.SetPixel (20, 12, blue);
            canvas.SetPixel (22, 12, Color.green);
            Brush brush = Canvas.Brush (1, canvas);
            // The offset (10, 2) maps (10,10) to the blue (20,12) and (12,10) to the green
            // (22,12); (11,10) maps to (21,12), which is white, so it stays white.
            brush.XCloneOffset = 10;
            brush.YCloneOffset = 2;

            brush.BeginPaintSession (Brush.ToolMode.Clone, new TextureCoordinate (10, 10));
            brush.UpdatePaintSession (new TextureCoordinate (12, 10));

            Canvas.AssertColor (blue, canvas.GetPixel (10, 10));
            Canvas.AssertColor (White, canvas.GetPixel (11, 10));
            Canvas.AssertColor (Color.green, canvas.GetPixel (12, 10));
        }

        [Theory]
        [InlineData (Brush.ToolMode.Brush)]
        [InlineData (Brush.ToolMode.Erase)]
        public void DragModeJoinsTheLastStrokeToTheNewPressPoint (Brush.ToolMode mode)
        {
            Texture2D canvas = Canvas.Filled (32, 32, White);
            Brush brush = Canvas.Brush (1, canvas);
            brush.BeginPaintSession (mode, new TextureCoordinate (5, 5));
            brush.EndPaintSession ();

            brush.DragMode = true;
            // With DragMode on, the new press at (5,15) joins the last stroke's end (5,5): the
            // midpoint (5,10) and (5,15) are stamped, but (5,16) past it is not.
            brush.BeginPaintSession (mode, new TextureCoordinate (5, 15));

            // Erasing white keeps r, g and b and only drops alpha to 0.
            Color stamped = mode == Brush.ToolMode.Brush ? Color.red : new Color (1, 1, 1, 0);
            Canvas.AssertColor (stamped, canvas.GetPixel (5, 10));
            Canvas.AssertColor (stamped, canvas.GetPixel (5, 15));
            Canvas.AssertColor (White, canvas.GetPixel (5, 16));
        }

        [Fact]
        public void LockAlphaChangesTheColourButKeepsEachPixelsAlpha ()
        {
            Texture2D canvas = Canvas.Filled (16, 16, new Color (1, 1, 1, 0.5f));
            Brush brush = Canvas.Brush (3, canvas);
            brush.LockAlpha = true;

            // Red goes onto (5,5), but the pixel's alpha stays at 0.5.
            brush.BeginPaintSession (Brush.ToolMode.Brush, new TextureCoordinate (5, 5));
            brush.EndPaintSession ();
            Canvas.AssertColor (new Color (1, 0, 0, 0.5f), canvas.GetPixel (5, 5));

            // Erase only changes alpha, so with alpha locked the pixel stays exactly as it was
            // painted.
            brush.BeginPaintSession (Brush.ToolMode.Erase, new TextureCoordinate (5, 5));
            brush.EndPaintSession ();
            Canvas.AssertColor (new Color (1, 0, 0, 0.5f), canvas.GetPixel (5, 5));

            brush.Color = new Color (0, 0, 1, 1);
            // With alpha locked, the bucket still reaches far pixels such as (12,12) but keeps
            // alpha 0.5 rather than the alpha 1 it gives in the bucket test.
            brush.BeginPaintSession (Brush.ToolMode.Bucket, new TextureCoordinate (5, 5));
            Canvas.AssertColor (new Color (0, 0, 1, 0.5f), canvas.GetPixel (5, 5));
            Canvas.AssertColor (new Color (0, 0, 1, 0.5f), canvas.GetPixel (12, 12));
        }
    }
}
