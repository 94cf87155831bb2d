/*
 * Moves an object up and down between two heights: once registered it is ticked by the process
 * list, and each tick reverses the vertical velocity of the owner's rigid body at the bounds,
 * keeping the other velocity components.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Util;
using GarageGames.Torque.Sim;
using GarageGames.Torque;
using GarageGames.Torque.TS;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame
{
    class ElevatorComponent : T3DSceneClient, ITickObject
    {
        T3DRigidComponent _rigid;
        /// <summary>
        /// The maximum height to turn around at
        /// </summary>
        float _maxHeight;
        public float MaxHeight { get { return _maxHeight; } set { _maxHeight = value; } }

        /// <summary>
        /// The minimum height to turn around at
        /// </summary>
        float _minHeight;
        public float MinHeight { get { return _minHeight; } set { _minHeight = value; } }

        /// <summary>
        /// The speed of movement
        /// </summary>
        float _speed;
        public float Speed { get { return _speed; } set { _speed = value; } }

        #region Tick Methods
        public void ProcessTick(Move move, float dt)
        {
            Vector3 vel = _rigid.Velocity;

            // Between the bounds the current vertical velocity is kept, so direction changes only
            // at a bound; with min 0, max 10 and speed 2, Z at 10.1 gives velocity Z -2 until Z
            // falls to 0.
            if (SceneGroup.Position.Z <= _minHeight)
                vel.Z = _speed;
            else if (SceneGroup.Position.Z >= _maxHeight)
                vel.Z = -_speed;

            _rigid.Velocity = vel;
        }

        public void InterpolateTick(float k)
        {
        }
        #endregion


        protected override bool _OnRegister(GarageGames.Torque.Core.TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            // ProcessTick reads and writes this component's velocity, so the owner needs a
            // T3DRigidComponent.
            _rigid = owner.Components.FindComponent<T3DRigidComponent>();

            ProcessList.Instance.AddTickCallback(owner, this);

            return true;
        }
    }
}
