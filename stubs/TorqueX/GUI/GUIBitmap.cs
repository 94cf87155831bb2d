// Stand-in for the Torque X engine: a control that shows a bitmap.
namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Shows a bitmap. No art is loaded: the bitmap is only a name.
    /// </summary>
    public class GUIBitmap : GUIControl
    {
        public string Bitmap
        {
            get { return _bitmap; }
            set { _bitmap = value; }
        }

        /// <summary>
        /// 0 is transparent, 1 opaque.
        /// </summary>
        public float Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }

        private string _bitmap;
        private float _opacity = 1.0f;
    }
}
