/*
 * Checks the wolves' AI: closing in, biting, spreading rage, steering modes, and death with its
 * drops and respawn. The checks enable a wolf's AIComponent, place bodies and preset Game.Instance
 * counters. After the scripted frames or waits they assert on positions, velocities, health and
 * game fields. The number of frames between '!name' lines sets when each check runs.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T3D;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;
using Checks = System.Collections.Generic.Dictionary<string, System.Action>;
using static StarterGame.Tests.RunScene;

namespace StarterGame.Tests
{
    public class WolfTests
    {
        private static AIComponent Ai(string wolf) => Get<AIComponent>(wolf);

        /// <summary>
        /// The wolf's rigid-body velocity, which the checks compare against the steering vector
        /// they expect.
        /// </summary>
        private static Vector3 Velocity(string wolf) => Get<T3DRigidComponent>(wolf).Velocity;

        [Fact]
        public void WolvesCloseInOnThePlayerAndBiteHim()
        {
            float before = 0, after = 0, health = 0;
            string output = GameRun.Play(GameRun.ToRun + "!start\nwait 1500\n!end\n", new Checks
            {
                ["start"] = () => before = Distance("Wolf1", "Player0"),
                ["end"] = () => { after = Distance("Wolf1", "Player0"); health = Player<HealthComponent>().Health; },
            });

            // Cutting the wolf-to-player distance by more than half in 1.5 seconds shows the wolf
            // closing in. Health below 100 in steps of ten shows bites of ten.
            Assert.True(after < before / 2);
            Assert.True(health < 100 && health % 10 == 0);
            Assert.Contains("sound: SoundEffects viciousAttack", output);
        }

        [Fact]
        public void AWolfInReachBitesForTenOnEveryEighteenthTick()
        {
            var health = new List<float>();
            // After 17 frames no bite has landed, and the 18th frame bites. The same pattern
            // repeats, which gives 100, 90, 90, 80.
            Calm("!near\n" + Frames(17) + "!h\n" + Frames(1) + "!h\n" + Frames(17) + "!h\n" + Frames(1) + "!h\n", new Checks
            {
                ["near"] = () => { Ai("Wolf7").Enable = true; Scene("Wolf7").Position = Scene("Player0").Position + new Vector3(1, 1, 0); },
                ["h"] = () =>
                {
                    health.Add(Player<HealthComponent>().Health);
                    Assert.True(Ai("Wolf7").InAttackRange);
                    // A wolf in reach stands still while it bites.
                    Assert.Equal(Vector3.Zero, Velocity("Wolf7"));
                },
            });

            Assert.Equal(new List<float> { 100, 90, 90, 80 }, health);
        }

        [Fact]
        public void AFarCalmWolfWaitsButRageSpreadsWithinTenAndCharges()
        {
            Vector3 at = Vector3.Zero;
            // Wolf7 is placed 5 units from Wolf6, inside the spread distance of ten. The last
            // check expects WolfAlpha and Wolf1 to stay calm.
            Calm("!far\n" + Frames(10) + "!rage\n" + Frames(1) + "!check\n", new Checks
            {
                ["far"] = () => { Ai("Wolf6").Enable = true; at = Scene("Wolf6").Position; Scene("Wolf7").Position = at + new Vector3(5, 0, 0); },
                ["rage"] = () => { Assert.Equal(at, Scene("Wolf6").Position); Ai("Wolf6").InRage = true; },
                ["check"] = () =>
                {
                    // A charging wolf's velocity is 0.95 times the vector to the player, within
                    // 0.01. For example, a player 20 units away gives a speed of 19.
                    Assert.True(Vector3.Distance((Scene("Player0").Position - at) * 0.95f, Velocity("Wolf6")) < 0.01f);
                    Assert.True(Ai("Wolf7").InRage);
                    Assert.False(Ai("WolfAlpha").InRage || Ai("Wolf1").InRage);
                },
            });
        }

        [Fact]
        public void ChaseAvoidAndFollowPathSteerByMarkerAndPlayer()
        {
            Vector3 from = Vector3.Zero;
            Func<int, Vector3> marker = i => Ai("Wolf2").Targets[i].Components.FindComponent<T3DSceneComponent>().Position;
            Action<AIComponent.AiMode> start = mode =>
            {
                Ai("Wolf2").Enable = true;
                Ai("Wolf2").AiControlMode = mode;
                // Each mode starts the wolf 5 back along X and Y from the player. from keeps that
                // spot for the next check's expected velocity.
                Scene("Wolf2").Position = from = Scene("Player0").Position + new Vector3(-5, -5, 0);
            };
            Calm("!chase\nwait 32\n!avoid\nwait 32\n!path\nwait 32\n!end\n", new Checks
            {
                ["chase"] = () => start(AIComponent.AiMode.Chase),
                ["avoid"] = () => { Assert.True(Vector3.Distance(marker(0) - from, Velocity("Wolf2")) < 0.01f); start(AIComponent.AiMode.Avoid); },
                ["path"] = () =>
                {
                    // Avoid moves away from the player at a quarter of the offset. With the start
                    // 5 back on X and Y, the expected velocity is (-1.25, -1.25, 0).
                    Assert.True(Vector3.Distance((Scene("Player0").Position - from) * -0.25f, Velocity("Wolf2")) < 0.01f);
                    // Enraged, so the markers far from the player count.
                    start(AIComponent.AiMode.FollowPath);
                    Ai("Wolf2").InRage = true;
                    // The wolf starts at the last marker, so the index must wrap to 0 instead of
                    // running past the list.
                    Ai("Wolf2").CurrentTargetIndex = Ai("Wolf2").Targets.Count - 1;
                    Scene("Wolf2").Position = marker(Ai("Wolf2").Targets.Count - 1);
                },
                ["end"] = () => Assert.Equal(0, Ai("Wolf2").CurrentTargetIndex),
            });
        }

        [Fact]
        public void AKilledWolfCountsHowlsDropsAndRespawns()
        {
            var deadCounts = new List<int>();
            Vector3 diedAt = Vector3.Zero;
            // Checks after 4 and after 5 frames catch deadCount going from 0 to 1. The 115 frames
            // after that give the wolf time to respawn.
            string output = Calm("!kill\n" + Frames(4) + "!n\n" + Frames(1) + "!n\n" + Frames(115) + "!end\n", new Checks
            {
                ["kill"] = () =>
                {
                    Ai("Wolf2").Enable = true;
                    // Set to 1. The output must then hold exactly one howl.
                    Ai("Wolf2")._soundRandInt = 1;
                    // 19 plus this kill makes 20, the count the HUD must show. At 20 the shotgun
                    // drops and the revolver does not.
                    Game.Instance.kills = 19;
                    // 40 damage from Player0 kills Wolf2, which later comes back with 40 health.
                    Get<HealthComponent>("Wolf2").AdjustHealth(-40, Obj("Player0"));
                    diedAt = Scene("Wolf2").Position;
                    Assert.True(Ai("Wolf2").HasDied);
                    Assert.Equal("20", Hud<GUIText>("KillsIndicator").Text);
                },
                ["n"] = () => deadCounts.Add(Game.Instance.deadCount),
                ["end"] = () =>
                {
                    Assert.True(Ai("Wolf2").IsAlive && !Ai("Wolf2").HasDied);
                    Assert.Equal(40, Get<HealthComponent>("Wolf2").Health);
                    Assert.Equal(Game.Instance.spawnIt2, Scene("Wolf2").Position);
                    // 20 kills drop the shotgun only.
                    Assert.Equal(diedAt + Vector3.UnitZ, Scene("ShotGun").Position);
                    Assert.Null(Obj("RevolverOne"));
                },
            });

            Assert.Equal(new List<int> { 0, 1 }, deadCounts);
            Assert.Equal("Wolf2", Game.Instance.deadList[1]);
            Assert.Contains("sound: SoundEffects wolf_death", output);
            // Splitting on the howl line gives two pieces only when the line appears exactly once.
            Assert.Equal(2, output.Split("sound: SoundEffects wolf_howl\n").Length);
        }

        [Fact]
        public void TheAlphaRespawnsWith200AtTheWrappedSlotAndDropsOnlyNewWeapons()
        {
            string output = Calm("!kill\n" + Frames(120) + "!end\n", new Checks
            {
                ["kill"] = () =>
                {
                    Ai("WolfAlpha").Enable = true;
                    Scene("WolfAlpha").Position = Scene("Player0").Position + new Vector3(5, 0, 0);
                    // 89 becomes 90 with this kill. Because shotGunOffered is already true, the
                    // shotgun is not dropped again, but both revolvers are.
                    Game.Instance.kills = 89;
                    // Preset to 7 so that the end check sees the count back at 0, with the alpha
                    // at spawnIt1.
                    Game.Instance.deadCount = 7;
                    Game.Instance.shotGunOffered = true;
                    Get<HealthComponent>("WolfAlpha").AdjustHealth(-200, Obj("Player0"));
                },
                ["end"] = () =>
                {
                    Assert.Equal(0, Game.Instance.deadCount);
                    Assert.Equal(Game.Instance.spawnIt1, Scene("WolfAlpha").Position);
                    Assert.Equal(200, Get<HealthComponent>("WolfAlpha").Health);
                    Assert.Null(Obj("ShotGun"));
                    Assert.NotNull(Obj("RevolverOne"));
                    Assert.NotNull(Obj("RevolverDual"));
                },
            });

            Assert.Contains("sound: SoundEffects idle_alt", output);
        }
    }
}
