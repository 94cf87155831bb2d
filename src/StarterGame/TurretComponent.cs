using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using GarageGames.Torque.XNA;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Util;

using GarageGames.Torque.Platform;

namespace StarterGame
{
    /// <summary>
    /// A turret that tracks and fires at nearby targets, or can be aimed and fired by a player.
    /// </summary>
    public class TurretComponent : T3DSceneClient, ITickObject, IControllable
    {
        /// <summary>
        /// If the turret targeted by the turret is within the specified threshold of accuracy (in degrees),
        /// the turret begins firing.
        /// </summary>
        protected float _accuracyAttackTreshold = 5f;
        /// <summary>
        /// Compared in degrees against both the yaw and pitch error; both must fall below it before
        /// AI firing starts.
        /// </summary>
        public float AccuracyAttackThreshold
        {
            get { return _accuracyAttackTreshold; }
            set { _accuracyAttackTreshold = value; }
        }

        /// <summary>
        /// A threshold of velocity squared above which the turret will consider tracking a non-hostile object.
        /// 
        /// The reason for this is that we don't want the turret to be tracking, say, debree, when there are
        /// conceivably much more interesting targets.
        /// </summary>
        protected float _objectVelocityInterestThreshold = 8f;
        /// <summary>
        /// Compared against the velocity length, not its square, before a non-hostile object can
        /// become the target.
        /// </summary>
        public float ObjectVelocityInterestThreshold
        {
            get { return _objectVelocityInterestThreshold; }
            set { _objectVelocityInterestThreshold = value; }
        }

        /// <summary>
        /// The amount of time, in millisecnds, the turret will wait until it tries to acquire a new target if
        /// there is currently no acquired target.
        /// </summary>
        protected float _detectionTimeout = 500f;
        /// <summary>
        /// Measured against the difference of TorqueTime values, so it shares TorqueTime's unit.
        /// </summary>
        public float DetectionTimeout
        {
            get { return _detectionTimeout; }
            set { _detectionTimeout = value; }
        }
        /// <summary>
        /// The time at which we last tried to acquire a new target.
        /// </summary>
        protected float _lastDetectionTime = float.NegativeInfinity;

        /// <summary>
        /// Radial distance to find objects for detection in, in centimeters.
        /// </summary>
        protected float _detectionRadius = 100f;
        /// <summary>
        /// Written into the query sphere's radius at every detection pass, so a change takes effect
        /// on the next scan.
        /// </summary>
        public float DetectionRadius
        {
            get { return _detectionRadius; }
            set { _detectionRadius = value; }
        }

        /// <summary>
        /// The limit, in degrees, of the vertical aim on the turret.
        /// </summary>
        protected float _verticalAimMax = 25f;
        /// <summary>
        /// Pitch is clamped to [-VerticalAimMax, -VerticalAimMin] in radians-converted degrees, so
        /// the signs are swapped relative to the turret's pitch.
        /// </summary>
        public float VerticalAimMin { get { return _verticalAimMin; } set { _verticalAimMin = value; } }
        /// <summary>
        /// Ceiling for the turrets _verticalAim.
        /// </summary>
        public float VerticalAimMax { get { return _verticalAimMax; } set { _verticalAimMax = value; } }
        /// <summary>
        /// The lower limit, in degrees, of the vertical aim on the turret.
        /// </summary>
        protected float _verticalAimMin = -25f;

        /// <summary>
        /// Speed, in degrees per second, at which the turret rotates when called for by movement events.
        /// </summary>
        protected float _aimSpeed = 30f;
        /// <summary>
        /// Converted to a per-tick budget of ToRadians(AimSpeed * dt); at 30 and dt 0.1 that is 3
        /// degrees, about 0.052 radians.
        /// </summary>
        public float AimSpeed
        {
            get { return _aimSpeed; }
            set { _aimSpeed = value; }
        }

        protected SphereQueryData _sphereData = new SphereQueryData();

        protected int _playerIndex;

        protected ControllerComponent _controller;
        public ControllerComponent Controller { get { return _controller; } set { _controller = value; } }

        protected bool _isFiring = false;
        public bool IsFiring { get { return _isFiring; } }

        protected Single _currentPitch;
        protected Single _currentYaw;

