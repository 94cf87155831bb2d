// Stand-in for the XNA Framework 3.1: the Color struct (in the Graphics namespace, as in 3.1).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color : IEquatable<Color>
    {
        byte _r;
        byte _g;
        byte _b;
        byte _a;

        /// <summary>
        /// Each channel is clamped to 0..255.
        /// </summary>
        public Color(int r, int g, int b, int a)
        {
            _r = (byte)Math.Clamp(r, 0, 255);
            _g = (byte)Math.Clamp(g, 0, 255);
            _b = (byte)Math.Clamp(b, 0, 255);
            _a = (byte)Math.Clamp(a, 0, 255);
        }

        public static Color Yellow
        {
            get { return new Color(255, 255, 0, 255); }
        }

        public static bool operator ==(Color a, Color b)
        {
            return a._r == b._r && a._g == b._g && a._b == b._b && a._a == b._a;
        }

        public static bool operator !=(Color a, Color b)
        {
            return !(a == b);
        }

        public bool Equals(Color other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && this == (Color)obj;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_r, _g, _b, _a);
        }

        public override string ToString()
        {
            return "{R:" + _r + " G:" + _g + " B:" + _b + " A:" + _a + "}";
        }
    }
}
