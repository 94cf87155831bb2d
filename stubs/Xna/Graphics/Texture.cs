// Stand-in for the XNA Framework 3.1: Texture, Texture2D and RenderTarget2D (no pixels).
namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
        }
    }

    /// <summary>
    /// A surface to render into; GetTexture gives the texture it holds.
    /// </summary>
    public class RenderTarget2D
    {
        Texture2D _texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            _texture = new Texture2D(graphicsDevice, width, height, numberLevels, format);
        }

        public Texture2D GetTexture()
        {
            return _texture;
        }
    }
}
