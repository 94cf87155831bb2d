/*
 * Builds a pause menu of five highlight bitmaps on a centred frame, and lets one controller move a
 * single highlight through them and act on the chosen item. The constructor lays out the controls,
 * binds input, then calls ToggleMenu, which pushes the menu onto the GUI canvas. ToggleMenu calls
 * TogglePause on both push and pop, so from the unpaused start the engine's time scale is 0 while
 * the menu is on the canvas and 1 while it is off. _currentSelection indexes _list and is shared
 * by MoveUp, MoveDown and SELECT; each push resets it to the first item.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Materials;

namespace StarterGame
{

    /// <summary>
    /// What goes on and off the canvas is _root, not this object; the class holds the controls, the
    /// selection and the bindings that act on them.
    /// </summary>
    class GameMenu : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// Tracks whether the menu is on the canvas, since ToggleMenu flips it on every push and
        /// pop; it starts false, so the first push pauses.
        /// </summary>
        private bool _paused = false;
        private GUIControl _root;
        /// <summary>
        /// One highlight bitmap per menu item; hiding the old one and showing the new one is how
        /// the selection is shown, so at most one of the five in _list is visible once the menu has
        /// opened.
        /// </summary>
        public GUIBitmap _playGameActive;
        public GUIBitmap _howToPlayActive;
        public GUIBitmap _highScoresActive;
        public GUIBitmap _creditsActive;
        public GUIBitmap _exitActive;
        /// <summary>
        /// Created only in trial mode and null in the full version, so each use is guarded by a
        /// trial-mode or null check.
        /// </summary>
        public GUIBitmap _demoActive;

        public GameMenu()
        {
            // The root is focusable and takes focus on wake, which lets the input map attached to
            // _root in _InitInputMap receive the controller once the menu is pushed.
            GUIStyle rootStyle = new GUIStyle();
            rootStyle.Focusable = true;

            // This one style object is shared by the frame and every item bitmap, so the
            // PreserveAspectRatio change made below applies to all of them.
            GUIBitmapStyle baseFrameStyle = new GUIBitmapStyle();
            baseFrameStyle.SizeToBitmap = true;

            // Build GUI
            _root = new GUIControl();
            _root.Style = rootStyle;
            // Same layer that ToggleMenu passes to PushDialogControl.
            _root.Layer = 50;
            _root.FocusOnWake = true;
            _root.Visible = true;

            GUIBitmap baseFrame = new GUIBitmap();
            baseFrame.Style = baseFrameStyle;
            this.Name = "GuiBaseFrame";
            baseFrameStyle.PreserveAspectRatio = false;
            baseFrame.HorizSizing = HorizSizing.Center;
            baseFrame.VertSizing = VertSizing.Center;

            baseFrame.Bitmap = "data\\images\\GUI\\menu\\baseframe";
            baseFrame.Visible = true;

            // Item bitmaps start hidden; ToggleMenu shows only the first one when the menu opens.
            _playGameActive = new GUIBitmap();
            _playGameActive.Style = baseFrameStyle;
            _playGameActive.Bitmap = "data\\images\\GUI\\menu\\btn_play";
            _playGameActive.Position = new Vector2(212f,138f);
            _playGameActive.Visible = false;

            _howToPlayActive = new GUIBitmap();
            _howToPlayActive.Style = baseFrameStyle;
            _howToPlayActive.Bitmap = "data\\images\\GUI\\menu\\btn_how";
            _howToPlayActive.Position = new Vector2(192f, 200f);
            _howToPlayActive.Visible = false;

            _highScoresActive = new GUIBitmap();
            _highScoresActive.Style = baseFrameStyle;
            _highScoresActive.Bitmap = "data\\images\\GUI\\menu\\btn_highscores";
            _highScoresActive.Position = new Vector2(203f, 258f);
            _highScoresActive.Visible = false;

            _creditsActive = new GUIBitmap();
            _creditsActive.Style = baseFrameStyle;
            _creditsActive.Bitmap = "data\\images\\GUI\\menu\\btn_credits";
            _creditsActive.Position = new Vector2(220f, 321f);
            _creditsActive.Visible = false;

            // The fifth slot depends on the license: the full version gets a start-screen
            // highlight, while trial mode gets an always-visible buy base image plus a buy
            // highlight placed at the same position.
            if (!Guide.IsTrialMode)
            {
                _exitActive = new GUIBitmap();
                _exitActive.Style = baseFrameStyle;
                _exitActive.Bitmap = "data\\images\\GUI\\menu\\btn_startscreen";
                _exitActive.Position = new Vector2(220f, 374f);
                _exitActive.Visible = false;
            }
            else
            {
                _demoActive = new GUIBitmap();
                _demoActive.Style = baseFrameStyle;
                _demoActive.Bitmap = "data\\images\\GUI\\menu\\btn_buybase";
                _demoActive.Position = new Vector2(220f, 374f);
                _demoActive.Visible = true;

                _exitActive = new GUIBitmap();
                _exitActive.Style = baseFrameStyle;
                _exitActive.Bitmap = "data\\images\\GUI\\menu\\btn_buy";
                _exitActive.Position = new Vector2(220f, 374f);
                _exitActive.Visible = false;
            }

            // The frame hangs under _root and every item hangs under the frame, so pushing or
            // popping _root takes the whole tree with it.
            baseFrame.Folder = _root;

            _playGameActive.Folder = baseFrame;
            _howToPlayActive.Folder = baseFrame;
            _highScoresActive.Folder = baseFrame;
            _creditsActive.Folder = baseFrame;
            // _demoActive exists only in trial mode, hence the guard.
            if (Guide.IsTrialMode)
            {
                _demoActive.Folder = baseFrame;
            }
            _exitActive.Folder = baseFrame;

            // Slot order must match the PLAY..EXIT constants, because SELECT switches on the same
            // index that MoveUp and MoveDown walk.
            _list[0] = _playGameActive;
            _list[1] = _howToPlayActive;
            _list[2] = _highScoresActive;
            _list[3] = _creditsActive;
            _list[4] = _exitActive;

            // Needs _root to be built first, because the new input map is attached to it.
            _InitInputMap();

            // Opens the menu and pauses the game as soon as the menu is created.
            ToggleMenu();
        }

        /// <summary>
        /// Left empty, so the menu does nothing when the main screen wakes.
        /// </summary>
        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }

        /// <summary>
        /// Sets the engine time scale to 0 when paused and 1 when not; within this class it is
        /// called only from ToggleMenu, alongside each push or pop.
        /// </summary>
        public void TogglePause()
        {
            _paused = !_paused;
            if (_paused)
            {
                Game.Instance.Engine.GameTimeScale = 0.0f;
            }
            else
            {
                Game.Instance.Engine.GameTimeScale = 1.0f;
            }
        }

        public void QuitGameMenu()
        {
            Game.Instance.ResetToMenu();
        }

        public void ClearLevel()
        {
            // Used by the CREDITS and full-version EXIT choices before leaving the current level.
            Game.Instance.nextNPCSpawn = 0.0f;

            SceneLoader scene = new SceneLoader();
            scene.UnloadLastScene();
        }

        public void ToggleMenu()
        {
            // Does nothing while the game-over menu is up, or before the constructor has built
            // _root; in those cases neither the canvas nor the pause state changes.
            if (Game.Instance.GameOverMenuOn)
            {
                return;
            }
            if (_root == null)
            {
                return;
            }

            // Special-purpose function that pops a dialog off the GUICanvas if it's already on it, or pushes it on if it's not.
            if (_root.Folder == GUICanvas.Instance)
            {
                GUICanvas.Instance.PopDialogControl(_root);
                TogglePause();
            }
            else
            {
                // This also removes any old captured control, so capture requests should be done after pushing controls, not before
                GUICanvas.Instance.PushDialogControl(_root, 50);

                // Each opening starts on the first item with only its highlight shown, whatever
                // was selected when the menu last closed.
                _currentSelection = PLAY;
                _playGameActive.Visible = true;
                _howToPlayActive.Visible = false;
                _highScoresActive.Visible = false;
                _creditsActive.Visible = false;
                _exitActive.Visible = false;

                // Quit demo button invisible if full version
                if (!Guide.IsTrialMode && _demoActive != null && _demoActive.Visible == true)
                {
                    // Covers a purchase made during a trial: the next time the menu opens, the
                    // trial layout built at construction is swapped for the full-version one.
                    _demoActive.Visible = false;
                    _exitActive.Bitmap = "data\\images\\GUI\\menu\\btn_startscreen";
                }

                TogglePause();
            }
                
        }

        public void MoveDown()
        {
            // Wraps from the last item to the first: with 5 items, index 4 becomes (4+1)%5 = 0.
            _list[_currentSelection].Visible = false;
            _currentSelection = (++_currentSelection) % MaxItems;
            _list[_currentSelection].Visible = true;
        }

        public void MoveUp()
        {
            _list[_currentSelection].Visible = false;
            // Wraps the other way: index 0 goes to MaxItems-1 = 4, and any other index goes down
            // by one.
            _currentSelection = (_currentSelection > 0) ? (--_currentSelection) : (MaxItems-1);
            _list[_currentSelection].Visible = true;
        }

        public void SELECT()
        {
            // SELECT is bound to A on _root's input map, so the menu is open here; this call pops
            // it and unpauses before the chosen action. The post-processor is then cleared for
            // every choice.
            ToggleMenu();
            TorqueEngineComponent.Instance.PostProcessor = null;

            switch (_currentSelection)
            {
                // Ends any running game, shows the loading screen, and resets the weapon-offer
                // flags and ammo counts for a fresh run.
                case PLAY:
                    if (Game.Instance.GameManager != null)
                    {
                        Game.Instance.GameManager.EndGame(Game.Instance.SceneLoader);
                    }
                    Game.Instance.ShowLoadingScreen();
                    Game.Instance.shotGunOffered = false;
                    Game.Instance.revolverGunOffered = false;
                    Game.Instance.revolverGunDualOffered = false;
                    Game.Instance.revolverAmount = 7;
                    Game.Instance.revolverDualAmount = 13;
                    Game.Instance.shotgunAmount = 4;
                    Game.Instance.machinegunAmount = 51;
                    Game.Instance.grenadeAmount = 4;              
                    break;
                case HOW_TO_PLAY:
                    if (Game.Instance.GameManager != null)
                    {
                        Game.Instance.GameManager.EndGame(Game.Instance.SceneLoader);
                    }
                    Game.Instance.HowToPlay();
                    break;
                // Ends any running game, then hands off to Game.Instance.Credits.
                case HIGH_SCORES:
                    if (Game.Instance.GameManager != null)
                    {
                        Game.Instance.GameManager.EndGame(Game.Instance.SceneLoader);
                    }
                    Game.Instance.Credits();
                    break;
                // Ends any running game, unloads the level and exits the engine.
                case CREDITS:
                    if (Game.Instance.GameManager != null)
                    {
                        Game.Instance.GameManager.EndGame(Game.Instance.SceneLoader);
                    }
                    ClearLevel();
                    TorqueEngineComponent.Instance.Exit();
                    break;
                case EXIT:
                    // In trial mode the controlling pad needs a gamer signed in to Live; without
                    // one, an OK-only alert is shown. With purchase privilege the marketplace
                    // opens, and a signed-in gamer without that privilege gets no response.
                    if (Guide.IsTrialMode)
                    {
                        if (Gamer.SignedInGamers[Game.Instance.controlOfPlayer] == null || !Gamer.SignedInGamers[Game.Instance.controlOfPlayer].IsSignedInToLive)
                        {
                            String title = "Can't Make the Purchase!", text = "To purchase the game, you must sign in a gamer with an Xbox Live account.";
                            System.Collections.Generic.List<String> buttons = new System.Collections.Generic.List<String>();
                            buttons.Add("OK");

                            Guide.BeginShowMessageBox(title, text, buttons, 0, MessageBoxIcon.Alert,
                                null, null);
                        }
                        else if (Gamer.SignedInGamers[Game.Instance.controlOfPlayer].Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace(Game.Instance.controlOfPlayer);
                        }
                    }

                    // Full version only: unload the level and return to the start screen. In trial
                    // mode the level stays loaded.
                    if (!Guide.IsTrialMode)
                    {
                        ClearLevel();
                        Game.Instance.ResetToStartScreen();
                    }
                    break;
            }
        }

        protected void _InitInputMap()
        {
            // Maps PlayerIndex One to Four onto 0 to 3; any other value keeps 0.
            int indexOfPlayer = 0;
            if (Game.Instance.controlOfPlayer == PlayerIndex.One)
            {
                indexOfPlayer = 0;
            }
            else if (Game.Instance.controlOfPlayer == PlayerIndex.Two)
            {
                indexOfPlayer = 1;
            }
            else if (Game.Instance.controlOfPlayer == PlayerIndex.Three)
            {
                indexOfPlayer = 2;
            }
            else if (Game.Instance.controlOfPlayer == PlayerIndex.Four)
            {
                indexOfPlayer = 3;
            }
            GarageGames.Torque.Sim.InputMap input = new GarageGames.Torque.Sim.InputMap();
            // B is bound on InputMap.Global rather than on _root's map, which lets it reach
            // ToggleMenu while the menu is closed. Navigation and A go on _root's own map and act
            // only through the menu.
            if (indexOfPlayer >= 0)
            {
                InputMap.Global.BindCommand(indexOfPlayer, InputButtonB, ToggleMenu, null);
            }
            input.BindCommand(indexOfPlayer, InputDPadUp, MoveUp, null);
            input.BindCommand(indexOfPlayer, InputDPadDown, MoveDown, null);
            input.BindCommand(indexOfPlayer, InputLeftStickUp, MoveUp, null);
            input.BindCommand(indexOfPlayer, InputLeftStickDown, MoveDown, null);
            input.BindCommand(indexOfPlayer, InputButtonA, SELECT, null);

            _root.InputMap = input;
        }

        // Variables
        private int _currentSelection;
        /// <summary>
        /// Indexed by _currentSelection in 0..MaxItems-1; the array size matches MaxItems.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[5];

         // Constants
        private const int PLAY = 0;
        private const int HOW_TO_PLAY = 1;
        private const int HIGH_SCORES = 2;
        private const int CREDITS = 3;
        private const int EXIT = 4;
        private const int MaxItems = 5;

        /// <summary>
        /// Input codes handed to BindCommand in _InitInputMap.
        /// </summary>
        private const int InputLeftStickUp = 1;
        private const int InputLeftStickDown = 2;
        private const int InputButtonB = 16;
        private const int InputButtonA = 1024;
        private const int InputDPadUp = 65536;
        private const int InputDPadDown = 131072;
    }
}
