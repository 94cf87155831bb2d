using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Takes the colour out of the scene.
    /// </summary>
    public class SaturationMaterial : PostProcessMaterial
    {
        private Texture _texture;

        public SaturationMaterial()
        {
            EffectFilename = "SaturationEffect";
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