        /// <summary>
        /// Only changed by _DetectTargets, so between scans the turret keeps following the same
        /// component.
        /// </summary>
        protected T3DSceneComponent _aimTarget;
        public T3DSceneComponent AimTarget { get { return _aimTarget; } }

        protected bool _isAimTargetHostile = false;
        public bool IsAimTargetHostile { get { return _isAimTargetHostile; } }

        /// <summary>
        /// Detection is skipped entirely while this is null, so an unset manager leaves the turret
        /// with no targets.
        /// </summary>
        protected RigidCollisionManager _rigidManager = null;

        /// <summary>
        /// The RigidCollisionManager that _rigidManager should be
        /// set to on registration.
        /// <see cref="_rigidManager"/>
        /// </summary>
        public RigidCollisionManager RigidManager { get { return _rigidManager; } set { _rigidManager = value; } }

        /// <summary>
        /// Sound group name
        /// </summary>
        protected string _soundGroupName;
        public string SoundGroupName { get { return _soundGroupName; } set { _soundGroupName = value; } }

        /// <summary>
        /// Horizontal rotate sound cue name
        /// </summary>
        protected string _horizontalRotateSoundCueName;
        public string HorizontalRotateSoundCueName { get { return _horizontalRotateSoundCueName; } set { _horizontalRotateSoundCueName = value; } }

        /// <summary>
        /// Vertical rotate sound cue name
        /// </summary>
        protected string _verticalRotateSoundCueName;
        public string VerticalRotateSoundCueName { get { return _verticalRotateSoundCueName; } set { _verticalRotateSoundCueName = value; } }

        /// <summary>
        /// The current horizontal rotate sound cue
        /// </summary>
        protected Cue _horizontalRotateSoundCue;

        /// <summary>
        /// The current vertical rotate sound cue
        /// </summary>
        protected Cue _verticalRotateSoundCue;

        public float CurrentYaw { get { return _currentYaw; } set { _currentYaw = value; } }
        public float CurrentPitch { get { return _currentPitch; } set { _currentPitch = value; } }

        #region IControllable Members

        // Gamepad object ids bound by the turret
        private const int PrimaryStickX = 16384;
        private const int PrimaryStickY = 32768;
        private const int SecondaryStickX = 1048576;
        private const int SecondaryStickY = 2097152;
        private const int FireButton = 536870912;
        private const int AutoAimButton = 268435456;
        private const int ToggleControlButton = 8192;

        /// <summary>
        /// Also records the player index; bindings are only added if a "gamepad" device with that
        /// index exists, otherwise an empty map is returned.
        /// </summary>
        public InputMap GetInputMap(int playerIndex)
        {
            InputMap inputMap = new InputMap();
            _playerIndex = playerIndex;

            int deviceIndex = InputManager.Instance.FindDevice("gamepad" + playerIndex);

            if (deviceIndex >= 0)
            {
                inputMap.BindMove(deviceIndex, PrimaryStickX, MoveMapTypes.StickAnalogHorizontal, 0);
                inputMap.BindMove(deviceIndex, PrimaryStickY, MoveMapTypes.StickAnalogVertical, 0);
                inputMap.BindMove(deviceIndex, SecondaryStickX, MoveMapTypes.StickAnalogHorizontal, 1);
                inputMap.BindMove(deviceIndex, SecondaryStickY, MoveMapTypes.StickAnalogVertical, 1);
                inputMap.BindMove(deviceIndex, FireButton, MoveMapTypes.Button, 0);
                inputMap.BindMove(deviceIndex, AutoAimButton, MoveMapTypes.Button, 1);
                // The toggle is an action rather than a move, so it reaches ToggleControlObject
                // with the raw button value.
                inputMap.BindAction(deviceIndex, ToggleControlButton, (InputMap.ActionDelegate)ToggleControlObject);
            }

            return inputMap;
        }

        /// <summary>
        /// Switches the player's view to this owner's TurretCameraComponent; if no such component
        /// exists the camera is set to null.
        /// </summary>
        public void OnControlGained(int playerIndex)
        {
            FPSGameManager gameManager = Game.Instance.GameManager as FPSGameManager;
            if (gameManager != null)
            {
                GUISceneview sceneview = gameManager.GetPlayerSceneview(playerIndex);
                if (sceneview != null)
                {
                    TurretCameraComponent turretCam = Owner.Components.FindComponent<TurretCameraComponent>();
                    sceneview.Camera = turretCam;
                }
        }
        }

