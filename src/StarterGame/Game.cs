/*
 * Runs the game as a single Game instance that every other class reaches through Instance, and
 * keeps shared session state in public fields: ammo counts, pickup flags, timers, kills and spawn
 * points. Menu and splash methods swap the screen that GUICanvas shows. LoadWerewolfHallow resets
 * the session counters, starts the level through an FPSGameManager and clones the enemy templates
 * into the scene. The pickup and powerup methods build trigger objects whose static callbacks act
 * on the object named "Player0" and on the HUD when a player touches them. Update runs each frame:
 * it hides the trial notice after five seconds, records which gamepad pressed Start, and counts
 * whole seconds of live play into the score text and the best time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Util;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Sim.Properties;
using GarageGames.Torque.T2D;
using GarageGames.Torque.T3D;
using GarageGames.Torque.XNA;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.GameUtil;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.T3D.RigidCollision;
using GarageGames.Torque.Sim.vehicles;

namespace StarterGame
{
    /// <summary>
    /// Derives from TorqueGame, so the engine drives BeginRun, Update and EndRun. Main stores the
    /// instance in _myGame, and every static callback below reaches the fields through Instance.
    /// </summary>
    public class Game : GarageGames.Torque.GameUtil.TorqueGame
    {
        public string HighScoresFilename = "WereWolfHallow.sav";
        
        /// <summary>
        /// Each weapon keeps a current Amount beside a Max. Both start equal, so a new Game begins
        /// with every magazine full, for example shotgun 4 of 4 and revolver 7 of 7.
        /// </summary>
        public int shotgunAmount = 4;
        public int shotgunMax = 4;

        public int revolverAmount = 7;
        public int revolverMax = 7;

        public int revolverDualMax = 13;
        public int revolverDualAmount = 13;

        public int machinegunMax = 51;
        public int machinegunAmount = 51;

        public int grenadeAmount = 4;
        public int grenadeMax = 4;
        public GUIBitmap reload;

        /// <summary>
        /// The matching pickup method sets each of these to true when it places that weapon in the
        /// world. Nothing in this class resets them, so they stay true for the life of the Game,
        /// across level reloads.
        /// </summary>
        public bool shotGunOffered = false;
        public bool revolverGunOffered = false;
        public bool revolverGunDualOffered = false;
        public bool machineGunBool = false;

        public int useIter = 0;
        public bool triggerPrevious = false;
        /// <summary>
        /// Notice shown when a pickup is touched in trial mode. The pickup callbacks make it
        /// visible and Update hides it, so it must be assigned before any trial pickup fires.
        /// </summary>
        public GUIBitmap healthTrial;
        /// <summary>
        /// While true, Update polls all four gamepads for Start each frame and stores the pressed
        /// one in controlOfPlayer.
        /// </summary>
        public bool DetectController = false;
        public bool GameOverMenuOn = false;

        private const int screenWidth = 1067;
        private const int screenHeight = 600;
        private const int maxGamers = 16;
        private const int maxLocalGamers = 4;
        
        /// <summary>
        /// Spawn points for the seven regular wolves (1 to 7) and the alpha wolf (8).
        /// LoadWerewolfHallow reassigns these same values before spawning, so changes made to them
        /// during a session don't carry into the next load.
        /// </summary>
        public Vector3 spawnIt1 = new Vector3(418, 275, 50);
        public Vector3 spawnIt2 = new Vector3(400, 260, 50);
        public Vector3 spawnIt3 = new Vector3(390, 255, 50);
        public Vector3 spawnIt4 = new Vector3(380, 250, 50);        
        public Vector3 spawnIt5 = new Vector3(421.93f, 284.54f, 53.73f);
        public Vector3 spawnIt6 = new Vector3(334.03f, 252.43f, 51);
        public Vector3 spawnIt7 = new Vector3(444.82f, 251.91f, 53.73f);
        public Vector3 spawnIt8 = new Vector3(379.16f, 314.69f, 52.73f);


        /// <summary>
        /// Length in milliseconds of one counted second of play. Update adds frame game time to
        /// milliseconds and ticks seconds once the total reaches this value.
        /// </summary>
        private float interval = 1000;
        private float timePassed;
        private long seconds;
        private long milliseconds;
        /// <summary>
        /// Value of gametotalTime when the trial notice was last shown. Zero means no notice is
        /// waiting to be hidden.
        /// </summary>
        public float healthTime = 0;
        private int randOut = 0;
        public bool GameOn = false;
        public string[] deadList = new string[8];
        /// <summary>
        /// Name and position read by SpawnEnemyInTime. Both must be set before it is called.
        /// </summary>
        public string SpawnEnemyQueue;
        public Vector3 NPCPos;
        public int deadCount = 0;
        public int wolfBig = 10;
        /// <summary>
        /// Running total of real milliseconds added in Update. LoadWerewolfHallow resets it to
        /// zero, and the trial notice timing compares against it.
        /// </summary>
        public long gametotalTime;
        public float nextNPCSpawn;
        /// <summary>
        /// Largest whole-second count Update has seen. Only Update assigns it and
        /// LoadWerewolfHallow leaves it alone, so the best time survives a restart.
        /// </summary>
        public int gameHighestTime;
        public int iter = 1;
        public float respawnNPCTime;

        /// <summary>
        /// Cached once found by name. UpdateHealthUI and Update look it up again only while it is
        /// null.
        /// </summary>
        GUISceneview _sceneView;
        FPSPlayerControlComponent playerControl;
        public PlayerIndex controlOfPlayer;

        /// <summary>
        /// Overwritten by SpawnPlayer, by IncreaseHealth and on every Update with the current
        /// "Player0" lookup, so it is null whenever no such object is registered.
        /// </summary>
        public TorqueObject objPlayer;
        public TorqueObject objEnemy;
        /// <summary>
        /// Holds the enemy most recently cloned by any spawn method, since each spawn overwrites
        /// it.
        /// </summary>
        public TorqueObject npcEnemy;
        public bool theAttackRange = false;

        public int kills;
        public int randNum;
        
        
        
        /// <summary>
        /// Reference to the menu built by SetGameOverMenu, replaced on each call.
        /// </summary>
        GameOverMenu _menuGameOver;

        // Singleton game instance
        static Game _myGame;

        // Game managers are used to separate different game modes
        GameManager _gameManager;

        /// <summary>
        /// Spritebatch for drawing the 2D backgrounds.
        /// </summary>
        SpriteBatch spriteBatch;

        /// <summary>
        /// Singleton instance getter
        /// </summary>
        public static Game Instance
        {
            // Null until Main has created the game, so anything that uses Instance must run after
            // Main.
            get { return _myGame; }
        }

        /// <summary>
        /// Current game manager.
        /// </summary>
        public GameManager GameManager
        {
            get { return _gameManager; }
        }

        /// <summary>
        /// Main method into the game.
        /// </summary>
        static public void Main()
        {
            // The instance is stored before Run, so code called from inside the run loop finds it
            // through Instance.
            _myGame = new Game();
            _myGame.Run();
        }

        /// <summary>
        /// Sets up a game over menu to allow the user to select "try again" or "quit".
        /// </summary>
        public void SetGameOverMenu()
        {
            // The flag is set before the menu is constructed, so the new menu's constructor
            // already sees GameOverMenuOn as true.
            Instance.GameOverMenuOn = true;

            _menuGameOver = new GameOverMenu();
        }

        /// <summary>
        /// Functinoality for loading a gameplay level.
        /// </summary>
        public void LoadEmpty()
        {
             // Spritebatch for 2D rendering.
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);

            // Create the FPS game manager.
            _gameManager = new BasicGameManager();  

            // Start the game (load the datablock).
            _gameManager.StartGame(this.SceneLoader, "emptyLevel");
        }

        /// <summary>
        /// Starts a fresh session. It stops all sounds, zeroes the timers and kills, starts the
        /// "desertPhysics" level under a one-player FPS manager with a CTFGameType, then places
        /// seven wolves and one alpha wolf.
        /// </summary>
        public void LoadWerewolfHallow()
        {

            // GameOn is cleared here and not set again in this method, so turning it back on is
            // left to other code.
            Instance.GameOn = false;

            GarageGames.Torque.GameUtil.SoundManager.Instance.StopAllCues();

            // Every per-session timer goes back to zero, so the score counter in Update starts
            // again at 0 seconds.
            gametotalTime = 0;
            timePassed = 0;
            seconds = 0;
            milliseconds = 0;
            Instance.kills = 0;
            // wolfBig starts at 10 on a new Game but becomes 20 on every level load.
            Instance.wolfBig = 20;
            // Create a default CTF game type.
            var gameType = new CTFGameType();
            gameType.PlayerTemplateName = "Player";

            // Register a sound group for the game audio.
            gameType.SoundGroupName = "SoundEffects";

            // Configure sound effects for flag capture/return.
            gameType.FlagCaptureSoundCueName = "flag_capture";
            gameType.FlagReturnSoundCueName = "flag_return";

            // Create the FPS game manager.
            var gameManager = new FPSGameManager();
            // One player, with the HUD and crosshair on and the frame counter off. The manager is
            // kept in _gameManager so that EndRun can end it.
            gameManager.GameType = gameType;
            gameManager.PlayerCount = 1;
            gameManager.ShowFPS = false;
            gameManager.CreateHUD = true;
            gameManager.CreateCrosshair = true;

            _gameManager = gameManager;

            // Start the game (load the datablock).
            _gameManager.StartGame(this.SceneLoader, "desertPhysics");
            
            


            spawnIt1 = new Vector3(418, 275, 50);
            spawnIt2 = new Vector3(400, 260, 50);
            spawnIt3 = new Vector3(390, 255, 50);
            spawnIt4 = new Vector3(380, 250, 50);
            spawnIt5 = new Vector3(421.93f, 284.54f, 53.73f);
            spawnIt6 = new Vector3(334.03f, 252.43f, 51);
            spawnIt7 = new Vector3(444.82f, 251.91f, 53.73f);
            spawnIt8 = new Vector3(379.16f, 314.69f, 52.73f);

            // Each SpawnEnemy clones the object registered as "Enemy", so that name must be
            // findable in the object database by this point. Wolf1 to Wolf7 and WolfAlpha are the
            // names FakeRespawn can later look up.
            SpawnEnemy(spawnIt1, "Wolf1");
            SpawnEnemy(spawnIt2, "Wolf2");
            SpawnEnemy(spawnIt3, "Wolf3");
            SpawnEnemy(spawnIt4, "Wolf4");
            SpawnEnemy(spawnIt5, "Wolf5");
            SpawnEnemy(spawnIt6, "Wolf6");
            SpawnEnemy(spawnIt7, "Wolf7");
            SpawnEnemyBig(spawnIt8, "WolfAlpha");
           
            
        }

        public void SetMenu()
        {
            // Only constructs the menu; no reference to it is kept here.
            new GameMenu();
        }

        public void ShowLoadingScreen()
        {
            // nextNPCSpawn is zeroed before the loading screen replaces the current content.
            Instance.nextNPCSpawn = 0;
            // Setup the GUI.
            GuiLoading _loadingScreen;
            _loadingScreen = new GuiLoading();

            // SetContentControl swaps the whole screen, so the previous control stops being shown.
            // The how-to-play, high score, credits and splash methods below follow the same
            // pattern.
            GUICanvas.Instance.SetContentControl(_loadingScreen);
        }

        public void ResetToMenu()
        {
            new QuitGameMenu();
        }

        public void HowToPlay()
        {
            // Setup the GUI.
            GuiHowToPlay howToPlay;
            howToPlay = new GuiHowToPlay();

            GUICanvas.Instance.SetContentControl(howToPlay);
        }

        public void HighScores()
        {
            // Setup the GUI.
            GuiHighScores highScores;
            highScores = new GuiHighScores();

            GUICanvas.Instance.SetContentControl(highScores);
        }

        public void Credits()
        {
            // Setup the GUI.
            GuiCredits credits;
            credits = new GuiCredits();

            GUICanvas.Instance.SetContentControl(credits);
        }

        public void ShowCGLogo()
        {
      
            // Setup the GUI.
            GuiSplashScreen cgLogo;
            cgLogo = new GuiSplashScreen();

            GUICanvas.Instance.SetContentControl(cgLogo);
        }

        public void ShowTorqueLogo()
        {

            // Setup the GUI.
            GuiGGSplashScreen torqueX;
            torqueX = new GuiGGSplashScreen();

            GUICanvas.Instance.SetContentControl(torqueX);
        }

        /// <summary>
        /// spawn sphere.
        /// </summary>
        /// 
        public void CreateSphere(Vector3 position)
        {
            // Builds a sphere from scratch rather than cloning a template: a scene component that
            // holds the position, plus a T3DSphere of radius 2.
            TorqueObject obj = new TorqueObject();
            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = "Sphere";
            sceneComponent.Position = position;
            obj.Components.AddComponent(sceneComponent);
            obj.Name = "Sphere";

            // Create a sphere client (basic scenegraph object)
            T3DSphere _MySphere = new T3DSphere();
            // The sphere uses the same "Sphere" group as its scene component. The pickup methods
            // pair their scene, render and trigger components the same way.
            _MySphere.SceneGroupName = "Sphere";
            _MySphere.Radius = 2.0f;
            obj.Components.AddComponent(_MySphere);

            TorqueObjectDatabase.Instance.Register(obj); 
        }

        public void SpawnPlayer(int gamerIndex, Vector3 position)
        {
            // Clones the template named "Player" plus the index; for example, gamerIndex 0 clones
            // "Player0". The clone, not the template, is moved and registered.
            TorqueObject objPlayerLocal = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player"+gamerIndex);
            objPlayer = (TorqueObject)objPlayerLocal.Clone();
            objPlayer.Components.FindComponent<T3DSceneComponent>().Position =  position;

            TorqueObjectDatabase.Instance.Register(objPlayer); 
        }

        /// <summary>
        /// Clones the "Enemy" template, then moves, renames and registers the clone. The name makes
        /// the clone findable later by lookups such as FakeRespawn.
        /// </summary>
        public void SpawnEnemy(Vector3 position, string Name)
        {
            TorqueObject objEnemyLocal = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Enemy");
            npcEnemy = (TorqueObject)objEnemyLocal.Clone();
            npcEnemy.Components.FindComponent<T3DSceneComponent>().Position = position;
            npcEnemy.Name = Name;
            TorqueObjectDatabase.Instance.Register(npcEnemy);

        }

        /// <summary>
        /// Same steps as SpawnEnemy, but clones the "EnemyBig" template.
        /// </summary>
        public void SpawnEnemyBig(Vector3 position, string Name)
        {
            TorqueObject objEnemyBigLocal = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("EnemyBig");
            npcEnemy = (TorqueObject)objEnemyBigLocal.Clone();
            npcEnemy.Components.FindComponent<T3DSceneComponent>().Position = position;
            npcEnemy.Name = Name;
            TorqueObjectDatabase.Instance.Register(npcEnemy);

        }

        /// <summary>
        /// Brings a wolf back by reusing the registered object found by Name instead of cloning a
        /// new one. It moves the wolf, sets its AI back to alive and out of rage, and refills
        /// health to 200 for a big wolf or 40 otherwise.
        /// </summary>
        public void FakeRespawn(Vector3 position, string Name)
        {
            TorqueObject objWolf = TorqueObjectDatabase.Instance.FindObject<TorqueObject>(Name);
            T3DSceneComponent sceneComponent = objWolf.Components.FindComponent<T3DSceneComponent>();
            sceneComponent.Position = position;
            AIComponent wolfAI = objWolf.Components.FindComponent<AIComponent>();
            wolfAI.IsAlive = true;
            wolfAI.HasDied = false;
            wolfAI.InRage = false;
            HealthComponent wolfHealth = objWolf.Components.FindComponent<HealthComponent>();
            if (wolfAI.IsBig == true)
            {
                wolfHealth.Health = 200;
                // Only a big wolf's return plays a sound.
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "idle_alt");
            }
            else if (wolfAI.IsBig == false)
            {

                wolfHealth.Health = 40;
            }
        }

        /// <summary>
        /// Works like SpawnEnemy but takes the position and name from NPCPos and SpawnEnemyQueue,
        /// so callers must set those fields first.
        /// </summary>
        public void SpawnEnemyInTime()
        {
            TorqueObject objEnemyLocal = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Enemy");
            npcEnemy = (TorqueObject)objEnemyLocal.Clone();
            npcEnemy.Components.FindComponent<T3DSceneComponent>().Position = NPCPos;
            npcEnemy.Name = SpawnEnemyQueue;
            TorqueObjectDatabase.Instance.Register(npcEnemy);

        }
        /// <summary>
        /// Create a trigger.
        /// </summary>
        public void CreateTrigger()
        {
            // Grab the rigid manager.
            RigidCollisionManager rigidManager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");

            // Find the player object type for the trigger.
            TorqueObjectType playerObjectType = TorqueObjectDatabase.Instance.GetObjectType("Player");

            //Create object & Name it.
            TorqueObject obj = new TorqueObject();
            // Builds a box trigger at a fixed position that reacts only to objects of the "Player"
            // type, calling ProcessEnter and ProcessLeave.
            obj.Name = "Trigger";

            //Create new sceneComponent.
            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = "Trigger";
            sceneComponent.Position = new Vector3(336.7485f, -129.7841f, 246.35f);

            // Add sceneComponent to Obj.
            obj.Components.AddComponent(sceneComponent);

            // Create a collision shape.
            CollisionBoxShape triggerShape = new CollisionBoxShape();
            // A single-value Vector3 sets all three axes, giving a 2 by 2 by 2 box.
            triggerShape.Size = new Vector3(2.0f);
            

            // Create a radial trigger component.
            T3DTriggerComponent trigger = new T3DTriggerComponent();
            trigger.SceneGroupName = "Trigger";
            trigger.CollisionBody.AddCollisionShape(triggerShape);
            trigger.CollidesWith = playerObjectType;
            trigger.OnEnter = ProcessEnter;
            trigger.OnLeave = ProcessLeave;
            trigger.RigidManager = rigidManager;
            trigger.Immovable = true;

            obj.Components.AddComponent(trigger);

            TorqueObjectDatabase.Instance.Register(obj); 
        }

        /// <summary>
        /// Process a player entering the trigger by spawning a fire pit effect.
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="obj"></param>
        static public void ProcessEnter(T3DTriggerComponent trigger, T3DRigidComponent obj)
        {
            // Each entry clones a fresh fire pit effect and registers it, so repeated entries add
            // another effect every time. Nothing in this class removes them.
            TorqueObject objFirePitEffect = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("FirePitEffect");
            TorqueObject objParticleEffectFirePit = (TorqueObject)objFirePitEffect.Clone();
            objParticleEffectFirePit.Components.FindComponent<T3DSceneComponent>().Position = new Vector3(375f, 262f, 246.35f);

            TorqueObjectDatabase.Instance.Register(objParticleEffectFirePit); 

        }

        /// <summary>
        /// Process a player leaving the trigger by spawning a fire pit effect.
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="obj"></param>
        static public void ProcessLeave(T3DTriggerComponent trigger, T3DRigidComponent obj)
        {
            TorqueObject objFirePitEffect = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("FirePitEffect");
            TorqueObject objParticleEffectFirePit = (TorqueObject)objFirePitEffect.Clone();
            // Leaving places the effect at a different fixed point from the one used on entry.
            objParticleEffectFirePit.Components.FindComponent<T3DSceneComponent>().Position = new Vector3(334.7485f, -124.7841f, 246.35f);

            TorqueObjectDatabase.Instance.Register(objParticleEffectFirePit); 

        }

        public void SpawnOrb(Vector3 position)
        {
            // Clones the registered "Orb" template, moves the clone and registers it.
            TorqueObject objOrbLocal = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Orb");
            TorqueObject objOrb = (TorqueObject)objOrbLocal.Clone();
            objOrb.Components.FindComponent<T3DSceneComponent>().Position = position;

            TorqueObjectDatabase.Instance.Register(objOrb); 
        }

        public void ShotgunPickup(Vector3 position)
        {
            // The offered flag is set as soon as the pickup is placed, before the player has
            // touched it.
            Game.Instance.shotGunOffered = true;
            // Grab the rigid manager.
            RigidCollisionManager rigidManager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");

            // Find the player object type for the trigger.
            TorqueObjectType playerObjectType = TorqueObjectDatabase.Instance.GetObjectType("Player");

            //Create object & Name it.
            TorqueObject obj = new TorqueObject();
            obj.Name = "ShotGun";

            //Create new sceneComponent.
            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = "ShotGun";
            
            // position is a struct copy, so raising it by one unit doesn't change the caller's
            // vector. A Z of 50 places the gun at 51.
            position.Z = position.Z + 1;
            sceneComponent.Position = position;

            // Add sceneComponent to Obj.
            obj.Components.AddComponent(sceneComponent);

            //Create new T3DTSRenderComponent
            T3DTSRenderComponent renderComponent = new T3DTSRenderComponent();
            renderComponent.ShapeName = "data\\shapes\\weapons\\shotguns\\shotgun.dts";
            renderComponent.SceneGroupName = "ShotGun";

            //Add renderComponent to Obj.
            obj.Components.AddComponent(renderComponent);

            // Create a collision shape.
            CollisionBoxShape triggerShape = new CollisionBoxShape();
            // The trigger box takes its size from the upper corner of the model's bounds, which
            // relies on Shape being available right after ShapeName is set. A model whose bounds
            // max is (1, 0.5, 0.3) gets a box of that size.
            triggerShape.Size = renderComponent.Shape.Bounds.Max;

            // Create a radial trigger component.
            T3DTriggerComponent trigger = new T3DTriggerComponent();
            trigger.SceneGroupName = "ShotGun";
            trigger.CollisionBody.AddCollisionShape(triggerShape);
            trigger.CollidesWith = playerObjectType;
            // Only OnEnter is set, so leaving the pickup does nothing.
            trigger.OnEnter = ProcessCollisionShotgun;
            trigger.RigidManager = rigidManager;
            trigger.Immovable = true;

            obj.Components.AddComponent(trigger);

            TorqueObjectDatabase.Instance.Register(obj); 
        }

        /// <summary>
        /// Process a player picking up the shotgun.
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="obj"></param>
        static public void ProcessCollisionShotgun(T3DTriggerComponent trigger, T3DRigidComponent obj)
        {
            // In trial mode the player gets only a sound and the trial notice. healthTime is
            // stamped so that Update hides the notice after 5000 ms. The gun stays in place, so
            // touching it again repeats this.
            if (Guide.IsTrialMode == true)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "sphere_smash");
                Instance.healthTrial.Visible = true;
                Instance.healthTime = Instance.gametotalTime;
            }
            else if (Guide.IsTrialMode == false)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "reload");
                // The weapon always goes to the object named "Player0", whichever object actually
                // entered the trigger.
                TorqueObject objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");
                BaseInventoryComponent playerInv = objPlayer.Components.FindComponent<T3DInventoryComponent>();
                
                playerInv.AddItem("GunShotGun");
                // Marking the trigger's owner for deletion removes the pickup once it has been
                // taken in full mode.
                trigger.Owner.MarkForDelete = true;
            }
        }

        public void RevolverPickup(Vector3 position)
        {
            // Same construction as ShotgunPickup, but with the single revolver model and its own
            // callback.
            Game.Instance.revolverGunOffered = true;
            // Grab the rigid manager.
            RigidCollisionManager rigidManager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");

            // Find the player object type for the trigger.
            TorqueObjectType playerObjectType = TorqueObjectDatabase.Instance.GetObjectType("Player");

            //Create object & Name it.
            TorqueObject obj = new TorqueObject();
            obj.Name = "RevolverOne";

            //Create new sceneComponent.
            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = "RevolverOne";
            position.Z = position.Z + 1;
            sceneComponent.Position = position;

            // Add sceneComponent to Obj.
            obj.Components.AddComponent(sceneComponent);

            //Create new T3DTSRenderComponent
            T3DTSRenderComponent renderComponent = new T3DTSRenderComponent();
            renderComponent.ShapeName = "data\\shapes\\weapons\\revolver\\revolversingle.dts";
            renderComponent.SceneGroupName = "RevolverOne";

            //Add renderComponent to Obj.
            obj.Components.AddComponent(renderComponent);

            // Create a collision shape.
            CollisionBoxShape triggerShape = new CollisionBoxShape();
            triggerShape.Size = renderComponent.Shape.Bounds.Max;

            // Create a radial trigger component.
            T3DTriggerComponent trigger = new T3DTriggerComponent();
            trigger.SceneGroupName = "RevolverOne";
            trigger.CollisionBody.AddCollisionShape(triggerShape);
            trigger.CollidesWith = playerObjectType;
            trigger.OnEnter = ProcessCollisionRevolver;
            trigger.RigidManager = rigidManager;
            trigger.Immovable = true;

            obj.Components.AddComponent(trigger);

            TorqueObjectDatabase.Instance.Register(obj); 
        }

        /// <summary>
        /// Process a player picking up the revolver.
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="obj"></param>
        static public void ProcessCollisionRevolver(T3DTriggerComponent trigger, T3DRigidComponent obj)
        {
            // Same trial and full branches as the shotgun callback, here adding "GunRevolver" with
            // the spin sound.
            if (Guide.IsTrialMode == true)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "sphere_smash");
                Instance.healthTrial.Visible = true;
                Instance.healthTime = Instance.gametotalTime;
            }
            else if (Guide.IsTrialMode == false)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "revolver_spin");
                TorqueObject objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");
                BaseInventoryComponent playerInv = objPlayer.Components.FindComponent<T3DInventoryComponent>();

                playerInv.AddItem("GunRevolver");
                trigger.Owner.MarkForDelete = true;
            }
        }

        public void RevolverDualPickup(Vector3 position)
        {
            // Same construction as the other gun pickups, with the dual revolver model.
            Game.Instance.revolverGunDualOffered = true;
            // Grab the rigid manager.
            RigidCollisionManager rigidManager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");

            // Find the player object type for the trigger.
            TorqueObjectType playerObjectType = TorqueObjectDatabase.Instance.GetObjectType("Player");

            //Create object & Name it.
            TorqueObject obj = new TorqueObject();
            obj.Name = "RevolverDual";

            //Create new sceneComponent.
            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = "RevolverDual";
            position.Z = position.Z + 1;
            sceneComponent.Position = position;

            // Add sceneComponent to Obj.
            obj.Components.AddComponent(sceneComponent);

            //Create new T3DTSRenderComponent
            T3DTSRenderComponent renderComponent = new T3DTSRenderComponent();
            renderComponent.ShapeName = "data\\shapes\\weapons\\revolver\\revolver.dts";
            renderComponent.SceneGroupName = "RevolverDual";

            //Add renderComponent to Obj.
            obj.Components.AddComponent(renderComponent);

            // Create a collision shape.
            CollisionBoxShape triggerShape = new CollisionBoxShape();
            triggerShape.Size = renderComponent.Shape.Bounds.Max;

            // Create a radial trigger component.
            T3DTriggerComponent trigger = new T3DTriggerComponent();
            trigger.SceneGroupName = "RevolverDual";
            trigger.CollisionBody.AddCollisionShape(triggerShape);
            trigger.CollidesWith = playerObjectType;
            trigger.OnEnter = ProcessCollisionRevolverDual;
            trigger.RigidManager = rigidManager;
            trigger.Immovable = true;

            obj.Components.AddComponent(trigger);

            TorqueObjectDatabase.Instance.Register(obj); 
        }

        /// <summary>
        /// Process a player picking up the dual revolvers.
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="obj"></param>
        static public void ProcessCollisionRevolverDual(T3DTriggerComponent trigger, T3DRigidComponent obj)
        {
            if (Guide.IsTrialMode == true)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "sphere_smash");
                Instance.healthTrial.Visible = true;
                Instance.healthTime = Instance.gametotalTime;
            }
            else if (Guide.IsTrialMode == false)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "revolver_spin");
                TorqueObject objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");
                BaseInventoryComponent playerInv = objPlayer.Components.FindComponent<T3DInventoryComponent>();
                
                playerInv.AddItem("GunRevolverDual");
                // DropItem runs after AddItem, so taking the pair replaces the single revolver in
                // the inventory.
                playerInv.DropItem("GunRevolver");
                trigger.Owner.MarkForDelete = true;

            }
        }
        

        /// <summary>
        /// Builds a health pack from a doctor bag model, with a trigger sized the same way as the
        /// gun pickups.
        /// </summary>
        public void CreatePowerup(Vector3 position)
        {
            // Grab the rigid manager.
            RigidCollisionManager rigidManager = TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager");

            // Find the player object type for the trigger.
            TorqueObjectType playerObjectType = TorqueObjectDatabase.Instance.GetObjectType("Player");

            //Create object & Name it.
            TorqueObject obj = new TorqueObject();
            obj.Name = "Powerup";

            //Create new sceneComponent.
            T3DSceneComponent sceneComponent = new T3DSceneComponent();
            sceneComponent.SceneGroup = "Powerup";
            sceneComponent.Position = position;

            // Add sceneComponent to Obj.
            obj.Components.AddComponent(sceneComponent);

            //Create new T3DTSRenderComponent
            T3DTSRenderComponent renderComponent = new T3DTSRenderComponent();
            renderComponent.ShapeName = "data\\shapes\\health\\doctorbag.dts";
            renderComponent.SceneGroupName = "Powerup";

            //Add renderComponent to Obj.
            obj.Components.AddComponent(renderComponent);

            // Create a collision shape.
            CollisionBoxShape triggerShape = new CollisionBoxShape();
            triggerShape.Size = renderComponent.Shape.Bounds.Max;

            // Create a radial trigger component.
            T3DTriggerComponent trigger = new T3DTriggerComponent();
            trigger.SceneGroupName = "Powerup";
            trigger.CollisionBody.AddCollisionShape(triggerShape);
            trigger.CollidesWith = playerObjectType;
            trigger.OnEnter = ProcessCollision;
            trigger.RigidManager = rigidManager;
            trigger.Immovable = true;

            obj.Components.AddComponent(trigger);

            TorqueObjectDatabase.Instance.Register(obj); 
        }

        /// <summary>
        /// Process a player picking up a health pack.
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="obj"></param>
        static public void ProcessCollision(T3DTriggerComponent trigger, T3DRigidComponent obj)
        {
            // Unlike the gun pickups, the health pack is marked for deletion after both branches.
            // In trial mode it is used up without healing, and only the notice and sound appear.
            if (Guide.IsTrialMode == true)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "flag_drop");
                Instance.healthTrial.Visible = true;
                Instance.healthTime = Instance.gametotalTime;
            }
            else if (Guide.IsTrialMode == false)
            {
                GarageGames.Torque.GameUtil.SoundManager.Instance.PlaySound("SoundEffects", "sphere_smash");
                TorqueObject objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");
                HealthComponent playerHealth = objPlayer.Components.FindComponent<HealthComponent>();
                // Adds 10 health to Player0, then redraws the bar from the resulting Health value.
                playerHealth.AdjustHealth(10f, objPlayer);
                Instance.UpdateHealthUI(playerHealth.Health);
            }
                //End Healthpack
                trigger.Owner.MarkForDelete = true;
        }

        /// <summary>
        /// Returns a value from randIn up to but not including randMax, because Random.Next
        /// excludes its upper bound: RandFind(1, 4) yields 1, 2 or 3. The result is also stored in
        /// randOut.
        /// </summary>
        public int RandFind(int randIn, int randMax)
        {
            var x = new Random(); 
            Instance.randOut = x.Next(randIn, randMax);
            return randOut;
        }

        /// <summary>
        /// Builds a ten-element array of alternating values from index lowRand onward, shuffles it
        /// in place, prints every element to the console and returns the one at index maxRand.
        /// maxRand must therefore be 0 to 9.
        /// </summary>
        public int DurstenfeldRandomBinary(int lowRand, int maxRand)
        {
            int[] array = new int[10];
            // iter is first the fill index. After the fill loop it holds the count used by the
            // shuffle; for any lowRand below 10 it ends at 10.
            int iter = lowRand;
            // lowBinary starts at lowRand, is incremented, and drops back to 0 once it passes 1.
            // With lowRand 0 the array is 0,1,0,1,0,1,0,1,0,1. Entries below lowRand keep their
            // default 0. Values stay 0 or 1 only for lowRand 0 or 1; lowRand 2 writes a 2 into
            // index 2.
            int lowBinary = lowRand;
            while (iter < array.Length)
            {

                array[iter] = lowBinary;
                iter++;
                lowBinary++;
                if (lowBinary > 1)
                {
                    lowBinary = 0;
                }

            }

            Random random = new Random();

            // Durstenfeld shuffle working from the back. m is chosen from 0 to iter-1 before iter
            // is decremented, then the entry at the new iter swaps with entry m, so each position
            // can swap with itself or any earlier one. Starting from 10, swaps happen at positions
            // 9 down to 1.
            while (iter > 1)
            {
                int m = random.Next(iter);
                int temp = array[(iter -= 1)];
                array[iter] = array[m];
                array[m] = temp;
            }


            // The print loop reuses iter, starting again from 0.
            iter = 0;
            for (; iter < array.Length; iter++)
            {
                System.Console.WriteLine(array[iter]);
            }
            return array[maxRand];


        }

        /// <summary>
        /// Scales the HealthBar width so that 100 health is 350 pixels: health 50 gives 175, and
        /// health 2 gives 7.
        /// </summary>
        public void UpdateHealthUI(float health)
        {
            // Find the scene view
            if (_sceneView == null)
            {
                _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");
            }

            GUIBitmap healthBar = _sceneView.FindObject("HealthBar", true) as GUIBitmap;
            // Returns without change when the scene view holds no HealthBar.
            if (healthBar == null)
                return;

            Vector2 newSize = healthBar.Size;
            newSize.X = 350f * (health / 100f);
            healthBar.Size = newSize;

            // Below 8 pixels the bar is hidden. This method doesn't set it visible again when
            // health rises later.
            if (newSize.X < 8f)
            {
                healthBar.Visible = false;
            }

        }

        public void IncreaseHealth()
        {
            // Adds 25 health to Player0, more than the 10 from a health pack, then refreshes the
            // bar.
            objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");
            
            HealthComponent playerHealth = objPlayer.Components.FindComponent<HealthComponent>();
            playerHealth.AdjustHealth(25f, objPlayer);
            Instance.UpdateHealthUI(playerHealth.Health);
        }
        

        /// <summary>
        /// Additional setup for beginning the game.
        /// </summary>
        protected override void BeginRun()
        {

            // The engine's own setup runs before the first splash screen is placed on the canvas.
            base.BeginRun();

            ShowTorqueLogo();

        }

        /// <summary>
        /// Loads the empty level, shows the controller detection screen, registers the Music and
        /// SoundEffects groups, and adds GamerServicesComponent. "SoundEffects" is the group every
        /// PlaySound call in this class uses. XNA's Guide members, such as the Guide.IsTrialMode
        /// read by the pickups, need this component.
        /// </summary>
        public void gameRun()
        {
            // Load the "empty" mission.
            LoadEmpty();


            ResetToStartScreen();
            // Prepare the sound system.

            // Register a music group for background music.
            GarageGames.Torque.GameUtil.SoundManager.Instance.RegisterSoundGroup("Music", @"data\sound\music.xwb", @"data\sound\music.xsb");

            // Register a sound effect group for sounds.
            GarageGames.Torque.GameUtil.SoundManager.Instance.RegisterSoundGroup("SoundEffects", @"data\sound\soundEffects.xwb", @"data\sound\soundEffects.xsb");

            // For Xbox Live Guide
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void EndRun()
        {
            // Always end the game manager in case it has started the game.
            if (_gameManager != null)
            {
                // EndGame runs only when a manager exists, which covers an exit before any level
                // was loaded.
                _gameManager.EndGame(this.SceneLoader);
            }

            base.EndRun();
        }

        /// <summary>
        /// Shows the same screen as ResetToStartScreen but without clearing nextNPCSpawn.
        /// </summary>
        protected void _InitGUI()
        {
            // Set the initial control.
            DetectControllerMenu mainMenu = new DetectControllerMenu();

            GUICanvas.Instance.SetContentControl(mainMenu);
        }

        public void ResetToStartScreen()
        {
            Instance.nextNPCSpawn = 0;
            // Set the initial control.
            DetectControllerMenu mainMenu = new DetectControllerMenu();

            GUICanvas.Instance.SetContentControl(mainMenu);
        }

        protected override void Update(GameTime gameTime)
        {
            #region totalGameTimeTracker

            base.Update(gameTime);
            // Adds the millisecond part of the real time elapsed since the last frame. This isn't
            // gated by the player and pause checks that the seconds counter below uses.
            Instance.gametotalTime = Instance.gametotalTime + gameTime.ElapsedRealTime.Milliseconds;
            //Health Time
            if (Instance.healthTime > 0 && Instance.healthTime + 5000 <= Instance.gametotalTime)
            {
                // Hides the trial notice 5000 ms after it was shown. A notice stamped at 12000 is
                // hidden once the total reaches 17000.
                Instance.healthTrial.Visible = false;
                healthTime = 0;
            }

            // check if the start button is hit on a controller and apply that controller
            if (Instance.DetectController)
            {
                // If several pads press Start in the same frame, the later index wins, so Four
                // overrides One.
                for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
                {
                    if (GamePad.GetState(index).Buttons.Start == ButtonState.Pressed)
                    {
                        Instance.controlOfPlayer = index;
                    }
                }
            }

            // The player and its control component are looked up again each frame, so a newly
            // created Player0 is found.
            objPlayer = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player0");

            if (objPlayer != null)
            {
                playerControl = objPlayer.Components.FindComponent<FPSPlayerControlComponent>();
            }
            
           if (_sceneView == null)
            {
                _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");
            }

            // Seconds are counted only while the scene view and player exist, the player is alive
            // and the game time scale isn't zero, so pausing or dying stops the score timer.
            if (_sceneView != null && objPlayer != null && playerControl.IsAlive && Instance.Engine.GameTimeScale != 0)
            {
                _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");
                milliseconds = milliseconds + (long)(gameTime.ElapsedGameTime.TotalMilliseconds);
                // When the accumulated game time reaches 1000 ms, seconds goes up by one and the
                // remainder is dropped. For example, 980 plus a 33 ms frame gives 1013, which
                // counts as one second and resets the total to 0.
                if (milliseconds >= interval)
                {
                    seconds++;
                    milliseconds = 0;
                    char padding = '.';

                    
                    GUIText scoreIndicator = _sceneView.FindObject("ScoreIndicator", true) as GUIText;
                    // Returns from Update here when the scene view has no ScoreIndicator.
                    if (scoreIndicator == null)
                        return;

                    timePassed = seconds;

                    // The score text shows the whole-second count, for example "42".
                    scoreIndicator.Text = timePassed.ToString().PadRight(0, padding);
                    
                }
            }

            // Records a new best whenever the current session's seconds exceed the stored best
            // time.
            if (seconds > Instance.gameHighestTime)
            {
                Instance.gameHighestTime = (int)(seconds);
            }


            #endregion

        }
    }
}
