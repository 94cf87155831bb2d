/*
 * Sets up a Torque GUI bitmap control that shows the how-to-play image in a 640 by 480 area,
 * keeping the image's aspect ratio instead of resizing the control to the bitmap.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace StarterGame
{
    class GuiHowToPlay : GUIBitmap, IGUIScreen
    {
        public GuiHowToPlay()
        {
            GUIBitmapStyle Style = new GUIBitmapStyle();
            Style.SizeToBitmap = false;
            Style.PreserveAspectRatio = true;

            //Default other settings
            Name = "GuiHowToPlay";
            // The local variable named Style hides the inherited property, so base.Style is needed
            // to attach the new style to this control.
            base.Style = Style;
            Bitmap = "data\\images\\GUI\\menu\\HowToPlayScreen";
            Size = new Vector2(640, 480.0f);
            OnGUIWake = OnMainScreenWake;
        }

        public void OnMainScreenWake(GUIControl mainGUI)
        {
          
        }
    }
}
