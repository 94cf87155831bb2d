// Stand-in for the Torque X engine: the material that adds the blurred bloom back onto the scene.
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Combines the scene (BaseTexture) with the blurred bright parts (Texture).
    /// </summary>
    public class BloomCombineMaterial : PostProcessMaterial
    {
        public BloomCombineMaterial()
        {
            EffectFilename = "BloomCombineEffect";
        }

        public float BaseIntensity
        {
            get { return _baseIntensity; }
            set { _baseIntensity = value; }
        }

        public float BaseSaturation
        {
            get { return _baseSaturation; }
            set { _baseSaturation = value; }
        }

        public float BloomIntensity
        {
            get { return _bloomIntensity; }
            set { _bloomIntensity = value; }
        }

        public float BloomSaturation
        {
            get { return _bloomSaturation; }
            set { _bloomSaturation = value; }
        }

        public Texture BaseTexture
        {
            get { return _baseTexture; }
            set { _baseTexture = value; }
        }

        public Texture Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        private float _baseIntensity = 1.0f;
        private float _baseSaturation = 1.0f;
        private float _bloomIntensity = 1.0f;
        private float _bloomSaturation = 1.0f;
        private Texture _baseTexture;
        private Texture _texture;
    }
}
