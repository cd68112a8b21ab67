/*
 * Paints into a Unity Texture2D by stamping a square brush footprint whose strength at each pixel
 * is the cookie texture's alpha times the brush alpha. A caller starts a stroke with
 * BeginPaintSession, feeds pointer positions to UpdatePaintSession and closes it with
 * EndPaintSession. Between these calls, sessionMode and lastPastePosition carry the stroke's
 * state. The session methods pick a stamp routine by tool mode, and on long moves the streak
 * helpers spread stamps along the line. Each stamp writes its pixels and then calls Apply on the
 * target.
 */
using UnityEngine;

namespace ChromaPaint
{
    public class Brush
    {
        /// <summary>
        /// Selects which stamp routine the session methods call; Bucket acts only when a session
        /// begins, because UpdatePaintSession has no case for it.
        /// </summary>
        public enum ToolMode : byte
        {
            Smear,
            Erase,
            Bucket,
            Clone,
            Brush
        }

        /// <summary>
        /// Precise fills the gap between updates with evenly spaced stamps; Quick stamps only at
        /// the new position, so fast moves leave gaps.
        /// </summary>
        public enum PrecisionMode
        {
            Precise,
            Quick
        }

        Texture2D mainImage;
        Texture2D cookie;
        Texture2D fillImage;
        /// <summary>
        /// Makes BeginPaintSession ignore calls while a stroke is open and makes UpdatePaintSession
        /// do nothing outside one.
        /// </summary>
        bool inSession;
        /// <summary>
        /// Set to true in the constructor and never changed, so the fill image is used whenever one
        /// is assigned.
        /// </summary>
        bool useFillImage;
        TextureCoordinate sessionEndPosition;
        /// <summary>
        /// Last point where a stamp was laid; it is not reset between sessions, so drag mode joins
        /// a new press to the end of the previous stroke.
        /// </summary>
        TextureCoordinate lastPastePosition;
        /// <summary>
        /// Added to each target pixel to find the source pixel that the Clone tool copies from.
        /// </summary>
        int xCloneOffset;
        int yCloneOffset;
        bool lockAlpha;
        ToolMode sessionMode;
        Color color = Color.green;
        int size;
        bool dragMode;
        int spacing = 1;
        PrecisionMode precisionLevel;

        /// <summary>
        /// Assigns through the property setters so that size is clamped to at least 1; the cookie
        /// is not set here and must be assigned through Cookie before any stamp, since every stamp
        /// routine except Bucket reads it.
        /// </summary>
        public Brush(int size, Color color, Texture2D imageTarget, Texture2D fillImage)
        {
            inSession = false;
            useFillImage = true;
            lockAlpha = false;
            spacing = 1;
            precisionLevel = PrecisionMode.Precise;

            this.Size = size;
            this.Color = color;
            this.ImageTarget = imageTarget;
            this.FillImage = fillImage;
        }

        public Brush() : this(40, Color.red, null, null) { }

        public Texture2D ImageTarget
        {
            set { mainImage = value; }
        }

        public Color Color
        {
            set { color = value; }
        }

        public Texture2D Cookie
        {
            set { cookie = value; }
        }

        public Texture2D FillImage
        {
            set { fillImage = value; }
        }
        
        public int Spacing
        {
            get { return spacing; }
            // Kept at least 1 so that distance / spacing in the session methods never divides by
            // zero.
            set { spacing = Mathf.Max (value, 1); }
        }

        public int Size
        {
            // At least 1, so x / size in the stamp loops is defined and the footprint is never
            // empty.
            set { size = Mathf.Max(value, 1); }
        }

        public PrecisionMode PrecisionLevel
        {
            set { precisionLevel = value; }
        }

        public int XCloneOffset
        {
            set { xCloneOffset = value; }
        }

        public int YCloneOffset
        {
            set { yCloneOffset = value; }
        }

        public bool DragMode
        {
            set { dragMode = value; }
        }

        public bool LockAlpha
        {
            set { lockAlpha = value; }
        }

