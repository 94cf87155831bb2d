// Stand-in for the Torque X engine: binds device objects to commands, actions and moves.
using System.Collections.Generic;

namespace GarageGames.Torque.Sim
{
    public class InputMap
    {
        public delegate void MakeDelegate();
        public delegate void BreakDelegate();
        public delegate void ActionDelegate(float val);

        private static InputMap _global = new InputMap();
        private readonly Dictionary<long, Binding> _bindings = new Dictionary<long, Binding>();
        private readonly Move _move = new Move();

        public static InputMap Global
        {
            get { return _global; }
        }

        internal static void Reset()
        {
            _global = new InputMap();
        }

        public Move Move
        {
            get { return _move; }
        }

        public void BindCommand(int deviceNumber, int objectId, MakeDelegate make, BreakDelegate brk)
        {
            _bindings[_Key(deviceNumber, objectId)] = new Binding { Make = make, Break = brk };
        }

        public void BindAction(int deviceNumber, int objectId, ActionDelegate action)
        {
            _bindings[_Key(deviceNumber, objectId)] = new Binding { Action = action };
        }

        public void BindMove(int deviceNumber, int objectId, MoveMapTypes moveType, int index)
        {
            _bindings[_Key(deviceNumber, objectId)] = new Binding { IsMove = true, MoveType = moveType, Index = index };
        }

        /// <summary>
        /// Applies one device event; false when nothing is bound to it.
        /// </summary>
        public bool ProcessInput(int deviceNumber, int objectId, float value)
        {
            Binding binding;
            if (!_bindings.TryGetValue(_Key(deviceNumber, objectId), out binding))
                return false;
            if (binding.IsMove)
                _ApplyMove(binding, value);
            else if (binding.Action != null)
                binding.Action(value);
            else if (value != 0.0f && binding.Make != null)
                binding.Make();
            else if (value == 0.0f && binding.Break != null)
                binding.Break();
            return true;
        }

        private void _ApplyMove(Binding binding, float value)
        {
            float held = value != 0.0f ? 1.0f : 0.0f;
            switch (binding.MoveType)
            {
                case MoveMapTypes.StickAnalogHorizontal: _move.Sticks[binding.Index].X = value; break;
                case MoveMapTypes.StickAnalogVertical: _move.Sticks[binding.Index].Y = value; break;
                case MoveMapTypes.StickDigitalRight: _move.Sticks[binding.Index].X = held; break;
                case MoveMapTypes.StickDigitalLeft: _move.Sticks[binding.Index].X = -held; break;
                case MoveMapTypes.StickDigitalUp: _move.Sticks[binding.Index].Y = held; break;
                case MoveMapTypes.StickDigitalDown: _move.Sticks[binding.Index].Y = -held; break;
                case MoveMapTypes.LeverAnalog: _move.Levers[binding.Index].Value = value; break;
                case MoveMapTypes.LeverDigitalUp: _move.Levers[binding.Index].Value = held; break;
                case MoveMapTypes.LeverDigitalDown: _move.Levers[binding.Index].Value = -held; break;
                case MoveMapTypes.Button: _move.Buttons[binding.Index].Pushed = value != 0.0f; break;
            }
        }

        private static long _Key(int deviceNumber, int objectId)
        {
            return ((long)deviceNumber << 32) | (uint)objectId;
        }

        private class Binding
        {
            public MakeDelegate Make;
            public BreakDelegate Break;
            public ActionDelegate Action;
            public bool IsMove;
            public MoveMapTypes MoveType;
            public int Index;
        }
    }
}
