// The level desertPhysics, rebuilt by code: its engine scene file is not in this repository. It
// holds what the game looks up by name: the rigid manager, the Player, Enemy, EnemyBig,
// FreeCamera and first-person weapon templates, a spawn point per team, a turret, an elevator
// and the effect templates.
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using Microsoft.Xna.Framework;
using StarterGame;

namespace DesertPhysics
{
    /// <summary>
    /// Build makes every object through _Template or _Object. A template is registered as soon as
    /// it is created, before its components are added. The turret and elevator are registered only
    /// after their components are in place, and each spawn point is registered inside
    /// _AddSpawnPoint.
    /// </summary>
    public static class DesertPhysicsLevel
    {
        /// <summary>
        /// Key under which Register stores Build in SceneLoader.Levels; it is the path of the scene
        /// file.
        /// </summary>
        public const string Path = @"data\levels\desertPhysics.txscene";

        /// <summary>
        /// Slots are added to the player's inventory in this order; only GunRevolver starts with a
        /// count of 1, and every slot mounts the same WeaponTemplate.
        /// </summary>
        private static readonly string[] _weapons = { "GunRevolver", "GunShotGun", "GunRevolverDual", "GunMachineGun", "GunGrenade" };
        /// <summary>
        /// _AddAnimation adds these as move states to the player and both wolves, then adds a
        /// separate Fall state.
        /// </summary>
        private static readonly string[] _animationStates = { "Dead", "Land", "AttackR", "Sit", "Walk", "Forward", "Back", "Left", "Right", "Idle" };

        /// <summary>
        /// Has to run before the level is loaded, so that the loader finds Build under Path.
        /// </summary>
        public static void Register()
        {
            SceneLoader.Levels[Path] = Build;
        }

