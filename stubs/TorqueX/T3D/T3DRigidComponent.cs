// Stand-in for the Torque X engine: a body in the collision scene that moves by its velocity.
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D.RigidCollision;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Joins RigidManager's collision scene when registered (the level's object named
    /// "RigidManager" when none was set) and leaves it when unregistered. The manager moves its
    /// scene group by Velocity each tick unless it is Immovable. There is no collision response.
    /// </summary>
    public class T3DRigidComponent : T3DSceneClient
    {
        private Vector3 _velocity = Vector3.Zero;
        private bool _immovable;
        private bool _kinetic;
        private bool _resolveCollisions = true;
        private RigidCollisionManager _rigidManager;
        private CollisionBody _collisionBody;
        private RigidBody _rigidBody;

        public T3DRigidComponent()
        {
            _collisionBody = new CollisionBody(this);
            _rigidBody = new RigidBody(this);
        }

        public Vector3 Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        /// <summary>
        /// An immovable body is never moved by the manager.
        /// </summary>
        public bool Immovable
        {
            get { return _immovable; }
            set { _immovable = value; }
        }

        /// <summary>
        /// A body moved only by its owner's code; kept for the game's checks.
        /// </summary>
        public bool Kinetic
        {
            get { return _kinetic; }
            set { _kinetic = value; }
        }

        public bool ResolveCollisions
        {
            get { return _resolveCollisions; }
            set { _resolveCollisions = value; }
        }

        public RigidCollisionManager RigidManager
        {
            get { return _rigidManager; }
            set { _rigidManager = value; }
        }

        [TorqueCloneIgnore]
        public CollisionBody CollisionBody
        {
            get { return _collisionBody; }
        }

        [TorqueCloneIgnore]
        public RigidBody RigidBody
        {
            get { return _rigidBody; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T3DRigidComponent copy = (T3DRigidComponent)obj;
            copy.Velocity = Velocity;
            copy.Immovable = Immovable;
            copy.Kinetic = Kinetic;
            copy.ResolveCollisions = ResolveCollisions;
            copy.RigidManager = RigidManager;
            foreach (CollisionBoxShape shape in _collisionBody.CollisionShapes)
            {
                copy.CollisionBody.AddCollisionShape(shape.Clone());
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            if (_rigidManager == null)
            {
                _rigidManager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");
            }

            if (_rigidManager != null)
            {
                _JoinScene(_rigidManager.CollisionScene);
            }

            return true;
        }

        protected override void _OnUnregister()
        {
            if (_collisionBody.CollisionScene != null)
            {
                _LeaveScene(_collisionBody.CollisionScene);
            }

            base._OnUnregister();
        }

        protected virtual void _JoinScene(CollisionScene scene)
        {
            scene._AddBody(_collisionBody);
        }

        protected virtual void _LeaveScene(CollisionScene scene)
        {
            scene._RemoveBody(_collisionBody);
        }
    }
}
