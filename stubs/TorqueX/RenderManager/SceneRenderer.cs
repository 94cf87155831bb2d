// Stand-in for the Torque X engine: the scene renderer, holder of the render manager.
namespace GarageGames.Torque.RenderManager
{
    public class SceneRenderer
    {
        /// <summary>
        /// The render manager that draws screen quads.
        /// </summary>
        public static SceneRenderManager RenderManager
        {
            get { return _renderManager; }
        }

        private static SceneRenderManager _renderManager = new SceneRenderManager();
    }
}
