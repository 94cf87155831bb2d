// Stand-in for the XNA Framework 3.1: SpriteBatch (kept for its device; nothing is drawn).
namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch
    {
        GraphicsDevice _graphicsDevice;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            _graphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return _graphicsDevice; }
        }
    }
}
