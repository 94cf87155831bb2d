// Stand-in for the XNA Framework 3.1: GameTime, the real and game clocks handed to Update and Draw.
using System;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        TimeSpan _totalRealTime;
        TimeSpan _elapsedRealTime;
        TimeSpan _totalGameTime;
        TimeSpan _elapsedGameTime;

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            _totalRealTime = totalRealTime;
            _elapsedRealTime = elapsedRealTime;
            _totalGameTime = totalGameTime;
            _elapsedGameTime = elapsedGameTime;
        }

        /// <summary>
        /// Wall-clock time since the game started.
        /// </summary>
        public TimeSpan TotalRealTime
        {
            get { return _totalRealTime; }
        }

        /// <summary>
        /// Wall-clock time since the last frame.
        /// </summary>
        public TimeSpan ElapsedRealTime
        {
            get { return _elapsedRealTime; }
        }

        /// <summary>
        /// Game time since the game started (it runs slower or stops with the time scale).
        /// </summary>
        public TimeSpan TotalGameTime
        {
            get { return _totalGameTime; }
        }

        /// <summary>
        /// Game time since the last frame.
        /// </summary>
        public TimeSpan ElapsedGameTime
        {
            get { return _elapsedGameTime; }
        }
    }
}
