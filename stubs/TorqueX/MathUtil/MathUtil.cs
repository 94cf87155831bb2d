// Stand-in for the Torque X engine: small math helpers and the axis-aligned box.
using System;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.MathUtil
{
    public static class Epsilon
    {
        public const float Value = 0.00001f;

        public static bool FloatIsNotZero(float value)
        {
            return Math.Abs(value) > Value;
        }
    }

    public static class MatrixUtil
    {
        public static Vector3 MatrixGetRow(int row, ref Matrix matrix)
        {
            switch (row)
            {
                case 0: return new Vector3(matrix.M11, matrix.M12, matrix.M13);
                case 1: return new Vector3(matrix.M21, matrix.M22, matrix.M23);
                case 2: return new Vector3(matrix.M31, matrix.M32, matrix.M33);
                default: return new Vector3(matrix.M41, matrix.M42, matrix.M43);
            }
        }

        /// <summary>
        /// A transform at position whose row 1 (forward) points at target, with Z up.
        /// </summary>
        public static Matrix CreateAimedTransform(Vector3 position, Vector3 target)
        {
            Vector3 forward = Vector3.Normalize(target - position);
            Vector3 right = Vector3.Cross(forward, Vector3.UnitZ);
            if (right.Length() < Epsilon.Value)
                right = Vector3.UnitX;
            right = Vector3.Normalize(right);
            Vector3 up = Vector3.Cross(right, forward);
            Matrix m = Matrix.Identity;
            m.M11 = right.X; m.M12 = right.Y; m.M13 = right.Z;
            m.M21 = forward.X; m.M22 = forward.Y; m.M23 = forward.Z;
            m.M31 = up.X; m.M32 = up.Y; m.M33 = up.Z;
            m.M41 = position.X; m.M42 = position.Y; m.M43 = position.Z;
            return m;
        }
    }

    public struct Box3F
    {
        public Vector3 Min;
        public Vector3 Max;

        public Box3F(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        public void Extend(Vector3 point)
        {
            Min = Vector3.Min(Min, point);
            Max = Vector3.Max(Max, point);
        }
    }
}
