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
    /// this class is used to run the bright-pass extraction material over the scene
    /// </summary>
    public class SaturationBloomPostProcessor : PostProcessor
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
        /// The extraction material
        /// </summary>
        public SaturationBloomExtractMaterial ExtractMaterial
        {
            // The materials are created with the processor and the shown code never replaces them.
            // Callers get the same instance each time and can set parameters before Run.
            get { return _extractMaterial; }
        }
        /// <summary>
        /// The combine material
        /// </summary>
        public SaturationBloomCombineMaterial CombineMaterial
        {
            // Same instance on every call, for the same reason as ExtractMaterial.
            get { return _combineMaterial; }
        }
        /// <summary>
        /// The blur material
        /// </summary>
        public SaturationGaussianBlurMaterial BlurMaterial
        {
            // Same instance on every call, for the same reason as ExtractMaterial.
            get { return _blurMaterial; }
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
            // Shifting right by one halves each side and rounds odd sizes down, so a 1281x721
            // screen gives 640x360 targets with one mip level in Color format.
            _renderTarget2 = ResourceManager.Instance.CreateRenderTarget2D(width >> 1, height >> 1, 1, SurfaceFormat.Color);
            // Base setup runs last, after both targets exist. Cleanup keeps the same order.
            base.Setup(width, height);
        }
        /// <summary>
        /// Destroys the render targets when no longer necessary
        /// </summary>
        public override void Cleanup()
        {
            // The targets are assigned only in Setup, so Setup must run before Cleanup or these
            // calls have no target.
            _renderTarget1.Invalidate();
            _renderTarget2.Invalidate();
            // Base cleanup runs after this class has released its own targets.
            base.Cleanup();
        }
        /// <summary>Renders the extraction material over the screen-space region specified by position and size on the screen</summary>
        /// <param name="texture">texture to read the current scene into</param>
        /// <param name="position">position on target to affect</param>
        /// <param name="size">size of target region to affect</param>
        public override void Run(Texture texture, Vector2 position, Vector2 size)
        {
            // if we are not initialized
            if (_extractMaterial == null)
            {
                // bail
                return;
            }
            // disable alpha blending for this section
            GFXDevice.Instance.Device.RenderState.AlphaBlendEnable = false;
            // set the original scene texture to the extract material for bright pass processing

            _extractMaterial.Texture = texture;
            // extract bright parts of image

            RenderManager.SceneRenderer.RenderManager.RenderQuad(_extractMaterial, position, size);

            // re-enable alpha blending
            GFXDevice.Instance.Device.RenderState.AlphaBlendEnable = true;
        }
    }
}
