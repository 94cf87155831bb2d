using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Adds the blurred bright parts back over the scene.
    /// </summary>
    public class SaturationBloomCombineMaterial : PostProcessMaterial
    {
        private Texture _texture;

        public SaturationBloomCombineMaterial()
        {
            EffectFilename = "SaturationBloomCombineEffect";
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