        public void OnControlLost()
        {
        }

        /// <summary>
        /// Fires on press only; a release arrives with zero and is ignored.
        /// </summary>
        protected void ToggleControlObject(float val)
        {
            // make sure the key was just pressed down
            if (val > 0.0f)
            {
                // Throws if Controller was never assigned.
                _controller.UseBaseControlObject();
            }
        }

        #endregion

        #region ITickObject Members

        /// <summary>
        /// A null move means no player controls the turret, so it runs AI with firing enabled.
        /// </summary>
        public void ProcessTick(Move move, float dt)
        {
            if (move == null)
            {
                // Returns here so _DoControl never sees a null move.
                _DoAI(dt,true);
                return;
            }
            _DoControl(move, dt);
            
        }

        public void InterpolateTick(float k)
        {
        }

        #endregion

        protected virtual void _DoAI(float dt, bool canFire)
        {
            // Periodically look for a new target, otherwise track the current target.
            float timeNow = TorqueEngineComponent.Instance.TorqueTime;
            // _lastDetectionTime starts at negative infinity, so the first tick always scans.
            if ((timeNow - _lastDetectionTime) >= _detectionTimeout)
            {
                if (_rigidManager != null)
                {
                    // The timestamp only advances when a scan really happens, so a missing manager
                    // does not delay the first scan once one is set.
                    _lastDetectionTime = timeNow;
                    _DetectTargets();
                }
            }
           if (_aimTarget != null)
                {
                    // Sets _isFiring from the aiming error of this tick.
                    _AdjustAiming(dt, true, 0, 0);
                }
            else
                {
                // nothing to do!
                _isFiring = false;
                // With no target, the rotate sounds are stopped.
                _UpdateSounds(false,false);
                }

                // Use our inventory weapon
                if (_isFiring)
                {
                // Under player auto-aim canFire is false, so the AI aims but the fire button in
                // _DoControl decides firing.
                if (canFire)
                    {
                        BaseInventoryComponent inventoryComponent = Owner.Components.FindComponent<BaseInventoryComponent>();
                        // Assumes the owner has an inventory; every equipped TURRET item must be a
                        // T3DMountedEquippableItemSlot or the cast in the loop throws.
                        List<EquippableItemSlot> equippedItems = inventoryComponent.GetEquippedItems("TURRET");
                        foreach (T3DMountedEquippableItemSlot slot in equippedItems)
                        {
                            slot.Use();
                        }
                    }
            }
            }
        
        protected virtual void _DoControl(Move move, float dt)
        {
            // Holding button 1 hands aiming to the AI; firing still needs button 0 below.
            if (move.Buttons[1].Pushed)
            {
                _DoAI(dt,false);
            }
            else
            {
                // Yaw is negated so pushing the stick right turns the turret clockwise; stick
                // input inside ±0.2 is dropped as a dead zone for yaw only.
                float yawMove = -move.Sticks[0].X;
                float pitchMove =  move.Sticks[0].Y;
                if (Math.Abs(yawMove) <= .2f) yawMove = 0;
                _AdjustAiming(dt, false, yawMove, pitchMove);
            }
            // Fire is checked in both modes, so auto-aim and manual firing share this path.
            if (move.Buttons[0].Pushed)
            {
                BaseInventoryComponent inventoryComponent = Owner.Components.FindComponent<BaseInventoryComponent>();
                List<EquippableItemSlot> equippedItems = inventoryComponent.GetEquippedItems("TURRET");
                foreach (T3DMountedEquippableItemSlot slot in equippedItems)
                {
                    slot.Use();
                }
            }
        }

