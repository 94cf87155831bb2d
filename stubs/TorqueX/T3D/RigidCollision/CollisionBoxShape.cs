// Stand-in for the Torque X engine: a box collision shape.
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// A box of Size centred on its body's scene position.
    /// </summary>
    public class CollisionBoxShape
    {
        private Vector3 _size = Vector3.One;

        public Vector3 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public CollisionBoxShape Clone()
        {
            CollisionBoxShape copy = new CollisionBoxShape();
            copy._size = _size;
            return copy;
        }
    }
}
