// Stand-in for the XNA Framework 3.1: the Vector3 struct; the math is done by System.Numerics.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float value)
        {
            X = value;
            Y = value;
            Z = value;
        }

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero
        {
            get { return new Vector3(0.0f); }
        }

        public static Vector3 One
        {
            get { return new Vector3(1.0f); }
        }

        public static Vector3 UnitX
        {
            get { return new Vector3(1.0f, 0.0f, 0.0f); }
        }

        public static Vector3 UnitZ
        {
            get { return new Vector3(0.0f, 0.0f, 1.0f); }
        }

        public float Length()
        {
            return ToNumerics().Length();
        }

        public float LengthSquared()
        {
            return ToNumerics().LengthSquared();
        }

        /// <summary>
        /// Scales this vector to length 1. A zero vector gives NaN components, as in XNA.
        /// </summary>
        public void Normalize()
        {
            this = Normalize(this);
        }

        public static Vector3 Normalize(Vector3 value)
        {
            return value / value.Length();
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return Num.Vector3.Distance(a.ToNumerics(), b.ToNumerics());
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return Num.Vector3.Dot(a.ToNumerics(), b.ToNumerics());
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return FromNumerics(Num.Vector3.Cross(a.ToNumerics(), b.ToNumerics()));
        }

        public static Vector3 Subtract(Vector3 a, Vector3 b)
        {
            return a - b;
        }

        public static Vector3 Negate(Vector3 value)
        {
            return -value;
        }

        public static Vector3 Min(Vector3 a, Vector3 b)
        {
            return FromNumerics(Num.Vector3.Min(a.ToNumerics(), b.ToNumerics()));
        }

        public static Vector3 Max(Vector3 a, Vector3 b)
        {
            return FromNumerics(Num.Vector3.Max(a.ToNumerics(), b.ToNumerics()));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.X, -value.Y, -value.Z);
        }

        public static Vector3 operator *(Vector3 value, float scale)
        {
            return new Vector3(value.X * scale, value.Y * scale, value.Z * scale);
        }

        public static Vector3 operator /(Vector3 value, float divider)
        {
            return new Vector3(value.X / divider, value.Y / divider, value.Z / divider);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public bool Equals(Vector3 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && this == (Vector3)obj;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y, Z);
        }

        /// <summary>
        /// XNA formats the numbers with the current culture, but this stub always uses the
        /// invariant culture, so a culture with comma decimals still prints points here. The brace
        /// and X:/Y:/Z: layout matches XNA.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{{X:{0} Y:{1} Z:{2}}}", X, Y, Z);
        }

        internal Num.Vector3 ToNumerics()
        {
            return new Num.Vector3(X, Y, Z);
        }

        internal static Vector3 FromNumerics(Num.Vector3 value)
        {
            return new Vector3(value.X, value.Y, value.Z);
        }
    }
}
