// Stand-in for the Unity engine's Mathf: the few float helpers the library calls.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Max (int a, int b)
        {
            return Math.Max (a, b);
        }

        /// <summary>
        /// t is clamped to 0..1, so the result stays between a and b.
        /// </summary>
        public static float Lerp (float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp (t, 0f, 1f);
        }

        public static int CeilToInt (float value)
        {
            return (int)Math.Ceiling (value);
        }

        public static int FloorToInt (float value)
        {
            return (int)Math.Floor (value);
        }
    }
}
