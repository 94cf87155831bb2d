// Stand-in for the Torque X engine: an animation thread playing one sequence of a shape instance.
namespace GarageGames.Torque.TS
{
    /// <summary>
    /// Plays a sequence of a shape instance; the time only counts up.
    /// </summary>
    public class Thread
    {
        /// <summary>
        /// Index of the sequence played, -1 for none.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
        }

        /// <summary>
        /// Position in the sequence, 0 to 1, as set by SetSequence.
        /// </summary>
        public float Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Seconds advanced since the sequence was set.
        /// </summary>
        public float Time
        {
            get { return _time; }
        }

        public void AdvanceTime(float dt)
        {
            _time += dt;
        }

        internal void _SetSequence(int sequence, float position)
        {
            _sequence = sequence;
            _position = position;
            _time = 0.0f;
        }

        private int _sequence = -1;
        private float _position;
        private float _time;
    }
}
