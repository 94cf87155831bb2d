/*
 * Turns per-tick input into a first-person player's heading and look height, and passes button
 * actions on to a sibling FPSPlayerControlComponent. _SetupInput binds gamepad and keyboard moves
 * and actions, then registers the component for animation callbacks. _PostRegister caches the
 * sibling control and controller components that the handlers and Spawn use. Each input tick,
 * _UpdateInput turns stick 1 into _playerAngle and the lookHeight value that _RegisterInterfaces
 * publishes, then fires or resets the weapon from lever 0. Quick turns set a target angle, and
 * UpdateAnimation steps toward it each frame; it shares _playerAngle with _UpdateInput.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T3D;
using GarageGames.Torque.Util;
using GarageGames.Torque.XNA;
using T3D = GarageGames.Torque.T3D;
using GUI = GarageGames.Torque.GUI;
using MathUtil = GarageGames.Torque.MathUtil;
using RigidCollision = GarageGames.Torque.T3D.RigidCollision;

namespace StarterGame
{
    /// <summary>
    /// UpdateAnimation is driven through IAnimatedObject once _SetupInput registers the owner with
    /// ProcessList. Spawn comes from ISpawnable and resets the heading and look height.
    /// </summary>
    public class FPSPlayerInputComponent : T3D.T3DInputComponent, IAnimatedObject, ISpawnable, IControllable
    {
        MountedEquipmentComponent _equipment = null;
        TorqueObject _equipmentInstance = null;

        public bool InvertedCamera
        {
            get { return _invertedCamera; }
            set { _invertedCamera = value; }
        }
        /// <summary>
        /// When true, stick Y is used as read in _UpdateInput; when false, it is negated before it
        /// changes the look height.
        /// </summary>
        bool _invertedCamera = true;

        /// <summary>
        /// Look height, which _UpdateInput keeps in [0, 1] and Spawn resets to 0.5; other
        /// components read it through the cached float interface "lookHeight".
        /// </summary>
        ValueInterface<float> _lookHeight = new ValueInPlaceInterface<float>(0.5f);

        /// <summary>
        /// Heading in radians about Z, written by _UpdateInput, UpdateAnimation and Spawn; C# %
        /// keeps the sign of the dividend, so values lie in (-2π, 2π) and can be negative.
        /// </summary>
        float _playerAngle = 0.0f;
        /// <summary>
        /// A pending quick turn: UpdateAnimation moves _playerAngle toward _turnTo and clears the
        /// flag when it arrives.
        /// </summary>
        bool _isTurning = false;
        float _turnTo = 0.0f;
        public float TurnSpeed
        {
            get { return _turnSpeed; }
            set { _turnSpeed = value; }
        }
        /// <summary>
        /// Radians per second of yaw for a fully shaped stick deflection; divided by π, it also
        /// scales how fast the look height changes.
        /// </summary>
        float _turnSpeed = 2.0f;

        FPSPlayerControlComponent _controlComponent = null;
        ControllerComponent _controllerComponent = null;

        public T3D.FreeCameraComponent FreeCamera
        {
            get { return _freeCamera; }
            set { _freeCamera = value; }
        }
        T3D.FreeCameraComponent _freeCamera = null;

        /// <summary>
        /// Adds only InvertedCamera and TurnSpeed to the base copy; FreeCamera is not copied, and
        /// the copy's _PostRegister looks up the sibling components again.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FPSPlayerInputComponent pObj = (FPSPlayerInputComponent)obj;
            pObj.InvertedCamera = this.InvertedCamera;
            pObj.TurnSpeed = this.TurnSpeed;
        }

        /// <summary>
        /// These action handlers pass the raw input value to the control component and do nothing
        /// until _PostRegister has found one.
        /// </summary>
        public void CycleWeapons(float val)
        {
            if (_controlComponent != null)
                _controlComponent.CycleWeapons(val);
        }

        public void ReloadWeapon(float val)
        {
            if (_controlComponent != null)
                _controlComponent.ReloadWeapon(val);
        }

        public void DropFlag(float val)
        {
            if (_controlComponent != null)
                _controlComponent.DropFlag(val);
        }

        /// <summary>
        /// Turns at 5π rad/s toward _turnTo; at dt = 0.016 the step is about 0.251 rad, so a 1.57
        /// rad quick turn takes six full steps and then snaps onto the target on the seventh frame.
        /// </summary>
        public void UpdateAnimation(float dt)
        {
            if (_isTurning)
            {
                float dtheta = MathHelper.Pi * dt * 5.0f;
                // Snapping when less than one step remains keeps the heading from overshooting and
                // ends the turn.
                if (Math.Abs(_playerAngle - _turnTo) < dtheta)
                {
                    _playerAngle = _turnTo;
                    _isTurning = false;
                }
                else
                {
                    // The step is negative when the target is less than π below the current
                    // heading, or more than π above it.
                    if ((_playerAngle > _turnTo && _playerAngle - _turnTo < MathHelper.Pi) || _turnTo - _playerAngle > MathHelper.Pi)
                        dtheta = -dtheta;
                    // Only the heading changes here; SceneGroup.Rotation picks it up on the next
                    // _UpdateInput that has two sticks.
                    _playerAngle = (_playerAngle + dtheta) % MathHelper.TwoPi;
                }
            }
        }

        /// <summary>
        /// Recovers the yaw from the spawn rotation, taken as a rotation about Z only: for q = (0,
        /// 0, sin(θ/2), cos(θ/2)), 2zw = sin θ and 1−2z² = cos θ. Atan only returns (-π/2, π/2), so
        /// the quaternion is rebuilt and compared. For θ = 3π/4, atan(-1) gives -π/4, whose
        /// quaternion has z ≈ -0.383 where the spawn has 0.924, so π is added and 3π/4 results. If
        /// zCos is 0, the division gives ±infinity and Atan returns ±π/2. The method needs the
        /// ControllerComponent cached by _PostRegister.
        /// </summary>
        public void Spawn()
        {
            // first figure out what angle we are spawning at
            Quaternion rot = SceneGroup.Rotation;
            float zSin = 2.0f * rot.Z * rot.W;
            float zCos = (1.0f - 2.0f * rot.Z * rot.Z);
            _playerAngle = (float)Math.Atan(zSin / zCos);

            // check and see if we're upside down
            Quaternion test = Quaternion.CreateFromYawPitchRoll(0.0f, 0.0f, _playerAngle);
            if (MathUtil.Epsilon.FloatIsNotZero(test.W - rot.W) || MathUtil.Epsilon.FloatIsNotZero(test.Z - rot.Z))
                _playerAngle += MathHelper.Pi;

            // Starts each life looking at the middle of the look range.
            _lookHeight.Value = 0.5f;

            // force an update
            _controllerComponent.UseBaseControlObject();
        }

        /// <summary>
        /// Only the player index this component serves gets the map; any other index gets null.
        /// </summary>
        public InputMap GetInputMap(int playerIndex)
        {
            if (playerIndex != PlayerIndex)
                return null;
            return _inputMap;
        }

        /// <summary>
        /// Acts only on a full press (val ≥ 1). Casts a 2-unit ray along row 1 of the player's
        /// transform from a point 3 units above it, limited to objects of type "Turret". A hit
        /// gives control to the owner of the hit body; otherwise control goes to FreeCamera.
        /// </summary>
        public void ToggleControlObject(float val)
        {
            if (val < 1)
                return;

            T3DRigidComponent rigidComponent = base.Owner.Components.FindComponent<T3DRigidComponent>();

            RigidCollision.RayCastQueryData query = new RigidCollision.RayCastQueryData();

            Vector3 pos = SceneGroup.Position;
            Matrix transform = SceneGroup.Transform;
            pos.Z += 3.0f;

            query.Position = pos;
            query.Direction = MathUtil.MatrixUtil.MatrixGetRow(1, ref transform);
            query.Length = 2;
            query.ObjectType = TorqueObjectDatabase.Instance.GetObjectType("Turret");

            if (rigidComponent.CollisionBody.CollisionScene.CastRay(query) == true)
            {
                _controllerComponent.SetControlObject(query.Body.RigidComponent.Owner);
            }
            else
            {
                _controllerComponent.SetControlObject(_freeCamera as IControllable);
            }
        }

        /// <summary>
        /// Points the player's scene view at this owner's FPSPlayerCameraComponent; nothing happens
        /// if the game manager is not an FPSGameManager or that player has no scene view.
        /// </summary>
        public void OnControlGained(int playerIndex)
        {
            FPSGameManager gameManager = Game.Instance.GameManager as FPSGameManager;

            if (gameManager != null)
            {
                FPSPlayerCameraComponent playerCamera = base.Owner.Components.FindComponent<FPSPlayerCameraComponent>();
                GUI.GUISceneview playerSceneview = gameManager.GetPlayerSceneview(playerIndex);

                if (playerSceneview != null)
                    playerSceneview.Camera = playerCamera;
            }
        }

        public void OnControlLost()
        {
        }

        /// <summary>
        /// The gamepad argument is overwritten with Game.Instance.controlOfPlayer, so the index
        /// passed in is not used. Stick 0 moves, stick 1 looks (read by _UpdateInput), lever 0 is
        /// the trigger, and the actions call the handlers in this class. The method ends by
        /// registering for animation callbacks, so UpdateAnimation runs.
        /// </summary>
        protected override void _SetupInput(InputMap inputMap, int gamepad, int keyboard)
        {
            gamepad = (int)Game.Instance.controlOfPlayer;
            //Gamepad Strafe
            inputMap.BindMove(gamepad, 16384, MoveMapTypes.StickAnalogHorizontal, 0);
            inputMap.BindMove(gamepad, 32768, MoveMapTypes.StickAnalogVertical, 0);

            // Gamepad Camera
            inputMap.BindMove(gamepad, 1048576, MoveMapTypes.StickAnalogHorizontal, 1);
            inputMap.BindMove(gamepad, 2097152, MoveMapTypes.StickAnalogVertical, 1);

            // Gamepad action
            inputMap.BindAction(gamepad, 256, _QuickTurnLeft);
            inputMap.BindAction(gamepad, 512, _QuickTurnRight);
            inputMap.BindAction(gamepad, 8192, ToggleControlObject);

            // Both of these inputs drive lever 0, which _UpdateInput reads to fire or reset the
            // shot.
            inputMap.BindMove(gamepad, 67108864, MoveMapTypes.LeverAnalog, 0);
            inputMap.BindMove(gamepad, 134217728, MoveMapTypes.LeverAnalog, 0);

            //Cycle Weapons
            inputMap.BindAction(gamepad, 1024, CycleWeapons);

            //Reload Weapon
            inputMap.BindAction(gamepad, 4096, ReloadWeapon);


            // KB Strafe
            inputMap.BindMove(keyboard, (int)Keys.D, MoveMapTypes.StickDigitalRight, 0);
            inputMap.BindMove(keyboard, (int)Keys.A, MoveMapTypes.StickDigitalLeft, 0);
            inputMap.BindMove(keyboard, (int)Keys.W, MoveMapTypes.StickDigitalUp, 0);
            inputMap.BindMove(keyboard, (int)Keys.S, MoveMapTypes.StickDigitalDown, 0);

            // KB Camera
            inputMap.BindMove(keyboard, (int)Keys.Right, MoveMapTypes.StickDigitalRight, 1);
            inputMap.BindMove(keyboard, (int)Keys.Left, MoveMapTypes.StickDigitalLeft, 1);
            inputMap.BindMove(keyboard, (int)Keys.Up, MoveMapTypes.StickDigitalUp, 1);
            inputMap.BindMove(keyboard, (int)Keys.Down, MoveMapTypes.StickDigitalDown, 1);

            // KB Action
            inputMap.BindMove(keyboard, (int)Keys.Space, MoveMapTypes.Button, 0);

            // O and L drive the same lever 0 from the keyboard.
            inputMap.BindMove(keyboard, (int)Keys.O, MoveMapTypes.LeverDigitalDown, 0);
            inputMap.BindMove(keyboard, (int)Keys.L, MoveMapTypes.LeverDigitalUp, 0);

            inputMap.BindAction(keyboard, (int)Keys.OemPlus, CycleWeapons);

            inputMap.BindAction(keyboard, (int)Keys.X, DropFlag);

            ProcessList.Instance.AddAnimationCallback(base.Owner, this);
        }

        /// <summary>
        /// Any value above 0.001 starts a turn of +1.57 rad from the current heading; from 5.0 the
        /// target is 6.57 % 2π ≈ 0.287.
        /// </summary>
        protected virtual void _QuickTurnLeft(float val)
        {
            if (val > 0.001f)
            {
                _isTurning = true;
                _turnTo = (_playerAngle + 1.57f) % MathHelper.TwoPi;
            }
        }
        
        /// <summary>
        /// Same as the left turn with −1.57 rad; from 0.5 the target is -1.07, and % keeps it
        /// negative.
        /// </summary>
        protected virtual void _QuickTurnRight(float val)
        {
            if (val > 0.001f)
            {
                _isTurning = true;
                _turnTo = (_playerAngle - 1.57f) % MathHelper.TwoPi;
            }
        }

        /// <summary>
        /// Runs every input tick. With fewer than two sticks, the whole update is skipped,
        /// including firing.
        /// </summary>
        protected override void _UpdateInput(Move move, float dt)
        {
            float x = 0.0f, y = 0.0f;

            if (move.Sticks.Count < 2) return;

            x = move.Sticks[1].X;
            y = (_invertedCamera ? move.Sticks[1].Y : -move.Sticks[1].Y);


            // Shapes each axis as sign·|v|^e so small deflections barely move the view: 0.5
            // becomes about 0.152, while 1.0 stays 1.0.
            x = (float)Math.Pow(Math.Abs(x), Math.E) * (x > 0 ? 1.0f : -1.0f);
            y = (float)Math.Pow(Math.Abs(y), Math.E) * (y > 0 ? 1.0f : -1.0f);


            // Changes by turnSpeed·dt·y/π and clamps to [0, 1]; at full deflection with TurnSpeed
            // 2 and dt 0.016, that is about 0.0102 per tick.
            _lookHeight.Value = MathHelper.Clamp(_lookHeight.Value + _turnSpeed * dt * y / MathHelper.Pi, 0.0f, 1.0f);

            // Positive x lowers the heading; the result is written straight to SceneGroup.Rotation
            // on every tick.
            _playerAngle = (_playerAngle - _turnSpeed * dt * x) % MathHelper.TwoPi;
            SceneGroup.Rotation = Quaternion.CreateFromYawPitchRoll(0.0f, 0.0f, _playerAngle);

            if (_controlComponent != null)
            {
                // A lever value above 0.1 calls UseWeapon every tick, and one below 0.1 resets the
                // shot; exactly 0.1 does neither.
                if (move.Levers.Count > 0 && move.Levers[0].Value > .1f)
                {
                    _controlComponent.UseWeapon();
                }
            }

            if (_controlComponent != null)
            {
                if (move.Levers.Count > 0 && move.Levers[0].Value < 0.1f)
                {
                    _controlComponent.ResetShot();
                }
            }
        }

        protected override void _PostRegister()
        {
            base._PostRegister();

            // Either may be null if the owner lacks the component; CycleWeapons, ReloadWeapon and
            // DropFlag check for that.
            _controlComponent = base.Owner.Components.FindComponent<FPSPlayerControlComponent>();
            // The owner may lack either component: the action handlers check _controlComponent,
            // while Spawn and ToggleControlObject use _controllerComponent directly.
            _controllerComponent = base.Owner.Components.FindComponent<ControllerComponent>();
        }

        protected override void _GetInterfaces(PatternMatch typeMatch, PatternMatch nameMatch, List<TorqueInterface> list)
        {
            base._GetInterfaces(typeMatch, nameMatch, list);
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);

            // Publishes _lookHeight under the name "lookHeight" so other components can read the
            // value this component updates.
            owner.RegisterCachedInterface("float", "lookHeight", this, _lookHeight);
        }

        #region IControllable Members

        public ControllerComponent Controller
        {
            get { return null; }
            set {  }
        }

        #endregion
    }
}
