// Stand-in for the Torque X engine: the base of a player's input component.
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// When registered, builds _inputMap with _SetupInput (the gamepad of PlayerIndex and the
    /// keyboard) and joins the tick list; each tick that brings a move calls _UpdateInput.
    /// </summary>
    public class T3DInputComponent : T3DSceneClient, ITickObject
    {
        protected InputMap _inputMap;
        private int _playerIndex;

        public int PlayerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            if (move != null)
            {
                _UpdateInput(move, dt);
            }
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((T3DInputComponent)obj).PlayerIndex = PlayerIndex;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            _inputMap = new InputMap();
            _SetupInput(_inputMap, InputManager.Instance.FindDevice("gamepad" + _playerIndex), InputManager.Instance.FindDevice("keyboard"));
            ProcessList.Instance.AddTickCallback(owner, this);
            return true;
        }

        /// <summary>
        /// Binds the player's devices into map.
        /// </summary>
        protected virtual void _SetupInput(InputMap map, int gamepad, int keyboard)
        {
        }

        /// <summary>
        /// Reads this tick's move.
        /// </summary>
        protected virtual void _UpdateInput(Move move, float dt)
        {
        }
    }
}
