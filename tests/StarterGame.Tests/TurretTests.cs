/*
 * Drives the scene's turret through scripted input and checks its aiming, firing and choice of
 * target. Each test passes Calm a script and a dictionary of checks whose keys match the script's
 * '!name' lines. The checks move bodies, change teams and assert on TurretComponent state. Setup
 * is called inside the first check. It levels the turret and adds a ShotCounter to the gun's
 * equipment so that shots can be counted. The returned output is searched for the rotation sounds.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;
using Checks = System.Collections.Generic.Dictionary<string, System.Action>;
using static StarterGame.Tests.RunScene;

namespace StarterGame.Tests
{
    public class TurretTests
    {
        /// <summary>
        /// Counts the uses of the turret's gun.
        /// </summary>
        private class ShotCounter : TorqueComponent, IMountedEquipment
        {
            public int Shots;

            public T3DMountedEquippableItemSlot ItemSlot { get; set; }

            /// <summary>
            /// Increments the count and returns true, so each shot reports success.
            /// </summary>
            public bool Use() => ++Shots > 0;
        }

        private static TurretComponent Turret() => Get<TurretComponent>("Turret");

        /// <summary>
        /// Levels the turret and counts its shots.
        /// </summary>
        private static ShotCounter Setup()
        {
            // Zeroed first so that the yaw and pitch asserts measure from a level turret.
            Turret().CurrentYaw = 0;
            Turret().CurrentPitch = 0;
            ShotCounter counter = new ShotCounter();
            // The cast needs the inventory item TurretGun to be a mounted equippable slot; any
            // other type throws InvalidCastException here.
            T3DMountedEquippableItemSlot gun = (T3DMountedEquippableItemSlot)Get<T3DInventoryComponent>("Turret").Item("TurretGun");
            gun.Equipment.Components.AddComponent(counter);
            return counter;
        }

        [Fact]
        public void TheTurretAimsAndFiresAtAnEnemyPlayer()
        {
            ShotCounter counter = null;
            string output = Calm("!setup\nwait 1000\n!check\n", new Checks
            {
                ["setup"] = () =>
                {
                    counter = Setup();
                    // 20 units along +X of the turret and 3 below it.
                    Scene("Player0").Position = new Vector3(425, 267, 50);
                },
                ["check"] = () =>
                {
                    TurretComponent turret = Turret();
                    Assert.Same(Scene("Player0"), turret.AimTarget);
                    Assert.True(turret.IsAimTargetHostile && turret.IsFiring);
                    Assert.Equal(0, turret.CurrentYaw, 3);
                    // atan(3/20) is about 0.149 radians, the pitch that meets a target 3 units
                    // lower across 20 units.
                    Assert.Equal(Math.Atan(3.0 / 20.0), turret.CurrentPitch, 3);
                    Assert.True(counter.Shots > 0);
                },
            });

            Assert.Contains("sound: SoundEffects turret_rotate_v", output);
        }

        [Fact]
        public void AManningPlayerAimsAutoAimsAndFires()
        {
            ShotCounter counter = null;
            float yaw = 0;
            // One step is 30 degrees times 0.032, in radians, which is about 0.0168. Every yaw and
            // pitch check below is a whole multiple of it.
            const float step = 30f * 0.032f * (float)Math.PI / 180f;
            // The checks sit between input events. After manning, a 0.2 input must leave yaw
            // unchanged. A full input turns the turret, and the later inputs pitch, fire and then
            // leave aiming to auto-aim.
            string script = "!setup\ngamepad0 8192 1\ngamepad0 8192 0\n!manned\ngamepad0 16384 0.2\nwait 64\n!deadZone\n"
                + "gamepad0 16384 1\nwait 96\ngamepad0 16384 0\n!turned\ngamepad0 32768 0.5\ngamepad0 32768 0\n"
                + "gamepad0 536870912 1\nwait 64\ngamepad0 536870912 0\n!fired\ngamepad0 268435456 1\nwait 320\n!autoAim\n";
            string output = Calm(script, new Checks
            {
                ["setup"] = () => { counter = Setup(); Scene("Player0").Position = new Vector3(404.5f, 265, 50); },
                ["manned"] = () => { Assert.IsType<TurretComponent>(Player<ControllerComponent>().ControlObject); yaw = Turret().CurrentYaw; },
                ["deadZone"] = () => Assert.Equal(yaw, Turret().CurrentYaw),
                ["turned"] = () =>
                {
                    // Four steps of turn, about 0.067 radians, with pitch still at the level that
                    // Setup set.
                    Assert.Equal(yaw - 4 * step, Turret().CurrentYaw, 4);
                    Assert.Equal(0, Turret().CurrentPitch);
                    yaw = Turret().CurrentYaw;
                },
                ["fired"] = () => { Assert.Equal(step, Turret().CurrentPitch, 4); Assert.Equal(3, counter.Shots); },
                // The target is the manning player itself, of the other team, behind and below.
                ["autoAim"] = () => { Assert.Equal(yaw - 11 * step, Turret().CurrentYaw, 4); Assert.Equal(3, counter.Shots); },
            });

            Assert.Contains("sound: SoundEffects turret_rotate_h", output);
            Assert.Contains("sound: SoundEffects turret_rotate_v", output);
        }

        [Fact]
        public void WithoutAnEnemyTheTurretTracksOnlyFastBodiesWithoutFiring()
        {
            ShotCounter counter = null;
            Calm("!fast\nwait 1100\n!slow\nwait 600\n!hostile\nwait 600\n!check\n", new Checks
            {
                ["fast"] = () =>
                {
                    counter = Setup();
                    // The hostile flag of the last scan makes the next one skip non-hostiles, so
                    // the fast wolf is found on the second scan.
                    Player<TeamClientComponent>().Team = new Team("Team1");
                    // A sideways speed of 10 is fast enough to be tracked. The slow check lowers
                    // it to 5, and after that the turret drops the wolf.
                    Scene("Wolf7").Position = new Vector3(425, 260, 50);
                    Get<T3DRigidComponent>("Wolf7").Velocity = new Vector3(0, 10, 0);
                },
                ["slow"] = () =>
                {
                    Assert.Same(Scene("Wolf7"), Turret().AimTarget);
                    // A non-hostile target is followed but not fired on, so the shot count stays
                    // 0.
                    Assert.False(Turret().IsAimTargetHostile || Turret().IsFiring);
                    Assert.Equal(0, counter.Shots);
                    Get<T3DRigidComponent>("Wolf7").Velocity = new Vector3(0, 5, 0);
                },
                ["hostile"] = () =>
                {
                    Assert.Null(Turret().AimTarget);
                    Get<T3DRigidComponent>("Wolf7").Velocity = new Vector3(0, 10, 0);
                    // With the player back on Team0, the check expects him, flagged hostile, as
                    // the target ahead of the fast wolf.
                    Player<TeamClientComponent>().Team = new Team("Team0");
                },
                ["check"] = () => { Assert.Same(Scene("Player0"), Turret().AimTarget); Assert.True(Turret().IsAimTargetHostile); },
            });
        }
    }
}
