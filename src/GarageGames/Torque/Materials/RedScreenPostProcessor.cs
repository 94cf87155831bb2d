using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Util;
using GarageGames.Torque.GFX;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.RenderManager;
using GarageGames.Torque.RenderManager.Shadow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// this class is used to render the red screen material over the scene
    /// </summary>
    public class RedScreenPostProcessor : PostProcessor
    {
        /// <summary>
        /// First half size render target created in Setup
        /// </summary>
        private Resource<RenderTarget2D> _renderTarget1;
        /// <summary>
        /// Second half size render target created in Setup
        /// </summary>
        private Resource<RenderTarget2D> _renderTarget2;        

        /// <summary>
        /// This is the only material Run draws. The RedScreenMaterial property exposes it so its
        /// settings can be changed between frames.
        /// </summary>
        private RedScreenMaterial _redscreenMaterial = new RedScreenMaterial();
        private SaturationMaterial _saturationMaterial = new SaturationMaterial();
        /// <summary>
        /// Extraction material used to determine which sections of the screen are bright enough to bloom
        /// </summary>
        private SaturationBloomExtractMaterial _extractMaterial = new SaturationBloomExtractMaterial();
        /// <summary>
        /// Combine material used to combine the bright sections of the screen with the original image
        /// </summary>
        private SaturationBloomCombineMaterial _combineMaterial = new SaturationBloomCombineMaterial();
        /// <summary>
        /// Gaussian blur used to blur the bright section of the screen (blurring is very expensive we
        /// only want to execute this material as few times as possible
        /// </summary>
        private SaturationGaussianBlurMaterial _blurMaterial = new SaturationGaussianBlurMaterial();

        /// <summary>
        /// The red screen material.
        /// </summary>
        public RedScreenMaterial RedScreenMaterial
        {
            // The shown code never replaces this material, so changes made through this property
            // reach the next Run.
            get { return _redscreenMaterial; }
        }
        /// <summary>
        /// Creates two render targets at half screen resolution for post processing
        /// </summary>
        /// <param name="width">the current screen width</param>
        /// <param name="height">the current screen height</param>
        public override void Setup(int width, int height)
        {
            // create two half size render targets
            _renderTarget1 = ResourceManager.Instance.CreateRenderTarget2D(width >> 1, height >> 1, 1, SurfaceFormat.Color);
            // Both targets are half size, rounded down: an 800x601 screen gives 400x300.
            _renderTarget2 = ResourceManager.Instance.CreateRenderTarget2D(width >> 1, height >> 1, 1, SurfaceFormat.Color);
            base.Setup(width, height);
        }
        /// <summary>
        /// Destroys the render targets when no longer necessary
        /// </summary>
        public override void Cleanup()
        {
            // Both fields are assigned only in Setup, so Setup must run first.
            _renderTarget1.Invalidate();
            _renderTarget2.Invalidate();
            // Base cleanup runs after the targets are released, matching the order used in Setup.
            base.Cleanup();
        }
        /// <summary>Renders the red screen material over the screen-space region specified by position and size on the screen</summary>
        /// <param name="texture">texture to read the current scene into</param>
        /// <param name="position">position on target to affect</param>
        /// <param name="size">size of target region to affect</param>
        public override void Run(Texture texture, Vector2 position, Vector2 size)
        {
            // disable alpha blending for this section
            GFXDevice.Instance.Device.RenderState.AlphaBlendEnable = false;
            // set the original scene texture to the red screen material

            _redscreenMaterial.Texture = texture;                

            // With blending off, the tinted quad overwrites the region instead of blending into
            // it. Blending is re-enabled after the draw.
            RenderManager.SceneRenderer.RenderManager.RenderQuad(_redscreenMaterial, position, size);

            // re-enable alpha blending
            GFXDevice.Instance.Device.RenderState.AlphaBlendEnable = true;
        }
    }
}
