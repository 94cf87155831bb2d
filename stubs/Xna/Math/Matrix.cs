// Stand-in for the XNA Framework 3.1: the Matrix struct; the math is done by System.Numerics.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 4x4 matrix for row vectors, as in XNA: a point is transformed as point * matrix, rows 1-3
    /// are the rotated axes and row 4 (M41..M43) is the translation.
    /// </summary>
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11;
        public float M12;
        public float M13;
        public float M14;
        public float M21;
        public float M22;
        public float M23;
        public float M24;
        public float M31;
        public float M32;
        public float M33;
        public float M34;
        public float M41;
        public float M42;
        public float M43;
        public float M44;

        public Matrix(float m11, float m12, float m13, float m14,
            float m21, float m22, float m23, float m24,
            float m31, float m32, float m33, float m34,
            float m41, float m42, float m43, float m44)
        {
            M11 = m11;
            M12 = m12;
            M13 = m13;
            M14 = m14;
            M21 = m21;
            M22 = m22;
            M23 = m23;
            M24 = m24;
            M31 = m31;
            M32 = m32;
            M33 = m33;
            M34 = m34;
            M41 = m41;
            M42 = m42;
            M43 = m43;
            M44 = m44;
        }

        public static Matrix Identity
        {
            get
            {
                return new Matrix(1.0f, 0.0f, 0.0f, 0.0f,
                    0.0f, 1.0f, 0.0f, 0.0f,
                    0.0f, 0.0f, 1.0f, 0.0f,
                    0.0f, 0.0f, 0.0f, 1.0f);
            }
        }

        /// <summary>
        /// Row 4: the translation.
        /// </summary>
        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set
            {
                M41 = value.X;
                M42 = value.Y;
                M43 = value.Z;
            }
        }

        /// <summary>
        /// Row 2.
        /// </summary>
        public Vector3 Up
        {
            get { return new Vector3(M21, M22, M23); }
            set
            {
                M21 = value.X;
                M22 = value.Y;
                M23 = value.Z;
            }
        }

        /// <summary>
        /// Row 3 negated: XNA looks down -Z.
        /// </summary>
        public Vector3 Forward
        {
            get { return new Vector3(-M31, -M32, -M33); }
            set
            {
                M31 = -value.X;
                M32 = -value.Y;
                M33 = -value.Z;
            }
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return FromNumerics(Num.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix CreateRotationX(float radians)
        {
            return FromNumerics(Num.Matrix4x4.CreateRotationX(radians));
        }

        public static Matrix CreateFromQuaternion(Quaternion quaternion)
        {
            return FromNumerics(Num.Matrix4x4.CreateFromQuaternion(quaternion.ToNumerics()));
        }

        /// <summary>
        /// a then b: a point transformed by the result is transformed by a and then by b.
        /// </summary>
        public static Matrix Multiply(Matrix a, Matrix b)
        {
            return FromNumerics(Num.Matrix4x4.Multiply(a.ToNumerics(), b.ToNumerics()));
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return Multiply(a, b);
        }

        public static bool operator ==(Matrix a, Matrix b)
        {
            return a.ToNumerics() == b.ToNumerics();
        }

        public static bool operator !=(Matrix a, Matrix b)
        {
            return !(a == b);
        }

        public bool Equals(Matrix other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Matrix && this == (Matrix)obj;
        }

        public override int GetHashCode()
        {
            return ToNumerics().GetHashCode();
        }

        /// <summary>
        /// Numbers are written with the invariant culture, so the decimal separator is always a
        /// dot. XNA formats them with the current culture, where it can be a comma.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{{ {{M11:{0} M12:{1} M13:{2} M14:{3}}} {{M21:{4} M22:{5} M23:{6} M24:{7}}} {{M31:{8} M32:{9} M33:{10} M34:{11}}} {{M41:{12} M42:{13} M43:{14} M44:{15}}} }}",
                M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }

        internal Num.Matrix4x4 ToNumerics()
        {
            return new Num.Matrix4x4(M11, M12, M13, M14,
                M21, M22, M23, M24,
                M31, M32, M33, M34,
                M41, M42, M43, M44);
        }

        internal static Matrix FromNumerics(Num.Matrix4x4 m)
        {
            return new Matrix(m.M11, m.M12, m.M13, m.M14,
                m.M21, m.M22, m.M23, m.M24,
                m.M31, m.M32, m.M33, m.M34,
                m.M41, m.M42, m.M43, m.M44);
        }
    }
}
