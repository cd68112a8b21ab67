/*
 * Integer pixel position used by the brush for stamping and spacing.
 */
using UnityEngine;

namespace ChromaPaint {
    public struct TextureCoordinate {
        public int x;
        public int y;

        /// <summary>
        /// Casts truncate toward zero, so 3.9 becomes 3 and −0.5 becomes 0.
        /// </summary>
        public TextureCoordinate (float x, float y) {
            this.x = (int)x;
            this.y = (int)y;
        }

        public static float Distance (TextureCoordinate a, TextureCoordinate b)
        {
            return Vector2.Distance (new Vector2 (a.x, a.y), new Vector2 (b.x, b.y));
        }
    }
}
