using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// The loading bitmap. A moment after it is shown the run starts, and the run's views replace
    /// it on the canvas.
    /// </summary>
    class GuiLoading : GUIBitmap, IGUIScreen
    {
        private const int LoadDelay = 500;

        public GuiLoading()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;

            Name = "GuiLoading";
            Style = style;
            Bitmap = "data\\images\\GUI\\menu\\LoadingScreen";
            Size = new Vector2(640, 480);
            OnGUIWake = OnLoadingWake;
        }

        public void OnLoadingWake(GUIControl mainGUI)
        {
            // The delay lets the loading bitmap reach the screen before the level loads.
            Game.Instance.Engine.RealTimeSchedule.Schedule(LoadDelay, OnLoad, null);
        }

        public void OnLoad(object sender, ScheduledEventArguments args)
        {
            Game.Instance.LoadWerewolfHallow();
        }
    }
}