        /// <summary>
        /// Objects are built in dependency order: the rigid manager first, because the explosion
        /// and turret hold it; the fire-pit effect before the explosion that uses it; and the
        /// explosion before the weapon template that holds it.
        /// </summary>
        public static void Build()
        {
            TorqueObjectDatabase database = TorqueObjectDatabase.Instance;
            RigidCollisionManager rigidManager = new RigidCollisionManager();
            rigidManager.Name = "RigidManager";
            database.Register(rigidManager);

            TorqueObject firePitEffect = _Template("FirePitEffect", null);
            // A bare scene component, with no scene group or position set.
            firePitEffect.Components.AddComponent(new T3DSceneComponent());

            // A shot's blast: two revolver shots kill a 40-health wolf, and a player where a biting
            // wolf stops (3.5 units from it) is outside it. As a template it never goes off.
            TorqueObject shotExplosion = _Template("ShotExplosion", null);
            _AddScene(shotExplosion, "Explosion", Vector3.Zero);
            shotExplosion.Components.AddComponent(new Explosion { RigidManager = rigidManager, EffectTemplate = firePitEffect, Radius = 1.9f, BaseDamage = 50 });

            TorqueObject weapon = _Template("WeaponTemplate", null);
            _AddScene(weapon, "Weapon", Vector3.Zero);
            // TargetType "Enemy" matches the object type that _AddEnemy gives both wolf templates.
            weapon.Components.AddComponent(new RayCastWeaponComponent { ExplosionTemplate = shotExplosion, TargetType = "Enemy", Range = 200 });
            FPSEquipmentRenderComponent weaponRender = new FPSEquipmentRenderComponent();
            weaponRender.ShapeName = @"data\shapes\weapons\revolver\revolversingle.dts";
            // Uses the same "Weapon" group name as the scene component added above, which binds
            // the render to it.
            weaponRender.SceneGroupName = "Weapon";
            weapon.Components.AddComponent(weaponRender);

            // The first-person weapons that a two-player start rescales (GameType.StartGame).
            foreach (string name in new[] { "MachineGunTemplate", "GrenadeLauncherTemplate" })
            {
                TorqueObject gun = _Template(name, null);
                _AddScene(gun, "Weapon", Vector3.Zero);
                // These two templates get no weapon component and no shape name, only a render
                // offset of one unit up.
                gun.Components.AddComponent(new FPSEquipmentRenderComponent { SceneGroupName = "Weapon", FirstPersonAttachOffset = new Vector3(0, 0, 1) });
            }

            TorqueObject player = _Template("Player", "Player");
            // The player's body is a 1 x 1 x 2 box at the origin; as a template it takes its real
            // position later.
            _AddBody(player, "Player", Vector3.Zero, new Vector3(1, 1, 2));
            _AddShape(player, "Player", @"data\shapes\player\player_blue.dts");
            player.Components.AddComponent(new RenderDemoInputComponent());
            player.Components.AddComponent(new FPSPlayerControlComponent());
            player.Components.AddComponent(new ControllerComponent());
            player.Components.AddComponent(new TeamClientComponent());
            player.Components.AddComponent(new T3DSpawnComponent());
            T3DInventoryComponent inventory = new T3DInventoryComponent();
            foreach (string name in _weapons)
                inventory.AddItemSlot(new T3DMountedEquippableItemSlot { Name = name, Type = "WEAPON", Count = name == "GunRevolver" ? 1 : 0, EquipmentTemplate = weapon });
            // FPSPlayerControlComponent.DropFlag looks this slot up by the name CTFFlag.
            inventory.AddItemSlot(new FlagItemSLot { Name = "CTFFlag", Type = "FLAG" });
            player.Components.AddComponent(inventory);
            player.Components.AddComponent(new HealthComponent { Health = 100 });
            player.Components.AddComponent(new FPSPlayerCameraComponent());
            _AddAnimation(player);

            // Both wolves share the type, body, shape and sounds; they differ only in health (40
            // against 200) and in the IsBig flag given to their AI.
            _AddEnemy("Enemy", 40, false);
            _AddEnemy("EnemyBig", 200, true);

            TorqueObject freeCamera = _Template("FreeCamera", null);
            freeCamera.Components.AddComponent(new FreeCameraComponent());

            _Template("Orb", null).Components.AddComponent(new T3DSceneComponent());

            // The two team spawn points are ten units apart in both x and y, at the same height of
            // 50.
            _AddSpawnPoint("Team0", new Vector3(405, 265, 50));
            _AddSpawnPoint("Team1", new Vector3(395, 255, 50));

            // Made with _Object rather than _Template, so it is a live object, and it is
            // registered at the end of its setup.
            TorqueObject turret = _Object("Turret", "Turret");
            // The box is centred 3 units above the Team0 spawn height and 2 units off its y; it is
            // marked Immovable.
            _AddBody(turret, "Turret", new Vector3(405, 267, 53), new Vector3(2, 2, 2)).Immovable = true;
            T3DInventoryComponent turretInventory = new T3DInventoryComponent();
            // The turret's single gun mounts the same WeaponTemplate as the player, so it carries
            // the same ray cast, range and explosion.
            turretInventory.AddItemSlot(new T3DMountedEquippableItemSlot { Name = "TurretGun", Type = "TURRET", Count = 1, EquipmentTemplate = weapon });
            turret.Components.AddComponent(turretInventory);
            TeamClientComponent turretTeam = new TeamClientComponent();
            turretTeam.Team = new Team("Team1");
            turretTeam.IsHuman = false;
            turret.Components.AddComponent(turretTeam);
            turret.Components.AddComponent(new TurretComponent { SceneGroupName = "Turret", RigidManager = rigidManager, SoundGroupName = "SoundEffects", HorizontalRotateSoundCueName = "turret_rotate_h", VerticalRotateSoundCueName = "turret_rotate_v" });
            turret.Components.AddComponent(new TurretCameraComponent());
            database.Register(turret);

            TorqueObject elevator = _Object("Elevator", null);
            // A kinetic 4 x 4 x 1 body starting at z 50, which equals its MinHeight, so it begins
            // at the bottom of a 10-unit span.
            _AddBody(elevator, "Elevator", new Vector3(380, 300, 50), new Vector3(4, 4, 1)).Kinetic = true;
            elevator.Components.AddComponent(new ElevatorComponent { SceneGroupName = "Elevator", MinHeight = 50, MaxHeight = 60, Speed = 2 });
            database.Register(elevator);
        }

