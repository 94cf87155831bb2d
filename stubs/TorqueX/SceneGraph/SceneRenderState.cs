// Stand-in for the Torque X engine: the state passed to objects while the scene is rendered.
namespace GarageGames.Torque.SceneGraph
{
    /// <summary>
    /// What one view's scene render passes to each object: the world matrix stack and the
    /// index of the view's camera.
    /// </summary>
    public class SceneRenderState
    {
        public MatrixStack World
        {
            get { return _world; }
        }

        /// <summary>
        /// The WorldViewIndex of the camera being rendered from.
        /// </summary>
        public int WorldViewIndex
        {
            get { return _worldViewIndex; }
            set { _worldViewIndex = value; }
        }

        private MatrixStack _world = new MatrixStack();
        private int _worldViewIndex;
    }
}
