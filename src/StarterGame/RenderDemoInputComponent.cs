/*
 * Adds keyboard toggles for full-screen effects to the first-person input component. Bloom,
 * saturation and red screen set or clear the post processor on the scene view named
 * "FPSSceneView0", which is looked up once and cached, so these three effects replace one another.
 * Motion blur sets the engine-wide post processor instead and turns off clearing before render.
 * Each processor is created on its first enable and reused after that; only bloom and motion blur
 * get keys here.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.XNA;

#endregion

namespace StarterGame
{
    public class RenderDemoInputComponent : FPSPlayerInputComponent
    {
        #region Public Functions

        /// <summary>
        /// Ignores values below 1, so only a full press toggles. If the view has no processor or a
        /// different one, bloom is switched on, so a press while saturation is on switches to
        /// bloom. A press while bloom is active clears the view's processor. On the first press,
        /// both the view's processor and _bloomPostProcessor can be null; the null test still
        /// enables bloom then.
        /// </summary>
        public void ToggleBloom(float val)
        {
            if( val < 1.0f)
                return;

            if(_sceneView == null)
            _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");

            if (_sceneView.PostProcessor != _bloomPostProcessor
                || _sceneView.PostProcessor == null)
            {
                // Create the bloom post processor and its materials if none is defined
                if( _bloomPostProcessor == null )
                {
                    _bloomPostProcessor = new BloomPostProcessor();
                    // These settings are applied only once, at creation; later toggles reuse the
                    // same processor.
                    _bloomPostProcessor.ExtractMaterial.BloomThreshold = 0.6f;
                    _bloomPostProcessor.BlurMaterial.BlurAmount = 6.0f;
                    _bloomPostProcessor.BlurMaterial.Size = new Vector2(1,1);
                    _bloomPostProcessor.CombineMaterial.BaseIntensity = 1.0f;
                    _bloomPostProcessor.CombineMaterial.BaseSaturation = 1.0f;
                    _bloomPostProcessor.CombineMaterial.BloomIntensity = 1.0f;
                    _bloomPostProcessor.CombineMaterial.BloomSaturation = 1.0f;
                }
                _sceneView.PostProcessor = _bloomPostProcessor;    // enable the bloom
            }
            else            
                _sceneView.PostProcessor = null;        // disable the bloom
        }

        public void ToggleBlur(float val)
        {
            // Not currently supported.
        }

        /// <summary>
        /// Switches the engine post processor to a copy material with BlendAmount 0.3 and turns off
        /// ClearBeforeRender while it is on. Switching it off restores clearing. Any other engine
        /// post processor counts as off, so a press replaces it with motion blur.
        /// </summary>
        public void ToggleMotionBlur(float val)
        {
            if (val < 1.0f)
                return;

            if (TorqueEngineComponent.Instance.PostProcessor == null
                || TorqueEngineComponent.Instance.PostProcessor != _motionBlurPostProcessor)
            {
                if (_motionBlurPostProcessor == null)
                {
                    _motionBlurPostProcessor = new PostProcessor();
                    CopyPostProcessMaterial _cMat = new CopyPostProcessMaterial();
                    _cMat.BlendAmount = .3f;
                    _motionBlurPostProcessor.Material = _cMat;
                }
                TorqueEngineComponent.Instance.PostProcessor = _motionBlurPostProcessor;
                TorqueEngineComponent.Instance.Settings.GraphicsClearSettings.ClearBeforeRender = false;
            }
            else
            {
                TorqueEngineComponent.Instance.PostProcessor = null;
                TorqueEngineComponent.Instance.Settings.GraphicsClearSettings.ClearBeforeRender = true;
            }
        }

        /// <summary>
        /// Works like ToggleBloom, but with a SaturationPostProcessor that has default settings.
        /// </summary>
        public void ToggleSaturation(float val)
        {
            if (val < 1.0f)
                return;

            if(_sceneView == null)
            _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");

            if (_sceneView.PostProcessor != _saturationPostProcessor
                || _sceneView.PostProcessor == null)
            {
                // create the saturation post processor if none is defined
                if (_saturationPostProcessor == null)
                {
                    _saturationPostProcessor = new SaturationPostProcessor();

                }
                _sceneView.PostProcessor = _saturationPostProcessor;    // enable the saturation
            }
            else            
                _sceneView.PostProcessor = null;        // disable the saturation
        }

        /// <summary>
        /// Works like ToggleBloom, but with a RedScreenPostProcessor that has default settings.
        /// </summary>
        public void ToggleRedScreen(float val)
        {
            if (val < 1.0f)
                return;

            if(_sceneView == null)
            _sceneView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0");

            if (_sceneView.PostProcessor != _redscreenPostProcessor
                || _sceneView.PostProcessor == null)
            {
                // create the red screen post processor if none is defined
                if (_redscreenPostProcessor == null)
                {
                    _redscreenPostProcessor = new RedScreenPostProcessor();

                }
                _sceneView.PostProcessor = _redscreenPostProcessor;    // enable the red screen
            }
            else
                _sceneView.PostProcessor = null;        // disable the red screen
        }
        #endregion

        #region Inherited Functions

        /// <summary>
        /// Calls base first so all first-person bindings stay; D1 and D2 then toggle bloom and
        /// motion blur.
        /// </summary>
        protected override void _SetupInput(InputMap inputMap, int gamepad, int keyboard)
        {
            base._SetupInput(inputMap, gamepad, keyboard);
            inputMap.BindAction(keyboard, (int)Keys.D1, ToggleBloom);
            inputMap.BindAction(keyboard, (int)Keys.D2, ToggleMotionBlur);
        }

        #endregion

        #region Private, protected, internal fields

        /// <summary>
        /// Cached by the first scene-view toggle that needs it; each processor field below holds
        /// the one instance that its toggle reuses.
        /// </summary>
        GUISceneview _sceneView = null;
        BloomPostProcessor _bloomPostProcessor = null;
        PostProcessor _motionBlurPostProcessor = null;
        public SaturationPostProcessor _saturationPostProcessor = null;
        public RedScreenPostProcessor _redscreenPostProcessor = null;

        #endregion
    }
}
