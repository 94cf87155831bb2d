// Stand-in for the XNA Framework 3.1: GraphicsDevice and its RenderState (state only; nothing is drawn).
namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        RenderState _renderState = new RenderState();

        public RenderState RenderState
        {
            get { return _renderState; }
        }
    }

    public class RenderState
    {
        bool _alphaBlendEnable;

        public bool AlphaBlendEnable
        {
            get { return _alphaBlendEnable; }
            set { _alphaBlendEnable = value; }
        }
    }
}
