// Stand-in for the Torque X engine: the bright-pass material of the engine's bloom.
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Keeps the parts of Texture brighter than BloomThreshold.
    /// </summary>
    public class BloomExtractMaterial : PostProcessMaterial
    {
        public BloomExtractMaterial()
        {
            EffectFilename = "BloomExtractEffect";
        }

        public float BloomThreshold
        {
            get { return _bloomThreshold; }
            set { _bloomThreshold = value; }
        }

        public Texture Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        private float _bloomThreshold;
        private Texture _texture;
    }
}