        /// <summary>
        /// Lays the first mark of a stroke. In drag mode it draws from the last stamp to here, for
        /// example last (10,10), position (10,25), spacing 4: distance 15, ceil(3.75) = 4 stamps at
        /// y 13, 17, 21, 25.
        /// </summary>
        public void BeginPaintSession (ToolMode mode, TextureCoordinate position)
        {
            if (inSession) {
                return;
            }

            inSession = true;
            sessionMode = mode;

            switch (sessionMode) {
                case ToolMode.Brush:
                    if (dragMode) {
                        float distance = TextureCoordinate.Distance(position, lastPastePosition);
                        // Ceiling rather than floor makes even a short gap reach the new point; an
                        // unchanged position gives 0 stamps and paints nothing.
                        int decalCountDragging = Mathf.CeilToInt (distance / spacing);
                        
                        PaintDecalStreak (lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCountDragging);
                    } else {
                        PaintDecal (position.x, position.y);
                    }
                    break;
                case ToolMode.Bucket:
                    BucketTexture ();
                    break;
                case ToolMode.Clone:
                    PaintDecalClone (position.x, position.y, xCloneOffset, yCloneOffset);
                    break;
                case ToolMode.Erase:
                    if (dragMode) {
                        float distance = TextureCoordinate.Distance(position, lastPastePosition);
                        int decalCountDragging = Mathf.CeilToInt (distance / spacing);

                        EraseStreak (lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCountDragging);
                    } else {
                        Erase (position.x, position.y);
                    }
                    break;
                // Smear lays nothing on press; it needs a previous position to copy from, which
                // the update calls supply.
                case ToolMode.Smear:
                    break;
            }
            // Stored for every mode, Bucket and Smear included, so the next update measures from
            // the press point.
            lastPastePosition = position;
        }

        /// <summary>
        /// Stamps only once the pointer has moved strictly farther than spacing from the last
        /// stamp; lastPastePosition is left alone otherwise, so small moves add up until they pass
        /// that threshold.
        /// </summary>
        public void UpdatePaintSession (TextureCoordinate position)
        {
            if (!inSession) {
                return;
            }

            float distance = TextureCoordinate.Distance(position, lastPastePosition);
            // Floor keeps the stamps at least spacing apart; for example spacing 5 and a move of
            // 12 give 2 stamps, at 6 and at 12 along the line.
            int decalCount = Mathf.FloorToInt (distance / spacing);
            if (distance > spacing) {
                switch (sessionMode) {
                    case ToolMode.Brush:
                        if (precisionLevel == PrecisionMode.Precise) {
                            PaintDecalStreak (lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCount);
                        } else {
                            PaintDecal (position.x, position.y);
                        }
                        break;
                    case ToolMode.Clone:
                        if (precisionLevel == PrecisionMode.Precise) {
                            PaintDecalCloneStreak (lastPastePosition.x, lastPastePosition.y, position.x, position.y, xCloneOffset, yCloneOffset, decalCount);
                        } else {
                            PaintDecalClone (position.x, position.y, xCloneOffset, yCloneOffset);
                        }
                        break;
                    case ToolMode.Erase:
                        if (precisionLevel == PrecisionMode.Precise) {
                            EraseStreak (lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCount);
                        } else {
                            Erase (position.x, position.y);
                        }
                        break;
                    case ToolMode.Smear:
                        // The offset points back to the previous position, so each pixel is copied
                        // from where it lay one update earlier, which drags colour along the
                        // stroke.
                        int xOffset = lastPastePosition.x - position.x;
                        int yOffset = lastPastePosition.y - position.y;
                        if (precisionLevel == PrecisionMode.Precise) {
                            PaintDecalCloneStreak (lastPastePosition.x, lastPastePosition.y, position.x, position.y, xOffset, yOffset, decalCount);
                        } else {
                            PaintDecalClone (position.x, position.y, xOffset, yOffset);
                        }
                        break;
                }
                lastPastePosition = position;
            }
        }

        /// <summary>
        /// Only clears the flag; lastPastePosition is kept for the next drag-mode press.
        /// </summary>
        public void EndPaintSession ()
        {
            inSession = false;
        }

