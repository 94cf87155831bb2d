// Stand-in for the Torque X engine: a box that reports bodies entering and leaving it.
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D.RigidCollision;

namespace GarageGames.Torque.T3D
{
    public delegate void T3DTriggerDelegate(T3DTriggerComponent trigger, T3DRigidComponent body);

    /// <summary>
    /// Each tick, after bodies move, OnEnter fires for a body whose owner has the CollidesWith
    /// type and now overlaps the trigger's box, and OnLeave when it stops overlapping. Queries
    /// do not return triggers and the manager does not move them.
    /// </summary>
    public class T3DTriggerComponent : T3DRigidComponent
    {
        private T3DTriggerDelegate _onEnter;
        private T3DTriggerDelegate _onLeave;
        private TorqueObjectType _collidesWith;
        private readonly List<T3DRigidComponent> _inside = new List<T3DRigidComponent>();

        public T3DTriggerDelegate OnEnter
        {
            get { return _onEnter; }
            set { _onEnter = value; }
        }

        public T3DTriggerDelegate OnLeave
        {
            get { return _onLeave; }
            set { _onLeave = value; }
        }

        public TorqueObjectType CollidesWith
        {
            get { return _collidesWith; }
            set { _collidesWith = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T3DTriggerComponent copy = (T3DTriggerComponent)obj;
            copy.OnEnter = OnEnter;
            copy.OnLeave = OnLeave;
            copy.CollidesWith = CollidesWith;
        }

        protected override void _JoinScene(CollisionScene scene)
        {
            scene._AddTrigger(this);
        }

        protected override void _LeaveScene(CollisionScene scene)
        {
            scene._RemoveTrigger(this);
            _inside.Clear();
        }

        internal void _Touch(T3DRigidComponent body, bool overlaps)
        {
            bool wasInside = _inside.Contains(body);
            if (overlaps && !wasInside)
            {
                _inside.Add(body);
                if (_onEnter != null)
                {
                    _onEnter(this, body);
                }
            }
            else if (!overlaps && wasInside)
            {
                _inside.Remove(body);
                if (_onLeave != null)
                {
                    _onLeave(this, body);
                }
            }
        }

        internal void _Forget(T3DRigidComponent body)
        {
            _inside.Remove(body);
        }
    }
}