        /// <summary>
        /// Builds one wolf template; health is the starting value given to its HealthComponent.
        /// </summary>
        private static void _AddEnemy(string name, float health, bool isBig)
        {
            // name becomes the template name, while the object type is always "Enemy", the type
            // the weapon targets.
            TorqueObject enemy = _Template(name, "Enemy");
            _AddBody(enemy, "Enemy", Vector3.Zero, new Vector3(1, 2, 1));
            _AddShape(enemy, "Enemy", @"data\shapes\wolf\wolf.dts");
            enemy.Components.AddComponent(new AIComponent { Enable = true, AiControlMode = AIComponent.AiMode.Haunt, IsBig = isBig });
            enemy.Components.AddComponent(new HealthComponent { Health = health });
            enemy.Components.AddComponent(new FPSPlayerEffectsComponent { SoundGroupName = "SoundEffects", DeathSoundCueName = "wolf_death" });
            _AddAnimation(enemy);
        }

        /// <summary>
        /// Returns an unregistered object, so the caller must register it; a null objectType leaves
        /// ObjectType untouched.
        /// </summary>
        private static TorqueObject _Object(string name, string objectType)
        {
            TorqueObject obj = new TorqueObject();
            obj.Name = name;
            if (objectType != null)
                obj.ObjectType = TorqueObjectDatabase.Instance.GetObjectType(objectType);
            return obj;
        }

        /// <summary>
        /// Registers the template before any components are added, so those components join an
        /// object already in the database.
        /// </summary>
        private static TorqueObject _Template(string name, string objectType)
        {
            TorqueObject obj = _Object(name, objectType);
            obj.IsTemplate = true;
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        /// <summary>
        /// sceneGroup is also the string the other helpers and components pass as SceneGroupName,
        /// which ties them to this scene component.
        /// </summary>
        private static void _AddScene(TorqueObject obj, string sceneGroup, Vector3 position)
        {
            T3DSceneComponent scene = new T3DSceneComponent();
            scene.SceneGroup = sceneGroup;
            scene.Position = position;
            obj.Components.AddComponent(scene);
        }

        /// <summary>
        /// Adds the scene component first and then a rigid body with a single box in the same
        /// group; it returns the rigid component so callers can set Immovable or Kinetic on it.
        /// </summary>
        private static T3DRigidComponent _AddBody(TorqueObject obj, string sceneGroup, Vector3 position, Vector3 size)
        {
            _AddScene(obj, sceneGroup, position);
            T3DRigidComponent rigid = new T3DRigidComponent();
            rigid.SceneGroupName = sceneGroup;
            rigid.CollisionBody.AddCollisionShape(new CollisionBoxShape { Size = size });
            obj.Components.AddComponent(rigid);
            return rigid;
        }

        private static void _AddShape(TorqueObject obj, string sceneGroup, string shapeName)
        {
            T3DTSRenderComponent render = new T3DTSRenderComponent();
            render.ShapeName = shapeName;
            render.SceneGroupName = sceneGroup;
            obj.Components.AddComponent(render);
        }

        /// <summary>
        /// Each call builds a fresh manager with eleven states: the ten from _animationStates, then
        /// Fall.
        /// </summary>
        private static void _AddAnimation(TorqueObject obj)
        {
            T3DAnimationManagerComponent animation = new T3DAnimationManagerComponent();
            foreach (string state in _animationStates)
                animation.AddState(new MoveAnimationState { StateName = state });
            animation.AddState(new FallAnimationState { StateName = "Fall" });
            obj.Components.AddComponent(animation);
        }

        private static void _AddSpawnPoint(string spawnSet, Vector3 position)
        {
            // The name joins the prefix to the set, so "Team1" gives "SpawnPointTeam1".
            TorqueObject spawnPoint = _Object("SpawnPoint" + spawnSet, null);
            _AddScene(spawnPoint, "SpawnPoint", position);
            spawnPoint.Components.AddComponent(new T3DSpawnPointComponent { SpawnSet = spawnSet });
            TorqueObjectDatabase.Instance.Register(spawnPoint);
        }
    }
}
