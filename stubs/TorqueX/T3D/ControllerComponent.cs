// Stand-in for the Torque X engine: a player's link to the object its input drives.
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Routes a player's input to one IControllable at a time. The engine sends each input event
    /// to CurrentInputMap and gives the map's Move to the tick objects of the control object's
    /// owner (GetMove).
    /// </summary>
    public class ControllerComponent : TorqueComponent
    {
        private static readonly List<ControllerComponent> _controllers = new List<ControllerComponent>();
        private IControllable _baseControlObject;
        private IControllable _controlObject;
        private InputMap _currentInputMap;
        private int _playerIndex;

        /// <summary>
        /// The registered controllers (the engine clears it for a fresh run).
        /// </summary>
        public static List<ControllerComponent> Controllers
        {
            get { return _controllers; }
        }

        /// <summary>
        /// The Move of the controller whose control object belongs to owner, else null.
        /// </summary>
        public static Move GetMove(TorqueObject owner)
        {
            if (owner == null)
            {
                return null;
            }
            foreach (ControllerComponent controller in _controllers)
            {
                TorqueComponent controlled = controller._controlObject as TorqueComponent;
                if (controlled != null && controlled.Owner == owner && controller._currentInputMap != null)
                {
                    return controller._currentInputMap.Move;
                }
            }
            return null;
        }

        /// <summary>
        /// The object control returns to with UseBaseControlObject; setting it does not switch.
        /// </summary>
        public IControllable BaseControlObject
        {
            get { return _baseControlObject; }
            set { _baseControlObject = value; }
        }

        public IControllable ControlObject
        {
            get { return _controlObject; }
        }

        public int PlayerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        /// <summary>
        /// The control object's map for PlayerIndex, taken when control switched.
        /// </summary>
        public InputMap CurrentInputMap
        {
            get { return _currentInputMap; }
        }

        /// <summary>
        /// Hands control to obj: the old object gets OnControlLost, the new one its Controller,
        /// OnControlGained(PlayerIndex), and its input map becomes CurrentInputMap. Setting the
        /// current object again refreshes it the same way. A null obj is ignored.
        /// </summary>
        public void SetControlObject(IControllable obj)
        {
            if (obj == null)
            {
                return;
            }

            IControllable old = _controlObject;
            if (old != null)
            {
                old.OnControlLost();
                if (old != obj)
                {
                    old.Controller = null;
                }
            }

            _controlObject = obj;
            obj.Controller = this;
            _currentInputMap = obj.GetInputMap(_playerIndex);
            obj.OnControlGained(_playerIndex);
        }

        /// <summary>
        /// Hands control to obj's first IControllable component; ignored when it has none.
        /// </summary>
        public void SetControlObject(TorqueObject obj)
        {
            if (obj == null)
            {
                return;
            }
            SetControlObject(obj.Components.FindComponent<IControllable>());
        }

        public void UseBaseControlObject()
        {
            SetControlObject(_baseControlObject);
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((ControllerComponent)obj).PlayerIndex = PlayerIndex;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            if (!_controllers.Contains(this))
            {
                _controllers.Add(this);
            }
            return true;
        }

        protected override void _OnUnregister()
        {
            _controllers.Remove(this);
            if (_controlObject != null)
            {
                _controlObject.OnControlLost();
                _controlObject.Controller = null;
                _controlObject = null;
            }
            _currentInputMap = null;

            base._OnUnregister();
        }
    }
}
