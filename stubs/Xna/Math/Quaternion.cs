// Stand-in for the XNA Framework 3.1: the Quaternion struct; the math is done by System.Numerics.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public static Quaternion Identity
        {
            get { return new Quaternion(0.0f, 0.0f, 0.0f, 1.0f); }
        }

        /// <summary>
        /// Yaw turns about Y, pitch about X and roll about Z, as in XNA.
        /// </summary>
        public static Quaternion CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            return FromNumerics(Num.Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Quaternion CreateFromRotationMatrix(Matrix matrix)
        {
            return FromNumerics(Num.Quaternion.CreateFromRotationMatrix(matrix.ToNumerics()));
        }

        public static bool operator ==(Quaternion a, Quaternion b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W;
        }

        public static bool operator !=(Quaternion a, Quaternion b)
        {
            return !(a == b);
        }

        public bool Equals(Quaternion other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Quaternion && this == (Quaternion)obj;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y, Z, W);
        }

        /// <summary>
        /// This uses the invariant culture, unlike XNA, which formats with the current culture. So
        /// a decimal comma never appears here.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{{X:{0} Y:{1} Z:{2} W:{3}}}", X, Y, Z, W);
        }

        internal Num.Quaternion ToNumerics()
        {
            return new Num.Quaternion(X, Y, Z, W);
        }

        internal static Quaternion FromNumerics(Num.Quaternion value)
        {
            return new Quaternion(value.X, value.Y, value.Z, value.W);
        }
    }
}
