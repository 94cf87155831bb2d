// Stand-in for the Torque X engine: the blur material of the engine's bloom.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Blurs Texture by BlurAmount; Size is the size of one texel step.
    /// </summary>
    public class GaussianBlurMaterial : PostProcessMaterial
    {
        public GaussianBlurMaterial()
        {
            EffectFilename = "GaussianBlurEffect";
        }

        public float BlurAmount
        {
            get { return _blurAmount; }
            set { _blurAmount = value; }
        }

        public Vector2 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Texture Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        private float _blurAmount;
        private Vector2 _size;
        private Texture _texture;
    }
}
