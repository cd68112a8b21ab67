// Stand-in for the Unity engine's Vector2: a 2D point with Euclidean distance.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        float x;
        float y;

        public Vector2 (float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance (Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return (float)Math.Sqrt (dx * dx + dy * dy);
        }
    }
}
