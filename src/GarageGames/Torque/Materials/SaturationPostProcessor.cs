using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Util;
using GarageGames.Torque.GFX;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.RenderManager;
using GarageGames.Torque.RenderManager.Shadow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Saturation - black and white filter.
    /// </summary>
    public class SaturationPostProcessor : PostProcessor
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
        /// Saturation material rendered over the scene
        /// </summary>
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
        /// The saturation post-processing material being used.
        /// </summary>
        public SaturationMaterial SaturationMaterial
        {
            // The shown code never replaces this material, so callers can adjust it and the change
            // reaches the next Run.
            get { return _saturationMaterial; }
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
            // Both targets are half the screen size, rounded down: 1024x768 gives 512x384.
            _renderTarget2 = ResourceManager.Instance.CreateRenderTarget2D(width >> 1, height >> 1, 1, SurfaceFormat.Color);
            base.Setup(width, height);
        }
        /// <summary>
        /// Destroys the render targets when no longer necessary
        /// </summary>
        public override void Cleanup()
        {
            // Both fields are set only in Setup, so Setup must run first.
            _renderTarget1.Invalidate();
            _renderTarget2.Invalidate();
            // Base cleanup runs after the derived targets are released, matching the order used in
            // Setup.
            base.Cleanup();
        }
        /// <summary>Renders the saturation material over the screen-space region specified by position and size on the screen</summary>
        /// <param name="texture">texture to read the current scene into</param>
        /// <param name="position">position on target to affect</param>
        /// <param name="size">size of target region to affect</param>
        public override void Run(Texture texture, Vector2 position, Vector2 size)
        {
            // disable alpha blending for this section
            GFXDevice.Instance.Device.RenderState.AlphaBlendEnable = false;
            // set the original scene texture to the extract and saturation materials

            _extractMaterial.Texture = texture;    

            // The quad below samples this texture, so the texture must be assigned before
            // RenderQuad.
            _saturationMaterial.Texture = texture;          

            // Alpha blending is off here, so the quad replaces the pixels in the given region
            // instead of mixing with them. Blending is turned back on afterwards for later draws.
            RenderManager.SceneRenderer.RenderManager.RenderQuad(_saturationMaterial, position, size);

            // re-enable alpha blending
            GFXDevice.Instance.Device.RenderState.AlphaBlendEnable = true;
        }
    }
}
