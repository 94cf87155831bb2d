using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// The engine logo shown first. After SplashTime real-time milliseconds it hands over to the
    /// studio logo.
    /// </summary>
    class GuiGGSplashScreen : GUIBitmap, IGUIScreen
    {
        private const int SplashTime = 3000;

        public GuiGGSplashScreen()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;

            Name = "GuiGGSplashScreen";
            Style = style;
            Bitmap = "data\\images\\GUI\\menu\\TorqueXLogo";
            Size = new Vector2(640, 480);
            OnGUIWake = OnSplashWake;
        }

        public void OnSplashWake(GUIControl mainGUI)
        {
            // Real time, so a zero game time scale does not hold the logo on screen.
            Game.Instance.Engine.RealTimeSchedule.Schedule(SplashTime, OnSplashDone, null);
        }

        public void OnSplashDone(object sender, ScheduledEventArguments args)
        {
            Game.Instance.ShowCGLogo();
        }
    }
}
