// Stand-in for the Torque X engine: a control that shows the 3D scene from a camera.
using GarageGames.Torque.Materials;
using GarageGames.Torque.T3D;

namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Shows the scene seen by Camera, then runs PostProcessor over it. The canvas does both
    /// each frame while the view is visible.
    /// </summary>
    public class GUISceneview : GUIControl
    {
        public T3DCameraComponent Camera
        {
            get { return _camera; }
            set { _camera = value; }
        }

        /// <summary>
        /// Post processor run over this view each frame; null for none.
        /// </summary>
        public PostProcessor PostProcessor
        {
            get { return _postProcessor; }
            set { _postProcessor = value; }
        }

        private T3DCameraComponent _camera;
        private PostProcessor _postProcessor;
    }
}
