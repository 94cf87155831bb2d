/*
 * Drives an enemy on each simulation tick. At registration it becomes a tick callback, builds four
 * patrol markers and looks up the player object named Player0. ProcessTick then steers the rigid
 * body according to AiControlMode, comparing the AI's position with the current marker and with
 * the player. In Haunt mode the AI chases, wanders or bites the player, and spreads rage to nearby
 * enemies through _EnragePack. After death it counts ticks to play a howl, record the death on
 * Game and hand the object to Game.FakeRespawn. HealthLowered, installed as the owner's health
 * callback, sets the alive and died flags that ProcessTick and the animation states read, and
 * counts kills.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.MathUtil;


namespace StarterGame
{
    [TorqueXmlSchemaType]
    public class AIComponent : TorqueComponent, ITickObject
    {
        private string _soundGroupName = null;

        public string SoundGroupName
        {
            get { return _soundGroupName; }
            set
            {
                _soundGroupName = value;
            }
        }
        private string _idleSoundCueName = null;

        public string IdleSoundCueName
        {
            get { return _idleSoundCueName; }
            set
            {
                _idleSoundCueName = value;
            }
        }
        private string _attackSoundCueName = null;

        public string AttackSoundCueName
        {
            get { return _attackSoundCueName; }
            set
            {
                _attackSoundCueName = value;
            }
        }

        /// <summary>
        /// Set false by HealthLowered on a lethal hit; once it is false, HealthLowered ignores
        /// further damage.
        /// </summary>
        private bool _isAlive = true;

        public bool IsAlive
        {
            get { return _isAlive; }
            set
            {
                if (_isAlive == value)
                {
                    return;
                }

                _isAlive = value;
            }
        }

        /// <summary>
        /// Both are cached from the owner in _OnRegister. ProcessTick writes velocity to the rigid
        /// body and reads position and rotation from the scene component.
        /// </summary>
        private T3DRigidComponent _rigidComponent = null;
        private T3DSceneComponent _mySceneComponent = null;
        /// <summary>
        /// The player object found by the name Player0 at registration. Every enabled tick reads
        /// its position and components, so it must exist.
        /// </summary>
        private TorqueObject objPlayer;
        /// <summary>
        /// Reused for each _EnragePack sphere query, with the 10-unit radius below.
        /// </summary>
        private SphereQueryData _sphereData = new SphereQueryData();
        private float _detectionRadius = 10;

        /// <summary>
        /// Patrol markers used by FollowPath and Chase. ProcessTick indexes this list with
        /// _currentIndex on every enabled tick, so that index must lie inside it.
        /// </summary>
        private List<TorqueObject> _arrayTargets = new List<TorqueObject>();
        private List<TorqueObject> _hauntTargets = new List<TorqueObject>();
        /// <summary>
        /// A single cue counter shared by the death howl and the bite sound, so each sequence moves
        /// the other's position in the rotation.
        /// </summary>
        public int _soundRandInt = 0;
        /// <summary>
        /// Holds the offset toward the player at the start of each tick. The Haunt approach
        /// velocities are scaled from it, and the facing angle is computed from it.
        /// </summary>
        private Vector3 moveVector = new Vector3();
        /// <summary>
        /// Yaw in radians, applied as a rotation about the Z axis. It is computed from a direction
        /// with Atan2 plus pi/2.
        /// </summary>
        public float _enemyAngle = 0.0f;
        /// <summary>
        /// Number of in-range ticks between bites, compared against _attackTime.
        /// </summary>
        private float _attackTimeout = 18.0f;
        /// <summary>
        /// Found at registration and may be null, in which case no death effect plays.
        /// </summary>
        private FPSPlayerEffectsComponent _effectsComponent = null;
        private int _currentIndex = 0;
        private float _tickMax = 0.0f;
        private float _tickPeriod = 0.0f;
        private float _timeMax = 0.0f;
        private float _timePeriod = 0.0f;
        /// <summary>
        /// Ticks counted since death. It drives the howl at 5 and the respawn at 120, then returns
        /// to 0.
        /// </summary>
        private int _expireDeath = 0;
        private bool _hasDied = false;
        public bool publicHasDied = false;
        /// <summary>
        /// Ticks spent inside attack range. It is reset when the AI leaves that range and after
        /// each bite.
        /// </summary>
        private int _attackTime = 0;
        /// <summary>
        /// Looked up on the first lethal hit and reused afterwards.
        /// </summary>
        private GarageGames.Torque.GUI.GUISceneview _sceneView;

        /// <summary>
        /// ProcessTick does nothing until this is true.
        /// </summary>
        private bool _enabled = false;
        private bool _isBig = false;

        /// <summary>
        /// Set by HealthLowered on a lethal hit. While it is true, Haunt mode holds the body still
        /// and runs the death sequence, and MoveAnimationState returns Dead for this AI.
        /// </summary>
        public bool HasDied
        {
            get { return _hasDied; }
            set
            {
                if (_hasDied == value)
                {
                    return;
                }

                _hasDied = value;
            }
        }
        /// <summary>
        /// True only while the Haunt attack branch runs. The animation state uses it to choose
        /// AttackR over Sit when the AI is stopped.
        /// </summary>
        private bool _inAttackRange = false;

        public bool InAttackRange
        {
            set
            {
                _inAttackRange = value;
            }
            get
            {
                return _inAttackRange;
            }
        }

        /// <summary>
        /// When true, ProcessTick skips its 30-unit cutoff and Haunt chases from any distance.
        /// _EnragePack sets it on nearby enemies.
        /// </summary>
        private bool _inRage = false;

        public bool InRage
        {
            set
            {
                _inRage = value;
            }
            get
            {
                return _inRage;
            }
        }

        /// <summary>
        /// Flag for whether this AI is a big guy
        /// </summary>
        public bool IsBig
        {
            set
            {
                _isBig = value;
            }
            get
            {
                return _isBig;
            }
        }

        private bool _inHunt = false;

        public bool InHunt
        {
            set
            {
                _inHunt = value;
            }
            get
            {
                return _inHunt;
            }
        }

        /// <summary>
        /// Selects the steering branch in ProcessTick. Idle has no case there, so an Idle AI gets
        /// no new velocity or rotation.
        /// </summary>
        public enum AiMode
        {
            Idle,
            Chase,
            Haunt,
            Avoid,
            FollowPath
        };

        private enum CurrentAnimationPlaying
        {
            Forward,
            Walk,
            Idle,
            Back,
            Fall,
            Left,
            Right,
            Dead,
            Attack
        };

        private AiMode _aiMode = AiMode.Idle;

        public AiMode AiControlMode
        {
            set
            {
                _aiMode = value;
            }
            get
            {
                return _aiMode;
            }
        }

        public bool Enable
        {
            set
            {
                _enabled = value;
            }
            get
            {
                return _enabled;
            }
        }

        /// <summary>
        /// The list of this AI's targets
        /// </summary>
        public List<TorqueObject> Targets
        {
            set
            {
                // Replacing the list drops the markers added at registration. ProcessTick needs an
                // entry at CurrentTargetIndex.
                _arrayTargets = value;
            }
            get
            {
                return _arrayTargets;
            }
        }

        /// <summary>
        /// Which target in the array we are headed towards
        /// </summary>
        public int CurrentTargetIndex
        {
            set
            {
                // There is no range check here. ProcessTick indexes Targets with this value, so it
                // must stay below Targets.Count.
                _currentIndex = value;
            }
            get
            {
                return _currentIndex;
            }
        }

        private float _turnSpeed = 0.0f;

        /// <summary>
        /// The turn speed, in radians per second, that the player may
        /// rotate itself while controlled by a client
        /// </summary>
        public float TurnSpeed
        {
            get { return _turnSpeed; }
            set { _turnSpeed = value; }
        }

        private float _moveSpeed = 0.0f;

        /// <summary>
        /// Movement velocity, in meters per second, that the player may
        /// travel while controlled by a client
        /// </summary>
        public float MoveSpeed
        {
            get { return _moveSpeed; }
            set { _moveSpeed = value; }
        }

        /// <summary>
        /// Time, in milliseconds, that this AI does something (ticks)
        /// </summary>
        public float TickInternal
        {
            get
            {
                return _tickMax;
            }
            set
            {
                _tickMax = value;
            }
        }

        /// <summary>
        /// Time, in milliseconds, that this AI is randomly idle for
        /// </summary>
        public float TimeInterval
        {
            get
            {
                return _timeMax;
            }
            set
            {
                _timeMax = value;
            }
        }
        /// <summary>
        /// Refreshed from the player object on each enabled tick. The bite sound checks its IsAlive
        /// before playing.
        /// </summary>
        private FPSPlayerControlComponent playerControl = null;

        /// <summary>
        /// Performs logic for an AI object when an active
        /// simulation 'tick' occurs
        /// </summary>
        /// <param name="move">The most recent client Move command</param>
        /// <param name="dt">Seconds since last call</param>
        public virtual void ProcessTick(Move move, float dt)
        {
            // Disabled AIs skip all steering and the death countdown.
            if (_enabled)
            {
                if (objPlayer != null)
                {
                    playerControl = objPlayer.Components.FindComponent<FPSPlayerControlComponent>();
                }
                // Indexing throws unless _currentIndex is within Targets.
                if (_arrayTargets[_currentIndex] != null)
                {
                    Vector3 velocity;
                    Vector3 playerHunt;
                    T3DSceneComponent target = _arrayTargets[_currentIndex].Components.FindComponent<T3DSceneComponent>();
                    Vector3 vPos = target.Position;
                    // velocity is the offset to the current marker. Chase and FollowPath use it
                    // directly as the body velocity, so speed grows with distance.
                    velocity = Vector3.Subtract(target.Position, _mySceneComponent.Position);
                    // target is reused for the player's scene component, so every later read of
                    // target.Position sees the player, not the marker.
                    target = objPlayer.Components.FindComponent<T3DSceneComponent>();
                    vPos = target.Position;
                    playerHunt = Vector3.Subtract(target.Position, _mySceneComponent.Position);
                    // Example: a player 40 units away with no rage returns here, so no velocity or
                    // rotation is written this tick. The cutoff comes before the mode switch, so
                    // Chase, Avoid and FollowPath also stop updating.
                    if (playerHunt.Length() > 30.0f && !_inRage)
                    {
                        return;
                    }
                    moveVector = playerHunt;
                    switch (_aiMode)
                    {
                        case AiMode.Haunt:
                            playerHunt = Vector3.Subtract(target.Position, _mySceneComponent.Position);
                            Quaternion currentQuat = _mySceneComponent.Rotation;
                            // Example: a player straight along +X gives Atan2 of 0, so the angle
                            // is pi/2. CreateFromYawPitchRoll receives it as roll, which XNA
                            // applies about the Z axis.
                            _enemyAngle = (float)Math.Atan2(moveVector.Y, moveVector.X) + ((float)Math.PI / 2.0f);
                            Quaternion newQuat = Quaternion.CreateFromYawPitchRoll(0.0f, 0.0f, _enemyAngle);
                            // A dead AI is held still, and its death counter advances once per
                            // tick.
                            if (_hasDied)
                            {
                                _rigidComponent.Velocity = new Vector3(0, 0, 0);
                                _expireDeath += 1;
								Random rand = new Random();
								// Stores a fresh value from 0 to 24 on Game on every tick of the
								// death sequence.
								Game.Instance.randNum = rand.Next(25);
                                // Runs on exactly the fifth tick after death. The howl counter is
                                // shared with the bite sounds. At 0 and 1 the howl plays and the
                                // counter moves on, and at 2 the alternate plays and it resets.
                                if (_expireDeath == 5)
                                {
                                    if (_soundRandInt < 2)
                                    {
                                        SoundManager.Instance.PlaySound("SoundEffects", "wolf_howl", playerHunt.Length());
                                        _soundRandInt++;
                                    }
                                    else if (_soundRandInt == 2)
                                    {
                                        SoundManager.Instance.PlaySound("SoundEffects", "wolf_howl_alt", playerHunt.Length());
                                        _soundRandInt = 0;
                                    }
                                    // Advances the shared death slot with wraparound. Example:
                                    // deadCount 7 becomes 8, resets to 0, and this AI's name goes
                                    // into deadList[0], so the index stays between 0 and 7.
                                    Game.Instance.deadCount += 1;
                                    if (Game.Instance.deadCount >= 8)
                                    {
                                        Game.Instance.deadCount = 0;
                                    }
                                    // Sets the next spawn time to 2750 past Game's current total
                                    // game time.
                                    Game.Instance.nextNPCSpawn = Game.Instance.gametotalTime + 2750;
                                    Game.Instance.deadList[Game.Instance.deadCount] = Owner.Name.ToString();
                                }
                                // At 120 ticks after death the body may drop pickups and is
                                // respawned.
                                if (_expireDeath >= 120)
                                {
                                    T3DSceneComponent comp = Owner.Components.FindComponent<T3DSceneComponent>();

                                    int randomBinary = Game.Instance.DurstenfeldRandomBinary(0, 7);
                                    int randomIndex = Game.Instance.DurstenfeldRandomBinary(0, 3);

                                    // Each weapon offer depends on the kill count and its own Game
                                    // flag. Several offers can fire on the same death while their
                                    // flags are unset.
                                    if ((Game.Instance.kills >= 20) && !Game.Instance.shotGunOffered)
                                    {
                                        Game.Instance.ShotgunPickup(comp.Position);
                                    }
                                    if ((Game.Instance.kills >= 50) && !Game.Instance.revolverGunOffered)
                                    {
                                        Game.Instance.RevolverPickup(comp.Position);
                                    }
                                    if ((Game.Instance.kills >= 90) && !Game.Instance.revolverGunDualOffered)
                                    {
                                        Game.Instance.RevolverDualPickup(comp.Position);
                                    }
                                    // A powerup appears only when the two random draws above
                                    // happen to match.
                                    if (randomBinary == randomIndex)
                                    {
                                        Game.Instance.CreatePowerup(comp.Position);
                                    }
                                    // Exactly one of these branches runs, because deadCount was
                                    // wrapped into 0 to 7: 0 uses spawnIt1 and 7 uses spawnIt8.
                                    // deadCount is read as it stands now, and other deaths since
                                    // tick 5 may have moved it.
                                    if (Game.Instance.deadCount == 0)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt1, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 1)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt2, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 2)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt3, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 3)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt4, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 4)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt5, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 5)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt6, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 6)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt7, Owner.Name.ToString());
                                    }
                                    if (Game.Instance.deadCount == 7)
                                    {
                                        Game.Instance.FakeRespawn(Game.Instance.spawnIt8, Owner.Name.ToString());
                                    }
                                    // Restarting the count means the sequence repeats while the AI
                                    // stays marked dead and enabled.
                                    _expireDeath = 0;
                                }

                            }
                            else
                            {
                                // Enraged and at least 10 units away on X or Y: chase at 0.95 of
                                // the offset and spread rage. Example: an offset of (20,0,0) gives
                                // a velocity of (19,0,0).
                                if ((Math.Abs(playerHunt.X) >= 10.0f || Math.Abs(playerHunt.Y) >= 10.0f) && _inRage)
                                {
                                    _rigidComponent.Velocity = (moveVector * 0.95f);
                                    _EnragePack();
                                }
                                else if (Math.Abs(playerHunt.X) >= 30.0f ||
                                    Math.Abs(playerHunt.Y) >= 30.0f ||
                                    Math.Abs(playerHunt.Z) >= 30.0f)
                                {
                                    _inAttackRange = false;
                                    int randomX = Game.Instance.DurstenfeldRandomBinary(0, 3);
                                    int randomY = Game.Instance.RandFind(-2, 2);
                                    _rigidComponent.Velocity = new Vector3(randomX, randomY, 0.0f);
                                    _enemyAngle = (float)Math.Atan2(randomY, randomX) + ((float)Math.PI / 2.0f);
                                }
                                else if (Math.Abs(playerHunt.X) >= 3.5f || Math.Abs(playerHunt.Y) >= 3.5)
                                {
                                    _inAttackRange = false;
                                    _rigidComponent.Velocity = (moveVector * 1.1f);
                                    _attackTime = 0;
                                    SoundManager.Instance.CleanAllCues();
                                }
                                else
                                {
                                    // Within 3.5 on both X and Y, ignoring Z, the AI attacks.
                                    // Nothing here runs while the game time scale is zero, so a
                                    // paused game neither bites nor advances the timer.
                                    if (Game.Instance.Engine.GameTimeScale != 0)
                                    {
                                        _inAttackRange = true;
                                        _rigidComponent.Velocity = new Vector3(0, 0, 0);
                                        // The player must carry a HealthComponent. Damage is
                                        // credited to this AI's owner.
                                        HealthComponent attackPlayer = objPlayer.Components.FindComponent<HealthComponent>();
                                        // Example: with the timeout at 18, ticks 1 to 9 do
                                        // nothing, tick 10 plays a bite cue, and tick 18 takes 10
                                        // health and restarts the count.
                                        _attackTime++;
                                        if (_attackTime >= _attackTimeout)
                                        {
                                            attackPlayer.AdjustHealth(-10.0f, Owner);
                                            _attackTime = 0;
                                        }
                                        else if (_attackTime == 10)
                                        {
                                            // playerControl comes from the refresh at the top of
                                            // the tick. No bite cue plays once the player is dead.
                                            if (playerControl.IsAlive)
                                            {
                                                if (_soundRandInt < 2)
                                                {
                                                    SoundManager.Instance.PlaySound("SoundEffects", "viciousAttack", playerHunt.Length());
                                                    _soundRandInt++;
                                                }
                                                else if (_soundRandInt == 2)
                                                {
                                                    SoundManager.Instance.PlaySound("SoundEffects", "viciousAttack_alt", playerHunt.Length());
                                                    _soundRandInt = 0;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Rotation is rewritten only when the quaternion toward the player
                            // differs from the current one in W or Z. The applied angle is
                            // _enemyAngle plus pi, and the wander branch above may already have
                            // replaced _enemyAngle.
                            if (Epsilon.FloatIsNotZero(newQuat.W - currentQuat.W) ||
                                Epsilon.FloatIsNotZero(newQuat.Z - currentQuat.Z))
                            {
                                if (!_hasDied)
                                {
                                    _enemyAngle = (_enemyAngle + (float)Math.PI);
                                    _mySceneComponent.Rotation = Quaternion.CreateFromYawPitchRoll(0.0f, 0.0f, _enemyAngle);
                                }
                            }
                            break;

                        case AiMode.Chase:
                            // Chase heads for the current marker, not the player. It never
                            // advances the index or changes rotation.
                            _rigidComponent.Velocity = velocity;
                            break;

                        case AiMode.Avoid:
                            // Avoid backs away from the player at a quarter of the offset.
                            // _enemyAngle is updated from the reversed marker offset, but no
                            // rotation is applied here.
                            playerHunt = Vector3.Subtract(target.Position, _mySceneComponent.Position);
                            moveVector = Vector3.Negate(velocity);
                            _rigidComponent.Velocity = (playerHunt * -0.25f);
                            _enemyAngle = (float)Math.Atan2(moveVector.Y, moveVector.X) + ((float)Math.PI / 2.0f);
                            break;

                        case AiMode.FollowPath:
                            // Within 1 unit of the marker, the AI moves on to the next one with
                            // wraparound. Example: with four markers, index 3 becomes 0. That tick
                            // writes no new velocity.
                            if (velocity.Length() < 1)
                            {
                                if ((_currentIndex + 1) >= _arrayTargets.Count)
                                {
                                    _currentIndex = 0;
                                }
                                else
                                {
                                    _currentIndex = (_currentIndex + 1);
                                }
                            }
                            else
                            {
                                currentQuat = _mySceneComponent.Rotation;
                                _enemyAngle = (float)Math.Atan2(velocity.Y, velocity.X) + ((float)Math.PI / 2.0f);
                                newQuat = Quaternion.CreateFromYawPitchRoll(0.0f, 0.0f, _enemyAngle);

                                // Unlike Haunt, FollowPath applies the rotation on every moving
                                // tick. Pi is added only when the computed heading differs from
                                // the current rotation.
                                if (Epsilon.FloatIsNotZero(newQuat.W - currentQuat.W) ||
                                    Epsilon.FloatIsNotZero(newQuat.Z - currentQuat.Z))
                                {
                                    _enemyAngle = (_enemyAngle + (float)Math.PI);
                                }
                                _mySceneComponent.Rotation = Quaternion.CreateFromYawPitchRoll(0.0f, 0.0f, _enemyAngle);
                                _rigidComponent.Velocity = velocity;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Empty. This AI keeps no state to blend between ticks.
        /// </summary>
        public virtual void InterpolateTick(float k)
        { }

        /// <summary>
        /// Copies the flags, speeds, mode, index and marker list to a clone. _inRage, _inHunt, the
        /// sound cue names, _tickMax and _timeMax are not copied, so the clone keeps its own values
        /// for them.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            AIComponent ai = (AIComponent)obj;

            ai._inAttackRange = _inAttackRange;
            ai._isAlive = _isAlive;
            ai._isBig = _isBig;
            ai._hasDied = _hasDied;
            ai._turnSpeed = _turnSpeed;
            ai._moveSpeed = _moveSpeed;
            // The copy gets its own Targets list, so the markers its registration adds stay its own.
            ai._arrayTargets = new List<TorqueObject>(_arrayTargets);
            ai._tickPeriod = _tickPeriod;
            ai._timePeriod = _timePeriod;
            ai._enabled = _enabled;
            ai._currentIndex = _currentIndex;
            ai._aiMode = _aiMode;
        }

        /// <summary>
        /// Health callback installed in _OnRegister. Non-lethal damage returns true. A lethal hit
        /// plays the death effect if one exists, sets the alive and died flags, and adds one to
        /// Game.kills and the on-screen count, returning false. After that, later calls return
        /// false at once.
        /// </summary>
        public bool HealthLowered(float oldHealthValue, float newHealthValue,
                                        TorqueObject damageSource)
        {
            if (_isAlive == false)
            {
                return false;
            }

            if (newHealthValue <= 0.0f)
            {
                if (_effectsComponent != null)
                {
                    _effectsComponent.PlayDeathEffect();
                }
                IsAlive = false;
                HasDied = true;

                if (_sceneView == null)
                {
                    // Finds the scene view by the name FPSSceneView0 and keeps it for later
                    // deaths.
                    _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");
                }

                GUIText killsFinal = _sceneView.FindObject("KillsIndicator", true) as GUIText;
                // Without the KillsIndicator text the kill is not counted. Because the flags are
                // already set, it is never counted later either.
                if (killsFinal == null)
                {
                    return false;
                }
                Game.Instance.kills += 1;
                killsFinal.Text = Game.Instance.kills.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes a bare object holding only a scene component at the given position and registers
        /// it, with the name doubling as the scene group. Each AI registration calls this four
        /// times, so every AI gets its own set of objects with the same marker names.
        /// </summary>
        public TorqueObject CreatePatrolNodes(string Name, Vector3 position)
        {
            TorqueObject obj = new TorqueObject();
            obj.Name = Name;

            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = Name;

            sceneComponent.Position = position;

            obj.Components.AddComponent(sceneComponent);

            TorqueObjectDatabase.Instance.Register(obj);

            return obj;
        }

        /// <summary>
        /// Base registration must succeed before the owner's components are looked up.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!(base._OnRegister(owner)))
            {
                return false;
            }

            // The owner must carry a rigid component and a scene component, because ProcessTick
            // uses both on every enabled tick.
            _rigidComponent = Owner.Components.FindComponent<T3DRigidComponent>();
            _mySceneComponent = Owner.Components.FindComponent<T3DSceneComponent>();

            // Registers ProcessTick with the simulation. The ticks do nothing until Enable is set
            // true.
            ProcessList.Instance.AddTickCallback(Owner, this);

            // The player must already be registered as Player0. Its AutoName is read at once, so a
            // missing player fails here.
            objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");

            string name = objPlayer.AutoName.ToString();

            // The four markers form a rectangle that FollowPath visits in order: (-10,10),
            // (10,10), (10,-20), (-10,-20), then back to the first.
            TorqueObject obj1 = CreatePatrolNodes("Marker1", new Vector3(-10, 10, 0));
            TorqueObject obj2 = CreatePatrolNodes("Marker2", new Vector3(10, 10, 0));
            TorqueObject obj3 = CreatePatrolNodes("Marker3", new Vector3(10, -20, 0));
            TorqueObject obj4 = CreatePatrolNodes("Marker4", new Vector3(-10, -20, 0));

            name = objPlayer.Name.ToString();

            // These are appended after any markers already in the list, such as those copied by
            // CopyTo.
            _arrayTargets.Add(obj1);
            _arrayTargets.Add(obj2);
            _arrayTargets.Add(obj3);
            _arrayTargets.Add(obj4);

            _hauntTargets.Add(objPlayer);

            // Replaces any HealthLowered handler on the owner's HealthComponent with this AI's
            // handler, so the owner must have that component.
            HealthComponent health = owner.Components.FindComponent<HealthComponent>();
            health.HealthLowered = new HealthLoweredDelegate(HealthLowered);
            _effectsComponent = Owner.Components.FindComponent<FPSPlayerEffectsComponent>();

            // Overrides any TimeInterval set before registration with a value from
            // Game.RandFind(10, 40).
            _timeMax = Game.Instance.RandFind(10, 40);
            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);

            // Exposes this component under the interface name aiComponent.
            owner.RegisterCachedInterface("aiComponent", string.Empty, this,
                new TorqueInterfaceWrap<AIComponent>());
        }


        /// <summary>
        /// Queries the collision scene for bodies within _detectionRadius of this AI. Every body
        /// whose owner has the Enemy object type is enraged, this AI included if its own body is in
        /// the results. Only the InRage setter clears the flag.
        /// </summary>
        protected virtual void _EnragePack()
        {
            RigidCollisionManager manager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");
            _sphereData.Radius = _detectionRadius;
            _sphereData.Position = _mySceneComponent.Position;

            if (manager.CollisionScene.QuerySphere(_sphereData))
            {
                for (int i = 0; i < _sphereData.ResultList.Count; i++)
                {
                    T3DRigidComponent rigidComp = _sphereData.ResultList[i].RigidComponent;

                    TorqueObject rigidCompOwner = rigidComp.Owner;
                    TorqueObjectType rigidCompType = TorqueObjectDatabase.Instance.GetObjectType("Enemy");
                    if (rigidCompOwner.TestObjectType(rigidCompType))
                    {
                        // Every object typed Enemy within range must carry an AIComponent.
                        AIComponent ai = rigidCompOwner.Components.FindComponent<AIComponent>();
                        ai._inRage = true;
                    }
                }
            }
        }
    }
}
