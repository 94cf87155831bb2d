// Stand-in for the Torque X engine: the input and results of a sphere query.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// Set Position and Radius; a query fills ResultList with the bodies found and
    /// Intersections[i] with the offset from Position to ResultList[i]'s scene position.
    /// </summary>
    public class SphereQueryData
    {
        public Vector3 Position;
        public float Radius;
        public List<CollisionBody> ResultList = new List<CollisionBody>();
        public List<Vector3> Intersections = new List<Vector3>();
    }
}
