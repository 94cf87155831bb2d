// Stand-in for the Torque X engine: the style of a bitmap control.
namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Style for GUIBitmap. No art is loaded, so the sizing flags are only kept.
    /// </summary>
    public class GUIBitmapStyle : GUIStyle
    {
        /// <summary>
        /// True if the control takes the size of its bitmap.
        /// </summary>
        public bool SizeToBitmap
        {
            get { return _sizeToBitmap; }
            set { _sizeToBitmap = value; }
        }

        /// <summary>
        /// True if the bitmap keeps its aspect ratio when stretched.
        /// </summary>
        public bool PreserveAspectRatio
        {
            get { return _preserveAspectRatio; }
            set { _preserveAspectRatio = value; }
        }

        private bool _sizeToBitmap;
        private bool _preserveAspectRatio;
    }
}
