/*
 * Builds a game-over dialog with two option bitmaps, of which only the selected one is visible,
 * and pushes it onto the canvas as soon as it is built. The menu's own input map moves the
 * selection with wrap-around. SELECT ends the current game, pops the dialog and shows the loading
 * bitmap, then either starts the loading screen or returns to the start screen. _currentSelection
 * indexes _list and is the state shared by the movement commands and SELECT.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Materials;

namespace StarterGame
{
    class GameOverMenu
    {
        GUIControl _root;

        GUIBitmap _loadingScreen;
        GUIBitmap _playAgainActive;
        GUIBitmap _playQuitGame;

        /// <summary>
        /// The order here sets the selection indices: 0 is play again and 1 is quit.
        /// </summary>
        GUIBitmap[] _list = new GUIBitmap[2];
        public int _currentSelection = 0;

        public GameOverMenu()
        {
            GUIStyle guiStyle = new GUIStyle();
            guiStyle.Focusable = true;

            GUIBitmapStyle guiBitmapStyle = new GUIBitmapStyle();
            guiBitmapStyle.SizeToBitmap = true;

            _root = new GUIControl();
            _root.Style = guiStyle;
            _root.Layer = 50;
            _root.FocusOnWake = true;
            _root.Visible = true;

            GUIBitmap GameOverText = new GUIBitmap();
            GameOverText.Style = guiBitmapStyle;
            GameOverText.HorizSizing = HorizSizing.Center;
            GameOverText.VertSizing = VertSizing.Center;
            GameOverText.Bitmap = "data\\images\\GUI\\menu\\GameOver";
            GameOverText.Visible = true;

            _loadingScreen = new GUIBitmap();
            _loadingScreen.Style = guiBitmapStyle;
            _loadingScreen.Bitmap = "data\\images\\GUI\\menu\\LoadingScreen";
            _loadingScreen.Position = new Vector2(0, 0);
            _loadingScreen.Visible = false;

            _playAgainActive = new GUIBitmap();
            _playAgainActive.Style = guiBitmapStyle;
            _playAgainActive.Bitmap = "data\\images\\GUI\\menu\\PlayAgain";
            _playAgainActive.Position = new Vector2(203, 150);
            _playAgainActive.Visible = false;

            _playQuitGame = new GUIBitmap();
            _playQuitGame.Style = guiBitmapStyle;
            _playQuitGame.Bitmap = "data\\images\\GUI\\menu\\QuitGame";
            _playQuitGame.Position = new Vector2(312, 214);
            _playQuitGame.Visible = false;


            // The two option bitmaps go into the GameOverText folder, and GameOverText goes into
            // _root.
            GameOverText.Folder = _root;
            _playAgainActive.Folder = GameOverText;
            _playQuitGame.Folder = GameOverText;

            _list[0] = _playAgainActive;
            _list[1] = _playQuitGame;

            _InitInputMap();

            // Because the constructor ends with a toggle, a new menu is on the canvas right away.
            ToggleGameOverMenu();
        }

        /// <summary>
        /// Pops _root when its folder is the canvas; otherwise pushes it and resets the selection
        /// to play again. Does nothing if _root is null.
        /// </summary>
        public void ToggleGameOverMenu()
        {
            if (_root == null)
                return;
            if (_root.Folder == GUICanvas.Instance)
            {
                GUICanvas.Instance.PopDialogControl(_root);
            }
            else
            {
                GUICanvas.Instance.PushDialogControl(_root, 50);
                _currentSelection = 0;
                _playAgainActive.Visible = true;
                _playQuitGame.Visible = false;
             }
        }

        /// <summary>
        /// Hides the current option and shows the next one; 0 goes to 1 and 1 wraps to 0 via % 2.
        /// </summary>
        public void MoveDown()
        {
            _list[_currentSelection].Visible = false;

            _currentSelection = ++_currentSelection % 2;
            _list[_currentSelection].Visible = true;
        }

        public void MoveUp()
        {
            _list[_currentSelection].Visible = false;
            // Index 0 wraps to 1; any other index is decremented.
            _currentSelection = _currentSelection > 0 ? --_currentSelection : 1;
            _list[_currentSelection].Visible = true;
        }

        /// <summary>
        /// Ends the game first if there is a manager. It then pops the menu, clears the terrain
        /// test material and the engine post processor, and shows the loading bitmap. Finally it
        /// branches on the selection: 0 shows the loading screen, and 1 loads an empty scene and
        /// returns to the start screen.
        /// </summary>
        public void SELECT()
        {
            // Delete current level
            if (Game.Instance.GameManager != null)
                Game.Instance.GameManager.EndGame(Game.Instance.SceneLoader);
            ToggleGameOverMenu();
            GarageGames.Torque.T3D.XTerrain.TerrainChunk.UseTestMaterial = false;
            TorqueEngineComponent.Instance.PostProcessor = null;
            _loadingScreen.Visible = true;

            Game.Instance.GameOverMenuOn = false;

            switch (_currentSelection)
            {
                case 0:
                    Game.Instance.ShowLoadingScreen();
                    break;
                case 1:
                    Game.Instance.LoadEmpty();
                    Game.Instance.ResetToStartScreen();
                    break;
            }
        }

        /// <summary>
        /// Two pairs of gamepad ids both map to MoveUp and MoveDown, and one id maps to SELECT; the
        /// map is attached to _root.
        /// </summary>
        protected void _InitInputMap()
        {
            InputMap inputMap = new InputMap();

            int gamepad = (int)Game.Instance.controlOfPlayer;
            inputMap.BindCommand(gamepad, 65536, MoveUp, null);
            inputMap.BindCommand(gamepad, 131072, MoveDown, null);

            inputMap.BindCommand(gamepad, 1, MoveUp, null);
            inputMap.BindCommand(gamepad, 2, MoveDown, null);

            inputMap.BindCommand(gamepad, 1024, SELECT, null);

            _root.InputMap = inputMap;
        }
    }
}
