/*
 * Checks first-person weapon drawing and animation states by running the game through RunScene's
 * Calm with a script whose named checks run between frames. Checks store objects or states in
 * locals, so a later check, or the test after the run, can assert on them. ProbeRender and Draw
 * render one equipment object by hand for a chosen view index. They then read back the world
 * matrix that its normal shape instance last received, which shows the transform each case uses.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.T3D;
using GarageGames.Torque.TS;
using Microsoft.Xna.Framework;
using Xunit;
using Assert = Xunit.Assert;
using Checks = System.Collections.Generic.Dictionary<string, System.Action>;
using static StarterGame.Tests.RunScene;

namespace StarterGame.Tests
{
    public class FirstPersonTests
    {
        /// <summary>
        /// Passes when translation, Up and Forward each lie within 0.001 of the expected ones; the
        /// Right row and any scale are not compared.
        /// </summary>
        private static void AssertNear(Matrix expected, Matrix actual)
        {
            Assert.True(Vector3.Distance(expected.Translation, actual.Translation) < 0.001f);
            Assert.True(Vector3.Distance(expected.Up, actual.Up) < 0.001f && Vector3.Distance(expected.Forward, actual.Forward) < 0.001f);
        }

        private static Matrix Camera() => Player<FPSPlayerCameraComponent>().Transform;

        [Fact]
        public void TheWeaponInHandIsDrawnFromTheCamera()
        {
            FPSEquipmentRenderComponent render = null;
            Vector3 offset = new Vector3(0.3f, 0.5f, -0.2f);
            // The shape is set in one check and read in the next; the 32 waited between them lets
            // frames draw it, so RenderCount can be above zero.
            Calm("!shape\nwait 32\n!drawn\n", new Checks
            {
                ["shape"] = () =>
                {
                    T3DMountedEquippableItemSlot revolver = (T3DMountedEquippableItemSlot)Player<T3DInventoryComponent>().Item("GunRevolver");
                    render = revolver.Equipment.Components.FindComponent<FPSEquipmentRenderComponent>();
                    render.FirstPersonShape = new Shape();
                    render.FirstPersonAttachOffset = offset;
                },
                ["drawn"] = () =>
                {
                    ShapeInstance drawn = render.FirstPersonShapeInstance;
                    Assert.True(drawn.RenderCount > 0);
                    Assert.Equal(0, drawn.LastWorldViewIndex);
                    // The offset multiplies the camera transform from the left, so it is applied
                    // in the camera's own axes: 0.3 along its X, 0.5 along its Y and -0.2 along
                    // its Z, not along the world's axes.
                    AssertNear(Matrix.CreateTranslation(offset) * Camera(), drawn.LastWorld);
                },
            });
        }

        /// <summary>
        /// Shows the normal shape instance.
        /// </summary>
        private class ProbeRender : FPSEquipmentRenderComponent
        {
            /// <summary>
            /// Exposes the base class's _shapeInstance so Draw can read the matrix that the normal,
            /// non-first-person shape was last drawn with.
            /// </summary>
            public ShapeInstance Normal => _shapeInstance;
        }

        /// <summary>
        /// Renders the ProbeRender found on the object once, with the given view index in the
        /// render state, and returns the world matrix its normal shape instance got.
        /// </summary>
        private static Matrix Draw(TorqueObject equipment, int view)
        {
            ProbeRender render = equipment.Components.FindComponent<ProbeRender>();
            render.Render(new SceneRenderState { WorldViewIndex = view });
            return render.Normal.LastWorld;
        }

        [Fact]
        public void TheNormalShapeStandsInAndOtherViewsDrawTheObject()
        {
            Calm("!probe\n", new Checks
            {
                ["probe"] = () =>
                {
                    TorqueObject template = new TorqueObject();
                    template.Components.AddComponent(new T3DSceneComponent());
                    template.Components.AddComponent(new WeaponComponent());
                    template.Components.AddComponent(new ProbeRender { ShapeName = "probe.dts" });
                    T3DMountedEquippableItemSlot slot = new T3DMountedEquippableItemSlot { Name = "Probe", Count = 1, EquipmentTemplate = template };
                    Player<T3DInventoryComponent>().AddItemSlot(slot);
                    slot.Equip();
                    // A clone of the template that is registered but never equipped, compared
                    // below with the equipped copy.
                    TorqueObject loose = template.CloneT();
                    TorqueObjectDatabase.Instance.Register(loose);

                    // In view 0 the equipped normal shape follows the camera and in view 1 it uses
                    // the equipment's own scene transform; the loose copy uses its own transform
                    // even in view 0.
                    AssertNear(Camera(), Draw(slot.Equipment, 0));
                    AssertNear(slot.Equipment.Components.FindComponent<T3DSceneComponent>().Transform, Draw(slot.Equipment, 1));
                    AssertNear(loose.Components.FindComponent<T3DSceneComponent>().Transform, Draw(loose, 0));
                },
            });
        }

        private static string State(string name) => Get<T3DAnimationManagerComponent>(name).CurrentState;

        [Fact]
        public void PlayerAndWolvesAnimateWhatTheyDo()
        {
            var states = new List<string>();
            // Each !r samples the player's state while one input is held; the next lines release
            // it before the following input is pressed.
            string script = "!wolves\nwait 64\n!r\nkeyboard W 1\n!r\nkeyboard W 0\ngamepad0 32768 0.3\n!r\ngamepad0 32768 0\nkeyboard S 1\n!r\nkeyboard S 0\n"
                + "keyboard D 1\n!r\nkeyboard D 0\nkeyboard A 1\n!r\nkeyboard A 0\n!r\n!jump\n";
            // Forty more samples 32 apart give the jump time to fall and land before the player is
            // killed.
            for (int i = 0; i < 40; i++)
                script += "wait 32\n!r\n";
            Calm(script + "!die\nwait 32\n!r\n", new Checks
            {
                ["wolves"] = () =>
                {
                    // Wolf2 is enabled and placed one unit off the player in X and Y, and Wolf3
                    // loses 40 health; the first sample expects AttackR and Dead for them, and Sit
                    // for the untouched Wolf1.
                    Get<AIComponent>("Wolf2").Enable = true;
                    Scene("Wolf2").Position = Scene("Player0").Position + new Vector3(1, 1, 0);
                    Get<HealthComponent>("Wolf3").AdjustHealth(-40, Obj("Player0"));
                },
                ["r"] = () =>
                {
                    // The wolf states are asserted on the first sample only, 64 after the wolves
                    // check changed them.
                    if (states.Count == 0)
                        Assert.Equal(new[] { "Sit", "AttackR", "Dead" }, new[] { State("Wolf1"), State("Wolf2"), State("Wolf3") });
                    // A state is added only when it differs from the last one kept, so a state
                    // held over many samples, such as Fall, appears once.
                    if (states.Count == 0 || states[states.Count - 1] != State("Player0"))
                        states.Add(State("Player0"));
                },
                ["jump"] = () => { Player<FPSPlayerControlComponent>().IsOnGround = false; Player<T3DRigidComponent>().Velocity = new Vector3(0, 0, 3); },
                ["die"] = () => Player<FPSPlayerControlComponent>().IsAlive = false,
            });

            // Full speed is Forward, under 5.25 Walk; a side dot of 0.1 or more (D, to the right)
            // plays Left and one below it (A) Right.
            Assert.Equal(new List<string> { "Idle", "Forward", "Walk", "Back", "Left", "Right", "Idle", "Fall", "Land", "Idle", "Dead" }, states);
        }
    }
}