        protected override void _PostRegister()
        {
            base._PostRegister();

            // Registers for ticks before equipping and aiming, so ProcessTick can run with the
            // transform set here.
            ProcessList.Instance.AddTickCallback(Owner, this);
            BaseInventoryComponent inventoryComponent = Owner.Components.FindComponent<BaseInventoryComponent>();
            
            // Equip any turret weapons
            List<EquippableItemSlot> equippableItems = inventoryComponent.GetEquippableItems("TURRET");
            foreach (T3DMountedEquippableItemSlot slot in equippableItems)
            {
                slot.Equip();
            }
          
            Vector3 position = SceneGroup.Transform.Translation;

            Vector3 aimTarget;

            float distance = 30.0f;

            // Rebuilds the facing from the stored yaw and pitch at a point 30 units away, raised
            // 0.25 along Z; this matches the construction in _AdjustAiming.
            aimTarget.X = position.X + (float)(Math.Cos(_currentYaw)) * distance;
            aimTarget.Y = position.Y + (float)(Math.Sin(_currentYaw) * distance);
            aimTarget.Z = position.Z - (float)(Math.Sin(_currentPitch)) * distance + .25f;

            SceneGroup.Transform = MatrixUtil.CreateAimedTransform(position, aimTarget);

            _SetupInput();
        }

        protected virtual void _SetupInput()
        { }
        protected override void _GetInterfaces(PatternMatch typeMatch, PatternMatch nameMatch, List<TorqueInterface> list)
        {
            base._GetInterfaces(typeMatch, nameMatch, list);

            // Hands out the current world matrix for the "matrix"/"AimTransform" query registered
            // in _RegisterInterfaces.
            if (typeMatch.TestMatch("matrix") && nameMatch.TestMatch("AimTransform"))
            {
                list.Add(new ValueInPlaceInterface<Matrix>(SceneGroup.Transform3D.WorldMatrix));
            }
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
            Owner.RegisterCachedInterface("matrix", "AimTransform", this, null);
        }

        /// <summary>
        /// Chooses a target inside the detection sphere. A player from another team wins over any
        /// non-hostile moving object; once a hostile is found, non-hostiles no longer replace it.
        /// </summary>
        protected virtual void _DetectTargets()
        {
            // Update the sphere data for the latest valuess.
            _sphereData.Radius = _detectionRadius;
            _sphereData.Position = SceneGroup.Position;
            T3DSceneComponent attackingTarget = null;


            // Load the detection sphere up.
            if (_rigidManager.CollisionScene.QuerySphere(_sphereData))
            {
                // Get _parent team
                Team parentTeam = null;
                // With no team of its own the turret never reads other teams, so it can only track
                // fast non-hostile objects.
                ValueInPlaceInterface<Team> selfTeamInterface = Owner.Components.GetInterface<ValueInPlaceInterface<Team>>("team", "");
                if (selfTeamInterface != null)
                {
                    parentTeam = selfTeamInterface.Value;
                }

                // We got some results, we'll try to pick out our priority objects here.
                for (int i = 0; i < _sphereData.ResultList.Count; i++)
                {
                    T3DRigidComponent rigid = _sphereData.ResultList[i].RigidComponent;

                    // Pull the team from other team components we find, since these might represent valid targets.
                    ValueInPlaceInterface<Team> team = null;
                    // Reading the candidate's team only when we have one keeps parentTeam non-null
                    // in the comparison below.
                    if (parentTeam != null)
                        team = rigid.Owner.Components.GetInterface<ValueInPlaceInterface<Team>>("team", "");


                    // If our target was a different player, we must give the turret a higher priority.
                    if (rigid.Owner.TestObjectType(TorqueObjectDatabase.Instance.GetObjectType("Player"))
                        && team != null
                        && String.Equals(team.Value.TeamName,parentTeam.TeamName) == false)
                    {
                        // The hostile flag stays set from earlier scans until a scan finds no
                        // target, so later non-hostiles are skipped even before a hostile appears
                        // in this pass.
                        _isAimTargetHostile = true;

                        // Later hostile results overwrite earlier ones unless the current target
                        // turns up, which stops the loop and keeps it.
                        attackingTarget = rigid.SceneGroup;

                        // If we found the same target, break
                        if (attackingTarget == _aimTarget)
                            break;
                    }
                    else
                    {
                        // If we find a target like this, we want to make sure we don't
                        // overwrite a hostile target we already found.
                        if (!_isAimTargetHostile)
                        {
                            // If our target was a non-hostile, make sure the velocity is in our interest threshold.
                            if (rigid.Velocity.Length() > _objectVelocityInterestThreshold)
                            {
                                // set the target, but only if it isn't the one we had before, that way we don't keep 'restarting' aim.
                                if (_aimTarget == null || attackingTarget != _aimTarget)
                                {
                                    _isAimTargetHostile = false;
                                    attackingTarget = rigid.SceneGroup;
                                }
                            }
                        }
                    }
                }
            }

            // Replaces the target outright; an empty query clears it.
            _aimTarget = attackingTarget;

            // make sure we don't have a hostile alert if we don't have a target
            if (_aimTarget == null)
            {
                _isAimTargetHostile = false;
            }
        }

