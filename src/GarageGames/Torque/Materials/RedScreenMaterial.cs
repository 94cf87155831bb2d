using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Tints the scene red.
    /// </summary>
    public class RedScreenMaterial : PostProcessMaterial
    {
        private Texture _texture;

        public RedScreenMaterial()
        {
            EffectFilename = "RedScreenEffect";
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