        /// <summary>
        /// Centres the footprint on the given point: size 5 covers position −2 to +2, and an even
        /// size 4 covers −2 to +1.
        /// </summary>
        void PaintDecal (int xPosition, int yPosition)
        {
            // In clamp mode, pixels outside the texture are skipped; in other wrap modes the
            // coordinates are passed unchanged to GetPixel and SetPixel.
            bool clampMode = mainImage.wrapMode == TextureWrapMode.Clamp;

            for (int x = 0; x < size; x++) {
                for (int y = 0; y < size; y++) {
                    float normWidth = (float)x / size;
                    float normHeight = (float)y / size;
                    int tx = xPosition + x - (int)(size * 0.5f);
                    int ty = yPosition + y - (int)(size * 0.5f);
                    if (clampMode) {
                        if (tx < 0 || tx > (mainImage.width - 1)) {
                            continue;
                        }
                        if (ty < 0 || ty > (mainImage.height - 1)) {
                            continue;
                        }
                    }
                    Color inColor = mainImage.GetPixel (tx, ty);
                    // x / size stays below 1, so the cookie index stays inside the cookie; for
                    // example size 40 with a 64-pixel cookie maps x = 20 to column 32.
                    Color decalColor = cookie.GetPixel ((int)(normWidth * cookie.width), (int)(normHeight * cookie.height));
                    // No coverage leaves the pixel as it is; over a fully transparent pixel the
                    // colour weight below would be 0 / 0.
                    if (color.a * decalColor.a == 0) {
                        continue;
                    }
                    Color valueColor = default(Color);
                    if (useFillImage && fillImage != null) {
                        Color fillColor = fillImage.GetPixel ((int)(normWidth * fillImage.width), (int)(normHeight * fillImage.height));
                        for (int c = 0; c < 3; c++) {
                            // The colour weight is coverage divided by the pixel's alpha, and
                            // Mathf.Lerp clamps it to at most 1. Coverage 0.5 over alpha 0.25
                            // gives 2, which is clamped to 1 and fully replaces the colour; over
                            // alpha 1 it gives an even mix. The fill pixel, sampled like the
                            // cookie, tints the brush colour.
                            valueColor[c] = Mathf.Lerp (inColor[c], color[c] * fillColor[c], (color.a * decalColor.a) / inColor.a);
                        }
                        // Alpha moves toward opaque by the coverage; for example alpha 0.5 at
                        // coverage 0.5 becomes 0.75.
                        valueColor.a = Mathf.Lerp (inColor.a, 1f, color.a * decalColor.a);
                    } else {
                        for (int c = 0; c < 3; c++) {
                            valueColor[c] = Mathf.Lerp (inColor[c], color[c], (color.a * decalColor.a) / inColor.a);
                        }
                        valueColor.a = Mathf.Lerp (inColor.a, 1f, color.a * decalColor.a);
                    }
                    // Keeps each pixel's existing alpha while its colour still changes.
                    if (lockAlpha) {
                        valueColor.a = inColor.a;
                    }
                    mainImage.SetPixel (tx, ty, valueColor);
                }
            }

            // Applied once per stamp, after all SetPixel calls have been made.
            mainImage.Apply ();
        }

        /// <summary>
        /// Fades alpha toward 0 by coverage and keeps RGB; for example alpha 1 at coverage 0.5
        /// becomes 0.5. With lockAlpha set, the restored alpha and unchanged RGB mean the stamp
        /// leaves pixels as they were.
        /// </summary>
        void Erase (int xPosition, int yPosition)
        {
            bool clampMode = mainImage.wrapMode == TextureWrapMode.Clamp;

            for (int x = 0; x < size; x++) {
                for (int y = 0; y < size; y++) {
                    float normWidth = (float)x / size;
                    float normHeight = (float)y / size;
                    int tx = xPosition + x - (int)(size * 0.5f);
                    int ty = yPosition + y - (int)(size * 0.5f);
                    if (clampMode) {
                        if (tx < 0 || tx > (mainImage.width - 1)) {
                            continue;
                        }
                        if (ty < 0 || ty > (mainImage.height - 1)) {
                            continue;
                        }
                    }
                    Color inColor = mainImage.GetPixel (tx, ty);
                    Color decalColor = cookie.GetPixel ((int)(normWidth * cookie.width), (int)(normHeight * cookie.height));
                    Color valueColor = Color.Lerp (inColor, new Color (inColor.r, inColor.g, inColor.b, 0), decalColor.a * color.a);
                    if (lockAlpha) {
                        valueColor.a = inColor.a;
                    }
                    mainImage.SetPixel (tx, ty, valueColor);
                }
            }

            mainImage.Apply ();
        }

