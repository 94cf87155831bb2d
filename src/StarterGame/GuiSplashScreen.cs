using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// The studio logo shown after the engine logo. After SplashTime real-time milliseconds it
    /// starts the game, which shows the start screen.
    /// </summary>
    class GuiSplashScreen : GUIBitmap, IGUIScreen
    {
        private const int SplashTime = 3000;

        public GuiSplashScreen()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;

            Name = "GuiSplashScreen";
            Style = style;
            Bitmap = "data\\images\\GUI\\menu\\CGLogo";
            Size = new Vector2(640, 480);
            OnGUIWake = OnSplashWake;
        }

        public void OnSplashWake(GUIControl mainGUI)
        {
            Game.Instance.Engine.RealTimeSchedule.Schedule(SplashTime, OnSplashDone, null);
        }

        public void OnSplashDone(object sender, ScheduledEventArguments args)
        {
            Game.Instance.gameRun();
        }
    }
}
