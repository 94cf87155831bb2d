// Stand-in for the Torque X engine: the position, rotation and scale of a scene object.
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Position, rotation and scale; nothing is mounted, so the world matrix is the object matrix.
    /// </summary>
    public class Transform3D
    {
        private Vector3 _position = Vector3.Zero;
        private Quaternion _rotation = Quaternion.Identity;
        private Vector3 _scale = Vector3.One;

        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Quaternion Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Vector3 Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        /// <summary>
        /// Rotation then translation (scale is kept apart, in Scale). Setting it takes the
        /// translation as the position and the upper 3x3 as the rotation.
        /// </summary>
        public Matrix ObjectMatrix
        {
            get
            {
                Matrix m = Matrix.CreateFromQuaternion(_rotation);
                m.M41 = _position.X;
                m.M42 = _position.Y;
                m.M43 = _position.Z;
                return m;
            }
            set
            {
                _position = value.Translation;
                _rotation = Quaternion.CreateFromRotationMatrix(value);
            }
        }

        public Matrix WorldMatrix
        {
            get { return ObjectMatrix; }
        }

        public void CopyTo(Transform3D other)
        {
            other._position = _position;
            other._rotation = _rotation;
            other._scale = _scale;
        }
    }
}