        /// <summary>
        /// Blends each target pixel toward the pixel found at the target plus the offset, weighted
        /// by cookie alpha times brush alpha; Clone passes a fixed offset and Smear passes the
        /// pointer's movement.
        /// </summary>
        void PaintDecalClone (int xPosition, int yPosition, int xOffset, int yOffset)
        {
            for (int x = 0; x < size; x++) {
                for (int y = 0; y < size; y++) {
                    float normWidth = (float)x / size;
                    float normHeight = (float)y / size;
                    int tx = xPosition + x - (int)(size * 0.5f);
                    int ty = yPosition + y - (int)(size * 0.5f);
                    if (mainImage.wrapMode == TextureWrapMode.Clamp) {
                        if (tx < 0 || tx > (mainImage.width - 1)) {
                            continue;
                        }
                        if (ty < 0 || ty > (mainImage.height - 1)) {
                            continue;
                        }
                    }
                    Color inColor = mainImage.GetPixel (tx, ty);
                    Color decalColor = cookie.GetPixel ((int)(normWidth * cookie.width), (int)(normHeight * cookie.height));
                    Color cloneColor = mainImage.GetPixel (tx + xOffset, ty + yOffset);
                    Color valueColor = Color.Lerp (inColor, cloneColor, decalColor.a * color.a);
                    if (lockAlpha) {
                        valueColor.a = inColor.a;
                    }
                    mainImage.SetPixel (tx, ty, valueColor);
                }
            }

            mainImage.Apply ();
        }

        /// <summary>
        /// Overwrites every pixel with the brush colour at alpha 1, ignoring the cookie, the fill
        /// image and the brush alpha; lockAlpha keeps each pixel's alpha.
        /// </summary>
        void BucketTexture ()
        {
            for (int x = 0; x < mainImage.width; x++) {
                for (int y = 0; y < mainImage.height; y++) {
                    Color baseColor = mainImage.GetPixel (x, y);
                    Color valueColor = new Color (color.r, color.g, color.b, 1);
                    if (lockAlpha) {
                        valueColor.a = baseColor.a;
                    }
                    mainImage.SetPixel (x, y, valueColor);
                }
            }

            mainImage.Apply ();
        }

        // Draws a streak between two points, the amount of decals drawn determined by decalCount
        void PaintDecalStreak (int xStart, int yStart, int xEnd, int yEnd, int decalCount)
        {
            // Starting at i = 1 skips the start point, which the previous call already stamped,
            // and i = decalCount lands exactly on the end point; a decalCount of 0 paints nothing.
            for (int i = 1; i <= decalCount; i++) {
                int exactX = (int)Mathf.Lerp(xStart, xEnd, (float)i / decalCount);
                int exactY = (int)Mathf.Lerp(yStart, yEnd, (float)i / decalCount);
                PaintDecal (exactX, exactY);
            }
        }

        /// <summary>
        /// Spaces erase stamps the same way as PaintDecalStreak.
        /// </summary>
        void EraseStreak (int xStart, int yStart, int xEnd, int yEnd, int decalCount)
        {
            for (int i = 1; i <= decalCount; i++) {
                int exactX = (int)Mathf.Lerp(xStart, xEnd, (float)i / decalCount);
                int exactY = (int)Mathf.Lerp(yStart, yEnd, (float)i / decalCount);
                Erase (exactX, exactY);
            }
        }

        /// <summary>
        /// Every stamp uses the same offset, so in Precise smear each stamp copies from one full
        /// move back.
        /// </summary>
        void PaintDecalCloneStreak (int xStart, int yStart, int xEnd, int yEnd, int xOffset, int yOffset, int decalCount)
        {
            for (int i = 1; i <= decalCount; i++) {
                int exactX = (int)Mathf.Lerp(xStart, xEnd, (float)i / decalCount);
                int exactY = (int)Mathf.Lerp(yStart, yEnd, (float)i / decalCount);
                PaintDecalClone (exactX, exactY, xOffset, yOffset);
            }
        }
    }
}
