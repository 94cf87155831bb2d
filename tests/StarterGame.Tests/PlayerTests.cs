/*
 * Tests the player's controls in a live run by passing RunScene.Calm a script of device lines,
 * "wait" lines and "!name" markers. At each marker the check with that name runs against the live
 * objects. Locals captured by the check lambdas carry values from one marker to a later one, so
 * the order of markers in a script matters. Calm adds a first marker that stops the wolves before
 * any of the script runs.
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
    public class PlayerTests
    {
        /// <summary>
        /// The cast throws for an item of any other kind, so only mounted equippable items may be
        /// named.
        /// </summary>
        private static T3DMountedEquippableItemSlot Slot(string name) => (T3DMountedEquippableItemSlot)Player<T3DInventoryComponent>().Item(name);

        /// <summary>
        /// Whatever the player's controller now drives; tests check its type to see which object
        /// has control.
        /// </summary>
        private static IControllable Controlled() => Player<ControllerComponent>().ControlObject;

        private static Vector3 Position() => Scene("Player0").Position;

        [Fact]
        public void TheStartPadAndKeyboardDriveEveryControl()
        {
            // Set in earlier checks and read in later ones, so "walked" depends on "back" and
            // "turned" depends on "looked" having run first.
            Vector3 at = Vector3.Zero;
            float heading = 0;
            // Frames(9) waits 288 ms, so W is held for ten 32 ms frames and the player walks 10 ×
            // 0.032 × 10 = 3.2 units. A gamepad press with no wait lasts one frame: 0.32 units of
            // strafe. Right held for ten frames at 2 rad/s gives 0.64 rad, and button 256 followed
            // by 500 ms adds a quarter turn (1.57).
            string script = Press("gamepad0", "8192") + "!manned\n" + Press("gamepad0", "8192") + "!back\n"
                + "keyboard W 1\n" + Frames(9) + "keyboard W 0\n!walked\ngamepad0 16384 1\ngamepad0 16384 0\n!strafed\n"
                + "keyboard Right 1\n" + Frames(9) + "keyboard Right 0\n!looked\n" + Press("gamepad0", "256") + "wait 500\n!turned\n"
                + Press("keyboard", "L") + "!fired\n" + Press("gamepad0", "4096") + "!reloaded\n"
                + Press("gamepad0", "1024") + "!cycled\n" + Press("keyboard", "OemPlus") + "!cycledBack\n" + Press("keyboard", "X") + "!dropped\n";
            // Each key matches a "!name" marker in the script; Calm also adds its own "calm" key
            // to this dictionary.
            Calm(script, new Checks
            {
                // The turret stands 2 units in front of the spawn point.
                ["manned"] = () => Assert.IsType<TurretComponent>(Controlled()),
                ["back"] = () => { Assert.IsType<RenderDemoInputComponent>(Controlled()); at = Position(); },
                // The press frame and the nine after it, at 10 units a second.
                ["walked"] = () => { Assert.True(Vector3.Distance(at + new Vector3(0, 3.2f, 0), Position()) < 0.01f); at = Position(); },
                ["strafed"] = () => Assert.True(Vector3.Distance(at + new Vector3(0.32f, 0, 0), Position()) < 0.01f),
                ["looked"] = () => Assert.Equal(-0.64f, heading = Heading("Player0"), 2),
                ["turned"] = () => Assert.Equal(heading + 1.57f, Heading("Player0"), 2),
                ["fired"] = () => Assert.Equal(6, Game.Instance.revolverAmount),
                ["reloaded"] = () => { Assert.Equal(7, Game.Instance.revolverAmount); Player<T3DInventoryComponent>().AddItem("GunShotGun"); },
                ["cycled"] = () => Assert.True(Slot("GunShotGun").IsEquipped && !Slot("GunRevolver").IsEquipped),
                ["cycledBack"] = () =>
                {
                    // The flag is added here so that the X press that follows has something to
                    // drop; "dropped" then expects a count of 0.
                    Assert.True(Slot("GunRevolver").IsEquipped && !Slot("GunShotGun").IsEquipped);
                    Player<T3DInventoryComponent>().AddItem("CTFFlag");
                },
                ["dropped"] = () => Assert.Equal(0, Player<T3DInventoryComponent>().Item("CTFFlag").Count),
            });
        }

        [Fact]
        public void AQuickTurnLeftNearAFullCircleTurnsTheShortWay()
        {
            // IEEERemainder by 2π removes whole turns, so a heading that wraps past 2π still gives
            // the small step. The assert expects +5π × 0.032 ≈ 0.50, a positive step rather than
            // one the long way round.
            float before = 0, step = 0;
            // 95 frames of looking left at 2 rad/s: a heading of about 6.08.
            Calm("keyboard Left 1\n" + Frames(94) + "keyboard Left 0\n!before\n" + Press("gamepad0", "256") + "!step\n", new Checks
            {
                ["before"] = () => before = Heading("Player0"),
                ["step"] = () => step = (float)Math.IEEERemainder(Heading("Player0") - before, MathHelper.TwoPi),
            });

            // The first step of the quarter turn, at 5 pi rad/s for 32 ms.
            Assert.Equal(MathHelper.Pi * 5 * 0.032f, step, 2);
        }

        [Fact]
        public void AnotherPadIsIgnoredAndADeadPlayerNeitherWalksNorFires()
        {
            Vector3 at = Vector3.Zero;
            // Button 32768 is held on gamepad1 for five frames and must not move the player. The
            // dead player then holds W and presses L, and both position and the seven rounds must
            // stay unchanged.
            Calm("!at\ngamepad1 32768 1\n" + Frames(5) + "gamepad1 32768 0\n!still\nkeyboard W 1\n" + Frames(5) + "keyboard W 0\n" + Press("keyboard", "L") + "!dead\n", new Checks
            {
                ["at"] = () => at = Position(),
                ["still"] = () => { Assert.Equal(at, Position()); Player<FPSPlayerControlComponent>().IsAlive = false; },
                ["dead"] = () => { Assert.Equal(at, Position()); Assert.Equal(7, Game.Instance.revolverAmount); },
            });
        }

        [Fact]
        public void TheTurretButtonAwayFromATurretTogglesTheFreeCamera()
        {
            // Far from the spawn point, and so away from the turret that stands 2 units in front
            // of it, so button 8192 switches to the free camera instead.
            Vector3 at = new Vector3(420, 250, 50);
            // The free camera starts at the player's position and flies more than a unit along Y.
            // The player's own position stays at `at`, so only the camera moved.
            Calm("!away\n" + Press("gamepad0", "8192") + "!free\ngamepad0 32768 1\n" + Frames(5) + "gamepad0 32768 0\n!flown\n" + Press("gamepad0", "8192") + "!back\n", new Checks
            {
                ["away"] = () => Scene("Player0").Position = at,
                ["free"] = () => Assert.Equal(at, Assert.IsType<FreeCameraComponent>(Controlled()).Position),
                ["flown"] = () => { Assert.True(((FreeCameraComponent)Controlled()).Position.Y > at.Y + 1); Assert.Equal(at, Position()); },
                ["back"] = () => Assert.IsType<RenderDemoInputComponent>(Controlled()),
            });
        }

        [Fact]
        public void SevenShotsEmptyTheRevolverUntilReloaded()
        {
            string shots = "";
            // Eight presses 100 ms apart, one more than the revolver holds: useIter stops at 7 and
            // the rounds stop at 0.
            for (int i = 0; i < 8; i++)
                shots += Press("keyboard", "L") + "wait 100\n";
            string output = Calm(shots + "!empty\n" + Press("gamepad0", "4096") + "!full\n", new Checks
            {
                ["empty"] = () =>
                {
                    Assert.Equal(7, Game.Instance.useIter);
                    Assert.Equal(0, Game.Instance.revolverAmount);
                    Assert.True(Game.Instance.reload.Visible);
                },
                ["full"] = () => Assert.Equal(7, Game.Instance.revolverAmount),
            });

            // The reload prompt is drawn at some point in the output, but not on the last screen
            // after button 4096 has reloaded.
            Assert.Contains(@"reload_button_x", output);
            Assert.DoesNotContain(@"reload_button_x", GameRun.LastScreen(output));
        }

        [Fact]
        public void TwoShotsKillTheWolfAheadAndAShotAtNothingHurtsNoWolf()
        {
            Vector3 forward = Vector3.Zero;
            // Each wolf is put 10, 13, 16, … units behind the player, by its index in Wolves, so
            // that no shot fired ahead can reach it.
            Action behind = () =>
            {
                foreach (string wolf in Wolves)
                    Scene(wolf).Position = PlayerAt() - forward * (10 + Array.IndexOf(Wolves, wolf) * 3);
            };
            string shot = Press("keyboard", "L") + "wait 200\n";
            string output = Calm("!ahead\n" + shot + "!hit\n" + shot + "!killed\n" + shot + "!missed\n", new Checks
            {
                ["ahead"] = () =>
                {
                    Matrix m = Scene("Player0").Transform;
                    // The second row of the transform is the forward direction, the same row that
                    // Heading reads.
                    forward = new Vector3(m.M21, m.M22, m.M23);
                    behind();
                    // Where a biting wolf stops.
                    Scene("Wolf1").Position = PlayerAt() + forward * 3.5f;
                },
                ["hit"] = () => Assert.InRange(Get<HealthComponent>("Wolf1").Health, 1, 39),
                ["killed"] = () =>
                {
                    // Two shots take a 40-health wolf to 0, and the revolver goes from 7 to 5
                    // rounds. The player's health of 100 shows the calmed wolf never bit.
                    Assert.Equal(0, Get<HealthComponent>("Wolf1").Health);
                    Assert.Equal("1", Hud<GUIText>("KillsIndicator").Text);
                    Assert.Equal(5, Game.Instance.revolverAmount);
                    Assert.Equal(100, Player<HealthComponent>().Health);
                    // Wolf1 is moved behind as well, so the third shot has no target.
                    behind();
                },
                ["missed"] = () =>
                {
                    // The third shot uses a round (5 → 4), but every wolf keeps its health:
                    // WolfAlpha 200, the dead Wolf1 0, and the rest 40.
                    Assert.Equal(4, Game.Instance.revolverAmount);
                    foreach (string wolf in Wolves)
                        Assert.Equal(wolf == "WolfAlpha" ? 200 : wolf == "Wolf1" ? 0 : 40, Get<HealthComponent>(wolf).Health);
                },
            });

            Assert.Contains("sound: SoundEffects wolf_death", output);
        }

        [Fact]
        public void AWeaponAttacksOncePerTimeoutAndNotUnequipped()
        {
            WeaponComponent weapon = null;
            Calm("!first\n" + Frames(3) + "!early\n" + Frames(1) + "!due\n" + Frames(5) + "!unequipped\n", new Checks
            {
                ["first"] = () =>
                {
                    // Use returns true when it attacks; a second call in the same frame is
                    // refused.
                    weapon = Slot("GunRevolver").Equipment.Components.FindComponent<WeaponComponent>();
                    // After three more frames (96 ms) Use is still refused, and after a fourth
                    // (128 ms) it succeeds. Once the slot is unequipped, Use is refused even after
                    // five more frames.
                    Assert.True(weapon.Use());
                    Assert.False(weapon.Use());
                },
                ["early"] = () => Assert.False(weapon.Use()),
                ["due"] = () => { Assert.True(weapon.Use()); Slot("GunRevolver").Unequip(); },
                ["unequipped"] = () => Assert.False(weapon.Use()),
            });
        }

        [Fact]
        public void AHeldTriggerFiresOnceAndAnEarlyPullWaitsForTheTimeout()
        {
            var rounds = new List<int>();
            // Records the rounds left at each "!n" marker, in the order the markers run.
            Action count = () => rounds.Add(Game.Instance.revolverAmount);
            Calm(Press("keyboard", "L") + "keyboard L 1\n!n\n" + Frames(1) + "!n\n" + Frames(1) + "!n\n" + Frames(5) + "!n\n", new Checks { ["n"] = count });

            // Pulled again 64 ms after the first shot: refused, then fired at 128 ms while held,
            // and only once however long it is held.
            Assert.Equal(new List<int> { 6, 6, 5, 5 }, rounds);
        }
    }
}