        /// <summary>
        /// Moves yaw and pitch toward a goal by at most AimSpeed*dt, then rebuilds the transform.
        /// With ai true the goal comes from _aimTarget, which must be non-null; otherwise the given
        /// stick values are used.
        /// </summary>
        protected virtual void _AdjustAiming(float dt, Boolean ai, float yawMove, float pitchMove)
        {
            float maxMovement = MathHelper.ToRadians(_aimSpeed * dt);
            Vector3 position = SceneGroup.Transform.Translation;

            float destinationPitch = 0f;
            float destinationYaw = 0f;
            // Get any aiming information via finding targets.
            if (ai)
            {
                    // Get the position of the object we're tracking.                
                    Vector3 targetPosition = _aimTarget.Transform.Translation;

                    // Get the vector from us to the point and turn it into x, y, and z components, and
                    // find the angle to the desired point.
                    Vector3 targetVector = position - targetPosition;
                    // Horizontal distance only, since Z is flattened to our own height; pitch then
                    // comes from height over this distance.
                    float sightDistance = Vector3.Distance(position, new Vector3(targetPosition.X, targetPosition.Y, position.Z));

                    Vector2 sightTriangle = new Vector2(sightDistance, targetVector.Z);
                    destinationPitch = (float)Math.Atan(sightTriangle.Y / sightTriangle.X);
                    // Atan loses the quadrant, so pi is added below when the target lies toward
                    // -X. A target straight above gives a zero X and an infinite ratio.
                    destinationYaw = (float)Math.Atan(targetVector.Y / targetVector.X);

                    // Lastly, calculate the vertical angle and clamp it on the limits that the turret can move.
                    float turretVerticalRestrictedAngle = MathHelper.ToRadians(MathHelper.Clamp(MathHelper.ToDegrees(destinationPitch), -_verticalAimMax, -_verticalAimMin));

                    // targetVector points from the target to us, so a positive X means the target
                    // lies toward -X.
                    if (targetVector.X > 0)
                        destinationYaw += (float)Math.PI;

                    // ensure we aren't going further then half a circle.
                    if ((destinationYaw - _currentYaw) > Math.PI)
                        destinationYaw -= (float)(2 * Math.PI);
                    else if ((_currentYaw - destinationYaw) > Math.PI)
                        destinationYaw += (float)(2 * Math.PI);

                    // Now calculate _yaw and _pitch differences.
                    yawMove = destinationYaw - _currentYaw;
                    // Pitch is aimed at the clamped angle, but the firing check below compares
                    // against the unclamped destinationPitch.
                    pitchMove = turretVerticalRestrictedAngle - _currentPitch;
            
            }
            // First, we need to limit the amount of our movement to our _aimSpeed.
            // Ran by units of degrees per second.

            // Limit the amount of _yaw we'll move in this pass.
            if (Math.Abs(yawMove) > maxMovement)
            {
                // Yaw has priority: when yaw alone uses up the budget, pitch waits. With a 0.05
                // budget and a yaw of 0.2, yaw moves 0.05 and pitch 0.
                yawMove = yawMove >= 0 ? maxMovement : -maxMovement;
                pitchMove = 0;
            }
            else if (Math.Abs(pitchMove) + Math.Abs(yawMove) > maxMovement)
            {
                // The leftover budget goes to pitch: with a 0.05 budget, a yaw of 0.03 and a pitch
                // of 0.04, pitch moves 0.02.
                pitchMove = pitchMove >= 0 ? maxMovement - Math.Abs(yawMove) : -(maxMovement - Math.Abs(yawMove));
            }

            // Apply the values.
            _currentYaw += yawMove;
            // The sum is taken before the modulo, so _currentYaw can stay negative; % keeps the
            // sign of its left operand.
            _currentPitch += pitchMove;

            // Update Sounds if we moved enough
            _UpdateSounds(Math.Abs(yawMove) > maxMovement / 10, Math.Abs(pitchMove) > maxMovement / 10);

            // Constrain the yaw between 0 and 2 * Pi radians.
            _currentYaw %= (float)(2 * Math.PI);
            _currentPitch %= (float)(2 * Math.PI);

            // Apply to object position.

            Vector3 aimTarget;

            float distance = 30.0f;

            // Aim point 30 units out along yaw; pitch lowers the Z of the aim point, with a fixed
            // 0.25 Z offset.
            aimTarget.X = position.X + (float)(Math.Cos(_currentYaw)) * distance;
            aimTarget.Y = position.Y + (float)(Math.Sin(_currentYaw) * distance);
            aimTarget.Z = position.Z - (float)(Math.Sin(_currentPitch)) * distance + .25f;

            SceneGroup.Transform = MatrixUtil.CreateAimedTransform(position, aimTarget);

            // Fires only under AI, on a hostile, within the threshold on both axes; player control
            // always clears _isFiring here.
            if (ai && _isAimTargetHostile && Math.Abs(_currentYaw - destinationYaw) < MathHelper.ToRadians(_accuracyAttackTreshold)
                && Math.Abs(_currentPitch - destinationPitch) < MathHelper.ToRadians(_accuracyAttackTreshold))
            {
                _isFiring = true;
            }
            else _isFiring = false;
        }

