/*
 * Splits the canvas into one scene view per player, optionally adds a crosshair and HUD controls
 * to each, and links human players to those views and to cloned free cameras. Views are built from
 * _CreateGUI and torn down from _DestroyGUI and EndGame. StartGame calls _AssignSceneViews, which
 * finds each view by the name _sceneViewName plus a local index and records it in
 * _playerSceneViewAssignments under the player's index. The public update methods look a player's
 * view up in that map, find a HUD control by name inside it, and return without doing anything if
 * the key, the view or the control is missing. Values recorded while building the HUD, such as the
 * full health bar width and the kills text start position, are later read by those update methods.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.SFX;
using GarageGames.Torque.XNA;
using GarageGames.Torque.T3D;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StarterGame
{
    public class FPSGameManager : GameManager
    {
        #region Public properties

        /// <summary>
        /// The template for the free cameras
        /// </summary>
        public string FreeCameraTemplateName
        {
            get { return _freeCameraTemplateName; }
            set { _freeCameraTemplateName = value; }
        }

        /// <summary>
        /// Looked up by FreeCameraTemplateName on the first read and cached. A renamed template is
        /// not picked up once a lookup has succeeded, but a null result is retried on the next
        /// read.
        /// </summary>
        public TorqueObject FreeCameraTemplate
        {
            get
            {
                if (_freeCameraTemplate == null)
                {
                    _freeCameraTemplate = TorqueObjectDatabase.Instance.FindObject<TorqueObject>(_freeCameraTemplateName);
                }
                return _freeCameraTemplate;
            }
        }

        /// <summary>
        /// True if the HUD should be managed.
        /// </summary>
        public bool CreateHUD
        {
            // Only read while the scene views are being built, so changing it afterwards has no
            // effect until the views are rebuilt.
            get { return _createHUD; }
            set { _createHUD = value; }
        }

        /// <summary>
        /// Turn off to not show the crosshair in the GUI
        /// </summary>
        public bool CreateCrosshair
        {
            // Like CreateHUD, this is only read while the views are being built.
            get { return _showCrosshair; }
            set { _showCrosshair = value; }
        }

        #endregion

        #region Core overrides
        /// <summary>
        /// We also want to assign scene views when starting here.
        /// </summary>
        public override void StartGame(SceneLoader loader, string level)
        {
            // Assignment runs after the base start and reads the player list from GameType. It
            // finds the views that _CreateSceneViews named.
            base.StartGame(loader, level);
            _AssignSceneViews();
        }

        public override void EndGame(SceneLoader loader)
        {
            // Views are released and the assignment map cleared before the base end.
            // Dictionary.Add in _AssignSceneViews would throw on a player index left over from an
            // earlier game.
            _DestroySceneViews();
            base.EndGame(loader);

        }

        #endregion

        #region Public interface
        /// <summary>
        /// Update the player's health indicator.
        /// </summary>
        public virtual void UpdatePlayerHealth(int playerIndex, float health)
        {
            // Find the sceneview.
            if (!_playerSceneViewAssignments.ContainsKey(playerIndex))
            {
                return;
            }
            // The stored view can be null, because _AssignSceneViews stores whatever the name
            // lookup returned.
            GUISceneview guiView = _playerSceneViewAssignments[playerIndex];
            if (guiView == null)
            {
                return;
            }
            // Find the health bar.
            GUIBitmap health_bar = guiView.FindObject("HealthBar", true) as GUIBitmap;
            if (health_bar == null)
            {
                return;
            }
            // Calculate a new size.
            Vector2 size = health_bar.Size;
            // Health is taken as a percentage of 100. For example, 50 gives 350 * 0.5 = 175
            // pixels, and 100 gives the full 350.
            size.X = _maxHealthBarWidth * (health / 100.0f);
            // Health above 100 makes the bar wider than 350, and negative health gives a negative
            // width, which falls under the hiding test below.
            health_bar.Size = size;
            // Hide unless some width is showing.
            if (size.X < 8)
            {
                // With the 350 pixel bar, health 2 gives 7 pixels and is hidden, while health 3
                // gives 10.5 pixels and is shown.
                health_bar.Visible = false;
            }
            else
            {
                health_bar.Visible = true;
            }
        }

        /// <summary>
        /// Shows or hides the "FlagIndicator" bitmap, which starts hidden when the HUD is built.
        /// </summary>
        public virtual void UpdatePlayerHasFlag(int playerIndex, bool hasFlag)
        {
            // Find the sceneview.
            if (!_playerSceneViewAssignments.ContainsKey(playerIndex))
            {
                return;
            }
            GUISceneview guiView = _playerSceneViewAssignments[playerIndex];
            if (guiView == null)
            {
                return;
            }
            // Find the flag icon.
            GUIBitmap flag_icon = guiView.FindObject("FlagIndicator", true) as GUIBitmap;
            if (flag_icon == null)
            {
                return;
            }
            flag_icon.Visible = hasFlag;
        }

        /// <summary>
        /// Update a player's kill count
        /// </summary>
        public virtual void UpdatePlayerKills(int playerIndex, int kills, bool additive)
        {
            // Find the sceneview.
            if (!_playerSceneViewAssignments.ContainsKey(playerIndex))
            {
                return;
            }
            GUISceneview guiView = _playerSceneViewAssignments[playerIndex];
            if (guiView == null)
            {
                return;
            }

            // Find the kills indicator.
            GUIText killsIndicator = guiView.FindObject("KillsIndicator", true) as GUIText;
            if (killsIndicator == null)
            {
                return;
            }

            if (additive)
            {
                //So the value will be added instead of reset
                //to alleviate the system from tallying up the total kill count
                //only to have it reset due to the round ending.
                int tempKills = 0;
                // The current text is parsed as the running total. It starts as "0", so a shown
                // "3" plus kills 2 displays "5". Int32.Parse throws if the text is not an integer.
                tempKills = Int32.Parse(killsIndicator.Text);
                kills += tempKills;
            }

            killsIndicator.Text = kills.ToString();

            // At two or more digits the text moves 5 pixels left of the position recorded at
            // creation. Because it is computed from that stored value, repeated calls do not
            // drift.
            if (kills >= 10)
            {
                Vector2 newPos = killsIndicator.Position;
                newPos.X = _killStartingXPosition - 5f;
                killsIndicator.Position = newPos;
            }
        }

        /// <summary>
        /// Get the local view matching this index
        /// </summary>
        public virtual GUISceneview GetPlayerSceneview(int playerIndex)
        {
            // Returns null for any player without an assigned view, such as a player that is not
            // human.
            if (!_playerSceneViewAssignments.ContainsKey(playerIndex))
            {
                return null;
            }
            else
            {
                return _playerSceneViewAssignments[playerIndex];
            }
        }

        #endregion

        #region Internal event handlers

        protected override void _CreateGUI()
        {
            // The per-player views are created before the base GUI is built.
            _CreateSceneViews();
            base._CreateGUI();
        }

        protected override void _DestroyGUI()
        {
            // The base GUI is torn down first, then the per-player views are marked for deletion.
            base._DestroyGUI();
            _DestroySceneViews();
        }

        #endregion

        #region Protected helpers

        /// <summary>
        /// Overridable so that it can be adjusted for subclasses.
        /// </summary>
        protected virtual void _CreateSceneViews()
        {
            // Defaults
            GUIStyle style = new GUIStyle();
            GUIBitmapStyle bmStyle = new GUIBitmapStyle();
            GUIBitmapStyle bmStyleCustom = new GUIBitmapStyle();
            // Controls with this style take their size from their bitmap unless a Size is set, as
            // the health bar does.
            bmStyleCustom.SizeToBitmap = true;
            GUITextStyle textStyle = new GUITextStyle();
            textStyle.FontType = @"data\fonts\Impact30.spritefont";
            textStyle.SizeToText = true;
            // An alpha of 191 out of 255 draws the HUD text in white at about 75% opacity.
            textStyle.TextColor[CustomColor.ColorBase] = new Color(255, 255, 255, 191);

            Vector2 totalStartPos = new Vector2(0, 0);
            Vector2 totalViewSize = GUICanvas.Instance.Size;

            // How many columns will we create?
            int viewColumns = 1;
            // Columns and rows are chosen separately. For example, 1 player gives 1x1 and 2
            // players are stacked vertically in 1x2. 3 or 4 players give 2x2, 5 or 6 give 2
            // columns by 3 rows, and 7 or more give 3x3. Cells left over stay empty.
            if (PlayerCount > 6)
            {
                viewColumns = 3;
            }
            else if (PlayerCount > 2)
            {
                viewColumns = 2;
            }

            // Divide up the screen evenly.
            float viewWidth = totalViewSize.X / viewColumns;

            // How many rows?
            int viewRows = 1;
            if (PlayerCount > 4)
            {
                viewRows = 3;
            }
            else if (PlayerCount > 1)
            {
                viewRows = 2;
            }

            // Divide up the screen evenly.
            float viewHeight = totalViewSize.Y / viewRows;

            // The start pos, start at the top new row every few.
            float curCol = totalStartPos.X;
            float curRow = totalStartPos.Y;
            for (int i = 0; i < PlayerCount; ++i)
            {
                // Create a sceneview that uses the global scene window
                GUISceneview view = new GUISceneview();
                view.Style = style;
                // The name ends with the loop index, which _AssignSceneViews rebuilds from its
                // count of human players to find the view. The two naming schemes must stay in
                // step.
                view.Name = _sceneViewName + i;
                view.Position = new Vector2(curCol, curRow);
                view.Size = new Vector2(viewWidth, viewHeight);
                view.Visible = true;
                // Relative sizing lets each view keep its share of the canvas if the canvas is
                // resized.
                view.VertSizing = VertSizing.Relative;
                view.HorizSizing = HorizSizing.Relative;

                if (_showCrosshair)
                {
                    GUIBitmap crosshair = new GUIBitmap();
                    crosshair.Style = bmStyle;
                    crosshair.Bitmap = @"data\images\crosshair";
                    // Subtracting half of the 32 by 32 size centres the crosshair in the view.
                    crosshair.Position = new Vector2((view.Size.X / 2) - 16, (view.Size.Y / 2) - 16);
                    crosshair.Size = new Vector2(32, 32);
                    crosshair.Visible = true;
                    crosshair.Opacity = 0.75f;
                    crosshair.Folder = view;
                }

                if (_createHUD)
                {
                    // Add on a flag indicator.
                    GUIBitmap flagIndicator = new GUIBitmap();
                    flagIndicator.Style = bmStyleCustom;
                    flagIndicator.Name = "FlagIndicator";
                    flagIndicator.Bitmap = @"data\images\GUI\flag";
                    flagIndicator.Position = new Vector2(view.Size.X - 85, 0);
                    flagIndicator.Visible = false;

                    //score
                    GUIBitmap score = new GUIBitmap();
                    score.Style = bmStyleCustom;
                    score.Bitmap = @"data\images\GUI\score";
                    score.Position = new Vector2(100, 75);
                    score.Visible = true;

                    //scoreIndicator
                    GUIText scoreIndicator = new GUIText();
                    scoreIndicator.Style = textStyle;
                    scoreIndicator.Name = "ScoreIndicator";
                    scoreIndicator.Text = "0";
                    scoreIndicator.Position = new Vector2(100 + 34, 75 + 5);
                    scoreIndicator.Visible = true;

                    GUIText secondsIndicator = new GUIText();
                    secondsIndicator.Style = textStyle;
                    secondsIndicator.Name = "SecondsIndicator";
                    secondsIndicator.Text = " LAPSED SECONDS!";
                    secondsIndicator.Position = new Vector2((100 + 100) - 5, 75 + 5);
                    secondsIndicator.Visible = true;

                    // These start positions are overwritten for each view. All views share one
                    // size, so every view produces the same values.
                    _scoreStartingXPosition = scoreIndicator.Position.X;
                    _secondsStartingXPosition = secondsIndicator.Position.X;

                    //OnScreen Reload Button
                    Game.Instance.reload = new GUIBitmap();
                    Game.Instance.reload.Style = bmStyleCustom;
                    Game.Instance.reload.Bitmap = @"data\images\GUI\reload_button_x";
                    Game.Instance.reload.Position = new Vector2(1000, 70);
                    Game.Instance.reload.Visible = false;

                    //Kills Bitmap
                    GUIBitmap kills = new GUIBitmap();
                    kills.Style = bmStyleCustom;
                    kills.Bitmap = @"data\images\GUI\kills";
                    kills.Position = new Vector2(view.Size.X - 350, view.Size.Y - 200);
                    kills.Visible = true;

                    //killsIndicator
                    GUIText killsIndicator = new GUIText();
                    killsIndicator.Style = textStyle;
                    killsIndicator.Name = "KillsIndicator";
                    killsIndicator.Text = "0";
                    killsIndicator.Position = new Vector2(view.Size.X - 148, view.Size.Y - 170);
                    killsIndicator.Visible = true;

                    // This is read by UpdatePlayerKills to move the text once the kill count
                    // reaches two digits.
                    _killStartingXPosition = killsIndicator.Position.X;

                    // Health bar.
                    GUIBitmap health_bar = new GUIBitmap();
                    health_bar.Style = bmStyleCustom;
                    health_bar.Name = "HealthBar";
                    health_bar.Bitmap = @"data\images\GUI\healthbar";
                    health_bar.Position = new Vector2(183, view.Size.Y - 140);
                    health_bar.Size = new Vector2(350, 24);
                    health_bar.Visible = true;
                    // This is the width at full health, the 350 set above.
                    _maxHealthBarWidth = 350;

                    // Health bar border.
                    GUIBitmap health_border = new GUIBitmap();
                    health_border.Style = bmStyleCustom;
                    health_border.Bitmap = @"data\images\GUI\health";
                    health_border.Position = new Vector2(100, view.Size.Y - 176);
                    health_border.Visible = true;

                    //health_trial
                    Game.Instance.healthTrial = new GUIBitmap();
                    Game.Instance.healthTrial.Style = bmStyleCustom;
                    Game.Instance.healthTrial.Bitmap = @"data\images\GUI\healthOnlyFullVersion";
                    Game.Instance.healthTrial.Position = new Vector2(380, 580);
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        Game.Instance.healthTrial.Visible = false;
                    }
                    else
                    {
                        Game.Instance.healthTrial.Visible = false;
                    }

                    // Each control is attached to the view only after it has been fully set up.
                    flagIndicator.Folder = view;
                    score.Folder = view;
                    scoreIndicator.Folder = view;
                    secondsIndicator.Folder = view;
                    Game.Instance.reload.Folder = view;
                    kills.Folder = view;
                    killsIndicator.Folder = view;
                    health_bar.Folder = view;
                    health_border.Folder = view;
                    Game.Instance.healthTrial.Folder = view;
                }

                // Store the view.
                view.Folder = ViewContainer;

                // Calculate the next row/col.
                if (((i + 1) % viewColumns) == 0)
                {
                    // Start a new row!
                    curCol = totalStartPos.X;
                    // A row wraps after every viewColumns views. With 2 columns, i = 0 moves right
                    // and i = 1 gives (1 + 1) % 2 == 0, which starts a new row at the left edge.
                    curRow += viewHeight;
                }
                else
                {
                    // Move to the next column.
                    curCol = curCol + viewWidth;
                }
            }

            // Create grid graphic overlays.
            if (_createHUD)
            {
                // A grid of n rows gets n - 1 horizontal seams, each centred on a row boundary by
                // subtracting half of its 32 pixel height. For example, a 720 pixel tall canvas
                // with 2 rows puts the seam at y = 344. The 128 pixel inset on each side leaves
                // room for the end caps.
                for (int i = 1; i < viewRows; ++i)
                {
                    // Horizontal rows.
                    GUIBitmap border = new GUIBitmap();
                    border.Style = bmStyleCustom;
                    border.Bitmap = @"data\images\GUI\border_edge.png";
                    border.Position = new Vector2(128, ((totalViewSize.Y / viewRows) * i) - 16);
                    border.Size = new Vector2(totalViewSize.X - 256, 32);
                    border.Visible = true;
                    border.Folder = ViewContainer;
                }
                // Vertical seams are centred on each column boundary in the same way and run the
                // full canvas height.
                for (int i = 1; i < viewColumns; ++i)
                {
                    // Vertical columns.
                    GUIBitmap border = new GUIBitmap();
                    border.Style = bmStyleCustom;
                    border.Bitmap = @"data\images\GUI\border_vedge.png";
                    border.Position = new Vector2(((totalViewSize.X / viewColumns) * i) - 16, 0);
                    border.Size = new Vector2(32, totalViewSize.Y);
                    border.Visible = true;
                    border.Folder = ViewContainer;
                }
                // One pair of end caps is drawn per horizontal seam, at the left edge and 128
                // pixels in from the right edge, each 64 pixels above the row boundary.
                for (int i = 1; i < viewRows; ++i)
                {
                    // End cap left.
                    GUIBitmap border = new GUIBitmap();
                    border.Style = bmStyleCustom;
                    border.Bitmap = @"data\images\GUI\border_leftedge.png";
                    border.Position = new Vector2(0, ((totalViewSize.Y / viewRows) * i) - 64);
                    border.Visible = true;
                    // End cap right.
                    GUIBitmap border2 = new GUIBitmap();
                    border2.Style = bmStyleCustom;
                    border2.Bitmap = @"data\images\GUI\border_rightedge.png";
                    border2.Position = new Vector2(totalViewSize.X - 128, ((totalViewSize.Y / viewRows) * i) - 64);
                    border2.Visible = true;
                    
                    border.Folder = ViewContainer;
                    border2.Folder = ViewContainer;
                }
                // A centre piece goes where each horizontal seam crosses each vertical one, so a
                // 3x3 grid gets 2 x 2 = 4 of them.
                for (int i = 1; i < viewRows; ++i)
                {
                    for (int j = 1; j < viewColumns; ++j)
                    {
                        // Center intersections.
                        GUIBitmap border = new GUIBitmap();
                        border.Style = bmStyleCustom;
                        border.Bitmap = @"data\images\GUI\border_center.png";
                        border.Position = new Vector2(((totalViewSize.X / viewColumns) * j) - 16, ((totalViewSize.Y / viewRows) * i) - 16);
                        border.Visible = true;
                        border.Folder = ViewContainer;
                    }
                }
            }
            // Set whether or not the HUD was built.
            Game.Instance.GameOn = true;
        }

        protected virtual void _DestroySceneViews()
        {
            // Every child of ViewContainer is flagged, including the seam and cap bitmaps, not
            // just the scene views.
            for (int i = 0; i < ViewContainer.GetNumObjects(); i++)
            {
                ViewContainer.GetObject(i).MarkForDelete = true;
            }
            _playerSceneViewAssignments.Clear();
        }

        /// <summary>
        /// Only players with a TeamClientComponent reporting IsHuman get a view. The k-th human
        /// found is given view k and world view index k, while the map is keyed by the player's own
        /// PlayerIndex.
        /// </summary>
        protected virtual void _AssignSceneViews()
        {
            // Find all players.
            PlayerData[] player_data = GameType.GetPlayerList();

            // Run through them all.
            int cur_local_player = 0;
            for (int i = 0; i < player_data.Length; i++)
            {
                TorqueObject playerObject = player_data[i].PlayerInstance;
                TeamClientComponent teamClient = playerObject.Components.FindComponent<TeamClientComponent>();
                FPSPlayerInputComponent playerInput = playerObject.Components.FindComponent<FPSPlayerInputComponent>();
                if (teamClient != null && teamClient.IsHuman)
                {
                    // Find the corresponding local view.
                    GUISceneview guiView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>(_sceneViewName + cur_local_player);

                    // Find their camera and assign it.
                    T3DCameraComponent camera = playerObject.Components.FindComponent<T3DCameraComponent>();
                    if (camera != null)
                    {
                        // guiView is used without a null check, so a missing view for this local
                        // index would throw here.
                        guiView.Camera = camera;
                        camera.WorldViewIndex = cur_local_player;
                    }

                    // Create a free camera.
                    TorqueObject freeCamera = FreeCameraTemplate.Clone() as TorqueObject;
                    FreeCameraComponent freeCameraComp = freeCamera.Components.FindComponent<FreeCameraComponent>();
                    if (freeCameraComp != null)
                    {
                        freeCameraComp.PlayerIndex = player_data[i].PlayerIndex;
                        freeCameraComp.WorldViewIndex = cur_local_player;
                        // Link it to the playerInput comp.
                        playerInput.FreeCamera = freeCameraComp;
                    }
                    TorqueObjectDatabase.Instance.Register(freeCamera);

                    // Assign this local camera to this index.
                    _playerSceneViewAssignments.Add(player_data[i].PlayerIndex, guiView);

                    cur_local_player++;
                }
            }
        }

        #endregion

        /// <summary>
        /// The prefix for the scene view names, shared by _CreateSceneViews and _AssignSceneViews.
        /// </summary>
        protected string _sceneViewName = "FPSSceneView";
        private string _freeCameraTemplateName = "FreeCamera";
        private TorqueObject _freeCameraTemplate;
        /// <summary>
        /// Maps a player's PlayerIndex to their view. It is filled by _AssignSceneViews and cleared
        /// by _DestroySceneViews.
        /// </summary>
        private Dictionary<int, GUISceneview> _playerSceneViewAssignments = new Dictionary<int, GUISceneview>();
        private bool _createHUD = true;
        private bool _showCrosshair = true;

        /// <summary>
        /// Set to 350 when the HUD is built. It is the width UpdatePlayerHealth uses for health
        /// 100.
        /// </summary>
        private int _maxHealthBarWidth;
        private float _killStartingXPosition;
        private float _scoreStartingXPosition;
        private float _secondsStartingXPosition;

    }
}
