// Stand-in for the Torque X engine: the physics manager a level registers as "RigidManager".
using System.Collections.Generic;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// Owns a collision scene. Registered managers are stepped each tick by StepAll: bodies move
    /// by their velocity, then triggers fire enter and leave.
    /// </summary>
    public class RigidCollisionManager : TorqueObject
    {
        private static readonly List<RigidCollisionManager> _managers = new List<RigidCollisionManager>();
        private readonly CollisionScene _collisionScene = new CollisionScene();

        /// <summary>
        /// The registered managers (the engine clears it for a fresh run).
        /// </summary>
        public static List<RigidCollisionManager> Managers
        {
            get { return _managers; }
        }

        public CollisionScene CollisionScene
        {
            get { return _collisionScene; }
        }

        /// <summary>
        /// Moves each movable body of every registered manager by velocity * dt, then fires the
        /// triggers.
        /// </summary>
        public static void StepAll(float dt)
        {
            foreach (RigidCollisionManager manager in _managers.ToArray())
            {
                manager.CollisionScene._Step(dt);
                manager.CollisionScene._UpdateTriggers();
            }
        }

        public RigidCollisionManager()
        {
            Components.AddComponent(new ManagerRegistration());
        }

        /// <summary>
        /// Puts its owner in Managers while the owner is registered.
        /// </summary>
        private class ManagerRegistration : TorqueComponent
        {
            protected override bool _OnRegister(TorqueObject owner)
            {
                if (!base._OnRegister(owner))
                {
                    return false;
                }

                RigidCollisionManager manager = owner as RigidCollisionManager;
                if (manager != null && !_managers.Contains(manager))
                {
                    _managers.Add(manager);
                }
                return true;
            }

            protected override void _OnUnregister()
            {
                _managers.Remove(Owner as RigidCollisionManager);

                base._OnUnregister();
            }
        }
    }
}
