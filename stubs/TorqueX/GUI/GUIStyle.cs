// Stand-in for the Torque X engine: the base style shared by GUI controls.
namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Settings a control draws with. Several controls may share one style.
    /// </summary>
    public class GUIStyle
    {
        /// <summary>
        /// True if a control with this style can take the input focus.
        /// </summary>
        public bool Focusable
        {
            get { return _focusable; }
            set { _focusable = value; }
        }

        private bool _focusable;
    }
}
