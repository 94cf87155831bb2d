// Stand-in for the Torque X engine: a camera the player flies around with the sticks.
using System;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// While controlled, stick 0 moves the camera (Y forward, X sideways) at 10 units a
    /// second and stick 1 turns it (X yaw, Y pitch) at 2 radians a second. Button 8192 of
    /// the player's gamepad hands control back to the controller's base object.
    /// </summary>
    public class FreeCameraComponent : T3DCameraComponent, IControllable, ITickObject
    {
        private const int PrimaryStickX = 16384;
        private const int PrimaryStickY = 32768;
        private const int SecondaryStickX = 1048576;
        private const int SecondaryStickY = 2097152;
        private const int ToggleControlButton = 8192;

        private int _playerIndex;
        private readonly float _speed = 10.0f;
        private readonly float _turnSpeed = 2.0f;
        private Vector3 _position = Vector3.Zero;
        private float _yaw;
        private float _pitch;
        private ControllerComponent _controller;

        public int PlayerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public ControllerComponent Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }

        /// <summary>
        /// Yaw about Z, then pitch, at Position; row 1 is forward.
        /// </summary>
        public override Matrix Transform
        {
            get
            {
                Matrix m = Matrix.CreateFromQuaternion(Quaternion.CreateFromYawPitchRoll(0.0f, _pitch, _yaw));
                m.M41 = _position.X;
                m.M42 = _position.Y;
                m.M43 = _position.Z;
                return m;
            }
        }

        public InputMap GetInputMap(int playerIndex)
        {
            InputMap map = new InputMap();
            int gamepad = InputManager.Instance.FindDevice("gamepad" + playerIndex);
            if (gamepad >= 0)
            {
                map.BindMove(gamepad, PrimaryStickX, MoveMapTypes.StickAnalogHorizontal, 0);
                map.BindMove(gamepad, PrimaryStickY, MoveMapTypes.StickAnalogVertical, 0);
                map.BindMove(gamepad, SecondaryStickX, MoveMapTypes.StickAnalogHorizontal, 1);
                map.BindMove(gamepad, SecondaryStickY, MoveMapTypes.StickAnalogVertical, 1);
                map.BindAction(gamepad, ToggleControlButton, _ToggleControl);
            }
            return map;
        }

        /// <summary>
        /// Starts where the controller's base object stands, when that has a scene group.
        /// </summary>
        public void OnControlGained(int playerIndex)
        {
            _playerIndex = playerIndex;
            TorqueComponent baseObject = _controller != null ? _controller.BaseControlObject as TorqueComponent : null;
            if (baseObject != null && baseObject.Owner != null)
            {
                T3DSceneComponent scene = T3DSceneClient.FindSceneGroup(baseObject.Owner, string.Empty);
                if (scene != null)
                {
                    _position = scene.Position;
                }
            }
        }

        public void OnControlLost()
        {
        }

        public void ProcessTick(Move move, float dt)
        {
            if (move == null)
            {
                return;
            }

            _yaw -= move.Sticks[1].X * _turnSpeed * dt;
            _pitch = MathHelper.Clamp(_pitch + move.Sticks[1].Y * _turnSpeed * dt, -MathHelper.PiOver2, MathHelper.PiOver2);

            Matrix m = Transform;
            Vector3 forward = new Vector3(m.M21, m.M22, m.M23);
            Vector3 right = new Vector3(m.M11, m.M12, m.M13);
            _position = _position + (forward * move.Sticks[0].Y + right * move.Sticks[0].X) * _speed * dt;
        }

        public void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FreeCameraComponent copy = (FreeCameraComponent)obj;
            copy.PlayerIndex = PlayerIndex;
            copy.Position = Position;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            ProcessList.Instance.AddTickCallback(owner, this);
            return true;
        }

        private void _ToggleControl(float val)
        {
            if (val > 0.0f && _controller != null)
            {
                _controller.UseBaseControlObject();
            }
        }
    }
}
