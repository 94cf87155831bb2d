/*
 * Tests level objects and Game's helper methods: the elevator's back-and-forth, explosions built
 * in Blast, and the objects the helpers spawn. Checks move objects, then read health, velocity and
 * the registered copies of effect templates. Asserts placed right after a Blast call run within
 * the same marker. Later markers after a frame check what has been removed or spawned by then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;
using GarageGames.Torque.T3D.RigidCollision;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;
using Checks = System.Collections.Generic.Dictionary<string, System.Action>;
using static StarterGame.Tests.RunScene;

namespace StarterGame.Tests
{
    public class SceneTests
    {
        private static T3DRigidComponent Body(string name) => Get<T3DRigidComponent>(name);

        private static float Health(string name) => Get<HealthComponent>(name).Health;

        [Fact]
        public void TheElevatorTurnsAtItsLimits()
        {
            var heights = new List<float>();
            var speeds = new List<float>();
            // 10 units at 2 a second take 157 frames each way.
            string script = GameRun.ToRun + string.Concat(Enumerable.Repeat("wait 32\n!r\n", 330));
            GameRun.Play(script, new Checks
            {
                ["r"] = () => { heights.Add(Scene("Elevator").Position.Z); speeds.Add(Body("Elevator").Velocity.Z); },
            });

            int top = heights.IndexOf(heights.Max());
            // The lowest height is searched only after the top, so the start of the first climb is
            // not taken as the bottom.
            int bottom = heights.IndexOf(heights.Skip(top).Min());
            // One frame at 2 units a second moves 0.064, so each turn may overshoot its limit by
            // up to one frame's travel.
            Assert.InRange(heights[top], 60f, 60.07f);
            Assert.InRange(heights[bottom], 49.93f, 50f);
            // The speed is +2 through the top frame, then -2 through the bottom frame, and the
            // final +2 shows the elevator turned back up.
            Assert.True(speeds.Take(top + 1).All(v => v == 2) && speeds.Skip(top + 1).Take(bottom - top).All(v => v == -2));
            Assert.Equal(2, speeds.Last());
        }

        /// <summary>
        /// An explosion with the default numbers and the level's effect, credited to itself.
        /// </summary>
        private static void Blast(Vector3 at, bool withManager)
        {
            TorqueObject blast = new TorqueObject();
            blast.Name = "Blast";
            blast.Components.AddComponent(new T3DSceneComponent { Position = at });
            // Without a manager the explosion gets a null RigidManager; the second test shows that
            // it then hurts and pushes nothing.
            RigidCollisionManager manager = withManager ? TorqueObjectDatabase.Instance.FindObject<RigidCollisionManager>("RigidManager") : null;
            blast.Components.AddComponent(new Explosion { RigidManager = manager, DamageSource = blast, EffectTemplate = Obj("FirePitEffect") });
            // The tests assert damage and push right after this call, within the same check, so
            // they take effect during Register.
            TorqueObjectDatabase.Instance.Register(blast);
        }

        [Fact]
        public void AnExplosionPushesAndHurtsLessWithDistance()
        {
            Vector3 at = new Vector3(300, 400, 50);
            Calm("!boom\nwait 32\n!after\n", new Checks
            {
                ["boom"] = () =>
                {
                    // At distance 5 the factor is 0.5: 15 damage (100 → 85) and a push of 40 along
                    // +Y. Wolf2 at 3 gets 0.7: 21 damage (40 → 19) and a push of 56. Wolf3 at 8
                    // gets 0.2: 6 damage (40 → 34) and a push of 16. Wolf4 at 20 is outside the
                    // radius of 10 and keeps 40 health.
                    Scene("Player0").Position = at + new Vector3(0, 5, 0);
                    Scene("Wolf2").Position = at + new Vector3(3, 0, 0);
                    Scene("Wolf3").Position = at + new Vector3(0, -8, 0);
                    Scene("Wolf4").Position = at + new Vector3(20, 0, 0);
                    Scene("Wolf5").Position = at;
                    Blast(at, true);

                    // Base 30 damage and 80 push, falling off linearly to 0 at the radius of 10;
                    // a body at the centre takes it all but has no direction to be pushed in.
                    Assert.Equal(new[] { 85f, 19f, 34f, 40f, 10f }, new[] { Health("Player0"), Health("Wolf2"), Health("Wolf3"), Health("Wolf4"), Health("Wolf5") });
                    Assert.Equal(Vector3.Zero, Body("Wolf5").Velocity);
                    Assert.Equal(new Vector3(0, 40, 0), Body("Player0").Velocity);
                    Assert.Equal(new Vector3(56, 0, 0), Body("Wolf2").Velocity);
                    Assert.Equal(new Vector3(0, -16, 0), Body("Wolf3").Velocity);
                    Assert.Equal(Vector3.Zero, Body("Wolf4").Velocity);
                    // The push lifts the player off the ground.
                    Assert.False(Player<FPSPlayerControlComponent>().IsOnGround);
                    // A single effect is made, at the blast point.
                    Assert.Equal(new List<Vector3> { at }, Copies("FirePitEffect"));
                },
                ["after"] = () => Assert.Null(Obj("Blast")),
            });
        }

        [Fact]
        public void AnExplosionWithoutManagerOnlySpawnsItsEffectAndSparesTheDead()
        {
            Vector3 at = new Vector3(300, 400, 50);
            Calm("!noManager\nwait 32\n!dead\n", new Checks
            {
                ["noManager"] = () =>
                {
                    Scene("Player0").Position = at + new Vector3(0, 5, 0);
                    Blast(at, false);
                    // With no manager there is no damage, yet the effect still spawns.
                    Assert.Equal(100, Health("Player0"));
                    Assert.Single(Copies("FirePitEffect"));
                },
                ["dead"] = () =>
                {
                    Assert.Null(Obj("Blast"));
                    // A dead player is neither pushed nor lifted off the ground by a blast that
                    // has a manager.
                    Player<FPSPlayerControlComponent>().IsAlive = false;
                    Blast(at, true);
                    Assert.Equal(Vector3.Zero, Body("Player0").Velocity);
                    Assert.True(Player<FPSPlayerControlComponent>().IsOnGround);
                },
            });
        }

        [Fact]
        public void TheGameHelpersMakeWhatTheyNameAndDrawInRange()
        {
            Vector3 trigger = new Vector3(336.7485f, -129.7841f, 246.35f);
            Vector3 enterEffect = new Vector3(375f, 262f, 246.35f), leaveEffect = new Vector3(334.7485f, -124.7841f, 246.35f);
            var finds = new HashSet<int>();
            var bits = new List<int>();
            Calm("!make\nwait 32\n!entered\nwait 32\n!left\n", new Checks
            {
                ["make"] = () =>
                {
                    Game game = Game.Instance;
                    // The trigger is placed at its own fixed point; the asserts below read each
                    // helper's result in this same check.
                    game.CreateTrigger();
                    game.SpawnOrb(new Vector3(1, 2, 3));
                    game.CreateSphere(new Vector3(4, 5, 6));
                    game.NPCPos = new Vector3(410, 270, 50);
                    // SpawnEnemyInTime spawns the queued name at NPCPos, as a live wolf.
                    game.SpawnEnemyQueue = "Wolf9";
                    game.SpawnEnemyInTime();
                    // Health goes from 100 to 125.
                    game.IncreaseHealth();

                    Assert.Equal(trigger, Scene("Trigger").Position);
                    Assert.Equal(new List<Vector3> { new Vector3(1, 2, 3) }, Copies("Orb"));
                    Assert.Equal(2, Get<T3DSphere>("Sphere").Radius);
                    Assert.Equal(new Vector3(4, 5, 6), Get<T3DSphere>("Sphere").SceneGroup.Position);
                    Assert.Equal(game.NPCPos, Scene("Wolf9").Position);
                    Assert.True(Get<AIComponent>("Wolf9").IsAlive);
                    Assert.Equal(125, Health("Player0"));
                    // Stepping onto the trigger spawns an effect at enterEffect by the next frame;
                    // leaving it spawns a second at leaveEffect.
                    Scene("Player0").Position = trigger;
                },
                ["entered"] = () =>
                {
                    Assert.Equal(new List<Vector3> { enterEffect }, Copies("FirePitEffect"));
                    Scene("Player0").Position = new Vector3(405, 265, 50);
                },
                ["left"] = () =>
                {
                    Assert.Equal(new List<Vector3> { enterEffect, leaveEffect }, Copies("FirePitEffect"));
                    TorqueObject first = Obj("Player0");
                    // SpawnPlayer makes a new Player0 object while the old one stays registered,
                    // so two named Player0 exist.
                    Game.Instance.SpawnPlayer(0, new Vector3(7, 8, 9));
                    Assert.NotSame(first, Game.Instance.objPlayer);
                    Assert.Equal(new Vector3(7, 8, 9), Game.Instance.objPlayer.Components.FindComponent<T3DSceneComponent>().Position);
                    Assert.Equal(2, TorqueObjectDatabase.Instance.Objects.Count(o => o.IsRegistered && o.Name == "Player0"));
                    for (int i = 0; i < 400; i++)
                    {
                        // 400 draws of RandFind(0, 3) must hit each of 0, 1 and 2.
                        // DurstenfeldRandomBinary must give only 0 or 1, summing to 140–260, which
                        // leaves room for chance.
                        finds.Add(Game.Instance.RandFind(0, 3));
                        bits.Add(Game.Instance.DurstenfeldRandomBinary(0, i % 10));
                    }
                },
            });

            Assert.Equal(new HashSet<int> { 0, 1, 2 }, finds);
            Assert.True(bits.All(b => b == 0 || b == 1));
            Assert.InRange(bits.Sum(), 140, 260);
        }
    }
}
