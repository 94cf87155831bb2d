/*
 * Builds a quit dialog: a focusable root holding a centered frame with two option bitmaps, driven
 * by the controlling player's gamepad. ToggleQuitGameMenu pushes the root onto the canvas or pops
 * it when it is already there, and the constructor opens it at once. MoveUp and MoveDown swap
 * which option bitmap is visible, wrapping at both ends, and SELECT closes the dialog and, on
 * QUIT, ends the run.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// Two-item dialog: quit to the start screen, or go back. The selected item is the one whose
    /// bitmap is visible.
    /// </summary>
    class QuitGameMenu
    {
        /// <summary>
        /// The root's Folder tells ToggleQuitGameMenu whether the dialog is currently open on the
        /// canvas.
        /// </summary>
        GUIControl _root;

        GUIBitmap _quitActive;
        GUIBitmap _backActive;

        /// <summary>
        /// Index matches _currentSelection: QUIT or BACK.
        /// </summary>
        GUIBitmap[] _list = new GUIBitmap[MaxItems];
        /// <summary>
        /// Reset to QUIT each time the dialog opens; MoveUp and MoveDown keep it within 0 to
        /// MaxItems - 1.
        /// </summary>
        public int _currentSelection = QUIT;

        public QuitGameMenu()
        {
            GUIStyle guiStyle = new GUIStyle();
            guiStyle.Focusable = true;

            GUIBitmapStyle guiBitmapStyle = new GUIBitmapStyle();
            guiBitmapStyle.SizeToBitmap = true;

            _root = new GUIControl();
            _root.Style = guiStyle;
            _root.Layer = 50;
            // FocusOnWake gives the root focus when it is shown, so its InputMap receives the
            // gamepad commands.
            _root.FocusOnWake = true;
            _root.Visible = true;

            GUIBitmap frame = new GUIBitmap();
            frame.Style = guiBitmapStyle;
            frame.HorizSizing = HorizSizing.Center;
            frame.VertSizing = VertSizing.Center;
            frame.Bitmap = "data\\images\\GUI\\menu\\QuitFrame";
            frame.Visible = true;

            _quitActive = new GUIBitmap();
            _quitActive.Style = guiBitmapStyle;
            _quitActive.Bitmap = "data\\images\\GUI\\menu\\QuitGame";
            // Positions are relative to the frame, the folder of both options.
            _quitActive.Position = new Vector2(312, 150);
            _quitActive.Visible = false;

            _backActive = new GUIBitmap();
            _backActive.Style = guiBitmapStyle;
            _backActive.Bitmap = "data\\images\\GUI\\menu\\GoBack";
            _backActive.Position = new Vector2(312, 214);
            _backActive.Visible = false;

            frame.Folder = _root;
            _quitActive.Folder = frame;
            _backActive.Folder = frame;

            _list[QUIT] = _quitActive;
            _list[BACK] = _backActive;

            _InitInputMap();

            // A new root has no folder yet, so this call opens the dialog.
            ToggleQuitGameMenu();
        }

        public void ToggleQuitGameMenu()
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
                // Each opening resets the highlight to QUIT, whatever was chosen before.
                _currentSelection = QUIT;
                _quitActive.Visible = true;
                _backActive.Visible = false;
            }
        }

        public void MoveDown()
        {
            _list[_currentSelection].Visible = false;
            // Example: from BACK (1), (1 + 1) % 2 gives 0, so moving down wraps to QUIT.
            _currentSelection = (_currentSelection + 1) % MaxItems;
            _list[_currentSelection].Visible = true;
        }

        public void MoveUp()
        {
            _list[_currentSelection].Visible = false;
            // From QUIT (0) this wraps to MaxItems - 1, which is BACK.
            _currentSelection = _currentSelection > 0 ? _currentSelection - 1 : MaxItems - 1;
            _list[_currentSelection].Visible = true;
        }

        /// <summary>
        /// Closes the dialog; quitting also ends the run and goes to the start screen.
        /// </summary>
        public void SELECT()
        {
            // The dialog is popped before the selection is acted on, so choosing BACK only closes
            // it.
            ToggleQuitGameMenu();

            if (_currentSelection == QUIT)
            {
                // With no game manager, EndGame is skipped, but the return to the start screen
                // still runs.
                if (Game.Instance.GameManager != null)
                    Game.Instance.GameManager.EndGame(Game.Instance.SceneLoader);
                TorqueEngineComponent.Instance.PostProcessor = null;
                Game.Instance.LoadEmpty();
                Game.Instance.ResetToStartScreen();
            }
        }

        protected void _InitInputMap()
        {
            InputMap inputMap = new InputMap();

            // Commands are bound only for the controlling player's gamepad; controlOfPlayer is
            // cast to that gamepad number.
            int gamepad = (int)Game.Instance.controlOfPlayer;
            inputMap.BindCommand(gamepad, InputDPadUp, MoveUp, null);
            inputMap.BindCommand(gamepad, InputDPadDown, MoveDown, null);
            inputMap.BindCommand(gamepad, InputLeftStickUp, MoveUp, null);
            inputMap.BindCommand(gamepad, InputLeftStickDown, MoveDown, null);
            inputMap.BindCommand(gamepad, InputButtonA, SELECT, null);

            _root.InputMap = inputMap;
        }

        // Constants
        private const int QUIT = 0;
        private const int BACK = 1;
        private const int MaxItems = 2;

        private const int InputLeftStickUp = 1;
        private const int InputLeftStickDown = 2;
        private const int InputButtonA = 1024;
        private const int InputDPadUp = 65536;
        private const int InputDPadDown = 131072;
    }
}
