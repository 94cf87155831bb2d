// Stand-in for the XNA Framework 3.1: Texture, Texture2D and RenderTarget2D (sizes only; no pixels).
namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture
    {
        GraphicsDevice _graphicsDevice;

        protected Texture(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _graphicsDevice; }
        }
    }

    public class Texture2D : Texture
    {
        int _width;
        int _height;
        SurfaceFormat _format;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice)
        {
            _width = width;
            _height = height;
            _format = format;
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public SurfaceFormat Format
        {
            get { return _format; }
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

        public int Width
        {
            get { return _texture.Width; }
        }

        public int Height
        {
            get { return _texture.Height; }
        }

        public SurfaceFormat Format
        {
            get { return _texture.Format; }
        }

        public Texture2D GetTexture()
        {
            return _texture;
        }
    }
}
