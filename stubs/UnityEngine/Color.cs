// Stand-in for the Unity engine's Color: four float channels, nominally 0..1.
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color (float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color (1, 0, 0, 1); } }

        public static Color green { get { return new Color (0, 1, 0, 1); } }

        public float grayscale { get { return 0.299f * r + 0.587f * g + 0.114f * b; } }

        /// <summary>
        /// Channels 0..3 are r, g, b, a.
        /// </summary>
        public float this[int index]
        {
            get {
                switch (index) {
                    case 0: return r;
                    case 1: return g;
                    case 2: return b;
                    case 3: return a;
                    default: throw new IndexOutOfRangeException ("Color index " + index);
                }
            }
            set {
                switch (index) {
                    case 0: r = value; break;
                    case 1: g = value; break;
                    case 2: b = value; break;
                    case 3: a = value; break;
                    default: throw new IndexOutOfRangeException ("Color index " + index);
                }
            }
        }

        public static Color Lerp (Color from, Color to, float t)
        {
            return new Color (Mathf.Lerp (from.r, to.r, t), Mathf.Lerp (from.g, to.g, t), Mathf.Lerp (from.b, to.b, t), Mathf.Lerp (from.a, to.a, t));
        }
    }
}
