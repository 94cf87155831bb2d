using System.Collections.Generic;

using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StarterGame
{
	/// <summary>
	/// Base class for GameManagers.
	/// </summary>
	/// <remarks>
	/// BasicGameManager is the provided implementation. This base class loads
	/// levels, tracks the views in the view container, and provides optional
	/// GUI support for rendering frame rate information.
	/// Concrete subclasses should override _CreateGUI() and _DestroyGUI().
	/// By default the player count passed to the game type is 2; set
	/// PlayerCount to provide an alternative value.
	/// </remarks>
    public abstract class GameManager
    {
        /// <summary>
        /// This value is passed to GameType.StartGame when a game starts, unless PlayerCount is
        /// changed first.
        /// </summary>
        private int _playerCount = 2;
        private bool _showFPS;
        private GUIControl _viewContainer;
        private GUIText _fpsText;
        private string _currentLevel = string.Empty;
        private GameType _gameType;
        private bool _gameStarted;
        /// <summary>
        /// One list is reused by every GetNearestViewDistance call and cleared each time, so no new
        /// list is allocated per query.
        /// </summary>
        private List<GUISceneview> _sceneViews = new List<GUISceneview>(4);

        /// <summary>
        /// the gametype for this gamemanager
        /// </summary>
        public GameType GameType
        {
            get { return _gameType; }
            set
            {
                // Setting a game type also gives it a reference back to this manager. Setting null
                // only clears the field and leaves the old game type's reference untouched.
                _gameType = value;
                if (_gameType != null)
                {
                    _gameType.GameManager = this;
                }
            }
        }


        /// <summary>
        /// shows or hides the FPS counter
        /// </summary>
        public bool ShowFPS
        {
            get { return _showFPS; }
            set
            {
                _showFPS = value;
            }
        }
        
        /// <summary>
        /// the view container for the gui control
        /// </summary>
        public GUIControl ViewContainer
        {
            get
            {
                // The container is built on first access and then reused. Later calls return the
                // same control.
                if (_viewContainer == null)
                {
                    _viewContainer = new GUIControl();
                    _viewContainer.Style = new GUIStyle();
                    _viewContainer.Name = "ViewContainer";
                }
                return _viewContainer;
            }
        }


        /// <summary>
        /// the number of players passed to the game type when a game starts
        /// </summary>
        public virtual int PlayerCount
        {
            get { return _playerCount; }
            set { _playerCount = value; }
        }

        /// <summary>
        /// begins a game by loading the specified level
        /// </summary>
        /// <param name="loader">scene loader instance</param>
        /// <param name="level">name of scene to load (excluding tqd path or file extension)</param>
        public virtual void StartGame(SceneLoader loader, string level)
        {
            // This must run before the level path below is overwritten, so the previous level is
            // the one unloaded. When no game is running, EndGame returns at once.
            EndGame(loader); // just to be sure
            _gameStarted = true;
            // For example, "Arena" becomes "data\levels\Arena.txscene". The full path is kept so
            // EndGame unloads the same file.
            _currentLevel = "data\\levels\\" + level + ".txscene";
            loader.Load(_currentLevel);
            if (_gameType != null)
            {
                // The game type starts only after the level has loaded, so scene objects already
                // exist.
                _gameType.StartGame(_playerCount);
            }
            GUICanvas.Instance.OnPreRender();
            _CreateGUI();
        }

        /// <summary>
        /// ends the game by unloading the level
        /// </summary>
        /// <param name="loader">scene loader instance</param>
        public virtual void EndGame(SceneLoader loader)
        {
            // The flag makes repeat calls do nothing, so EndGame can be called twice without
            // unloading twice.
            if (!_gameStarted)
            {
                return;
            }
            _gameStarted = false;
            // Teardown runs in reverse of StartGame: GUI first, then the game type, then the
            // level.
            _DestroyGUI();
            if (_gameType != null)
            {
                _gameType.EndGame();
            }
            loader.Unload(_currentLevel);
        }

        /// <summary>
        /// Gets the distance from the nearest scene camera
        /// </summary>
        /// <param name="position">position to determine distance from camera</param>
        /// <returns>nearest camera distance</returns>
        public virtual float GetNearestViewDistance(Vector3 position)
        {
            // This reads the field directly, so the container must already exist through
            // ViewContainer.
            int count = _viewContainer.GetNumObjects();
            _sceneViews.Clear();
            for (int i = 0; i < count; i++)
            {
                var sceneView = _viewContainer.GetObject(i) as GUISceneview;
                // Children that are not scene views, such as the FPS text, are skipped.
                if (sceneView != null)
                {
                    _sceneViews.Add(sceneView);
                }
            }
            // With no scene views this stays at float.MaxValue, which is then returned.
            float nearestDistance = float.MaxValue;
            foreach (var sceneView in _sceneViews)
            {
                float distance = Vector3.Distance(sceneView.Camera.Transform.Translation, position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                }
            }
            return nearestDistance;
        }

        /// <summary>
        /// called to create GUI dynamically after setting the desired player count
		/// <example>
		/// <code language="C#">
        /// protected override void _CreateGUI()
        /// {
        ///     // Middle
        ///     message = new PlayerMessageGUI();
        ///     Vector2 player1Position = new Vector2(0, 0);
        ///     Vector2 sceneViewSize = GUICanvas.Instance.Size;
        ///     message.Style = new GUIStyle();
        ///     message.Position = new Vector2(player1Position.X, player1Position.Y);
        ///     message.Size = new Vector2(sceneViewSize.X, sceneViewSize.Y);
        ///     message.Visible = true;
        ///     message.Layer = 0;
        ///     message.Folder = ViewContainer;
        /// 
        ///     ViewContainer.BringObjectToFront(message);
        /// 
        ///     base._CreateGUI();
        /// }
		/// </code>
		/// </example>
        /// </summary>
        protected virtual void _CreateGUI()
        {
            if (_showFPS)
            {
                // fps text
                _fpsText = new FPSText();

                _fpsText.Style = new GUITextStyle();
                ((GUITextStyle)_fpsText.Style).FontType = "Arial18";
                ((GUITextStyle)_fpsText.Style).TextColor[CustomColor.ColorBase] = Color.Yellow;
                _fpsText.Size = new Vector2(30, 20);
                _fpsText.Text = "Test";
                _fpsText.Folder = ViewContainer;
                // Pushing to the back puts the FPS text behind views added with
                // BringObjectToFront.
                ViewContainer.PushObjectToBack(_fpsText);
                _fpsText.Visible = true;
            }

            // The container is set as canvas content only after its children are added. This runs
            // whether or not the FPS text was created.
            GUICanvas.Instance.SetContentControl(ViewContainer);
        }

        protected virtual void _DestroyGUI()
        {
            // make sure this gets destroyed
            if (_fpsText != null)
                _fpsText.MarkForDelete = true;
            _fpsText = null;

            // Detaching the content removes the whole container, views included, from the canvas.
            GUICanvas.Instance.SetContentControl(null);
        }
    }
}
