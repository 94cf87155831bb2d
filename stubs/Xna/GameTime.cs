// Stand-in for the XNA Framework 3.1: GameTime, the real and game clocks handed to Update.
using System;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        TimeSpan _elapsedRealTime;
        TimeSpan _elapsedGameTime;

        public GameTime(TimeSpan elapsedRealTime, TimeSpan elapsedGameTime)
        {
            _elapsedRealTime = elapsedRealTime;
            _elapsedGameTime = elapsedGameTime;
        }

        /// <summary>
        /// Wall-clock time since the last frame.
        /// </summary>
        public TimeSpan ElapsedRealTime
        {
            get { return _elapsedRealTime; }
        }

        /// <summary>
        /// Game time since the last frame (it runs slower or stops with the time scale).
        /// </summary>
        public TimeSpan ElapsedGameTime
        {
            get { return _elapsedGameTime; }
        }
    }
}
