using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.T3D;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
	/// GameManager implementation that supports a single viewpoint.
	/// </summary>
	/// <remarks>
	/// This class is responsible for creating the GUI and the SceneView
	/// that follows the camera of the "Player" object. It is recommended
	/// you write a new GameManager implementation if you need to deviate
	/// from the functionality provided by this class.
	/// </remarks> 
    public class BasicGameManager : GameManager
	{
        private GUISceneview _sceneView;

        protected override void _CreateGUI()
        {
            var player = TorqueObjectDatabase.Instance.FindObject<TorqueObject>("Player");
            // If the "Player" object or its camera is missing, the method returns before
            // base._CreateGUI. No view or FPS text is made, and the canvas content is not set.
            if (player == null)
            {
                return;
            }
            var camera = player.Components.FindComponent<T3DCameraComponent>();
            if (camera == null)
            {
                return;
            }

            _sceneView = new GUISceneview();
            _sceneView.Style = new GUIStyle();
            _sceneView.Position = new Vector2(0.0f, 0.0f);
            // The view covers the full canvas from the origin, matching the canvas size at
            // creation time.
            _sceneView.Size = GUICanvas.Instance.Size;
            _sceneView.Visible = true;
            _sceneView.Layer = 0;
            _sceneView.Folder = ViewContainer;
            _sceneView.Camera = camera;

            ViewContainer.BringObjectToFront(_sceneView);

            base._CreateGUI();
        }

        protected override void _DestroyGUI()
        {
            // Base teardown clears the canvas content first. The view is then flagged for
            // deletion, though the field still refers to it.
            base._DestroyGUI();
            if (_sceneView != null)
            {
                _sceneView.MarkForDelete = true;
            }
        }
    }
}
