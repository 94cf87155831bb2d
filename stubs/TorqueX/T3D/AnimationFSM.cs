// Stand-in for the Torque X engine: the animation state machine of one object.
using System.Collections.Generic;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Holds states by name. Update executes the current state and moves to the state it names
    /// when that is registered (an unknown name is ignored).
    /// </summary>
    public class AnimationFSM : IFSMObject
    {
        private readonly T3DAnimationManagerComponent _manager;
        private readonly List<AnimationState> _states = new List<AnimationState>();
        private string _currentState = string.Empty;

        public AnimationFSM(T3DAnimationManagerComponent manager)
        {
            _manager = manager;
        }

        public T3DAnimationManagerComponent Manager
        {
            get { return _manager; }
        }

        public string CurrentState
        {
            get { return _currentState; }
        }

        public List<AnimationState> States
        {
            get { return _states; }
        }

        /// <summary>
        /// Adds a state, replacing one of the same name.
        /// </summary>
        public void AddState(AnimationState state)
        {
            AnimationState old = GetState(state.StateName);
            if (old != null)
            {
                _states.Remove(old);
            }
            _states.Add(state);
        }

        public AnimationState GetState(string name)
        {
            foreach (AnimationState state in _states)
            {
                if (string.Equals(state.StateName, name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return state;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves to a registered state; false for an unknown name.
        /// </summary>
        public bool SetState(string name)
        {
            AnimationState state = GetState(name);
            if (state == null)
            {
                return false;
            }
            _currentState = state.StateName;
            return true;
        }

        public void Update()
        {
            AnimationState state = GetState(_currentState);
            if (state == null)
            {
                return;
            }

            string next = state.Execute(this);
            if (next != null)
            {
                SetState(next);
            }
        }
    }
}
