/*
 * Builds the high scores screen: a fixed 640 by 480 bitmap with a white text child showing
 * Game.Instance.gameHighestTime. The time is read once, in the constructor, so a newer best time
 * shows only on a newly built screen.
 */
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StarterGame
{
    /// <summary>
    /// The high scores bitmap with the best time, in whole seconds, written over it.
    /// </summary>
    class GuiHighScores : GUIBitmap, IGUIScreen
    {
        private GUIText _bestTime;

        public GuiHighScores()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;

            Name = "GuiHighScores";
            Style = style;
            Bitmap = "data\\images\\GUI\\menu\\HighScoresScreen";
            Size = new Vector2(640, 480);

            GUITextStyle textStyle = new GUITextStyle();
            textStyle.FontType = @"data\fonts\Impact30.spritefont";
            textStyle.SizeToText = true;
            textStyle.TextColor[CustomColor.ColorBase] = new Color(255, 255, 255, 255);

            _bestTime = new GUIText();
            _bestTime.Style = textStyle;
            _bestTime.Name = "HighestTime";
            _bestTime.Text = Game.Instance.gameHighestTime.ToString();
            _bestTime.Position = new Vector2(300, 220);
            _bestTime.Visible = true;
            // Setting Folder makes the text a child of this bitmap, so it is drawn with the screen
            // and its Position is taken relative to it.
            _bestTime.Folder = this;
        }
    }
}
