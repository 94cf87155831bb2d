/*
 * Tests that key presses and calls on the player's input component switch post processors on the
 * scene view and on the engine. State sums up one moment as a space-separated line, and checks at
 * markers collect these lines. Relative rebases each line's last field, the live render-target
 * count, on the final state, which has nothing on. That keeps the expected counts free of targets
 * the run already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GFX;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.RenderManager;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using Assert = Xunit.Assert;

namespace StarterGame.Tests
{
    public class PostProcessingTests
    {
        /// <summary>
        /// The view's and the engine's post processor, the quads drawn in the last frame and the
        /// render targets made and not yet released, less those of the first state with none on.
        /// </summary>
        private static string State()
        {
            // The fields are: the view's processor type or "-", the engine's processor type or
            // "-", ClearBeforeRender, the comma-joined material type names of the last frame's
            // quads, and LiveCount. With no quads the fourth field is empty, which gives the two
            // spaces in "- - True  0".
            GUISceneview view = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");
            PostProcessor engine = TorqueEngineComponent.Instance.PostProcessor;
            return (view.PostProcessor == null ? "-" : view.PostProcessor.GetType().Name) + " "
                + (engine == null ? "-" : engine.GetType().Name) + " "
                + TorqueEngineComponent.Instance.Settings.GraphicsClearSettings.ClearBeforeRender + " "
                + string.Join(",", SceneRenderer.RenderManager.FrameQuads.Select(m => m.GetType().Name)) + " "
                + ResourceManager.Instance.LiveCount;
        }

        /// <summary>
        /// The states with the live render targets counted from those of the last state, which has none on.
        /// </summary>
        private static List<string> Relative(List<string> states)
        {
            // The offset is the count in the last state, so this needs at least one state, each
            // ending in an integer.
            int off = int.Parse(states[states.Count - 1].Split(' ').Last());
            // Keeps everything up to and including the last space and replaces the count: with an
            // offset of 3, "… 5" becomes "… 2".
            return states.Select(s => s.Substring(0, s.LastIndexOf(' ') + 1) + (int.Parse(s.Split(' ').Last()) - off)).ToList();
        }

        private static RenderDemoInputComponent Input()
        {
            return RunScene.Get<RenderDemoInputComponent>("Player0");
        }

        [Fact]
        public void D1TogglesBloomOnTheViewAndD2MotionBlurOnTheEngine()
        {
            var seen = new List<string>();
            float blend = 0;
            // D1 is pressed twice, turning bloom on the view on and then off. D2 is pressed twice,
            // turning motion blur on the engine on and then off. Each toggle is followed by a "!s"
            // snapshot.
            string output = GameRun.Play(GameRun.ToRun + "keyboard D1 1\nkeyboard D1 0\n!s\nkeyboard D1 1\nkeyboard D1 0\n!s\n"
                + "keyboard D2 1\nkeyboard D2 0\n!s\n!blend\nkeyboard D2 1\nkeyboard D2 0\n!s\n", new Dictionary<string, Action>
            {
                ["s"] = () => seen.Add(State()),
                ["blend"] = () => blend = ((CopyPostProcessMaterial)TorqueEngineComponent.Instance.PostProcessor.Material).BlendAmount,
            });

            // Bloom holds two more render targets than the final state. Engine motion blur uses a
            // CopyPostProcessMaterial and turns ClearBeforeRender off while it is on.
            Assert.Equal(new[]
            {
                "BloomPostProcessor - True BloomExtractMaterial,GaussianBlurMaterial,BloomCombineMaterial 2",
                "- - True  0",
                "- PostProcessor False CopyPostProcessMaterial 0",
                "- - True  0",
            }, Relative(seen));
            // The blend is read at "!blend", while the engine's motion blur is still on.
            Assert.Equal(0.3f, blend);
            Assert.Contains("GUISceneview FPSSceneView0 @0,0 post=BloomPostProcessor", output);
            Assert.Contains("engine post=PostProcessor", output);
        }

        [Fact]
        public void SaturationAndRedScreenShareTheViewAndSetUpRunAndCleanUpInTurn()
        {
            var seen = new List<string>();
            Texture redTexture = null;
            bool blending = false;
            // Each "wait 32" lets one frame draw before a snapshot, so FrameQuads shows that
            // frame's materials.
            GameRun.Play(GameRun.ToRun + "!saturation\nwait 32\n!s\n!red\nwait 32\n!s\n!look\n!red\nwait 32\n!s\n!bloom\nwait 32\n!saturation\nwait 32\n!s\n!saturation\nwait 32\n!s\n",
                new Dictionary<string, Action>
            {
                ["s"] = () => seen.Add(State()),
                ["saturation"] = () => { Input().ToggleSaturation(0.5f); Input().ToggleSaturation(1); },
                ["red"] = () => Input().ToggleRedScreen(1),
                ["bloom"] = () => Input().ToggleBloom(1),
                ["look"] = () =>
                {
                    redTexture = Input()._redscreenPostProcessor.RedScreenMaterial.Texture;
                    blending = GFXDevice.Instance.Device.RenderState.AlphaBlendEnable;
                },
            });

            // One post processor at a time sits on the view: red screen replaces saturation, and
            // later saturation replaces bloom. A second toggle of the one that is on leaves the
            // view with none.
            Assert.Equal(new[]
            {
                "SaturationPostProcessor - True SaturationMaterial 2",
                "RedScreenPostProcessor - True RedScreenMaterial 2",
                "- - True  0",
                "SaturationPostProcessor - True SaturationMaterial 2",
                "- - True  0",
            }, Relative(seen));
            // Read at "!look", while the red screen is on, after one frame has drawn with it.
            Assert.NotNull(redTexture);
            Assert.True(blending);
        }
    }
}
