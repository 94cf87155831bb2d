/*
 * Game rules for a match (player records, spawning, damage and pickup permission, death handling)
 * in deathmatch, team deathmatch and capture-the-flag forms. StartGame builds one PlayerData per
 * player through the overridable _CreatePlayer, stores it in _playerList under its index, and
 * calls SpawnPlayer to wire the player object's components to that index and team. The base
 * _CreatePlayer leaves the team and instance null, so subclasses must fill both or SpawnPlayer
 * refuses the player. On death, PlayerDied schedules RespawnPaused, which resets counters and
 * raises the game-over menu rather than respawning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// One record per player, stored in GameType._playerList under the same key as PlayerIndex;
    /// GetPlayer asserts that the two agree.
    /// </summary>
    public class PlayerData
    {
        public int PlayerIndex;
        public Team Team;
        public TorqueObject PlayerInstance;
    }

    /// <summary>
    /// Creates its own TeamManager, which the subclasses fill with teams in StartGame and
    /// _CreatePlayer.
    /// </summary>
    public abstract class GameType
    {
        public GameType()
        {
            _teamManager = new TeamManager();
        }

        public GameManager GameManager
        {
            get
            {
                return _gameManager;
            }
            set
            {
                _gameManager = value;
            }
        }

        public TeamManager TeamManager
        {
            get
            {
                return _teamManager;
            }
        }

        public bool TeamDamage
        {
            get
            {
                return _teamDamage;
            }
            set
            {
                _teamDamage = value;
            }
        }

        public bool SelfDamage
        {
            get
            {
                return _selfDamage;
            }
            set
            {
                _selfDamage = value;
            }
        }

        public int RespawnTimeout
        {
            get
            {
                return _respawnTimeout;
            }
            set
            {
                _respawnTimeout = value;
            }
        }

        /// <summary>
        /// With two players, the first-person Z offset of the machine gun and grenade launcher
        /// templates is scaled to 0.75. The templates are shared and changed in place, so each is
        /// scaled only at the first two-player start that finds it.
        /// </summary>
        public virtual void StartGame(int playerCount)
        {
            if (playerCount == 2)
                {
                    TorqueObject equipmentTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("MachineGunTemplate");
                    FPSEquipmentRenderComponent fpsRenderComp = equipmentTemplate.Components.FindComponent<FPSEquipmentRenderComponent>();
                    Vector3 attachOffset = fpsRenderComp.FirstPersonAttachOffset;
                    // HashSet.Add returns true only the first time a component is seen. For
                    // example, a Z of 0.4 becomes 0.3 at the first two-player start and stays 0.3
                    // afterwards, because later starts multiply by 1.
                    attachOffset.Z = attachOffset.Z * (_scaledForTwoPlayers.Add(fpsRenderComp) ? 0.75f : 1.0f);
                    fpsRenderComp.FirstPersonAttachOffset = attachOffset;

                    TorqueObject equipmentTemplate2 = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("GrenadeLauncherTemplate");
                    FPSEquipmentRenderComponent fpsRenderComp2 = equipmentTemplate2.Components.FindComponent<FPSEquipmentRenderComponent>();
                    Vector3 attachOffset2 = fpsRenderComp2.FirstPersonAttachOffset;
                    attachOffset2.Z = attachOffset2.Z * (_scaledForTwoPlayers.Add(fpsRenderComp2) ? 0.75f : 1.0f);
                    fpsRenderComp2.FirstPersonAttachOffset = attachOffset2;
                }
            
            // Player i is created, stored under key i and spawned, in that order. Hashtable.Add
            // throws on a key already present, so EndGame must clear the list before StartGame
            // runs again.
            for (int i = 0; i < playerCount; ++i)
            {
                PlayerData pd = _CreatePlayer(i);
                _playerList.Add(i, pd);
                SpawnPlayer(i);
            }           
        }

        /// <summary>
        /// Only forgets the player records; it leaves spawned objects and teams untouched.
        /// </summary>
        public virtual void EndGame()
        {
            _playerList.Clear();
        }

        public PlayerData GetPlayer(int playerIndex)
        {
            // An unknown index gives null instead of throwing; SpawnPlayer and RespawnPaused both
            // check for that null.
            if (!_playerList.ContainsKey(playerIndex))
            {
                return null;
            }

            PlayerData pd = _playerList[playerIndex] as PlayerData;
            Assert.Fatal(pd != null, "GameType.GetPlayer: Player stored at " + playerIndex + " is not a PlayerData object!");
            Assert.Fatal(playerIndex == pd.PlayerIndex, "GameType.GetPlayer: Mismatch warning! Player stored as player " + playerIndex + " has a player index of " + pd.PlayerIndex + ".");
            return pd;
        }

        public PlayerData[] GetPlayerList()
        {
            // Order follows Hashtable enumeration, not player index.
            PlayerData[] ret = new PlayerData[_playerList.Count];
            _playerList.Values.CopyTo(ret, 0);
            return ret;
        }

        public int[] GetPlayerIndexList()
        {
            // The array is requested from TorqueUtil.GetScratchArray with the player count; keys
            // come out in Hashtable order.
            int[] ret = TorqueUtil.GetScratchArray<int>(_playerList.Count);
            _playerList.Keys.CopyTo(ret, 0);
            return ret;
        }

        public virtual int GetScore(Team team)
        {
            // The base score is the team's own Score, which CTF captures raise.
            return team.Score;
        }

        /// <summary>
        /// Each check returns false before anything on the player object is changed, so a missing
        /// record, instance or team, or any one of the six required components, leaves the player
        /// unspawned.
        /// </summary>
        public virtual bool SpawnPlayer(int playerIndex)
        {
            PlayerData pd = GetPlayer(playerIndex);
            if (pd == null)
            {
                return false;
            }

            TorqueObject player = pd.PlayerInstance;
            if (player == null)
            {
                return false;
            }

            Team team = pd.Team;
            if (team == null)
            {
                return false;
            }

            TeamClientComponent teamComp = player.Components.FindComponent<TeamClientComponent>();
            if (teamComp == null)
            {
                return false;
            }

            T3DSpawnComponent spawnComp = player.Components.FindComponent<T3DSpawnComponent>();
            if (spawnComp == null)
            {
                return false;
            }

            T3DInputComponent inputComp = player.Components.FindComponent<T3DInputComponent>();
            if (inputComp == null)
            {
                return false;
            }

            T3DTSRenderComponent renderComp = player.Components.FindComponent<T3DTSRenderComponent>();
            if (renderComp == null)
            {
                return false;
            }

            T3DInventoryComponent inventoryComp = player.Components.FindComponent<T3DInventoryComponent>();
            if (inventoryComp == null)
            {
                return false;
            }

            ControllerComponent controllerComponent = player.Components.FindComponent<ControllerComponent>();
            if (controllerComponent == null)
            {
                return false;
            }

            // The controller drives the input component, and the controller, input and team
            // components all take the same player index.
            controllerComponent.BaseControlObject = inputComp as IControllable;
            controllerComponent.PlayerIndex = playerIndex;
            inputComp.PlayerIndex = playerIndex;

            teamComp.PlayerIndex = playerIndex;
            if (teamComp.Team != pd.Team)
            {
                teamComp.Team = pd.Team;
            }

            // Team1 players get the orange shape and the green flag templates. On a later respawn,
            // Replace finds no 'blue' left, so the recolouring does not compound.
            if (teamComp.Team.TeamName == "Team1")
            {
                renderComp.ShapeName = renderComp.ShapeName.Replace("blue", "orange");
                FlagItemSLot item = inventoryComp.XMLItem("CTFFlag") as FlagItemSLot;
                if (item != null)
                {
                    item.EquipmentTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("GreenFlagTemplate");
                    item.DroppedObjectTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("GreenDroppedFlag");
                }
            }

            if (spawnComp.SpawnSet != team.SpawnSet)
            {
                spawnComp.SpawnSet = team.SpawnSet;
            }

            // Names run Player0, Player1 and so on by index.
            player.Name = "Player" + playerIndex;

            // Registers only on the first spawn; later respawns reuse the same registered object.
            if (!player.IsRegistered)
            {
                TorqueObjectDatabase.Instance.Register(player);
            }

            spawnComp.Spawn();

            return true;
        }

        /// <summary>
        /// Rules in order: if either side is null, damage is blocked. Hitting yourself follows
        /// SelfDamage (default true). The same team is blocked unless TeamDamage is set (default
        /// false). Anything else is allowed, including objects without a team component. For
        /// example, two teammates with TeamDamage off give false.
        /// </summary>
        public virtual bool ShouldAllowDamage(TorqueObject source, TorqueObject victim)
        {
            if (source == null || victim == null)
            {
                return false;
            }

            if (source == victim)
            {
                return _selfDamage;
            }

            TeamClientComponent teamSource = source.Components.FindComponent<TeamClientComponent>();
            TeamClientComponent teamVictim = victim.Components.FindComponent<TeamClientComponent>();
            if (!_teamDamage && teamSource != null && teamVictim != null && teamSource.Team == teamVictim.Team)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base allows every pickup; CTFGameType narrows this.
        /// </summary>
        public virtual bool ShouldAllowPickup(TorqueObject collector, GameTypeInventoryCollectibleComponent collectible)
        {
            return true;
        }

        public virtual void PlayerDied(TorqueObject player, TorqueObject culprit)
        {
            // Players without a team component are not scheduled at all. The callback is
            // RespawnPaused, not RespawnPlayerEvent, and the record from GetPlayer may be null, in
            // which case RespawnPaused does nothing.
            TeamClientComponent teamClientComp = player.Components.FindComponent<TeamClientComponent>();
            if (teamClientComp != null)
            {
                Game.Instance.Engine.RealTimeSchedule.Schedule(_respawnTimeout, RespawnPaused, GetPlayer(teamClientComp.PlayerIndex));
            }
        }

        /// <summary>
        /// Spawns again the player whose PlayerData came as the event data; missing or other data
        /// does nothing.
        /// </summary>
        public virtual void RespawnPlayerEvent( object sender, ScheduledEventArguments scheduleEventArguments )
        {
            PlayerData pd = scheduleEventArguments.DataToSend as PlayerData;
            if (pd == null)
            {
                return;
            }

            SpawnPlayer(pd.PlayerIndex);
        }

        public virtual void RespawnPaused(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            PlayerData pd = scheduleEventArguments.DataToSend as PlayerData;
            if (pd == null)
            {
                return;
            }

            // Ends the run instead of respawning: the kill count goes back to 0, wolfBig back to
            // 20, then the game-over menu is shown.
            Game.Instance.kills = 0;
            Game.Instance.wolfBig = 20;
            Game.Instance.SetGameOverMenu();
        }

        /// <summary>
        /// The base record has no team and no instance; overrides must set both for SpawnPlayer to
        /// succeed.
        /// </summary>
        protected virtual PlayerData _CreatePlayer(int playerIndex)
        {
            PlayerData ret = new PlayerData();
            ret.PlayerIndex = playerIndex;
            ret.Team = null;
            ret.PlayerInstance = null;

            return ret;
        }

        private GameManager _gameManager = null;
        protected Hashtable _playerList = new Hashtable();
        private TeamManager _teamManager = null;
        private bool _teamDamage = false;
        private bool _selfDamage = true;
        /// <summary>
        /// Delay passed to RealTimeSchedule.Schedule in PlayerDied.
        /// </summary>
        private int _respawnTimeout = 3000;
        /// <summary>
        /// Static, so the record of scaled components is shared by every game type and survives
        /// EndGame and later games.
        /// </summary>
        private static HashSet<FPSEquipmentRenderComponent> _scaledForTwoPlayers = new HashSet<FPSEquipmentRenderComponent>();
    }

    //------------------------------------------------------------------

    public class DMGameType : GameType
    {
        /// <summary>
        /// The setter skips the lookup when the cached template already has that name. Otherwise it
        /// stores the name and looks the object up, which leaves the template null if nothing
        /// matches.
        /// </summary>
        public string PlayerTemplateName
        {
            get
            {
                return _playerTemplateName;
            }
            set
            {
                if (_playerTemplate != null && _playerTemplate.Name == value)
                {
                    return;
                }

                _playerTemplateName = value;
                _playerTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>(_playerTemplateName);
            }
        }

        public TorqueObject PlayerTemplate
        {
            get
            {
                // Looks the template up again whenever the cache is empty or its name differs from
                // _playerTemplateName, so a template set directly under another name is replaced
                // on the next read.
                if (_playerTemplate == null || _playerTemplate.Name != _playerTemplateName)
                {
                    _playerTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>(_playerTemplateName);
                }
                return _playerTemplate;
            }
            set
            {
                _playerTemplate = value;
            }
        }

        /// <summary>
        /// Each player gets a brand-new team from AddTeam and its own clone of the template. If no
        /// template is found, PlayerInstance stays null and SpawnPlayer returns false.
        /// </summary>
        protected override PlayerData _CreatePlayer(int playerIndex)
        {
            PlayerData ret = base._CreatePlayer(playerIndex);
            
            ret.Team = TeamManager.AddTeam();
            if( PlayerTemplate != null ) 
            {
                ret.PlayerInstance = PlayerTemplate.CloneT();
            }

            return ret;
        }

        private string _playerTemplateName = string.Empty;
        
        private TorqueObject _playerTemplate = null;
    }


    //------------------------------------------------------------------

    public class TeamDMGameType : GameType
    {
        /// <summary>
        /// Same caching rules as DMGameType.PlayerTemplateName.
        /// </summary>
        public string PlayerTemplateName
        {
            get
            {
                return _playerTemplateName;
            }
            set
            {
                if (_playerTemplate != null && _playerTemplate.Name == value)
                {
                    return;
                }

                _playerTemplateName = value;
                _playerTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>(_playerTemplateName);
            }
        }

        public TorqueObject PlayerTemplate
        {
            get
            {
                if (_playerTemplate == null || _playerTemplate.Name != _playerTemplateName)
                {
                    _playerTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>(_playerTemplateName);
                }
                return _playerTemplate;
            }
            set
            {
                _playerTemplate = value;
            }
        }

        public int TeamCount
        {
            get
            {
                return _teamCount;
            }
            set
            {
                _teamCount = value;
            }
        }
        
        public override void StartGame(int playerCount)
        {
            // The team count must be set before base.StartGame, because each _CreatePlayer call in
            // it picks among these teams through GetSmallestTeam.
            TeamManager.SetTeamCount(_teamCount, true);
            
            // Tell our base class to begin the game.
            base.StartGame(playerCount);
        }

        protected override PlayerData _CreatePlayer(int playerIndex)
        {
            PlayerData ret = base._CreatePlayer(playerIndex);
            
            // Joins whichever team GetSmallestTeam returns at creation time, so the order in which
            // players are created drives the split.
            ret.Team = TeamManager.GetSmallestTeam();
            if( PlayerTemplate != null ) 
            {
                ret.PlayerInstance = PlayerTemplate.CloneT();
            }
            
            return ret;
        }

        private string _playerTemplateName = string.Empty;
        
        private TorqueObject _playerTemplate = null;

        /// <summary>
        /// Default of two teams, applied in StartGame.
        /// </summary>
        private int _teamCount = 2;
    }

    //------------------------------------------------------

    public class CTFGameType : TeamDMGameType
    {
        public string SoundGroupName
        {
            get
            {
                return _soundGroupName;
            }
            set
            {
                _soundGroupName = value;
            }
        }
        
        public string FlagCaptureSoundCueName
        {
            get
            {
                return _flagCaptureSoundCueName;
            }
            set
            {
                _flagCaptureSoundCueName = value;
            }
        }

        public string FlagReturnSoundCueName
        {
            get
            {
                return _flagReturnSoundCueName;
            }
            set
            {
                _flagReturnSoundCueName = value;
            }
        }
        
        /// <summary>
        /// Only flag interactions are considered: collectibles that are neither a FlagStand nor a
        /// DroppedFlag are refused. A false result also covers captures and returns that were
        /// already handled here.
        /// </summary>
        public override bool ShouldAllowPickup(TorqueObject collector, GameTypeInventoryCollectibleComponent collectible)
        {
            if (!base.ShouldAllowPickup(collector, collectible))
            {
                return false;
            }

            if (collectible is FlagStand)
            {
                // A collector without a team cannot use any stand.
                TeamClientComponent teamClientComp = collector.Components.FindComponent<TeamClientComponent>();
                if (teamClientComp == null)
                {
                    return false;
                }

                FlagStand stand = collectible as FlagStand;
                // A stand whose flag is away falls through to the final false, so at that stand
                // there is neither a pickup nor a capture.
                if (stand.FlagIsHome)
                {
                    if (!stand.TeamName.Equals(teamClientComp.Team.TeamName))
                    {
                        // Let them pick up the other team's flag.
                        return true;
                    }

                    // The same team's flag is home, time to make points.
                    List<TorqueInterfaceWrap<BaseInventoryComponent>> iiList = new List<TorqueInterfaceWrap<BaseInventoryComponent>>();
                    // Capture: each inventory holding CTFFlag items adds their count to the team
                    // score and is emptied. For example, carrying 1 flag adds 1 point and leaves
                    // 0. The captured flag's own stand is then marked home again.
                    collector.Components.GetInterfaceList<TorqueInterfaceWrap<BaseInventoryComponent>>("inventory", "", iiList);
                    foreach (TorqueInterfaceWrap<BaseInventoryComponent> iiWrap in iiList)
                    {
                        if (iiWrap != null && iiWrap.Wrap.HasItemSlot("CTFFlag") && iiWrap.Wrap.Item("CTFFlag").Count > 0)
                        {
                            InventoryItemSlot item = iiWrap.Wrap.Item("CTFFlag");
                            teamClientComp.Score += item.Count;
                            item.ForceCount(0);

                            if (SoundManager.IsCreated && !string.IsNullOrEmpty(_soundGroupName) && !string.IsNullOrEmpty(_flagCaptureSoundCueName))
                            {
                                SoundManager.Instance.PlaySound(_soundGroupName, _flagCaptureSoundCueName);
                            }

                            FPSGameManager fpsGameManager = Game.Instance.GameManager as FPSGameManager;
                            if (fpsGameManager != null)
                            {
                                fpsGameManager.UpdatePlayerHasFlag(teamClientComp.PlayerIndex, false);
                            }

                            // Sends the captured enemy flag back to its stand.
                            if (item is FlagItemSLot)
                            {
                                (item as FlagItemSLot).FlagStand.FlagIsHome = true;
                            }
                        }
                    }
                    return false;   // We handled it.
                }
            }
            else if (collectible is DroppedFlag)
            {
                TeamClientComponent teamClientComp = collector.Components.FindComponent<TeamClientComponent>();
                if (teamClientComp == null)
                {
                    return false;
                }

                DroppedFlag flag = collectible as DroppedFlag;
                // A dropped flag whose stand is missing or already home is just deleted, with no
                // pickup.
                if (flag.FlagStand == null || flag.FlagStand.FlagIsHome == true)
                {
                    flag.Owner.MarkForDelete = true;
                    return false;
                }

                if (!flag.FlagStand.TeamName.Equals(teamClientComp.Team.TeamName))
                {
                    // Let them bring it home
                    return true;
                }

                // A team touching its own dropped flag returns it: the return sound plays, the
                // stand is marked home and the dropped object is deleted.
                if (SoundManager.IsCreated && !string.IsNullOrEmpty(_soundGroupName) && !string.IsNullOrEmpty(_flagReturnSoundCueName))
                {
                    SoundManager.Instance.PlaySound(_soundGroupName, _flagReturnSoundCueName);
                }

                flag.FlagStand.FlagIsHome = true;
                flag.Owner.MarkForDelete = true;
                
                return false;   // We handled this.
            }
           
            return false;
        }

        /// <summary>
        /// Process death notification.
        /// </summary>
        /// <param name="player">Object of player who died</param>
        /// <param name="culprit">Object responsible for player's death</param>
        public override void PlayerDied(TorqueObject player, TorqueObject culprit)
        {
            // Drop flag on death
            List<TorqueInterfaceWrap<BaseInventoryComponent>> iiList = new List<TorqueInterfaceWrap<BaseInventoryComponent>>();
            // Every CTFFlag slot that holds items is emptied through DropAll before the kill
            // credit and the base death handling.
            player.Components.GetInterfaceList<TorqueInterfaceWrap<BaseInventoryComponent>>("inventory", "", iiList);
            foreach (TorqueInterfaceWrap<BaseInventoryComponent> iiWrap in iiList)
            {
                if (iiWrap != null && iiWrap.Wrap.HasItemSlot("CTFFlag") && iiWrap.Wrap.Item("CTFFlag").Count > 0)
                {
                    iiWrap.Wrap.Item("CTFFlag").DropAll();
                }
            }

            // A player who causes their own death earns no kill. Otherwise a human culprit with a
            // team is credited one kill through FPSGameManager.
            if (player != culprit)
            {
                TeamClientComponent teamClientComp = culprit.Components.FindComponent<TeamClientComponent>();
                if (teamClientComp != null)
                {
                    if (teamClientComp.IsHuman)
                    {
                        FPSGameManager fpsGameManager = Game.Instance.GameManager as FPSGameManager;
                        if (fpsGameManager != null)
                        {
                            fpsGameManager.UpdatePlayerKills(teamClientComp.PlayerIndex, 1, true);
                        }
                    }
                }
            }
                

            base.PlayerDied(player, culprit);
        }
        
        /// <summary>
        /// Sounds play only when SoundManager exists and both the group and cue names are
        /// non-empty; left null, they stay silent.
        /// </summary>
        private string _soundGroupName;
        private string _flagCaptureSoundCueName;
        private string _flagReturnSoundCueName;
    }
}
