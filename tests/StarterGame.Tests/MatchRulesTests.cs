/*
 * Tests capture-the-flag pickups, damage rules and team setup in calm game runs. Pickup builds
 * trigger objects on the line at Y 250 and Z 50, which MoveTo also uses, and the checks move the
 * player between them. The checks assert on the flag slot of the player's inventory, on the
 * stands, on the team scores and on the HUD. The rules test feeds hits from different sources
 * through the player's HealthComponent while switching the running GameType's damage flags. The
 * last test starts deathmatch and team deathmatch games directly to inspect the teams, names,
 * shapes and positions they give.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;
using Checks = System.Collections.Generic.Dictionary<string, System.Action>;
using static StarterGame.Tests.RunScene;

namespace StarterGame.Tests
{
    public class MatchRulesTests
    {
        /// <summary>
        /// A pickup a player touches: a trigger box of size 2 with the given collectible.
        /// </summary>
        private static TorqueObject Pickup(string name, float x, GameTypeInventoryCollectibleComponent collectible, bool template = false)
        {
            TorqueObject obj = new TorqueObject();
            obj.Name = name;
            // Pickups share Y and Z with MoveTo, so only X decides which trigger box the player
            // stands in; stands 30 apart never overlap with boxes of size 2.
            obj.Components.AddComponent(new T3DSceneComponent { Position = new Vector3(x, 250, 50) });
            // The trigger reacts only to objects of the Player type.
            T3DTriggerComponent trigger = new T3DTriggerComponent { CollidesWith = TorqueObjectDatabase.Instance.GetObjectType("Player") };
            trigger.CollisionBody.AddCollisionShape(new CollisionBoxShape { Size = new Vector3(2) });
            obj.Components.AddComponent(trigger);
            obj.Components.AddComponent(collectible);
            // A template is left unregistered and serves only as the source that the flag slot's
            // DroppedObjectTemplate is taken from.
            obj.IsTemplate = template;
            if (!template)
                TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        private static InventoryItemSlot Flag() => Player<T3DInventoryComponent>().Item("CTFFlag");

        private static void MoveTo(float x) => Scene("Player0").Position = new Vector3(x, 250, 50);

        [Fact]
        public void TheEnemyFlagCarriedHomeScores()
        {
            FlagStand enemy = new FlagStand { TeamName = "Team1" }, home = new FlagStand { TeamName = "Team0" };
            // Each check runs 32 after the previous one, which lets the triggers react to the move
            // that check made.
            string output = Calm("!stands\nwait 32\n!taken\nwait 32\n!captured\n", new Checks
            {
                ["stands"] = () => { Pickup("EnemyStand", 420, enemy); Pickup("HomeStand", 390, home); MoveTo(420); },
                ["taken"] = () =>
                {
                    Assert.Equal(1, Flag().Count);
                    Assert.Same(enemy, ((FlagItemSLot)Flag()).FlagStand);
                    // Taking the flag marks the enemy stand's flag as away and shows the HUD flag
                    // indicator.
                    Assert.False(enemy.FlagIsHome);
                    Assert.True(Hud<GUIControl>("FlagIndicator").Visible);
                    MoveTo(390);
                },
                ["captured"] = () =>
                {
                    // Touching the home stand while carrying empties the slot, sends the enemy
                    // flag home and scores one point for both the player and Team0.
                    Assert.Equal(0, Flag().Count);
                    Assert.True(enemy.FlagIsHome && home.FlagIsHome);
                    TeamClientComponent team = Player<TeamClientComponent>();
                    Assert.True(team.Score == 1 && team.Team.Score == 1 && team.Team.TeamName == "Team0");
                    Assert.False(Hud<GUIControl>("FlagIndicator").Visible);
                },
            });

            // The capture also prints its sound effect in the run output.
            Assert.Contains("sound: SoundEffects flag_capture", output);
        }

        [Fact]
        public void ADeadCarrierDropsTheFlagAndItsTeamReturnsIt()
        {
            FlagStand enemy = new FlagStand { TeamName = "Team1" };
            // At soon the flag is still out although the player stands on it, so the script steps
            // off to 430, well outside the box, and back to 420 before checking the return.
            string output = Calm("!take\nwait 32\n!kill\nwait 32\n!soon\nwait 1000\n!back\nwait 32\n!returned\n", new Checks
            {
                ["take"] = () =>
                {
                    Pickup("EnemyStand", 420, enemy);
                    // The dropped-flag template sits at X 0, but the kill check finds the created
                    // Dropped object at the carrier's position.
                    Flag().DroppedObjectTemplate = Pickup("Dropped", 0, new DroppedFlag(), true);
                    MoveTo(420);
                },
                ["kill"] = () =>
                {
                    Assert.Equal(1, Flag().Count);
                    // A 100-point hit kills the carrier, which empties the slot and creates
                    // Dropped, linked to the enemy stand.
                    Player<HealthComponent>().AdjustHealth(-100, Obj("Wolf1"));
                    Assert.Equal(0, Flag().Count);
                    Assert.Same(enemy, Get<DroppedFlag>("Dropped").FlagStand);
                    Assert.Equal(new Vector3(420, 250, 50), Scene("Dropped").Position);
                    // Back on its feet on the stand's own team, still standing on the flag.
                    Player<FPSPlayerControlComponent>().IsAlive = true;
                    // On Team1 the player belongs to the dropped flag's own team, so touching it
                    // returns the flag instead of picking it up.
                    Player<TeamClientComponent>().Team = new Team("Team1");
                },
                ["soon"] = () => { Assert.False(enemy.FlagIsHome); Assert.NotNull(Obj("Dropped")); MoveTo(430); },
                ["back"] = () => MoveTo(420),
                ["returned"] = () => { Assert.True(enemy.FlagIsHome); Assert.Null(Obj("Dropped")); Assert.Equal(0, Flag().Count); },
            });

            Assert.Contains("sound: SoundEffects flag_return", output);
        }

        /// <summary>
        /// With a null team the new member shares the player's own Team object and counts as a
        /// mate; otherwise it gets a fresh Team of that name.
        /// </summary>
        private static TorqueObject Member(string team, bool human = true)
        {
            TorqueObject obj = new TorqueObject();
            obj.Components.AddComponent(new TeamClientComponent { Team = team == null ? Player<TeamClientComponent>().Team : new Team(team), IsHuman = human });
            return obj;
        }

        [Fact]
        public void DamageIsRefusedFromNobodySelfAndMatesAndOnlyAHumanKillerIsCredited()
        {
            var health = new List<float>();
            var kills = new List<string>();
            Calm("!rules\n", new Checks
            {
                ["rules"] = () =>
                {
                    // Flags set on the running game's GameType take effect on the hits that
                    // follow.
                    GameType rules = Game.Instance.GameManager.GameType;
                    TorqueObject player = Obj("Player0"), mate = Member(null);
                    // Each hit records health and the kills text right after the damage is
                    // applied.
                    Action<TorqueObject, float> hit = (source, amount) =>
                    {
                        Player<HealthComponent>().AdjustHealth(-amount, source);
                        health.Add(Player<HealthComponent>().Health);
                        kills.Add(Hud<GUIText>("KillsIndicator").Text);
                    };
                    // Traced against the expected lists: no source is refused (100), a self hit
                    // lands by default (90), and with SelfDamage off it is refused (90). A mate's
                    // hit is refused (90) until TeamDamage is on (80), and the human Team1
                    // member's 80 takes health to 0.
                    hit(null, 10);
                    hit(player, 10);
                    rules.SelfDamage = false;
                    hit(player, 10);
                    hit(mate, 10);
                    rules.TeamDamage = true;
                    hit(mate, 10);
                    // Neither the player's own death nor one caused by a non-human enemy moves the
                    // kills text; it reads 1 only after the final hit.
                    rules.PlayerDied(player, player);
                    rules.PlayerDied(player, Member("Team1", false));
                    hit(Member("Team1"), 80);
                },
            });

            Assert.Equal(new List<float> { 100, 90, 90, 90, 80, 0 }, health);
            Assert.Equal(new List<string> { "0", "0", "0", "0", "0", "1" }, kills);
        }

        /// <summary>
        /// Team names of players 0 to 2, joined with commas.
        /// </summary>
        private static string Teams(GameType game) => string.Join(",", new[] { 0, 1, 2 }.Select(i => game.GetPlayer(i).Team.TeamName));

        [Fact]
        public void DeathmatchTeamsAndTeamBalancing()
        {
            Calm("!teams\n", new Checks
            {
                ["teams"] = () =>
                {
                    DMGameType dm = new DMGameType { PlayerTemplateName = "Player" };
                    // Deathmatch gives each of the three players a team of its own.
                    dm.StartGame(3);
                    Assert.Equal("Team0,Team1,Team2", Teams(dm));
                    TeamDMGameType teamDm = new TeamDMGameType { PlayerTemplateName = "Player" };
                    // Team deathmatch alternates players between two teams, so three players put
                    // two in Team0.
                    teamDm.StartGame(3);
                    Assert.Equal("Team0,Team1,Team0", Teams(teamDm));
                    Assert.Equal(2, teamDm.GetPlayer(0).Team.PlayerCount);
                    // The second player instance is named by its zero-based index and uses the
                    // orange player shape.
                    TorqueObject second = teamDm.GetPlayer(1).PlayerInstance;
                    Assert.Equal("Player1", second.Name);
                    Assert.Contains("player_orange", second.Components.FindComponent<T3DTSRenderComponent>().ShapeName);
                    Assert.Equal(new Vector3(395, 255, 50), second.Components.FindComponent<T3DSceneComponent>().Position);

                    // A second two-player game leaves the shared weapon templates as the first scaled them.
                    DMGameType twoPlayers = new DMGameType { PlayerTemplateName = "Player" };
                    twoPlayers.StartGame(2);
                    twoPlayers.EndGame();
                    twoPlayers.StartGame(2);
                    Assert.Equal(0.75f, Get<FPSEquipmentRenderComponent>("MachineGunTemplate").FirstPersonAttachOffset.Z);
                },
            });
        }
    }
}
