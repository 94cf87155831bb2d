/*
 * Builds the credits screen as one named bitmap control of a fixed 640 by 480 size.
 */
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// The credits bitmap.
    /// </summary>
    class GuiCredits : GUIBitmap, IGUIScreen
    {
        public GuiCredits()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            // With SizeToBitmap off, the control keeps the Size set below rather than taking the
            // image's own size.
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;

            Name = "GuiCredits";
            Style = style;
            Bitmap = "data\\images\\GUI\\menu\\CreditsScreen";
            Size = new Vector2(640, 480);
        }
    }
}
