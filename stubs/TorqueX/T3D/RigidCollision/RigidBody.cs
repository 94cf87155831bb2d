// Stand-in for the Torque X engine: the dynamics side of a rigid component.
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// Every body has mass 1, so an impulse adds straight to the velocity.
    /// </summary>
    public class RigidBody
    {
        private readonly T3DRigidComponent _rigidComponent;

        public RigidBody(T3DRigidComponent rigidComponent)
        {
            _rigidComponent = rigidComponent;
        }

        /// <summary>
        /// Adds impulse to the velocity; the point of application is ignored (no spin).
        /// </summary>
        public void ApplyImpulse(Vector3 position, Vector3 impulse)
        {
            _rigidComponent.Velocity = _rigidComponent.Velocity + impulse;
        }
    }
}
