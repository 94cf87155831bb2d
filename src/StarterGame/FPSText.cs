using GarageGames.Torque.GUI;

namespace StarterGame
{
    /// <summary>
    /// Text that shows the frame rate, counted over about a second of real time.
    /// </summary>
    class FPSText : GUIText
    {
        private int _frames;
        private long _startTime = -1;

        public override void OnRender()
        {
            base.OnRender();

            // Game.Update keeps gametotalTime in real milliseconds.
            // A new run resets it to 0, so counting starts over when it goes back.
            long now = Game.Instance.gametotalTime;
            if (_startTime < 0 || now < _startTime)
            {
                _frames = 0;
                _startTime = now;
                return;
            }

            _frames++;
            long elapsed = now - _startTime;
            if (elapsed >= 1000)
            {
                Text = (_frames * 1000 / elapsed).ToString();
                _frames = 0;
                _startTime = now;
            }
        }
    }
}
