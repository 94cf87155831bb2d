using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Blurs the bright parts of the scene for the saturation bloom.
    /// </summary>
    public class SaturationGaussianBlurMaterial : PostProcessMaterial
    {
        private Texture _texture;

        public SaturationGaussianBlurMaterial()
        {
            EffectFilename = "SaturationGaussianBlurEffect";
        }

        /// <summary>
        /// The scene texture the effect reads.
        /// </summary>
        public Texture Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
    }
}