        /// <summary>
        /// Update the sounds if necessary
        /// </summary>
        /// <param name="horizontalMovement">True if turret is rotating horizontally</param>
        /// <param name="verticalMovement">True if turret is rotating vertically</param>
        protected virtual void _UpdateSounds(bool horizontalMovement, bool verticalMovement)
        {
            // Shared by both cues, so the vertical cue reuses the distance the horizontal one
            // already fetched.
            float distance = 0f;

            if (String.IsNullOrEmpty(_horizontalRotateSoundCueName) == false)
            {

                if (horizontalMovement)
                {
                    // A new cue is fetched whenever the old one stopped, so a cue that finished
                    // playing restarts.
                    if (_horizontalRotateSoundCue == null || _horizontalRotateSoundCue.IsPlaying == false)
                    {
                        _horizontalRotateSoundCue = SoundManager.Instance.GetCue(_soundGroupName, _horizontalRotateSoundCueName);
                        _horizontalRotateSoundCue.Play();
                    }

                    if (SceneGroup != null)
                        distance = Game.Instance.GameManager.GetNearestViewDistance(SceneGroup.Position);

                    _horizontalRotateSoundCue.SetVariable("Distance", distance);
                }
                else
                {
                    if (_horizontalRotateSoundCue != null && _horizontalRotateSoundCue.IsPlaying == true)
                        _horizontalRotateSoundCue.Stop(AudioStopOptions.AsAuthored);
                }
            }

            if (String.IsNullOrEmpty(_verticalRotateSoundCueName) == false)
            {
                if (verticalMovement)
                {
                    if (_verticalRotateSoundCue == null || _verticalRotateSoundCue.IsPlaying == false)
                    {
                        _verticalRotateSoundCue = SoundManager.Instance.GetCue(_soundGroupName, _verticalRotateSoundCueName);
                        _verticalRotateSoundCue.Play();
                    }
                    // A zero distance means the horizontal branch did not run or returned zero, so
                    // it is fetched again.
                    if (SceneGroup != null && distance == 0)
                        distance = Game.Instance.GameManager.GetNearestViewDistance(SceneGroup.Position);

                    _verticalRotateSoundCue.SetVariable("Distance", distance);
                }
                else
                {
                    if (_verticalRotateSoundCue != null && _verticalRotateSoundCue.IsPlaying == true)
                        _verticalRotateSoundCue.Stop(AudioStopOptions.AsAuthored);
                }
            }
        }
    }
}
