// Stand-in for the XNA Framework 3.1: SpriteBatch (nothing is drawn).
namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }
    }
}
