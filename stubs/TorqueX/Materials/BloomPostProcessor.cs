// Stand-in for the Torque X engine: the engine's bloom post processor.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.GFX;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Bloom in three passes: extract the bright parts into a half-size target, blur them, and
    /// combine them with the scene.
    /// </summary>
    public class BloomPostProcessor : PostProcessor
    {
        public BloomExtractMaterial ExtractMaterial
        {
            get { return _extractMaterial; }
        }

        public GaussianBlurMaterial BlurMaterial
        {
            get { return _blurMaterial; }
        }

        public BloomCombineMaterial CombineMaterial
        {
            get { return _combineMaterial; }
        }

        public override void Setup(int width, int height)
        {
            _brightTarget = ResourceManager.Instance.CreateRenderTarget2D(width >> 1, height >> 1, 1, SurfaceFormat.Color);
            _blurTarget = ResourceManager.Instance.CreateRenderTarget2D(width >> 1, height >> 1, 1, SurfaceFormat.Color);
            base.Setup(width, height);
        }

        public override void Cleanup()
        {
            if (_brightTarget != null)
            {
                _brightTarget.Invalidate();
                _brightTarget = null;
            }
            if (_blurTarget != null)
            {
                _blurTarget.Invalidate();
                _blurTarget = null;
            }
            base.Cleanup();
        }

        /// <summary>
        /// This stub draws each pass without switching render targets, so nothing is ever drawn
        /// into _brightTarget or _blurTarget, unlike a real bloom pass, whose blur and combine
        /// steps read what the earlier passes drew there.
        /// </summary>
        public override void Run(Texture texture, Vector2 position, Vector2 size)
        {
            if (_brightTarget == null || _blurTarget == null)
            {
                return;
            }

            _extractMaterial.Texture = texture;
            RenderManager.SceneRenderer.RenderManager.RenderQuad(_extractMaterial, position, size);

            _blurMaterial.Texture = _brightTarget.Instance.GetTexture();
            RenderManager.SceneRenderer.RenderManager.RenderQuad(_blurMaterial, position, size);

            _combineMaterial.BaseTexture = texture;
            _combineMaterial.Texture = _blurTarget.Instance.GetTexture();
            RenderManager.SceneRenderer.RenderManager.RenderQuad(_combineMaterial, position, size);
        }

        private BloomExtractMaterial _extractMaterial = new BloomExtractMaterial();
        private GaussianBlurMaterial _blurMaterial = new GaussianBlurMaterial();
        private BloomCombineMaterial _combineMaterial = new BloomCombineMaterial();
        private Resource<RenderTarget2D> _brightTarget;
        private Resource<RenderTarget2D> _blurTarget;
    }
}
