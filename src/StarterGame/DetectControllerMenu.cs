using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;

namespace StarterGame
{
    /// <summary>
    /// The start screen. It turns controller detection on, and Start on any of the four pads
    /// opens the menu for that pad.
    /// </summary>
    class DetectControllerMenu : GUIBitmap, IGUIScreen
    {
        private bool _startPressed = false;

        public DetectControllerMenu()
        {
            GUIBitmapStyle style = new GUIBitmapStyle();
            style.SizeToBitmap = false;
            style.PreserveAspectRatio = true;

            Name = "DetectControllerMenu";
            Style = style;
            Bitmap = "data\\images\\GUI\\menu\\StartScreen";
            Size = new Vector2(640, 480);

            Game.Instance.DetectController = true;

            _InitInputMap();
        }

        /// <summary>
        /// Only notes the press. Input runs before Game.Update, which records the pad into
        /// controlOfPlayer, so the menu is opened later in the same frame from OnRender.
        /// </summary>
        public void StartPressed()
        {
            if (Game.Instance.DetectController)
            {
                _startPressed = true;
            }
        }

        public override void OnRender()
        {
            base.OnRender();

            if (!_startPressed)
            {
                return;
            }

            _startPressed = false;
            Game.Instance.DetectController = false;
            Game.Instance.SetMenu();
        }

        protected void _InitInputMap()
        {
            InputMap input = new InputMap();
            for (int gamepad = FirstGamepad; gamepad <= LastGamepad; gamepad++)
            {
                input.BindCommand(gamepad, InputButtonStart, StartPressed, null);
            }

            InputMap = input;
        }

        // Constants
        private const int FirstGamepad = 0;
        private const int LastGamepad = 3;
        private const int InputButtonStart = 2048;
    }
}
