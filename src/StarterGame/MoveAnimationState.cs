/*
 * Picks animation state names for both the player and AI enemies. MoveAnimationState reads the
 * alive and ground flags and velocity from the player control, or, when there is no control, from
 * the owner's rigid body and AIComponent. It maps the motion to a named state, and
 * FallAnimationState waits for the player to land.
 */
using System;

namespace StarterGame
{
    using GarageGames.Torque.T3D;
    using GarageGames.Torque.Util;
    using GarageGames.Torque.MathUtil;

    using Microsoft.Xna.Framework;

    class MoveAnimationState : AnimationState
    {
        /// <summary>
        /// Returns null instead of a name when the computed state matches the current one.
        /// </summary>
        public override string Execute(IFSMObject obj)
        {
            return _GetMoveState(obj, StateName);
        }

        protected string _GetMoveState(IFSMObject obj, string currentState)
        {
            T3DControlComponent control = ((AnimationFSM)obj).Manager.Control;
            AnimationFSM fsm = (AnimationFSM)obj;

            string newState = _GetMoveState(fsm, control, obj);

            if (newState == currentState)
            {
                return null;
            }

            return newState;
        }

        /// <summary>
        /// A null control means an AI. Its velocity then comes from the rigid body, and its
        /// AIComponent flags decide Dead, AttackR or Sit.
        /// </summary>
        private string _GetMoveState(AnimationFSM fsm, T3DControlComponent control, IFSMObject obj)
        {
            FPSPlayerControlComponent player = (FPSPlayerControlComponent)control;
			GarageGames.Torque.Core.TorqueObject owner = fsm.Manager.Owner;
            T3DRigidComponent comp =
				owner.Components.FindComponent<T3DRigidComponent>();

            Vector3 vel = Vector3.Zero;

            if (player != null)
            {
                if (!player.IsAlive)
                {
                    return "Dead";
                }

                if (!player.IsOnGround)
                {
                    return "Fall";
                }

                vel = player.RelativeVelocity;
            }

            if (player == null)
            {
                owner = fsm.Manager.Owner;
                comp = owner.Components.FindComponent<T3DRigidComponent>();
                vel = comp.Velocity;
            }

            AIComponent npcAI =
				owner.Components.FindComponent<AIComponent>();

            // Vertical motion is dropped, so only horizontal movement picks a state.
            vel.Z = 0;
            if (player == null)
            {
                if(npcAI.HasDied)
                {
                    vel = new Vector3(0, 0, 0);
                    return "Dead";
                }
                // Stopped means a horizontal speed of at most 0.01. An AI in attack range then
                // shows AttackR, otherwise Sit.
                if (vel.Length() <= 0.01 && npcAI.InAttackRange)
                {
                    return "AttackR";
                }
                if (vel.Length() <= 0.01)
				{
					vel  = new Vector3(0,0,0);
                    return "Sit";
				}
            }

            // normalize vector
            Vector3 normVel = vel;
            normVel.Normalize();

            // this is the control's transform in world space
            Matrix xform = Matrix.Identity;
            if(player != null)
            {
                xform = player.SceneGroup.Transform;
            }
            
            if (player == null)
            {
                xform = comp.SceneGroup.Transform;
            }

            // Rows 1 and 0 of the world transform are the model's forward and side axes, so the
            // dot products measure motion along each.
            Vector3 playerYAxis = MatrixUtil.MatrixGetRow(1, ref xform);
            Vector3 playerXAxis = MatrixUtil.MatrixGetRow(0, ref xform);

            float forwardVelDot = Vector3.Dot(normVel, playerYAxis);
            float sideVelDot = Vector3.Dot(normVel, playerXAxis);
            
            // The larger component wins. Example: a heading of 0.9 forward and 0.3 sideways at
            // speed 3 gives Walk, and at speed 6 gives Forward. A negative forward part gives
            // Back. On the side axis, below 0.1 gives Right and anything larger gives Left.
            if(Math.Abs(forwardVelDot) > Math.Abs(sideVelDot))
            {
                if(forwardVelDot < 0)
                {
                    return "Back";
                }
                else if (forwardVelDot >= 0 && vel.Length() < 5.25f)
                {
                    return "Walk";
                }
                else
                {
                    return "Forward";
                }
            }
            else if (sideVelDot < 0.1f)
            {
                return "Right";
            }
            else if (sideVelDot > -0.1f)
            {
                return "Left";
            }

            return "Idle";
        }
    }

    /// <summary>
    /// Stays in Fall until the player reports being on the ground, then moves to Land. The control
    /// must be an FPSPlayerControlComponent.
    /// </summary>
    class FallAnimationState : AnimationState
    {
        public override string Execute(IFSMObject obj)
        {
            FPSPlayerControlComponent pc =
                (FPSPlayerControlComponent)((AnimationFSM)obj).Manager.Control;

            if (pc.IsOnGround)
            {
                return "Land";
            }

            return null;
        }
    }
}
