// Stand-in for the Torque X engine: the input and result of a ray cast.
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// The segment from Position along Direction for Length. A cast sets Body to the first body
    /// of ObjectType it crosses and Distance to where the segment enters it.
    /// </summary>
    public class RayCastQueryData
    {
        public Vector3 Position;
        public Vector3 Direction;
        public float Length;
        public TorqueObjectType ObjectType;
        public CollisionBody Body;
        public float Distance;
    }
}
