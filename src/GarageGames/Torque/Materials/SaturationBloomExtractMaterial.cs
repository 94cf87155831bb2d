using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Picks the bright parts of the scene for the saturation bloom.
    /// </summary>
    public class SaturationBloomExtractMaterial : PostProcessMaterial
    {
        private Texture _texture;

        public SaturationBloomExtractMaterial()
        {
            EffectFilename = "SaturationBloomExtractEffect";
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
