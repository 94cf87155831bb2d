// Stand-in for the Torque X engine: runs an object's animation state machine.
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// The level adds state objects with AddState (e.g. a state named "Walk"); when registered
    /// the machine starts in InitialState and then updates once per animation update. Control is
    /// the owner's T3DControlComponent (null when it has none). Nothing is drawn: the current
    /// state name is the animation that would play.
    /// </summary>
    public class T3DAnimationManagerComponent : TorqueComponent, IAnimatedObject
    {
        private readonly AnimationFSM _fsm;
        private string _initialState = "Idle";
        private T3DControlComponent _control;

        public T3DAnimationManagerComponent()
        {
            _fsm = new AnimationFSM(this);
        }

        public string InitialState
        {
            get { return _initialState; }
            set { _initialState = value; }
        }

        public string CurrentState
        {
            get { return _fsm.CurrentState; }
        }

        public T3DControlComponent Control
        {
            get { return _control; }
            set { _control = value; }
        }

        public void AddState(AnimationState state)
        {
            _fsm.AddState(state);
        }

        public void UpdateAnimation(float dt)
        {
            _fsm.Update();
        }

        /// <summary>
        /// The copy shares the state objects (they keep no per-object data).
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T3DAnimationManagerComponent copy = (T3DAnimationManagerComponent)obj;
            copy.InitialState = InitialState;
            foreach (AnimationState state in _fsm.States)
            {
                copy.AddState(state);
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            if (_control == null)
            {
                _control = owner.Components.FindComponent<T3DControlComponent>();
            }
            _fsm.SetState(_initialState);
            ProcessList.Instance.AddAnimationCallback(owner, this);
            return true;
        }
    }
}
